using System.Collections.Generic;

namespace SmileDealer.Utility.model
{
    /// <summary>
    /// Veicolo in stock
    /// </summary>
    public class Transport
    {
        /// <summary>
        /// Identificativo del veicolo
        /// </summary>
        public long UID { get; set; }

        /// <summary>
        /// Codice del concessionario che ha il veicolo
        /// </summary>
        public int CodConc { get; set; }

        /// <summary>
        /// Marca
        /// </summary>
        public string Brand { get; set; }

        /// <summary>
        /// Modello
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Versione
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Alimentazione
        /// </summary>
        public string Fuel { get; set; }

        /// <summary>
        /// Uso: "nuova", "usata" o "km 0"
        /// </summary>
        public string MacroUsageCode { get; set; }

        /// <summary>
        /// Tipo di veicolo: "A" auto, "M" moto, "R" VIC
        /// </summary>
        public string VehicleType { get; set; }

        /// <summary>
        /// In promo: "S" o "N"
        /// </summary>
        public string IsPromo { get; set; }

        /// <summary>
        /// Ha le foto
        /// </summary>
        public bool HasPhoto { get; set; }

        /// <summary>
        /// Numero di foto
        /// </summary>
        public int NumPhoto { get; set; }

        /// <summary>
        /// Numero di immagini
        /// </summary>
        public int ImagesCount { get; set; }

        /// <summary>
        /// Prezzo di vendita
        /// </summary>
        public double? SalePrice { get; set; }

        /// <summary>
        /// Prezzo di listino
        /// </summary>
        public double? RetailPrice { get; set; }

        /// <summary>
        /// Codice carrozzeria
        /// </summary>
        public string BodyCode { get; set; }

        /// <summary>
        /// Trasmissione
        /// </summary>
        public string Transmission { get; set; }

        /// <summary>
        /// Potenza in kW
        /// </summary>
        public int KW { get; set; }

        /// <summary>
        /// Peso in kg
        /// </summary>
        public int Weight { get; set; }

        /// <summary>
        /// Accessori
        /// </summary>
        public List<string> Accessories { get; set; }

        /// <summary>
        /// Venduto
        /// </summary>
        public bool Sold { get; set; }

        /// <summary>
        /// Proviene dallo stock DWS di Ford
        /// </summary>
        public bool IsDWS { get; set; }

        /// <summary>
        /// Guidabile da un neopatentato: al massimo 70 kW e 55 kW per tonnellata
        /// </summary>
        /// <returns>true se guidabile da un neopatentato</returns>
        public bool IsYoungDriverEnabled()
        {
            return KW <= 70 && KW * 1000 <= 55 * Weight;
        }
    }
}
