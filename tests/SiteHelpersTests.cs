/*
 * Exercises the controller's site helpers against the stock.json test data: the query string and
 * H1 text built from filters, the brand and brand/model path map with its counts, and the list of
 * transports like a given one. Same reduces a GetSameTransports response to its UIDs in order, so
 * each assertion also checks the ranking.
 */
using Prometheus.Transports.Data.Model;
using SmileDealer.Utility.Const;
using Smiledealer.Core.Services.Vehicles;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Prometheus.Transports.Tests
{
    public class SiteHelpersTests
    {
        private readonly TransportController api = Api.Controller();

        private IEnumerable<long> Same(GetSameTransportsModel model)
        {
            return api.GetSameTransports(model).transportList.Select(x => x.UID);
        }

        [Fact]
        public void FiltersParametersToString_WritesTheFiltersAsQueryString()
        {
            var model = new FiltersParametersToStringModel { FiltersDefault = new FiltersDTO { brand = "Ford", model = "Fiesta", usedTransports = true }, vehiclesType = VehiclesType.Car };
            // Only the filters that are set appear, in the order shown, with bools written by
            // ToString as True; false flags such as newTransports are left out.
            Assert.Equal("brand=Ford&model=Fiesta&usedTransports=True&vehiclesType=Car", api.FiltersParametersToString(model).Message);
        }

        [Fact]
        public void GetPathSegmentsMap_MapsBrandsAndModelsWithTheirCounts()
        {
            // Keys are lower case with spaces turned into hyphens, one for each brand and one for
            // each brand/model, while model keeps its display form.
            var map = api.GetPathSegmentsMap(new GetPathSegmentsMapModel()).dict;
            Assert.Equal(12, map.Count);
            Assert.Equal(6, map["ford"].count);
            Assert.Null(map["ford"].model);
            Assert.Equal(3, map["ford/fiesta"].count);
            Assert.Equal("Transit Custom", map["ford/transit-custom"].model);
        }

        [Fact]
        public void GetSameTransports_GivesTheLikeTransportsNearestFirst()
        {
            // For UID 1001, max cuts the nine other transports down to the first four; an unknown
            // UID gives an empty list rather than an error.
            Assert.Equal(new long[] { 1002, 1007, 1011, 1008 }, Same(new GetSameTransportsModel { sameVehicleUID = 1001, max = 4 }));
            Assert.Empty(Same(new GetSameTransportsModel { sameVehicleUID = 4242 }));
        }

        [Fact]
        public void H1Tags_TakeOnlyTheTextFilters()
        {
            var filters = new FiltersDTO { brand = "Ford", model = "Fiesta", fuel = "Diesel", km0 = true };
            // For H1 text the string filters are joined with spaces and the km0 flag is dropped;
            // an empty model gives an empty string.
            Assert.Equal("Ford Fiesta Diesel", api.FiltersParametersToString(new FiltersParametersToStringModel { filters = filters, onlyForH1Tags = true }).Message);
            Assert.Equal("", api.FiltersParametersToString(new FiltersParametersToStringModel()).Message);
        }

        [Fact]
        public void PathSegments_FollowTheFlagsAndVehiclesType()
        {
            // With Vic only the Ford brand and its Transit Custom model remain; without new
            // vehicles the Ford count falls from 6 to 3.
            Assert.Equal(new[] { "ford", "ford/transit-custom" }, api.GetPathSegmentsMap(new GetPathSegmentsMapModel { vehiclesType = VehiclesType.Vic }).dict.Keys);
            Assert.Equal(3, api.GetPathSegmentsMap(new GetPathSegmentsMapModel { includeNewVehicles = false }).dict["ford"].count);
        }

        [Fact]
        public void SameTransports_KeepRules()
        {
            Assert.Equal(new long[] { 1002, 1011 }, Same(new GetSameTransportsModel { sameVehicleUID = 1001, sameBodyAndFuel = true }));
            Assert.Equal(new long[] { 1002, 1007, 1011, 1008 }, Same(new GetSameTransportsModel { sameVehicleUID = 1001, sameBodyAndTransmission = true }));
            Assert.Equal(new long[] { 1002, 1011, 1007, 1009 }, Same(new GetSameTransportsModel { sameVehicleUID = 1001, sameBodyCode = true, onlyWithPhoto = true, sameBodyNearPrice = false }));
            Assert.Equal(new long[] { 1002, 1004, 1006, 1011, 1008, 1009 }, Same(new GetSameTransportsModel { sameVehicleUID = 1001, onlyMacroUsageCode = "km 0, usata", sameBodyNearPrice = false }));
            Assert.Equal(new long[] { 1002 }, Same(new GetSameTransportsModel { sameVehicleUID = 1001, onlyNearPrive = true }));
        }

        [Fact]
        public void SameTransports_Orders()
        {
            // max 20 returns all nine other unsold transports, without the source 1001 itself.
            Assert.Equal(new long[] { 1002, 1007, 1011, 1008, 1009, 1004, 1003, 1006, 1005 }, Same(new GetSameTransportsModel { sameVehicleUID = 1001, max = 20 }));
            Assert.Equal(new long[] { 1002, 1011, 1007, 1008, 1009, 1003 }, Same(new GetSameTransportsModel { sameVehicleUID = 1001, sameBodyNearPrice = false, SameBody = true, max = 6 }));
            Assert.Equal(new long[] { 1004, 1009, 1001, 1007 }, Same(new GetSameTransportsModel { sameVehicleUID = 1003, applyScarcicty = true, max = 4 }));
        }
    }
}
