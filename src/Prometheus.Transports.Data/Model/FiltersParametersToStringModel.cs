using Smiledealer.Core.Services.Vehicles;
using SmileDealer.Utility.Const;

namespace Prometheus.Transports.Data.Model
{
    /// <summary>
    /// Get query string filters paramters model
    /// </summary>
    public class FiltersParametersToStringModel : CodConcModel
    {
        /// <summary>
        /// Filters for the vehicles
        /// </summary>
        public FiltersDTO filters { get; set; }

        /// <summary>
        /// Only for H1 tags?
        /// </summary>
        public bool onlyForH1Tags { get; set; }

        /// <summary>
        /// Only for vehicle type
        /// </summary>
        public VehiclesType? vehiclesType { get; set; }
    }
}
