/*
 * Response envelope for a Transport list, returned by three controller operations.
 */
using Philoctetes.Model;
using SmileDealer.Utility.model;
using System.Collections.Generic;

namespace Prometheus.Transports.Data.Model
{
	public class PostModelResponseListTransport : PostModelResponse
	{
		public List<Transport> transportList { get; set; }
	}
}
