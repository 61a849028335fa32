namespace Smiledealer.Core.Services.Vehicles
{
    /// <summary>
    /// Segmento di percorso del sito: brand o brand/modello
    /// </summary>
    public class MapPathInfo
    {
        /// <summary>
        /// Brand
        /// </summary>
        public string brand { get; set; }

        /// <summary>
        /// Modello (null per il segmento del brand)
        /// </summary>
        public string model { get; set; }

        /// <summary>
        /// Numero di veicoli
        /// </summary>
        public int count { get; set; }
    }
}
