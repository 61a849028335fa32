/*
 * Answers stock queries for one dealer from a JSON file, which is parsed once per full path into a
 * static, lock-guarded cache. Stock() yields two parsed copies; GetAllVehicles picks one, drops
 * sold vehicles and applies the usage, dealer and motorcycle flags, and every stock query except
 * GetTransportSold starts from it. OfType then narrows by vehicle type. GetStockFilteredDTO adds
 * the shared filtering that GetPaginatedStockFilteredDTO and GetStockSummary build on.
 * ClearVehiclesCache drops the entry so the next Stock() call rereads the file.
 */
using Prometheus.Transports.Data.Interface;
using Prometheus.Transports.Data.Model;
using Prometheus.Transports.Data.Util;
using SmileDealer.Utility.Const;
using SmileDealer.Utility.model;
using Smiledealer.Core.Services.Financial;
using Smiledealer.Core.Services.Vehicles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Web;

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

        /// <summary>
        /// Compared with Transport.CodConc only when filterStockWithDealerPolicies is set.
        /// </summary>
        private readonly int codConc;
        /// <summary>
        /// Absolute file path, also used as the cache key.
        /// </summary>
        private readonly string stockPath;

        /// <summary>
        /// Crea il servizio per il concessionario sul file dello stock
        /// </summary>
        /// <param name="codConc">Codice concessionario</param>
        /// <param name="stockPath">File JSON dello stock</param>
        public TransportService(int codConc, string stockPath)
        {
            this.codConc = codConc;
            // Normalizing to a full path makes relative and absolute spellings of the same file
            // share one cache entry.
            this.stockPath = Path.GetFullPath(stockPath);
        }

        /// <summary>
        /// Returns the cached pair for this file, parsing it on first use. The lock covers both the
        /// lookup and the insert, so concurrent first calls parse the file only once.
        /// </summary>
        private List<Transport>[] Stock()
        {
            lock (cache)
            {
                if (!cache.TryGetValue(stockPath, out var stock))
                {
                    string json = File.ReadAllText(stockPath);
                    // Deserializing twice gives two lists of separate objects, so clearing
                    // accessories on the second copy cannot touch the first. Callers receive the
                    // cached objects themselves, so a change made to a returned Transport is seen
                    // by later requests until the cache is cleared.
                    stock = new[] { JsonSerializer.Deserialize<List<Transport>>(json), JsonSerializer.Deserialize<List<Transport>>(json) };
                    stock[1].ForEach(x => x.Accessories = null);
                    cache[stockPath] = stock;
                }
                return stock;
            }
        }

        /// <summary>
        /// A null type keeps everything. Otherwise the enum's position indexes the code table, so
        /// Car matches "A", MotorCycle "M" and Vic "R", and the enum order must stay aligned with
        /// that table.
        /// </summary>
        private static IEnumerable<Transport> OfType(IEnumerable<Transport> transports, VehiclesType? vehiclesType)
        {
            return vehiclesType == null ? transports : transports.Where(x => x.VehicleType == new[] { "A", "M", "R" }[(int)vehiclesType]);
        }

        /// <summary>
        /// Turns a display name into a path segment, for example "Alfa Romeo" into "alfa-romeo".
        /// </summary>
        private static string Segment(string name)
        {
            return name.ToLower().Replace(' ', '-');
        }

        /// <summary>
        /// Query string (o testo per l'H1) dei filtri impostati
        /// </summary>
        public string FiltersParametersToString(FiltersDTO filters, bool onlyForH1Tags, VehiclesType? vehiclesType)
        {
            // A null filter yields an empty string rather than an empty query.
            if (filters == null)
            {
                return string.Empty;
            }
            // Only properties whose value differs from a default FiltersDTO are considered, so
            // filters left at their defaults never appear in the output.
            var differences = TransportUtility.GetDifferences(filters, new FiltersDTO());
            if (onlyForH1Tags)
            {
                // For headings only the differing string properties are kept, and their values are
                // joined with spaces, without names.
                return string.Join(" ", differences.Where(p => p.PropertyType == typeof(string)).Select(p => p.GetValue(filters)));
            }
            // ParseQueryString on an empty string gives a collection whose ToString URL-encodes
            // names and values into a query without the leading question mark.
            var query = HttpUtility.ParseQueryString(string.Empty);
            query.Add(differences.ToDictionary(p => p.Name, p => p.GetValue(filters)).ToNameValueCollection());
            if (vehiclesType != null)
            {
                // The type is written by enum name, such as Vic, replacing any value already under
                // that key.
                query["vehiclesType"] = vehiclesType.ToString();
            }
            return query.ToString();
        }

        /// <summary>
        /// Stock non venduto
        /// </summary>
        public List<Transport> GetAllVehicles(bool includeNewVehicles, bool includeAllAccessories, bool filterStockWithDealerPolicies, bool onlyMotorCycles)
        {
            // Index 0 keeps accessories and index 1 has them cleared. Sold vehicles are dropped,
            // and "nuova" ones are dropped unless includeNewVehicles is set. Dealer code and the
            // "M" type are checked only when their flags are set. ToList copies the sequence, not
            // the vehicles.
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
            var map = new Dictionary<string, MapPathInfo>();
            // Grouping by segment merges brands that differ only in case or spacing; the displayed
            // name comes from the first vehicle in the group.
            foreach (var brand in OfType(GetAllVehicles(includeNewVehicles, includeAllAccessories, filterStockWithDealerPolicies, onlyMotorCycles), vehiclesType).GroupBy(x => Segment(x.Brand)))
            {
                map[brand.Key] = new MapPathInfo { brand = brand.First().Brand, count = brand.Count() };
                foreach (var model in brand.GroupBy(x => Segment(x.Model)))
                {
                    // Model keys nest under the brand key: two Fiat Panda and one Fiat 500 give
                    // "fiat" with count 3, "fiat/panda" with 2 and "fiat/500" with 1.
                    map[brand.Key + "/" + model.Key] = new MapPathInfo { brand = brand.First().Brand, model = model.First().Model, count = model.Count() };
                }
            }
            return map;
        }

        /// <summary>
        /// Trasporti simili a quello selezionato
        /// </summary>
        public List<Transport> GetSameTransports(long sameVehicleUID, int max, string onlyMacroUsageCode, bool sameBodyCode, bool sameBodyNearPrice, bool sameBodyAndFuel, bool sameBodyAndTransmission, bool SameBody, bool onlyNearPrive, bool randomVehicle, bool onlyWithPhoto, bool onlyMotorCycles, bool applyScarcicty, bool filterStockWithDealerPolicies, VehiclesType? vehiclesType)
        {
            // New vehicles are included and accessories left out whatever the caller asks. The
            // reference vehicle must itself pass the dealer, motorcycle and type filters, or the
            // result is empty.
            var stock = OfType(GetAllVehicles(true, false, filterStockWithDealerPolicies, onlyMotorCycles), vehiclesType).ToList();
            var selected = stock.FirstOrDefault(x => x.UID == sameVehicleUID);
            if (selected == null)
            {
                return new List<Transport>();
            }
            // Usage codes arrive as a comma list, trimmed with empty entries dropped: "usata, km
            // 0" gives two codes, while a null or empty value allows every usage.
            var codes = (onlyMacroUsageCode ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            // Any of the three body flags requires the same BodyCode. The price band is 80 to 120
            // percent of the reference price, so 10000 allows 8000 to 12000. A null price on
            // either side fails these lifted comparisons and excludes the vehicle.
            var same = stock.Where(x => x != selected
                && (codes.Length == 0 || codes.Contains(x.MacroUsageCode))
                && (!onlyWithPhoto || x.HasPhoto && x.NumPhoto > 0)
                && (!(sameBodyCode || sameBodyAndFuel || sameBodyAndTransmission) || x.BodyCode == selected.BodyCode)
                && (!sameBodyAndFuel || x.Fuel == selected.Fuel)
                && (!sameBodyAndTransmission || x.Transmission == selected.Transmission)
                && (!onlyNearPrive || x.SalePrice >= selected.SalePrice * 0.8 && x.SalePrice <= selected.SalePrice * 1.2));
            // Only one ordering applies: random wins over sameBodyNearPrice, which wins over
            // SameBody; with none set, stock order is kept.
            if (randomVehicle)
            {
                same = same.OrderBy(x => Random.Shared.Next());
            }
            else if (sameBodyNearPrice)
            {
                // False sorts before true, so same-body vehicles come first, then by absolute
                // price gap; a missing price maps to double.MaxValue and sorts last.
                same = same.OrderBy(x => x.BodyCode != selected.BodyCode).ThenBy(x => Math.Abs((x.SalePrice - selected.SalePrice) ?? double.MaxValue));
            }
            else if (SameBody)
            {
                same = same.OrderBy(x => x.BodyCode != selected.BodyCode);
            }
            if (applyScarcicty)
            {
                // Keeps the first vehicle of each Version in the current order, so running it
                // after sorting keeps the best-ranked one.
                same = same.GroupBy(x => x.Version).Select(g => g.First());
            }
            // The filters and orderings above run only during this enumeration, which takes at
            // most max vehicles.
            return same.Take(max).ToList();
        }

        /// <summary>
        /// Stock filtrato
        /// </summary>
        public List<Transport> GetStockFilteredDTO(FiltersDTO filter, bool filterStockWithDealerPolicies, bool separatesVehiclesFromVic, List<PresetParameters> financialParams, bool includeAccessories, bool onlyMotorCycles, bool applyScarcicty, VehiclesType? vehiclesType, OrderExtendedType orderExtra)
        {
            // A null filter behaves as a default FiltersDTO.
            filter = filter ?? new FiltersDTO();
            // The Vic flag is true only when the requested type is Vic. Usage, promo and brand
            // criteria go to the built filter, while model, fuel and young-driver checks follow
            // below.
            var filt = TransportUtility.GetFiltersDTO(filter.newTransports, filter.usedTransports, filter.km0, filter.soloInPromo, vehiclesType == VehiclesType.Vic, filter.brand);
            filt.separatesTransportsFromVic = separatesVehiclesFromVic;
            filt.order = orderExtra;
            // Model and fuel match whole values case-insensitively and are skipped when blank; a
            // vehicle with a null Model or Fuel fails a set criterion. IsYoungDriverEnabled passes
            // 60 kW on 1200 kg, since 60000 is within 66000. It fails 70 kW on 1250 kg, since
            // 70000 exceeds 68750.
            var stock = OfType(filt.Filter(GetAllVehicles(true, includeAccessories, filterStockWithDealerPolicies, onlyMotorCycles)), vehiclesType)
                .Where(x => (string.IsNullOrWhiteSpace(filter.model) || x.Model?.ToLower() == filter.model.ToLower())
                    && (string.IsNullOrWhiteSpace(filter.fuel) || x.Fuel?.ToLower() == filter.fuel.ToLower())
                    && (!filter.youngDriver || x.IsYoungDriverEnabled()));
            if (applyScarcicty)
            {
                // Runs after the filter's ordering, keeping the first vehicle of each Version.
                stock = stock.GroupBy(x => x.Version).Select(g => g.First());
            }
            return stock.ToList();
        }

        /// <summary>
        /// Una pagina dello stock filtrato, con la paginazione
        /// </summary>
        public PostModelResponsePaginatedStockFilteredDTOModel GetPaginatedStockFilteredDTO(int? page, FiltersDTO filter, string path, Dictionary<string, string> addedRouteValues, bool filterStockWithDealerPolicies, bool separatesVehiclesFromVic, List<PresetParameters> financialParams, bool includeAccessories, bool onlyMotorCycles, bool applyScarcicty, VehiclesType? vehiclesType, int pageIndexRequested, int _PageSize, int _PaginationSize, OrderExtendedType orderExtra)
        {
            var stock = GetStockFilteredDTO(filter, filterStockWithDealerPolicies, separatesVehiclesFromVic, financialParams, includeAccessories, onlyMotorCycles, applyScarcicty, vehiclesType, orderExtra);
            // An explicit page wins over pageIndexRequested; pages are numbered from 1.
            int currentPage = page ?? pageIndexRequested;
            // Ceiling division: 45 vehicles at 20 per page give 3 pages.
            int totalPages = (stock.Count + _PageSize - 1) / _PageSize;
            // Centers a window of _PaginationSize links on the current page, shifted back near the
            // end and clamped to page 1. With 10 pages and a window of 5, page 5 shows 3 to 7 and
            // page 9 shows 6 to 10.
            int firstPage = Math.Max(1, Math.Min(currentPage - _PaginationSize / 2, totalPages - _PaginationSize + 1));
            var pages = new Dictionary<int, string>();
            // With no stock totalPages is 0, so no links are built.
            for (int n = firstPage; n <= Math.Min(totalPages, firstPage + _PaginationSize - 1); n++)
            {
                var query = HttpUtility.ParseQueryString(string.Empty);
                if (addedRouteValues != null)
                {
                    query.Add(addedRouteValues.ToNameValueCollection());
                }
                // Set after the extra route values so it overrides any page value they carry.
                query["page"] = n.ToString();
                pages[n] = path + "?" + query;
            }
            // The page slice, total count and FilterCheckEnabled all come from the same filtered
            // list, so count and enabled filters cover every page, not just this one.
            return new PostModelResponsePaginatedStockFilteredDTOModel
            {
                transportList = stock.Skip((currentPage - 1) * _PageSize).Take(_PageSize).ToList(),
                stockFilteredCount = stock.Count,
                filterCheckEnabled = new FilterCheckEnabled(stock),
                pager = new PagerDTO { currentPage = currentPage, totalPages = totalPages, pages = pages }
            };
        }

        /// <summary>
        /// Riepilogo dello stock filtrato
        /// </summary>
        public StockSummaryDTO GetStockSummary(FiltersDTO filters, bool slider, bool filterStockWithDealerPolicies, bool separatesVehiclesFromVic, List<PresetParameters> financialParams, bool onlyMotorCycles, bool applyScarcicty, bool isDWSFordStock, bool includeAccessories, VehiclesType? vehiclesType)
        {
            // No ordering is requested, since only counts and price bounds are computed. DWS
            // vehicles are removed unless isDWSFordStock is set.
            var stock = GetStockFilteredDTO(filters, filterStockWithDealerPolicies, separatesVehiclesFromVic, financialParams, includeAccessories, onlyMotorCycles, applyScarcicty, vehiclesType, OrderExtendedType.None)
                .Where(x => isDWSFordStock || !x.IsDWS).ToList();
            var statistics = TransportUtility.GetStatisticsOnTransportModel(stock);
            // Brands are counted by raw name, unlike the path map. Min and Max over nullable
            // prices skip nulls and give null on an empty list; without slider both stay null.
            return new StockSummaryDTO
            {
                count = stock.Count,
                CountNew = statistics.CountNew,
                CountUsed = statistics.CountUsed,
                CountKm0 = statistics.CountKm0,
                BestDiscountOnNew = statistics.BestDiscountOnNew,
                brands = stock.GroupBy(x => x.Brand).ToDictionary(g => g.Key, g => g.Count()),
                minPrice = slider ? stock.Min(x => x.SalePrice) : null,
                maxPrice = slider ? stock.Max(x => x.SalePrice) : null
            };
        }

        /// <summary>
        /// Trasporto non venduto con tutti gli accessori, o null
        /// </summary>
        public Transport GetTransport(long uid, bool filterStockWithDealerPolicies, bool isMotorCycle, VehiclesType? vehiclesType)
        {
            // Uses the copy with all accessories. isMotorCycle restricts the match to "M"
            // vehicles, and a UID that is sold or filtered out gives null.
            return OfType(GetAllVehicles(true, true, filterStockWithDealerPolicies, isMotorCycle), vehiclesType).FirstOrDefault(x => x.UID == uid);
        }

        /// <summary>
        /// Trasporto venduto, o null
        /// </summary>
        public Transport GetTransportSold(long uid, VehiclesType? vehiclesType)
        {
            // Reads the cached list directly because GetAllVehicles drops sold vehicles; no dealer
            // or usage filter applies here.
            return OfType(Stock()[0], vehiclesType).FirstOrDefault(x => x.Sold && x.UID == uid);
        }

        /// <summary>
        /// Svuota la cache: la prossima chiamata rilegge il file
        /// </summary>
        public bool ClearVehiclesCache()
        {
            // Takes the same lock as Stock(), so a concurrent reader either gets the old pair or
            // rereads the file after removal. Only this file's entry goes, and the result is
            // always true.
            lock (cache)
            {
                cache.Remove(stockPath);
            }
            return true;
        }
    }
}
