/*
 * Request model for one transport by uid, with policy filtering and motorcycle mode off by
 * default, as in GetTransport.
 */
using SmileDealer.Utility.Const;

namespace Prometheus.Transports.Data.Model
{
	public class GetTransportModel : CodConcModel
	{
		public long uid { get; set; }
		public bool filterStockWithDealerPolicies { get; set; } = false;
		public bool isMotorCycle { get; set; } = false;
		public VehiclesType? vehiclesType { get; set; }
	}
}
