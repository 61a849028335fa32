/*
 * Response envelope carrying the StockSummaryDTO built for a summary request.
 */
using Philoctetes.Model;
using Smiledealer.Core.Services.Vehicles;

namespace Prometheus.Transports.Data.Model
{
	public class PostModelResponseStockSummaryDTO : PostModelResponse
	{
		public StockSummaryDTO summary { get; set; }
	}
}
