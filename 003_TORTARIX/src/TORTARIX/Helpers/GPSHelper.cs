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

            double x1 = latitude1 * Math.PI / 180;
            double x2 = latitude2 * Math.PI / 180;
            double y = longitude2 - longitude1;
            if (y > 180)
            {
                y = y - 360;
            }
            else if (y < -180)
            {
                y = 360 + y;
            }
            y = y * Math.PI / 180;
            result.X = y * Math.Cos((x1 + x2) / 2) * ConsoleConstants.EARTH_RADIUS;
            result.Y = (x2 - x1) * ConsoleConstants.EARTH_RADIUS;
            return result;
        }

        /// <summary>
        /// Get the distance between point1 and point2(KM)
        /// </summary>
        public static double GetDistance(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            Point xyCoordinate = GetXYCoordinate(latitude1, longitude1, latitude2, longitude2);

            double distance = Math.Sqrt(xyCoordinate.X * xyCoordinate.X + xyCoordinate.Y * xyCoordinate.Y);

            return distance;
        }

        /// <summary>
        /// Convert xy coordinate system to GPS coordinate
        /// </summary>
        public static Tuple<double,double> GetGPSCoordinate(double latitude1, double longitude1,Point xyCoordinate)
        {
            double x1 = latitude1 * Math.PI / 180;
            double y = longitude1 * Math.PI / 180;

            double x2 = xyCoordinate.Y / ConsoleConstants.EARTH_RADIUS + x1;

            double y2;

            double cosVale = Math.Cos((x1 + x2) / 2);
            if(cosVale == 0 ||  xyCoordinate.X == 0)
            {
                y2 = y;
            }
            else
            {
                y2= xyCoordinate.X / (cosVale * ConsoleConstants.EARTH_RADIUS) + y;
            }

            double convertedLatitude2 = x2*180 / Math.PI;
            double convertedLongitude2 = y2 * 180 / Math.PI;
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
