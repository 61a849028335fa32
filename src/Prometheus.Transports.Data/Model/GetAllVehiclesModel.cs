namespace Prometheus.Transports.Data.Model
{
    /// <summary>
    /// Read Model for GetAllVehicles
    /// </summary>
    public class GetAllVehiclesModel : CodConcModel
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
    }
}
