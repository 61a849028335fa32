/*
 * Checks stock loading from stock.json through the controller: the unsold list and its flags,
 * single transports with their accessories, sold lookups, and that the stock stays cached until a
 * clear call. It ends with worked cases of the young driver rule on Transport. Uids sorts the
 * UIDs, so those assertions ignore order.
 */
using Prometheus.Transports.Data.Model;
using SmileDealer.Utility.Const;
using SmileDealer.Utility.model;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Prometheus.Transports.Tests
{
    public class StockServiceTests
    {
        private readonly TransportController api = Api.Controller();

        private long[] Uids(GetAllVehiclesModel model)
        {
            return api.GetAllVehicles(model).transportList.Select(x => x.UID).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void GetAllVehicles_GivesTheUnsoldStockWithItsFlags()
        {
            var all = api.GetAllVehicles(new GetAllVehiclesModel { CodConc = 1 }).transportList;
            // 1010 is missing because it is sold, as GetTransportSold shows.
            Assert.Equal(new long[] { 1001, 1002, 1003, 1004, 1005, 1006, 1007, 1008, 1009, 1011 }, all.Select(x => x.UID).OrderBy(x => x));
            Assert.All(all, x => Assert.Null(x.Accessories));
            // The same Transport instance comes back for another CodConc, so loaded transports are
            // shared across calls.
            Assert.Same(all[0], api.GetAllVehicles(new GetAllVehiclesModel { CodConc = 2 }).transportList[0]);
            // Accessories are filled only on request, and 1001 carries two.
            Assert.Equal(new[] { "Clima", "Cruise control" }, api.GetAllVehicles(new GetAllVehiclesModel { includeAllAccessories = true }).transportList.First(x => x.UID == 1001).Accessories);
            Assert.Equal(new long[] { 1002, 1004, 1006, 1008, 1009, 1011 }, Uids(new GetAllVehiclesModel { includeNewVehicles = false }));
            // With dealer policies applied, CodConc 2 sees only three transports.
            Assert.Equal(new long[] { 1007, 1008, 1009 }, Uids(new GetAllVehiclesModel { CodConc = 2, filterStockWithDealerPolicies = true }));
            Assert.Equal(new long[] { 1006 }, Uids(new GetAllVehiclesModel { onlyMotorCycles = true }));
        }

        [Fact]
        public void GetTransport_GivesTheUnsoldTransportWithAccessoriesOrNull()
        {
            Transport transport = api.GetTransport(new GetTransportModel { CodConc = 1, uid = 1001 }).transport;
            Assert.Equal("Fiesta", transport.Model);
            Assert.Equal(2, transport.Accessories.Count);
            // An unknown UID and a sold one both give null rather than an exception.
            Assert.Null(api.GetTransport(new GetTransportModel { uid = 42 }).transport);
            Assert.Null(api.GetTransport(new GetTransportModel { uid = 1010 }).transport);
            // Dealer policies and vehicle type act as they do on the list: 1001 is hidden from
            // CodConc 2 and is not a Vic, while 1005 is.
            Assert.Null(api.GetTransport(new GetTransportModel { CodConc = 2, uid = 1001, filterStockWithDealerPolicies = true }).transport);
            Assert.Null(api.GetTransport(new GetTransportModel { uid = 1001, vehiclesType = VehiclesType.Vic }).transport);
            Assert.NotNull(api.GetTransport(new GetTransportModel { uid = 1005, vehiclesType = VehiclesType.Vic }).transport);
        }

        [Fact]
        public void GetTransportSold_GivesOnlyTheSoldTransport()
        {
            Assert.True(api.GetTransportSold(new GetTransportSoldModel { uid = 1010 }).transport.Sold);
            Assert.Null(api.GetTransportSold(new GetTransportSoldModel { uid = 1001 }).transport);
        }

        [Fact]
        public void ClearVehiclesCache_ReadsTheChangedFileAgain()
        {
            string path = Path.GetTempFileName();
            File.Copy(Path.Combine(AppContext.BaseDirectory, "stock.json"), path, true);
            var changed = Api.Controller(path);
            Assert.Equal(10, changed.GetAllVehicles(new GetAllVehiclesModel()).transportList.Count);

            // Rewriting the file changes nothing until the cache is cleared, since the first load
            // is kept.
            File.WriteAllText(path, "[{\"UID\": 7, \"Brand\": \"Ford\"}]");
            Assert.Equal(10, changed.GetAllVehicles(new GetAllVehiclesModel()).transportList.Count);
            // ClearVehiclesCacheV2 and ClearVehiclesCache both force a reload from StockPath on
            // the next read.
            Assert.True(changed.ClearVehiclesCacheV2(new CodConcModel { CodConc = 1 }).Success);
            Assert.Equal(7, changed.GetAllVehicles(new GetAllVehiclesModel()).transportList.Single().UID);

            File.WriteAllText(path, "[]");
            Assert.True(changed.ClearVehiclesCache(1).Success);
            Assert.Empty(changed.GetAllVehicles(new GetAllVehiclesModel()).transportList);
            File.Delete(path);
        }

        [Fact]
        public void IsYoungDriverEnabled_AtMost70KwAnd55KwPerTonne()
        {
            // 70 kW at 1273 kg passes, since 70000 <= 55 * 1273 = 70015. 71 kW fails the 70 kW cap
            // whatever the weight, and 55 kW at 999 kg fails, since 55000 > 54945.
            Assert.True(new Transport { KW = 70, Weight = 1273 }.IsYoungDriverEnabled());
            Assert.False(new Transport { KW = 71, Weight = 2000 }.IsYoungDriverEnabled());
            Assert.False(new Transport { KW = 55, Weight = 999 }.IsYoungDriverEnabled());
        }
    }
}
