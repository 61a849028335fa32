using Prometheus.Transports.Data.Interface;
using Prometheus.Transports.Data.Model;
using SmileDealer.Utility.Const;
using SmileDealer.Utility.model;
using Smiledealer.Core.Services.Financial;
using Smiledealer.Core.Services.Vehicles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Prometheus.Transports
{
    /// <summary>
    /// Servizio dello stock di un concessionario, letto da un file JSON e tenuto in cache
    /// </summary>
    public class TransportService : ITransportService
    {
        /// <summary>
        /// Stock in cache per file: [0] con tutti gli accessori, [1] senza accessori
        /// </summary>
        private static readonly Dictionary<string, List<Transport>[]> cache = new Dictionary<string, List<Transport>[]>();

        private readonly int codConc;
        private readonly string stockPath;

        /// <summary>
        /// Crea il servizio per il concessionario sul file dello stock
        /// </summary>
        /// <param name="codConc">Codice concessionario</param>
        /// <param name="stockPath">File JSON dello stock</param>
        public TransportService(int codConc, string stockPath)
        {
            this.codConc = codConc;
            this.stockPath = Path.GetFullPath(stockPath);
        }

        private List<Transport>[] Stock()
        {
            lock (cache)
            {
                if (!cache.TryGetValue(stockPath, out var stock))
                {
                    string json = File.ReadAllText(stockPath);
                    stock = new[] { JsonSerializer.Deserialize<List<Transport>>(json), JsonSerializer.Deserialize<List<Transport>>(json) };
                    stock[1].ForEach(x => x.Accessories = null);
                    cache[stockPath] = stock;
                }
                return stock;
            }
        }

        private static IEnumerable<Transport> OfType(IEnumerable<Transport> transports, VehiclesType? vehiclesType)
        {
            return vehiclesType == null ? transports : transports.Where(x => x.VehicleType == new[] { "A", "M", "R" }[(int)vehiclesType]);
        }

        /// <summary>
        /// Query string (o testo per l'H1) dei filtri impostati
        /// </summary>
        public string FiltersParametersToString(FiltersDTO filters, bool onlyForH1Tags, VehiclesType? vehiclesType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Stock non venduto
        /// </summary>
        public List<Transport> GetAllVehicles(bool includeNewVehicles, bool includeAllAccessories, bool filterStockWithDealerPolicies, bool onlyMotorCycles)
        {
            return Stock()[includeAllAccessories ? 0 : 1].Where(x => !x.Sold
                && (includeNewVehicles || x.MacroUsageCode != "nuova")
                && (!filterStockWithDealerPolicies || x.CodConc == codConc)
                && (!onlyMotorCycles || x.VehicleType == "M")).ToList();
        }

        /// <summary>
        /// Segmenti di percorso del sito per brand e modello
        /// </summary>
        public Dictionary<string, MapPathInfo> GetPathSegmentsMap(bool includeNewVehicles, bool includeAllAccessories, bool filterStockWithDealerPolicies, bool onlyMotorCycles, VehiclesType? vehiclesType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Trasporti simili a quello selezionato
        /// </summary>
        public List<Transport> GetSameTransports(long sameVehicleUID, int max, string onlyMacroUsageCode, bool sameBodyCode, bool sameBodyNearPrice, bool sameBodyAndFuel, bool sameBodyAndTransmission, bool SameBody, bool onlyNearPrive, bool randomVehicle, bool onlyWithPhoto, bool onlyMotorCycles, bool applyScarcicty, bool filterStockWithDealerPolicies, VehiclesType? vehiclesType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Stock filtrato
        /// </summary>
        public List<Transport> GetStockFilteredDTO(FiltersDTO filter, bool filterStockWithDealerPolicies, bool separatesVehiclesFromVic, List<PresetParameters> financialParams, bool includeAccessories, bool onlyMotorCycles, bool applyScarcicty, VehiclesType? vehiclesType, OrderExtendedType orderExtra)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Una pagina dello stock filtrato, con la paginazione
        /// </summary>
        public PostModelResponsePaginatedStockFilteredDTOModel GetPaginatedStockFilteredDTO(int? page, FiltersDTO filter, string path, Dictionary<string, string> addedRouteValues, bool filterStockWithDealerPolicies, bool separatesVehiclesFromVic, List<PresetParameters> financialParams, bool includeAccessories, bool onlyMotorCycles, bool applyScarcicty, VehiclesType? vehiclesType, int pageIndexRequested, int _PageSize, int _PaginationSize, OrderExtendedType orderExtra)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Riepilogo dello stock filtrato
        /// </summary>
        public StockSummaryDTO GetStockSummary(FiltersDTO filters, bool slider, bool filterStockWithDealerPolicies, bool separatesVehiclesFromVic, List<PresetParameters> financialParams, bool onlyMotorCycles, bool applyScarcicty, bool isDWSFordStock, bool includeAccessories, VehiclesType? vehiclesType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Trasporto non venduto con tutti gli accessori, o null
        /// </summary>
        public Transport GetTransport(long uid, bool filterStockWithDealerPolicies, bool isMotorCycle, VehiclesType? vehiclesType)
        {
            return OfType(GetAllVehicles(true, true, filterStockWithDealerPolicies, isMotorCycle), vehiclesType).FirstOrDefault(x => x.UID == uid);
        }

        /// <summary>
        /// Trasporto venduto, o null
        /// </summary>
        public Transport GetTransportSold(long uid, VehiclesType? vehiclesType)
        {
            return OfType(Stock()[0], vehiclesType).FirstOrDefault(x => x.Sold && x.UID == uid);
        }

        /// <summary>
        /// Svuota la cache: la prossima chiamata rilegge il file
        /// </summary>
        public bool ClearVehiclesCache()
        {
            lock (cache)
            {
                cache.Remove(stockPath);
            }
            return true;
        }
    }
}
