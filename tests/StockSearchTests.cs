/*
 * Checks stock search on the stock.json test data: filtering with default and explicit filters,
 * splits by usage and vehicle type, extra ordering, scarcity, the summary counts, and pagination
 * with its page links. Uids keeps the response order, and Page asks for a page of the /stock path
 * with brand=Ford added as a route value.
 */
using Prometheus.Transports.Data.Model;
using SmileDealer.Utility.Const;
using Smiledealer.Core.Services.Vehicles;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Prometheus.Transports.Tests
{
    public class StockSearchTests
    {
        private readonly TransportController api = Api.Controller();

        private IEnumerable<long> Uids(GetStockFilteredDTOModel model)
        {
            return api.GetStockFilteredDTO(model).transportList.Select(x => x.UID);
        }

        private PostModelResponsePaginatedStockFilteredDTOModel Page(int? page, int pageSize, int paginationSize)
        {
            return api.GetPaginatedStockFilteredDTO(new GetPaginatedStockFilteredDTOModel { page = page, PageSize = pageSize, PaginationSize = paginationSize, path = "/stock", addedRouteValues = new Dictionary<string, string> { ["brand"] = "Ford" } });
        }

        [Fact]
        public void GetStockFilteredDTO_FiltersTheStockWithTheDefaultFilters()
        {
            Assert.Equal(10, Uids(new GetStockFilteredDTOModel()).Count());
            // Lower-case "ford" still matches the Ford transports, and the used and km0 flags keep
            // both of those usages while leaving out the new ones.
            Assert.Equal(new long[] { 1002, 1004, 1011 }, Uids(new GetStockFilteredDTOModel { FiltersDefault = new FiltersDTO { brand = "ford", usedTransports = true, km0 = true } }));
        }

        [Fact]
        public void GetPaginatedStockFilteredDTO_GivesAPageWithItsPager()
        {
            // Page 2 with a size of 3 holds the fourth to sixth transports. Ten results make
            // ceil(10/3) = 4 pages, and each page link joins the path, the added route values and
            // the page number.
            var response = Page(2, 3, 3);
            Assert.Equal(new long[] { 1004, 1005, 1006 }, response.transportList.Select(x => x.UID));
            Assert.Equal(10, response.stockFilteredCount);
            Assert.True(response.filterCheckEnabled.youngDriverEnabled && response.filterCheckEnabled.promoEnabled);
            Assert.Equal(4, response.pager.totalPages);
            Assert.Equal("/stock?brand=Ford&page=3", response.pager.pages[3]);
        }

        [Fact]
        public void GetStockSummary_CountsTheStock()
        {
            var summary = api.GetStockSummary(new GetStockSummaryModel { slider = true, isDWSFordStock = false }).summary;
            // count 9 is the sum of 3 new, 4 used and 2 km0; with isDWSFordStock false, one
            // transport fewer is counted than the default 10.
            Assert.Equal(new[] { 9, 3, 4, 2 }, new[] { summary.count, summary.CountNew, summary.CountUsed, summary.CountKm0 });
            Assert.Equal(-15, summary.BestDiscountOnNew);
            Assert.Equal(5, summary.brands["Ford"]);
            Assert.Equal(new double?[] { 5900, 29900 }, new[] { summary.minPrice, summary.maxPrice });
            Assert.Equal(10, api.GetStockSummary(new GetStockSummaryModel()).summary.count);
        }

        [Fact]
        public void UsageFlagsAndVehiclesType_SplitTheStock()
        {
            // newTransports alone keeps four transports, the same ones that GetAllVehicles drops
            // when includeNewVehicles is false.
            Assert.Equal(new long[] { 1001, 1003, 1005, 1007 }, Uids(new GetStockFilteredDTOModel { filter = new FiltersDTO { newTransports = true } }));
            Assert.Equal(new long[] { 1005 }, Uids(new GetStockFilteredDTOModel { vehiclesType = VehiclesType.Vic }));
            // separatesVehiclesFromVic removes the single Vic transport, 1005, from an otherwise
            // unfiltered search.
            Assert.DoesNotContain(1005, Uids(new GetStockFilteredDTOModel { separatesVehiclesFromVic = true }));
            Assert.Equal(new long[] { 1006 }, Uids(new GetStockFilteredDTOModel { vehiclesType = VehiclesType.MotorCycle }));
        }

        [Fact]
        public void OrderExtra_PutsMoreImagesAndPricedTransportsFirst()
        {
            // CountAsc gives this fixed order over all ten transports; with PriceAsc, 1005 sorts
            // last.
            Assert.Equal(new long[] { 1001, 1002, 1003, 1006, 1011, 1007, 1009, 1004, 1005, 1008 }, Uids(new GetStockFilteredDTOModel { orderExtra = OrderExtendedType.CountAsc }));
            Assert.Equal(1005, Uids(new GetStockFilteredDTOModel { orderExtra = OrderExtendedType.PriceAsc }).Last());
        }

        [Fact]
        public void ModelFuelAndYoungDriver_KeepTheMatchingTransports()
        {
            // Model matching ignores case: FIESTA finds the three Fiesta transports.
            Assert.Equal(new long[] { 1001, 1002, 1011 }, Uids(new GetStockFilteredDTOModel { filter = new FiltersDTO { model = "FIESTA" } }));
            Assert.Equal(new long[] { 1003, 1007, 1008 }, Uids(new GetStockFilteredDTOModel { filter = new FiltersDTO { fuel = "ibrida" } }));
            Assert.Equal(new long[] { 1001, 1002, 1007, 1008 }, Uids(new GetStockFilteredDTOModel { filter = new FiltersDTO { youngDriver = true } }));
        }

        [Fact]
        public void Scarcity_KeepsOneTransportForEachVersion()
        {
            // applyScarcicty reduces the Ford new and km0 stock, without Vic, to two transports.
            Assert.Equal(new long[] { 1001, 1003 }, Uids(new GetStockFilteredDTOModel { filter = new FiltersDTO { brand = "Ford", newTransports = true, km0 = true }, separatesVehiclesFromVic = true, applyScarcicty = true }));
        }

        [Fact]
        public void Pager_LastPageAndWindowAroundTheCurrentPage()
        {
            Assert.Equal(new long[] { 1009 }, Page(4, 3, 3).transportList.Select(x => x.UID));
            // The window of PaginationSize pages stops at the last page, so page 9 of 10 shows
            // pages 7 to 10, while page 5 shows 3 to 6, two before it and one after.
            Assert.Equal(new[] { 7, 8, 9, 10 }, Page(9, 1, 4).pager.pages.Keys);
            Assert.Equal(new[] { 3, 4, 5, 6 }, Page(5, 1, 4).pager.pages.Keys);
            // A null page is read as page 1, and the window then starts at 1.
            var first = Page(null, 1, 4).pager;
            Assert.Equal(1, first.currentPage);
            Assert.Equal(new[] { 1, 2, 3, 4 }, first.pages.Keys);
        }
    }
}
