/*
 * Converts between latitude/longitude pairs and a local flat X/Y offset, using a flat
 * approximation scaled by ConsoleConstants.EARTH_RADIUS. GetXYCoordinate turns the latitude
 * difference into Y, and the longitude difference times the cosine of the mean latitude into X.
 * GetDistance takes the straight-line length of that offset. GetGPSCoordinate inverts the mapping,
 * turning an origin plus an offset back into degrees.
 */
using System;
using System.Windows;

namespace TORTARIX.Helpers
{
    public static class GPSHelper
    {
        /// <summary>
        /// Get the GPS coordinate between each points
        /// Returns a XY coordinate system value which is related to the latitude1 and longitude1
        /// </summary>
        public static Point GetXYCoordinate(double latitude1, double longitude1, double latitude2,double longitude2)
        {
            Point result = new Point();

            double latitude1Radians = latitude1 * Math.PI / 180;
            double latitude2Radians = latitude2 * Math.PI / 180;
            double longitudeDifference = longitude2 - longitude1;
            // Wraps the longitude difference into -180..180 so the offset takes the short way
            // across the antimeridian; for example, 179 to -179 gives -358, which becomes +2.
            if (longitudeDifference > 180)
            {
                longitudeDifference = longitudeDifference - 360;
            }
            else if (longitudeDifference < -180)
            {
                longitudeDifference = 360 + longitudeDifference;
            }
            longitudeDifference = longitudeDifference * Math.PI / 180;
            // The mean-latitude cosine shrinks east-west distances away from the equator; at a
            // mean latitude of 60 degrees, one degree of longitude counts as half a degree of
            // latitude.
            result.X = longitudeDifference * Math.Cos((latitude1Radians + latitude2Radians) / 2) * ConsoleConstants.EARTH_RADIUS;
            result.Y = (latitude2Radians - latitude1Radians) * ConsoleConstants.EARTH_RADIUS;
            return result;
        }

        /// <summary>
        /// Get the distance between point1 and point2(KM)
        /// </summary>
        public static double GetDistance(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            Point xyCoordinate = GetXYCoordinate(latitude1, longitude1, latitude2, longitude2);

            return Math.Sqrt(xyCoordinate.X * xyCoordinate.X + xyCoordinate.Y * xyCoordinate.Y);
        }

        /// <summary>
        /// Convert xy coordinate system to GPS coordinate
        /// </summary>
        public static Tuple<double,double> GetGPSCoordinate(double latitude1, double longitude1,Point xyCoordinate)
        {
            double latitude1Radians = latitude1 * Math.PI / 180;
            double longitude1Radians = longitude1 * Math.PI / 180;

            // Latitude is recovered first because the cosine below needs the mean of both
            // latitudes, matching the forward formula.
            double latitude2Radians = xyCoordinate.Y / ConsoleConstants.EARTH_RADIUS + latitude1Radians;

            double longitude2Radians;

            double cosVale = Math.Cos((latitude1Radians + latitude2Radians) / 2);
            // A zero cosine happens at a pole mean latitude and would divide by zero, so the
            // longitude is left at the origin's; a zero X gives the same result without dividing.
            if(cosVale == 0 ||  xyCoordinate.X == 0)
            {
                longitude2Radians = longitude1Radians;
            }
            else
            {
                longitude2Radians= xyCoordinate.X / (cosVale * ConsoleConstants.EARTH_RADIUS) + longitude1Radians;
            }

            double convertedLatitude2 = latitude2Radians*180 / Math.PI;
            double convertedLongitude2 = longitude2Radians * 180 / Math.PI;
            // Folds the result back into -180..180 with one shift of 360; for example, 181 becomes
            // -179.
            if (convertedLongitude2 > 180)
            {
                convertedLongitude2 = convertedLongitude2 - 360;
            }
            else if (convertedLongitude2 < -180)
            {
                convertedLongitude2 = convertedLongitude2 + 360;
            }

            return new Tuple<double,double>(convertedLatitude2,convertedLongitude2);
        }
    }
}
