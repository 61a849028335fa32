using SmileDealer.Utility.model;
using System.Collections.Generic;

namespace SmileDealer.Utility.models
{
    /// <summary>
    /// Trasporti e statistiche sui trasporti
    /// </summary>
    public class TransportStatsViewModel
    {
        /// <summary>
        /// Trasporti
        /// </summary>
        public IEnumerable<Transport> transports { get; set; }

        /// <summary>
        /// Numero di veicoli nuovi
        /// </summary>
        public int CountNew { get; set; }

        /// <summary>
        /// Numero di veicoli usati
        /// </summary>
        public int CountUsed { get; set; }

        /// <summary>
        /// Numero di veicoli km 0
        /// </summary>
        public int CountKm0 { get; set; }

        /// <summary>
        /// Miglior sconto sul nuovo (percentuale)
        /// </summary>
        public double BestDiscountOnNew { get; set; }
    }
}
