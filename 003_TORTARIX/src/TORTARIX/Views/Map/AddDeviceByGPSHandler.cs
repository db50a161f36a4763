/*
 * Callback signature that passes an operating mode, a map point, a GPS coordinate pair and network
 * ids keyed by radio metadata.
 */
using System;
using System.Collections.Generic;
using TORTARIX.Models;

namespace TORTARIX.Views.Map
{
    public delegate void AddDeviceByGPSHandler(OperatingModeMetadataModel selectedOperationalMode,
                                               System.Windows.Point xyCoordinate,
                                               Tuple<double, double> gpsCoordinate,
                                               Dictionary<RadioMetadataModel, string> networkIds);
}
