using System.Collections.Generic;

namespace Smiledealer.Core.Services.Vehicles
{
    /// <summary>
    /// Riepilogo dello stock filtrato
    /// </summary>
    public class StockSummaryDTO
    {
        /// <summary>
        /// Numero di veicoli
        /// </summary>
        public int count { get; set; }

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

        /// <summary>
        /// Numero di veicoli per brand
        /// </summary>
        public Dictionary<string, int> brands { get; set; }

        /// <summary>
        /// Prezzo minimo (slider)
        /// </summary>
        public double? minPrice { get; set; }

        /// <summary>
        /// Prezzo massimo (slider)
        /// </summary>
        public double? maxPrice { get; set; }
    }
}
