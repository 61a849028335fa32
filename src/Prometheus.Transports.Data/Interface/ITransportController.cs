/*
 * Declares the request and response operations for transport stock queries, one per
 * ITransportService operation. Most take a single request model and return a PostModelResponse
 * subtype that wraps the result, so every call gets the same response envelope.
 */
using Philoctetes.Model;
using Prometheus.Transports.Data.Model;

namespace Prometheus.Transports.Data.Interface
{
    public interface ITransportController
    {
        PostModelResponseString FiltersParametersToString(FiltersParametersToStringModel model);
        PostModelResponseListTransport GetAllVehicles(GetAllVehiclesModel model);
        PostModelResponseDictionarystringMapPathInfo GetPathSegmentsMap(GetPathSegmentsMapModel model);
        PostModelResponseListTransport GetSameTransports(GetSameTransportsModel model);
        PostModelResponseListTransport GetStockFilteredDTO(GetStockFilteredDTOModel model);
        PostModelResponsePaginatedStockFilteredDTOModel GetPaginatedStockFilteredDTO(GetPaginatedStockFilteredDTOModel model);
        PostModelResponseStockSummaryDTO GetStockSummary(GetStockSummaryModel model);
        PostModelResponseTransport GetTransport(GetTransportModel model);
        PostModelResponseTransport GetTransportSold(GetTransportSoldModel model);
        /// <summary>
        /// The obsolete form takes CodConc as a bare int. ClearVehiclesCacheV2 wraps it in a
        /// CodConcModel, which matches how the other request models carry it.
        /// </summary>
        [System.Obsolete]
        PostModelResponse ClearVehiclesCache(int CodConc);
        PostModelResponse ClearVehiclesCacheV2(CodConcModel CodConc);
    }
}
