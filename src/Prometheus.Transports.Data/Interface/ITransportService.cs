/*
 * Defines the stock operations that the request models feed: formatting filters as text, listing
 * and mapping vehicles, finding similar transports, filtering, paging and summarizing stock, and
 * clearing the vehicle cache. Most behaviour is chosen through optional flags. The matching
 * request models in Model use the same defaults, so an unset property and an omitted argument give
 * the same call.
 */
using Smiledealer.Core.Services.Financial;
using Smiledealer.Core.Services.Vehicles;
using SmileDealer.Utility.Const;
using SmileDealer.Utility.model;
using System.Collections.Generic;
using Prometheus.Transports.Data.Model;

namespace Prometheus.Transports.Data.Interface
{
    public interface ITransportService
    {
        string FiltersParametersToString(FiltersDTO filters, bool onlyForH1Tags = false, VehiclesType? vehiclesType = null);
        List<Transport> GetAllVehicles(bool includeNewVehicles = true, bool includeAllAccessories = false, bool filterStockWithDealerPolicies = false, bool onlyMotorCycles = false);
        /// <summary>
        /// Takes the same four flags as GetAllVehicles, with the same defaults, plus an optional
        /// vehicle type.
        /// </summary>
        Dictionary<string, MapPathInfo> GetPathSegmentsMap(bool includeNewVehicles = true, bool includeAllAccessories = false, bool filterStockWithDealerPolicies = false, bool onlyMotorCycles = false, VehiclesType? vehiclesType = null);
        /// <summary>
        /// If only sameVehicleUID is passed, max is 8, onlyMacroUsageCode is empty,
        /// sameBodyNearPrice is true and every other flag is false.
        /// </summary>
        List<Transport> GetSameTransports(long sameVehicleUID, int max = 8, string onlyMacroUsageCode = "", bool sameBodyCode = false, bool sameBodyNearPrice = true, bool sameBodyAndFuel = false, bool sameBodyAndTransmission = false, bool SameBody = false, bool onlyNearPrive = false, bool randomVehicle = false, bool onlyWithPhoto = false, bool onlyMotorCycles = false, bool applyScarcicty = false, bool filterStockWithDealerPolicies = false, VehiclesType? vehiclesType = null);

        /// <summary>
        /// GetPaginatedStockFilteredDTO takes the same filter and flags plus paging inputs, and
        /// returns them wrapped with a count and a pager instead of a bare list.
        /// </summary>
        [System.Obsolete]
        List<Transport> GetStockFilteredDTO(FiltersDTO filter, bool filterStockWithDealerPolicies = false, bool separatesVehiclesFromVic = false, List<PresetParameters> financialParams = null, bool includeAccessories = false, bool onlyMotorCycles = false, bool applyScarcicty = false, VehiclesType? vehiclesType = null, OrderExtendedType orderExtra = default(OrderExtendedType));

        /// <summary>
        /// Paging defaults are requested page 1, page size 6 and pagination size 10. path and
        /// addedRouteValues have no defaults, so every caller must supply them.
        /// </summary>
        PostModelResponsePaginatedStockFilteredDTOModel GetPaginatedStockFilteredDTO(int? page, FiltersDTO filter, string path, Dictionary<string, string> addedRouteValues, bool filterStockWithDealerPolicies = false, bool separatesVehiclesFromVic = false, List<PresetParameters> financialParams = null, bool includeAccessories = false, bool onlyMotorCycles = false, bool applyScarcicty = false, VehiclesType? vehiclesType = null, int pageIndexRequested = 1, int _PageSize = 6, int _PaginationSize = 10, OrderExtendedType orderExtra = default(OrderExtendedType));

        /// <summary>
        /// filters may be omitted and is then null. isDWSFordStock is the only flag here that
        /// defaults to true.
        /// </summary>
        StockSummaryDTO GetStockSummary(FiltersDTO filters = null, bool slider = false, bool filterStockWithDealerPolicies = false, bool separatesVehiclesFromVic = false, List<PresetParameters> financialParams = null, bool onlyMotorCycles = false, bool applyScarcicty = false, bool isDWSFordStock = true, bool includeAccessories = false, VehiclesType? vehiclesType = null);
        Transport GetTransport(long uid, bool filterStockWithDealerPolicies = false, bool isMotorCycle = false, VehiclesType? vehiclesType = null);
        Transport GetTransportSold(long uid, VehiclesType? vehiclesType = null);
        /// <summary>
        /// Takes no CodConc and reports the outcome as a bool, while both controller overloads take
        /// a CodConc value and return a PostModelResponse.
        /// </summary>
        bool ClearVehiclesCache();
    }
}
