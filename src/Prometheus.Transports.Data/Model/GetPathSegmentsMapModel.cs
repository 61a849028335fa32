using SmileDealer.Utility.Const;

namespace Prometheus.Transports.Data.Model
{
    /// <summary>
    /// Get path parameters model
    /// </summary>
    public class GetPathSegmentsMapModel : CodConcModel
    {
        /// <summary>
        /// Tra i veicoli includi tutti gli accessori
        /// </summary>
        public bool includeAllAccessories { get; set; } = false;

        /// <summary>
        /// Filtra i veicoli in stock assegnandoli la policy del del dealer assegnata CodCONC
        /// </summary>
        public bool filterStockWithDealerPolicies { get; set; } = false;

        /// <summary>
        /// includere nelle ricerche i veicoli nuovi
        /// </summary>
        public bool includeNewVehicles { get; set; } = true;

        /// <summary>
        /// Solo moto?
        /// </summary>
        public bool onlyMotorCycles { get; set; } = false;

        /// <summary>
        /// Only for type of vehicles
        /// </summary>
        public VehiclesType? vehiclesType { get; set; } = null;
    }
}
