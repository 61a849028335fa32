/*
 * Checks the featured-transport helpers of TransportUtility on a TransportService built on
 * stock.json: the given UIDs come first, then transports of the listed brand and model pairs, with
 * optional brand, non-empty member and predicate filters. Featured calls the variant that fills,
 * NoFill the one that does not, and both reduce the result to UIDs in order.
 */
using Prometheus.Transports.Data.Util;
using SmileDealer.Utility.model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Xunit;

namespace Prometheus.Transports.Tests
{
    public class TransportUtilityTests
    {
        private readonly TransportService service = new TransportService(1, Path.Combine(AppContext.BaseDirectory, "stock.json"));
        /// <summary>
        /// Left null; it only lets the member expressions name a Transport property such as
        /// Transmission.
        /// </summary>
        private readonly Transport t = null;

        private static List<Tuple<string, string>> Models(params string[] models)
        {
            // Pairs each model with Fiat for Panda and with Ford for any other, so Fiesta becomes
            // (Ford, Fiesta).
            return models.Select(m => Tuple.Create(m == "Panda" ? "Fiat" : "Ford", m)).ToList();
        }

        private IEnumerable<long> Featured(List<long> uids, TransportUtilityFilterDTO filt, List<Tuple<string, string>> models, List<string> brands = null, List<Expression<Func<object>>> members = null, List<Func<Transport, bool>> predicates = null)
        {
            return TransportUtility.SetFeatureTransport(service, uids, filt, models, brands, 20, membersNotNullOrEmpty: members, predicates: predicates).Select(x => x.UID);
        }

        private IEnumerable<long> NoFill(List<long> uids, List<Tuple<string, string>> models, bool uniqueFirst)
        {
            return TransportUtility.SetFeatureTransportNoFill(service, uids, TransportUtility.GetFiltersDTO(), models, null, 20, uniqueFirst: uniqueFirst).Select(x => x.UID);
        }

        [Fact]
        public void SetFeatureTransport_GivesTheUidsThenTheModels()
        {
            Assert.Equal(new long[] { 1009, 1001, 1002, 1011 }, Featured(new List<long> { 1009 }, TransportUtility.GetFiltersDTO(), Models("Fiesta")));
        }

        [Fact]
        public void SetFeatureTransportNoFill_GivesTheUidsThenTheModels()
        {
            Assert.Equal(new long[] { 1004, 1001, 1002, 1011 }, NoFill(new List<long> { 1004 }, Models("Fiesta"), false));
        }

        [Fact]
        public void UidsFirst_NoTransportTwice()
        {
            // 1002 comes first from the UIDs and is not repeated among the Fiesta matches.
            Assert.Equal(new long[] { 1002, 1001, 1011 }, Featured(new List<long> { 1002 }, TransportUtility.GetFiltersDTO(), Models("Fiesta")));
        }

        [Fact]
        public void NothingMatches_FillsWithTheFilteredStockOnlyWithFill()
        {
            // Mustang matches nothing, so the fill variant returns the stock that passes the
            // usedTransports filter instead, while NoFill returns nothing.
            Assert.Equal(new long[] { 1004, 1006, 1011, 1008 }, Featured(null, TransportUtility.GetFiltersDTO(usedTransports: true), Models("Mustang")));
            Assert.Empty(NoFill(null, Models("Mustang"), true));
        }

        [Fact]
        public void MembersNotNullOrEmpty_OnAStringAndOnANumber()
        {
            // Brands narrow the result to Honda and Ford, and a member expression keeps transports
            // whose member is not null or empty; on NumPhoto this drops 1005 and 1008.
            Assert.Equal(new long[] { 1001, 1002, 1003, 1004, 1005, 1011 }, Featured(null, TransportUtility.GetFiltersDTO(), null, new List<string> { "honda", "ford" }, new List<Expression<Func<object>>> { () => t.Transmission }));
            Assert.Equal(new long[] { 1001, 1002, 1003, 1004, 1006, 1011, 1007, 1009 }, Featured(null, TransportUtility.GetFiltersDTO(), null, null, new List<Expression<Func<object>>> { () => t.NumPhoto }));
        }

        [Fact]
        public void Predicates_KeepTheMatchingTransports()
        {
            // A predicate of KW below 60 leaves five transports.
            Assert.Equal(new long[] { 1001, 1002, 1006, 1007, 1008 }, Featured(null, TransportUtility.GetFiltersDTO(), null, predicates: new List<Func<Transport, bool>> { x => x.KW < 60 }));
        }

        [Fact]
        public void UniqueFirst_PutsOneTransportOfEachVersionFirst()
        {
            // uniqueFirst puts 1001, 1011 and 1007 ahead of 1002, after the given 1009.
            Assert.Equal(new long[] { 1009, 1001, 1011, 1007, 1002 }, NoFill(new List<long> { 1009 }, Models("Fiesta", "Panda"), true));
        }

        [Fact]
        public void Statistics_CountTheUsagesAndTheBestDiscountOnNew()
        {
            var stats = TransportUtility.SetFeatureTransportAndTransportStatsViewModel(service, null, TransportUtility.GetFiltersDTO(), Models("Fiesta", "Panda"), null, 10);
            // Expects 2 new, 1 used and 1 km0 with the Fiesta and Panda models, and the same -15
            // best discount on new as the stock summary.
            Assert.Equal(new[] { 2, 1, 1 }, new[] { stats.CountNew, stats.CountUsed, stats.CountKm0 });
            Assert.Equal(-15, stats.BestDiscountOnNew);
        }
    }
}
