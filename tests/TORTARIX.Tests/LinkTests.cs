/*
 * Tests the RF link parts that need neither a dispatcher nor a floor plan: the families of
 * compatible protocols, the three range distances derived from a radio's link budget, and how a
 * network link relays changes to its devices' names. The range test recomputes free-space path
 * loss at 2400 MHz to check each distance against the budget. The link test reads ModelBase's
 * private PropertyChanged delegate to show that devices hold no handlers from links that have no
 * listeners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using TORTARIX.Helpers;
using TORTARIX.Models;
using Xunit;

namespace TORTARIX.Tests
{
    /// <summary>
    /// RF links. LinkHelper and BackgroundHelper work on the repository's radio and link dictionaries, which need
    /// WPF's dispatcher, and on the current floor plan (for the path loss unit): they can't run here.
    /// </summary>
    public class LinkTests
    {
        [Fact]
        public void ProtocolsShareANetworkWithinTheir80211BandFamily()
        {
            // b and g form one family, and a and n another, each listed in the same order
            // whichever member is asked for. A protocol outside 802.11 returns only itself.
            Assert.Equal(new[] { "802.11b", "802.11g" }, CommonHelper.GetPossibleProtocols("802.11g"));
            Assert.Equal(new[] { "802.11b", "802.11g" }, CommonHelper.GetPossibleProtocols("802.11b"));
            Assert.Equal(new[] { "802.11a", "802.11n" }, CommonHelper.GetPossibleProtocols("802.11n"));
            Assert.Equal(new[] { "WIHART" }, CommonHelper.GetPossibleProtocols("WIHART"));
        }

        [Fact]
        public void RFRangesAreWhereTheFadeMarginReachesTheQualityLimits()
        {
            ModelMetadataModel model = new ModelMetadataModel { ModelId = "MOD_X" };
            DeviceModel device = new DeviceModel(model, 1);
            // The link budget is 17 (power) + 3 (accessory gain) + 90 (the size of the -90
            // sensitivity) = 110.
            RadioMetadataModel radioMetadata = new RadioMetadataModel(model) { RadioId = 1, TransmissionPowerDefault = 17, DefaultProtocol = new Protocol_802_11_g() };
            radioMetadata.DefaultProtocol.ReceiverSensitivitySupported.Add(new ReceiverSensitivityModel(-90, 6000));
            radioMetadata.DefaultOperatingMode = new OperatingModeMetadataModel(radioMetadata) { Mode = "AP_INFRA" };
            RadioModel radio = new RadioModel(device, radioMetadata, null) { TotalAccessoriesGain = 3 };

            RFViewHelper.SetRFDistance(radio);

            // This is the free-space path loss in dB for f in MHz and d in km: 20·log10(f) +
            // 20·log10(d) + 32.44, with 2400 MHz for the 802.11g protocol.
            Func<double, double> pathLossAtKm = km => 20 * Math.Log10(2400) + 20 * Math.Log10(km) + 32.44;
            double linkBudget = 17 + 3 + 90;
            // Each range lies where the path loss equals the budget less a margin: 22 for good
            // (loss 88), 16 for medium (94) and 14 for poor (96). Good is therefore the shortest
            // distance and poor the longest.
            Assert.Equal(linkBudget - 22, pathLossAtKm(radio.RadioRFView.GoodRangeDistance), 6);
            Assert.Equal(linkBudget - 16, pathLossAtKm(radio.RadioRFView.MediumRangeDistance), 6);
            Assert.Equal(linkBudget - 14, pathLossAtKm(radio.RadioRFView.PoorRangeDistance), 6);
        }

        [Fact]
        public void LinkPassesOnItsDevicesNamesOnlyWhileListenedToSoDroppedLinksStayUnsubscribed()
        {
            ModelMetadataModel model = new ModelMetadataModel { ModelId = "MOD_L" };
            RadioMetadataModel radioMetadata = new RadioMetadataModel(model) { RadioId = 1, DefaultProtocol = new Protocol_WiHart() };
            DeviceModel device1 = new DeviceModel(model, 1);
            DeviceModel device2 = new DeviceModel(model, 2);
            RadioModel radio1 = new RadioModel(device1, radioMetadata, null);
            RadioModel radio2 = new RadioModel(device2, radioMetadata, null);
            // These 50 links are dropped without ever getting a listener. If creating a link
            // subscribed to its devices, the null checks at the end would fail.
            for (int i = 0; i < 50; i++)
            {
                new NetworkLinkModel(radio1, radio2);
            }

            INotifyPropertyChanged link = new NetworkLinkModel(radio1, radio2);
            List<string> heard = new List<string>();
            PropertyChangedEventHandler listener = (sender, e) => heard.Add(e.PropertyName);
            link.PropertyChanged += listener;
            // While the listener is attached, each name change is relayed as DeviceName1 or
            // DeviceName2, according to which end of the link changed.
            device1.DeviceName = "A";
            device2.DeviceName = "B";
            link.PropertyChanged -= listener;
            // This change comes after the listener is removed, so it must not be heard, leaving
            // exactly two entries.
            device1.DeviceName = "C";

            Assert.Equal(new[] { "DeviceName1", "DeviceName2" }, heard);
            // A null delegate means none of the 51 links left a handler on either device.
            FieldInfo handlers = typeof(ModelBase).GetField("PropertyChanged", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Null(handlers.GetValue(device1));
            Assert.Null(handlers.GetValue(device2));
        }
    }
}
