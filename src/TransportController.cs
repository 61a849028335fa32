/*
 * Exposes the dealer stock as POST actions under api/Transport/{action}. Each action builds a
 * fresh TransportService for the request model's CodConc, on the file named by the StockPath
 * setting. It forwards the model's fields in the order the service expects and wraps the result in
 * a response with Success set to true. The only shared state is the service's static cache, so
 * services built per request still share the parsed stock.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Philoctetes.Model;
using Prometheus.Transports.Data.Interface;
using Prometheus.Transports.Data.Model;
using System;
using System.IO;

namespace Prometheus.Transports
{
    /// <summary>
    /// API dei trasporti (veicoli) del concessionario
    /// </summary>
    [ApiController]
    [Route("api/Transport/[action]")]
    public class TransportController : ControllerBase, ITransportController
    {
        /// <summary>
        /// Source of the StockPath setting, read on each call to Service rather than once in the
        /// constructor.
        /// </summary>
        private readonly IConfiguration configuration;

        /// <summary>
        /// Controller sullo stock indicato dall'impostazione StockPath
        /// </summary>
        public TransportController(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        /// <summary>
        /// A new service per call is enough because parsing happens once per file in the service's
        /// static cache. Path.Combine resolves a relative StockPath against the application's base
        /// directory and keeps an absolute one as is. codConc only drives the dealer filter, not
        /// which file is read.
        /// </summary>
        private TransportService Service(int codConc)
        {
            return new TransportService(codConc, Path.Combine(AppContext.BaseDirectory, configuration["StockPath"]));
        }

        [HttpPost]
        public PostModelResponseString FiltersParametersToString(FiltersParametersToStringModel model)
        {
            // A null filters value falls back to FiltersDefault; the service returns an empty
            // string only when both are null.
            return new PostModelResponseString { Success = true, Message = Service(model.CodConc).FiltersParametersToString(model.filters ?? model.FiltersDefault, model.onlyForH1Tags, model.vehiclesType) };
        }

        [HttpPost]
        public PostModelResponseListTransport GetAllVehicles(GetAllVehiclesModel model)
        {
            // Success is fixed to true, so an exception from the service or the file read
            // propagates out of the action instead of producing a false flag.
            return new PostModelResponseListTransport { Success = true, transportList = Service(model.CodConc).GetAllVehicles(model.includeNewVehicles, model.includeAllAccessories, model.filterStockWithDealerPolicies, model.onlyMotorCycles) };
        }

        [HttpPost]
        public PostModelResponseDictionarystringMapPathInfo GetPathSegmentsMap(GetPathSegmentsMapModel model)
        {
            // Same inclusion flags as GetAllVehicles, plus an optional vehicle type that narrows
            // the brand and brand/model map.
            return new PostModelResponseDictionarystringMapPathInfo { Success = true, dict = Service(model.CodConc).GetPathSegmentsMap(model.includeNewVehicles, model.includeAllAccessories, model.filterStockWithDealerPolicies, model.onlyMotorCycles, model.vehiclesType) };
        }

        [HttpPost]
        public PostModelResponseListTransport GetSameTransports(GetSameTransportsModel model)
        {
            // Arguments are positional and mirror the service signature one to one, so each model
            // field, including onlyNearPrive and applyScarcicty, must stay paired with its
            // parameter when either side changes.
            return new PostModelResponseListTransport { Success = true, transportList = Service(model.CodConc).GetSameTransports(model.sameVehicleUID, model.max, model.onlyMacroUsageCode, model.sameBodyCode, model.sameBodyNearPrice, model.sameBodyAndFuel, model.sameBodyAndTransmission, model.SameBody, model.onlyNearPrive, model.randomVehicle, model.onlyWithPhoto, model.onlyMotorCycles, model.applyScarcicty, model.filterStockWithDealerPolicies, model.vehiclesType) };
        }

        [HttpPost]
        public PostModelResponseListTransport GetStockFilteredDTO(GetStockFilteredDTOModel model)
        {
            // filter falls back to FiltersDefault here, and the service falls back again to a new
            // FiltersDTO if both are null.
            return new PostModelResponseListTransport { Success = true, transportList = Service(model.CodConc).GetStockFilteredDTO(model.filter ?? model.FiltersDefault, model.filterStockWithDealerPolicies, model.separatesVehiclesFromVic, model.financialParams, model.includeAccessories, model.onlyMotorCycles, model.applyScarcicty, model.vehiclesType, model.orderExtra) };
        }

        [HttpPost]
        public PostModelResponsePaginatedStockFilteredDTOModel GetPaginatedStockFilteredDTO(GetPaginatedStockFilteredDTOModel model)
        {
            // The service builds the whole paginated response; inside it, model.page takes
            // priority over pageIndexRequested.
            var response = Service(model.CodConc).GetPaginatedStockFilteredDTO(model.page, model.filter ?? model.FiltersDefault, model.path, model.addedRouteValues, model.filterStockWithDealerPolicies, model.separatesVehiclesFromVic, model.financialParams, model.includeAccessories, model.onlyMotorCycles, model.applyScarcicty, model.vehiclesType, model.pageIndexRequested, model.PageSize, model.PaginationSize, model.orderExtra);
            // Success is the only field set here, after the service returns.
            response.Success = true;
            return response;
        }

        [HttpPost]
        public PostModelResponseStockSummaryDTO GetStockSummary(GetStockSummaryModel model)
        {
            return new PostModelResponseStockSummaryDTO { Success = true, summary = Service(model.CodConc).GetStockSummary(model.filters ?? model.FiltersDefault, model.slider, model.filterStockWithDealerPolicies, model.separatesVehiclesFromVic, model.financialParams, model.onlyMotorCycles, model.applyScarcicty, model.isDWSFordStock, model.includeAccessories, model.vehiclesType) };
        }

        [HttpPost]
        public PostModelResponseTransport GetTransport(GetTransportModel model)
        {
            // transport is null when the UID is missing, sold, of another dealer with the policy
            // flag set, or not "M" when isMotorCycle is set.
            return new PostModelResponseTransport { Success = true, transport = Service(model.CodConc).GetTransport(model.uid, model.filterStockWithDealerPolicies, model.isMotorCycle, model.vehiclesType) };
        }

        [HttpPost]
        public PostModelResponseTransport GetTransportSold(GetTransportSoldModel model)
        {
            // Looks only among sold vehicles and ignores the dealer code when matching.
            return new PostModelResponseTransport { Success = true, transport = Service(model.CodConc).GetTransportSold(model.uid, model.vehiclesType) };
        }

        [HttpPost]
        public PostModelResponse ClearVehiclesCache([FromQuery] int CodConc)
        {
            // CodConc comes from the query string; the cache is keyed by file path alone, so
            // clearing it through any dealer makes the shared file be reread for every dealer.
            return new PostModelResponse { Success = Service(CodConc).ClearVehiclesCache() };
        }

        [HttpPost]
        public PostModelResponse ClearVehiclesCacheV2(CodConcModel CodConc)
        {
            // Same as ClearVehiclesCache but reads the dealer code from a body model.
            return new PostModelResponse { Success = Service(CodConc.CodConc).ClearVehiclesCache() };
        }
    }
}
