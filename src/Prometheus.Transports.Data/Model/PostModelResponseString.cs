/*
 * Response envelope that returns the formatted filter text in Message.
 */
using Philoctetes.Model;

namespace Prometheus.Transports.Data.Model
{
	public class PostModelResponseString : PostModelResponse
	{
		public string Message { get; set; }
	}
}
