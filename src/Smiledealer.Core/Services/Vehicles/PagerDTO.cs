using System.Collections.Generic;

namespace Smiledealer.Core.Services.Vehicles
{
    /// <summary>
    /// Paginazione dello stock
    /// </summary>
    public class PagerDTO
    {
        /// <summary>
        /// Pagina corrente
        /// </summary>
        public int currentPage { get; set; }

        /// <summary>
        /// Numero di pagine
        /// </summary>
        public int totalPages { get; set; }

        /// <summary>
        /// Numero di pagina e suo link
        /// </summary>
        public Dictionary<int, string> pages { get; set; }
    }
}
