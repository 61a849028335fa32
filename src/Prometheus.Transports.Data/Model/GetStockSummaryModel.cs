/*
 * Request model for a stock summary that inherits CodConcModel. Its properties mirror
 * ITransportService.GetStockSummary's optional parameters, and filters stays null unless sent.
 */
using SmileDealer.Utility.Const;
using Smiledealer.Core.Services.Financial;
using Smiledealer.Core.Services.Vehicles;
using System.Collections.Generic;

namespace Prometheus.Transports.Data.Model
{
	public class GetStockSummaryModel : CodConcModel
	{
		public FiltersDTO filters { get; set; }
		public bool slider { get; set; }
		public bool filterStockWithDealerPolicies { get; set; } = false;
		public bool separatesVehiclesFromVic { get; set; } = false;
		public List<PresetParameters> financialParams { get; set; }
		public bool includeAccessories { get; set; } = false;
		public bool onlyMotorCycles { get; set; }
		public bool applyScarcicty { get; set; }
		/// <summary>
		/// Starts true, matching the service default, so a caller must send false explicitly to
		/// turn it off.
		/// </summary>
		public bool isDWSFordStock { get; set; } = true;
		public VehiclesType? vehiclesType { get; set; }
	}
}
