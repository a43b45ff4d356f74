/*
 * Returns a fresh coordinate with latitude in [52, 53), longitude in [34, 35) and altitude in [2,
 * 3), drawn from one shared Random.
 */
using System;

namespace n_gps
{
    public class c_gps_coordinate_fetcher
    {
        public c_gps_coordinate_fetcher()
        {

        }

        public static c_gps_coordinate get_coordinate()
        {
            return new c_gps_coordinate(52 + cRandom.NextDouble(), 34 + cRandom.NextDouble(), 2 + cRandom.NextDouble());
        }

        private static Random cRandom = new Random();
    }
}
