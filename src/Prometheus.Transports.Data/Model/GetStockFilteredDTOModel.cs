/*
 * Carries the filter and flags for a stock filtering request and inherits CodConcModel. The
 * property names and defaults follow ITransportService.GetStockFilteredDTO's parameters.
 */
using SmileDealer.Utility.Const;
using Smiledealer.Core.Services.Financial;
using Smiledealer.Core.Services.Vehicles;
using System.Collections.Generic;

namespace Prometheus.Transports.Data.Model
{
	public class GetStockFilteredDTOModel : CodConcModel
	{
		public FiltersDTO filter { get; set; }
		public bool filterStockWithDealerPolicies { get; set; } = false;
		public bool separatesVehiclesFromVic { get; set; } = false;
		public List<PresetParameters> financialParams { get; set; }
		public bool includeAccessories { get; set; } = false;
		/// <summary>
		/// These two flags have no initializer, so they default to false like the explicitly
		/// initialized ones.
		/// </summary>
		public bool onlyMotorCycles { get; set; }
		public bool applyScarcicty { get; set; }
		
		public VehiclesType? vehiclesType { get; set; }

		/// <summary>
		/// When unset this holds default(OrderExtendedType), the same value as the service
		/// parameter's default.
		/// </summary>
		public OrderExtendedType orderExtra { get; set; }
	}
}
