/*
 * Response envelope for one Transport, returned by GetTransport and GetTransportSold.
 */
using Philoctetes.Model;
using SmileDealer.Utility.model;

namespace Prometheus.Transports.Data.Model
{
	public class PostModelResponseTransport : PostModelResponse
	{
		public Transport transport { get; set; }
	}
}
