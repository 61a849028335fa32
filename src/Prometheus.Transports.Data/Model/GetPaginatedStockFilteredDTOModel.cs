/*
 * Adds paging inputs to the stock filter request. The defaults (page 1, size 6, pagination 10)
 * match GetPaginatedStockFilteredDTO's optional parameters.
 */
using System.Collections.Generic;

namespace Prometheus.Transports.Data.Model
{

    public class GetPaginatedStockFilteredDTOModel : GetStockFilteredDTOModel
    {
        public int pageIndexRequested { get; set; } = 1;  
        public int PageSize { get; set; } = 6;            
        public int PaginationSize { get; set; } = 10;     

        public int? page { get; set; }

        public string path { get; set; } = null;              
        public Dictionary<string, string> addedRouteValues { get; set; } = null;  
    }
}
