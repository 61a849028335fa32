/*
 * Request for a sold transport: uid plus an optional vehicle type.
 */
using SmileDealer.Utility.Const;

namespace Prometheus.Transports.Data.Model
{
	public class GetTransportSoldModel : CodConcModel
	{
		public long uid { get; set; }
		public VehiclesType? vehiclesType { get; set; }
	}
}
