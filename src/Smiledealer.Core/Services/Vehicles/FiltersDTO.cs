namespace Smiledealer.Core.Services.Vehicles
{
    /// <summary>
    /// Filtri dello stock
    /// </summary>
    public class FiltersDTO
    {
        /// <summary>
        /// Brand
        /// </summary>
        public string brand { get; set; }

        /// <summary>
        /// Modello
        /// </summary>
        public string model { get; set; }

        /// <summary>
        /// Alimentazione
        /// </summary>
        public string fuel { get; set; }

        /// <summary>
        /// New Transports
        /// </summary>
        public bool newTransports { get; set; }

        /// <summary>
        /// Used Transports
        /// </summary>
        public bool usedTransports { get; set; }

        /// <summary>
        /// km 0 Transports
        /// </summary>
        public bool km0 { get; set; }

        /// <summary>
        /// solo in promo
        /// </summary>
        public bool soloInPromo { get; set; }

        /// <summary>
        /// solo per neopatentati
        /// </summary>
        public bool youngDriver { get; set; }
    }
}
