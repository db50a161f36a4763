using System;

namespace TORTARIX.Helpers
{
    /// <summary>
    /// The work that <see cref="TORTARIX.Command.BackgroundWorkerCommand"/> runs when devices and radios change: it recomputes the links.
    /// </summary>
    public static class BackgroundHelper
    {
        public static void DevicePositionChanged(object device)
        {
            throw new NotImplementedException();
        }

        public static void DeviceDeleted(object device)
        {
            throw new NotImplementedException();
        }

        public static void LinkParamChanged(object radio)
        {
            throw new NotImplementedException();
        }

        public static void RadioParamChanged(object radio)
        {
            throw new NotImplementedException();
        }
    }
}
