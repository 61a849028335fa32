using Smiledealer.Core.Services.Vehicles;

namespace Prometheus.Transports.Data.Model
{
    /// <summary>
    /// Codice concessionario di default e Filtri di default
    /// </summary>
    public class CodConcModel
    {
        /// <summary>
        /// Codice concessionario di default
        /// </summary>
        public int CodConc { get; set; }

        /// <summary>
        /// Filtri di default
        /// </summary>
        public FiltersDTO FiltersDefault { get; set; }
    }
}
