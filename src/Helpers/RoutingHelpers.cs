/*
 * Makes a table name a single routing-key segment: a blank name becomes "na", each "/", ".", "*"
 * and "#" becomes "_", and the result is lowercased, so "Table.1" gives "table_1".
 */
using System;
using System.Globalization;

namespace SymeVik.DataCradle.BusSdk.Helpers
{
    internal static class RoutingHelpers
    {
        public static string RouteKeyClean(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                name = "NA";
            name = name.Replace("/", "_");
            name = name.Replace(".", "_");
            name = name.Replace("*", "_");
            name = name.Replace("#", "_");
            return name.ToLower(CultureInfo.InvariantCulture);
        }
    }
}
