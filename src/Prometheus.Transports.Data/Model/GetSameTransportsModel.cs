using SmileDealer.Utility.Const;

namespace Prometheus.Transports.Data.Model
{
    /// <summary>
    /// Read Model for GetSameTransport
    /// </summary>
    public class GetSameTransportsModel : CodConcModel
    {
        /// <summary>
        /// Trasporto selezionato
        /// </summary>
        public long sameVehicleUID { get; set; }

        /// <summary>
        /// Restituisce i vioaggi con la carroceria selezionata
        /// </summary>
        public bool sameBodyCode { get; set; } = false;

        /// <summary>
        /// Restituisce i viaggi con la carroceria e l'alimentazione scelti
        /// </summary>
        public bool sameBodyAndFuel { get; set; } = false;

        /// <summary>
        /// Restituisce i viaggi con la carroceria e la trasmissione scelti
        /// </summary>
        public bool sameBodyAndTransmission { get; set; } = false;

        /// <summary>
        /// Restituisce i viaggi con la carroceria e poi scarta gli altri campi fino ad avere in uscita il numero massimo
        /// </summary>
        public bool SameBody { get; set; } = false;

        /// <summary>
        /// Restituisce i viaggi con solo che si trovano ad un prezzo vicino a quello del vioaggio selezionato
        /// </summary>
        public bool onlyNearPrive { get; set; } = false;

        /// <summary>
        /// random vehicle
        /// </summary>
        public bool randomVehicle { get; set; } = false;

        /// <summary>
        /// Restituisce solo i mezzi con almeno una foto
        /// </summary>
        public bool onlyWithPhoto { get; set; } = false;

        /// <summary>
        /// Restituisce i viaggi con solo che si trovano ad un prezzo vicino a quello del vioaggio selezionato
        /// </summary>
        public bool sameBodyNearPrice { get; set; } = true;

        /// <summary>
        /// Majax elemnets
        /// </summary>
        public int max { get; set; } = 8;

        /// <summary>
        /// Only macro usage macro codes
        /// </summary>
        public string onlyMacroUsageCode { get; set; } = "";

        /// <summary>
        /// Solo moto?
        /// </summary>
        public bool onlyMotorCycles { get; set; } = false;

        /// <summary>
        /// Esegui uno scarico scomposto sui veicoli
        /// </summary>
        public bool applyScarcicty { get; set; } = false;

        /// <summary>
        /// Filtra i veicoli in stock assegnandoli la policy del del dealer assegnata CodCONC
        /// </summary>
        public bool filterStockWithDealerPolicies { get; set; } = false;

        /// <summary>
        /// Vehicle type
        /// </summary>
        public VehiclesType? vehiclesType { get; set; } = null;
    }
}
