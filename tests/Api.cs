/*
 * Builds a TransportController from appsettings.json in the test output folder, optionally
 * pointing StockPath at another stock file.
 */
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;

namespace Prometheus.Transports.Tests
{
    /// <summary>
    /// TransportController on appsettings.json, as the program builds it
    /// </summary>
    internal static class Api
    {
        public static TransportController Controller(string stockPath = null)
        {
            var settings = new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory).AddJsonFile("appsettings.json");
            if (stockPath != null)
            {
                // Because this source is added after the JSON file, its StockPath wins over the
                // one in appsettings.json.
                settings.AddInMemoryCollection(new Dictionary<string, string> { ["StockPath"] = stockPath });
            }
            return new TransportController(settings.Build());
        }
    }
}
