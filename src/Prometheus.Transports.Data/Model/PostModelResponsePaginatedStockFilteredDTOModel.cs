/*
 * Response for paginated stock: one page of transports, the filtered count, the pager and flags
 * derived from the stock.
 */
using System.Collections.Generic;
using System.Linq;
using Philoctetes.Model;
using Smiledealer.Core.Services.Vehicles;
using SmileDealer.Utility.model;

namespace Prometheus.Transports.Data.Model
{
	public class PostModelResponsePaginatedStockFilteredDTOModel : PostModelResponse
	{
		public List<Transport> transportList { get; set; }
		public FilterCheckEnabled filterCheckEnabled { get; set; }
		public int stockFilteredCount { get; set; }
		public PagerDTO pager { get; set; }
	}

	public class FilterCheckEnabled
	{
		public FilterCheckEnabled() { }

		public FilterCheckEnabled(List<Transport> stock)
		{
			// FirstOrDefault(...) != null tests whether any item matches. An empty list gives
			// false, and a null list throws.
			youngDriverEnabled = stock.FirstOrDefault(c => c.IsYoungDriverEnabled()) != null;
			// "S" and "s" both count. A null IsPromo or any other value does not.
			promoEnabled = stock.FirstOrDefault(c => c.IsPromo?.ToLower() == "s") != null;
		}

		public bool youngDriverEnabled { get; set; }
		public bool promoEnabled { get; set; }
	}
}
