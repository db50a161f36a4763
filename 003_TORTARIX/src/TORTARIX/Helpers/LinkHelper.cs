/*
 * Builds and maintains the shared table of radio-to-radio links in AppRepository.LinkDictionary
 * from device positions and radio settings, and picks which links to keep by each radio's protocol
 * and operating mode. Each candidate link gets its quality from CalculateLinkQuality, which turns
 * the distance between the two devices into free-space path loss, received signal and fade margin
 * in both directions, then maps the margin to a LinkQuality band. AddLinks, DeleteLinks,
 * ModifyLinks and ModifyAllLinks take a class-wide lock. CalculateLinks, ModifyLinks and
 * DeleteRadioLinks also lock both repository dictionaries and dispatch on protocol and mode to a
 * per-topology routine. Ad hoc and bridge routines add or refresh links to peers in the network,
 * while infrastructure, point-to-point and WiHART routines clear and rebuild a network's links,
 * with WiHART endpoints and infrastructure repeaters placed level by level outward from the access
 * point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TORTARIX.Models;
using TORTARIX.Repository;

namespace TORTARIX.Helpers
{
    /// <summary>
    /// All members are static and work on the one AppRepository instance, so every call reads and
    /// writes the same RadioDictionary and LinkDictionary. Links are stored under their LinkKey1
    /// and looked up through CommonHelper.GetLinkKey. Several routines try both radio orders
    /// because a pair may have been stored either way round.
    /// </summary>
    public static class LinkHelper
    {
        /// <summary>
        /// Class-wide monitor taken by AddLinks, DeleteLinks, both ModifyLinks overloads and
        /// ModifyAllLinks. A C# lock can be re-entered by the thread that holds it, so
        /// ModifyAllLinks and ModifyLinks(DeviceModel) can call ModifyLinks(RadioModel), which
        /// locks it again, without blocking themselves.
        /// </summary>
        static object _syncRoot = new Object();
        /// <summary>
        /// Gives radio1 a single link to radio2, or clears all of radio1's links when radio2 is
        /// null. The old links are only replaced when the new pair actually reaches at least the
        /// lowest quality band. In both cases the infrastructure endpoints of radio1's network are
        /// re-linked afterwards.
        /// </summary>
        public static void CalculateSingleLink(RadioModel radio1, RadioModel radio2)
        {
            NetworkLinkModel networkLink;
            if (radio2 != null)
            {
                // Reuses a stored link for the pair if one exists, so its quality fields are
                // refreshed in place. Otherwise a fresh, not yet stored model is built.
                networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(radio1, radio2));
                if (networkLink == null)
                {
                    networkLink = new NetworkLinkModel(radio1, radio2);
                }
                CalculateLinkQuality(networkLink);
                // On NoLink nothing in the dictionary changes for radio1, so its existing links
                // survive a failed attempt to connect to radio2.
                if (networkLink.LinkQuality != LinkQuality.NoLink)
                {
                    //remove rest
                    AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio1.RadioKey == radio1.RadioKey).ToList().ForEach(l =>
                    {
                        AppRepository.Instance.LinkDictionary.Remove(l.LinkKey1);
                    });

                    // The two removal passes together drop every link with radio1 at either end.
                    // Each query is copied with ToList before ForEach removes entries, so
                    // LinkDictionary is not changed while its Values are being enumerated. The
                    // link fetched above may be among those removed, which is why it is added back
                    // by key below.
                    AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio2.RadioKey == radio1.RadioKey).ToList().ForEach(l =>
                    {
                        AppRepository.Instance.LinkDictionary.Remove(l.LinkKey1);
                    });

                    if (!AppRepository.Instance.LinkDictionary.ContainsKey(networkLink.LinkKey1))
                    {
                        AppRepository.Instance.LinkDictionary.Add(networkLink.LinkKey1, networkLink);
                    }
                }
            }
            else
            {
                // With no second radio, only the removal of every link touching radio1 happens. No
                // new link is created.
                AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio1.RadioKey == radio1.RadioKey).ToList().ForEach(l =>
                {
                    AppRepository.Instance.LinkDictionary.Remove(l.LinkKey1);
                });

                AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio2.RadioKey == radio1.RadioKey).ToList().ForEach(l =>
                {
                    AppRepository.Instance.LinkDictionary.Remove(l.LinkKey1);
                });
            }

            // The removals above can take away an endpoint's chosen link, so each EP_INFRA radio
            // in radio1's network picks its access point or repeater link again.
            AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "EP_INFRA" && r.NetworkId == radio1.NetworkId).ToList().ForEach(r =>
            {
                CalculateEndPointInfrastructureLinks(r);
            });
        }

        /// <summary>
        /// Returns the repeater-mode radios (RP_ADHOC, RP_INFRA or RP_PTP) that the selected radio
        /// could reach with a quality above NoLink. The search covers every network, because no
        /// NetworkId filter is applied. Nothing is added to LinkDictionary here.
        /// </summary>
        public static List<RadioModel> GetAvailableRadios(RadioModel SelectedRadio)
        {
            List<RadioModel> availableRadios = new List<RadioModel>();
            NetworkLinkModel networkLink;
            foreach (RadioModel radio in AppRepository.Instance.RadioDictionary.Values)
            {
                if (radio.CurrentOperatingMode.Mode == "RP_ADHOC" || radio.CurrentOperatingMode.Mode == "RP_INFRA" || radio.CurrentOperatingMode.Mode == "RP_PTP")
                {
                    if (radio != SelectedRadio)
                    {
                        // When a link for this pair is already stored, CalculateLinkQuality
                        // overwrites its distance, RSSI and fade margin fields, so this query
                        // updates stored links as a side effect.
                        networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(SelectedRadio, radio));
                        if (networkLink == null)
                        {
                            networkLink = new NetworkLinkModel(SelectedRadio, radio);
                        }
                        CalculateLinkQuality(networkLink);
                        if (networkLink.LinkQuality != LinkQuality.NoLink)
                        {
                            availableRadios.Add(radio);
                        }
                    }
                }

            }
            return availableRadios;
        }
        /// <summary>
        /// Fills every computed field of the link. It first finds the planar distance between the
        /// two devices, then one path loss for that distance. It then finds the RSSI and fade
        /// margin at each end, treating each radio in turn as transmitter, and maps each margin to
        /// a band. The link's quality is whichever of the two bands is greater in LinkQuality
        /// order.
        /// </summary>
        private static void CalculateLinkQuality(NetworkLinkModel networkLinkModel)
        {
            double deltaX = networkLinkModel.Radio1.Device.DeviceCoordinate.X - networkLinkModel.Radio2.Device.DeviceCoordinate.X;
            double deltaY = networkLinkModel.Radio1.Device.DeviceCoordinate.Y - networkLinkModel.Radio2.Device.DeviceCoordinate.Y;
            // Distance is in the floor plan's drawing units. For example, devices at (0,0) and
            // (30,40) give deltaX -30, deltaY -40 and a distance of 50. CalculateFreeSpacePathLoss
            // converts that to metres.
            networkLinkModel.Distance = Math.Sqrt(((deltaX) * (deltaX)) + ((deltaY) * (deltaY)));
            // Only Radio1's operating frequency is used, and the same path loss serves both
            // directions below.
            networkLinkModel.PathLoss = CalculateFreeSpacePathLoss(networkLinkModel.Distance, networkLinkModel.Radio1.OperatingFrequencyValue);
            double rssi, fadeMargin;
            CalculateRssiAndFadeMargin(networkLinkModel.PathLoss, networkLinkModel.Radio1, networkLinkModel.Radio2, out rssi, out fadeMargin);
            networkLinkModel.RssiAtDevice2 = rssi;
            networkLinkModel.FadeMarginAtDevice2 = fadeMargin;
            // Direction Radio1 to Radio2, judged against Radio2's receiver sensitivity.
            LinkQuality linkQuality1 = DetermineLinkQuality(networkLinkModel.Radio2.CurrentProtocol,
                    networkLinkModel.FadeMarginAtDevice2);
            // The same out variables are reused for the reverse direction, so the first
            // direction's values must be copied into the model before this call.
            CalculateRssiAndFadeMargin(networkLinkModel.PathLoss, networkLinkModel.Radio2, networkLinkModel.Radio1, out rssi, out fadeMargin);

            networkLinkModel.RssiAtDevice1 = rssi;
            networkLinkModel.FadeMarginAtDevice1 = fadeMargin;
            LinkQuality linkQuality2 = DetermineLinkQuality(networkLinkModel.Radio1.CurrentProtocol,
                    networkLinkModel.FadeMarginAtDevice1);

            // On a tie linkQuality1 is taken, which gives the same result as taking linkQuality2.
            if (linkQuality1 >= linkQuality2)
            {
                networkLinkModel.LinkQuality = linkQuality1;
            }
            else
            {
                networkLinkModel.LinkQuality = linkQuality2;
            }
        }
        /// <summary>
        /// Applies the free-space formula 20·log10(f) + 20·log10(d in km) + FREE_SPACE_CONSTANT,
        /// after converting the floor-plan distance to metres with the current floor plan's unit
        /// and dividing by 1000. For example, a frequency of 2400 and a distance that converts to
        /// 1000 m give 67.6 + 0 plus the constant. A distance of zero makes Math.Log10 return
        /// negative infinity, and so does the whole path loss.
        /// </summary>
        public static double CalculateFreeSpacePathLoss(double distance, double frequency)
        {
            double distanceInKm = CommonHelper.ConvertToMeter(distance, AppRepository.Instance.CurrentFloorPlanModel.Unit)/1000;
            return (20 * Math.Log10(frequency)) + (20 * Math.Log10(distanceInKm))
                    + (ConsoleConstants.FREE_SPACE_CONSTANT);
        }
        /// <summary>
        /// RSSI is transmit power plus transmitter accessory gain, minus path loss, plus receiver
        /// accessory gain. The fade margin is RSSI minus the receiver's sensitivity. For example,
        /// power 20, transmitter gain 2, path loss 100 and receiver gain 3 give RSSI -75; with
        /// sensitivity -90 the fade margin is 15. An infinite negative path loss yields infinite
        /// RSSI and margin.
        /// </summary>
        private static void CalculateRssiAndFadeMargin(double freeSpacePathLoss, RadioModel transmitterRadio, RadioModel receiverRadio, out double rssi, out double fadeMargin)

        {

            rssi = (transmitterRadio.TransmissionPower + transmitterRadio.TotalAccessoriesGain)
                    - freeSpacePathLoss + receiverRadio.TotalAccessoriesGain;
            fadeMargin = rssi - receiverRadio.ReceiverSensitivity.ReceiverSensitivity;

        }
        /// <summary>
        /// Maps a fade margin onto half-open bands. Below POOR_FADE_FACTOR is NoLink, then Poor up
        /// to MEDIUM_FADE_FACTOR, Medium up to GOOD_FADE_FACTOR, and Good at or above it. A margin
        /// equal to a threshold falls in the higher band. A NaN margin fails every comparison and
        /// stays NoLink, and positive infinity counts as Good.
        /// </summary>
        private static LinkQuality DetermineLinkQuality(WirelessProtocol protocol, double fadeMargin)
        {
            LinkQuality linkQuality = LinkQuality.NoLink;

            if (fadeMargin < ConsoleConstants.POOR_FADE_FACTOR)
                linkQuality = LinkQuality.NoLink;
            else if (fadeMargin >= ConsoleConstants.POOR_FADE_FACTOR && fadeMargin < ConsoleConstants.MEDIUM_FADE_FACTOR)
                linkQuality = LinkQuality.Poor;
            else if (fadeMargin >= ConsoleConstants.MEDIUM_FADE_FACTOR && fadeMargin < ConsoleConstants.GOOD_FADE_FACTOR)
                linkQuality = LinkQuality.Medium;
            else if (fadeMargin >= ConsoleConstants.GOOD_FADE_FACTOR)
                linkQuality = LinkQuality.Good;

            return linkQuality;
        }
        /// <summary>
        /// Runs CalculateLinks for each radio of a newly added device that already belongs to a
        /// network. The whole loop runs under the class lock, so the device's radios are processed
        /// together.
        /// </summary>
        public static void AddLinks(DeviceModel deviceModel)
        {
            RadioModel radio1, radio2;
            lock (_syncRoot)
            {
                foreach (int radioId in deviceModel.DeviceMetadata.Radios.Keys)
                {
                    // Each radio id in the device metadata must already have a RadioModel in
                    // RadioDictionary under the key CommonHelper.GetRadioKey builds for it.
                    radio1 = AppRepository.Instance.RadioDictionary[CommonHelper.GetRadioKey(deviceModel, radioId)];

                    if (radio1.NetworkId != null)
                    {
                        CalculateLinks(radio1);
                    }
                }
            }
        }
        /// <summary>
        /// Entry point for computing the links of one radio. Radios with no NetworkId are ignored.
        /// The class lock is not taken here, only the two dictionary locks.
        /// </summary>
        public static void CalculateLinks(RadioModel radio)
        {
            if (radio.NetworkId != null)
            {
                try
                {


                    // Both dictionaries are locked in the order RadioDictionary then
                    // LinkDictionary, which is the same order CalculateLinks, DeleteRadioLinks and
                    // ModifyLinks all use.
                    AppRepository.Instance.RadioDictionary.Lock();
                    AppRepository.Instance.LinkDictionary.Lock();
                    // For WiHART radios only AP_ADHOC and EP_ADHOC are handled, and an endpoint
                    // change rebuilds its access point's whole network. Any other mode, in either
                    // switch, leaves the links unchanged.
                    if (radio.CurrentProtocol.ProtocolName == "WIHART")
                    {
                        switch (radio.CurrentOperatingMode.Mode)
                        {
                            case "AP_ADHOC":
                                CalculateAccessPointWihartLinks(radio);
                                break;
                            case "EP_ADHOC":
                                CalculateEndPointWihartLinks(radio);
                                break;
                        }
                    }
                    else
                    {
                        switch (radio.CurrentOperatingMode.Mode)
                        {
                            case "EP_PTP":
                            case "AP_PTP":
                            case "RP_PTP":
                                CalculatePointToPointLinks(radio);
                                break;
                            case "EP_INFRA":
                                CalculateEndPointInfrastructureLinks(radio);
                                break;
                            case "RP_INFRA":
                                // Passing true makes the repeater rebuild also re-link the
                                // network's infrastructure endpoints, because the rebuild removes
                                // their links too.
                                CalculateRepeaterInfrastructureLinks(radio, true, null);
                                break;
                            case "AP_INFRA":
                                CalculateAccessPointInfrastructureLinks(radio);
                                break;
                            case "EP_ADHOC":
                                CalculateEndPointAdhocLinks(radio);
                                break;
                            case "RP_ADHOC":
                                CalculateRepeaterAdhocLinks(radio);
                                break;
                            case "AP_ADHOC":
                                CalculateAccessPointAdhocLinks(radio);
                                break;
                            case "BRIDGE_ADHOC":
                                CalculateAdhocBridgeLinks(radio);
                                break;
                        }

                    }
                }
                finally
                {
                    // Both locks are released even if a calculation throws, so a failed
                    // recalculation does not leave the repository locked.
                    AppRepository.Instance.RadioDictionary.ReleaseLock();
                    AppRepository.Instance.LinkDictionary.ReleaseLock();
                }
            }
        }

        /// <summary>
        /// Keeps the point-to-point network of one access point, at most one repeater and at most
        /// one endpoint as a single path. The path runs either access point to endpoint directly,
        /// or access point to repeater to endpoint, whichever first hop CompareLinks keeps. The
        /// radio passed in only supplies the NetworkId.
        /// </summary>
        private static void CalculatePointToPointLinks(RadioModel radio)
        {
            // SingleOrDefault returns null when a role is missing and throws
            // InvalidOperationException when two radios of the same role share the network, so
            // each role is expected at most once.
            RadioModel AccessPointPTPRadio = AppRepository.Instance.RadioDictionary.Values.SingleOrDefault(r => r.CurrentOperatingMode.Mode == "AP_PTP" && r.NetworkId == radio.NetworkId);
            RadioModel EndPointPTPRadio = AppRepository.Instance.RadioDictionary.Values.SingleOrDefault(r => r.CurrentOperatingMode.Mode == "EP_PTP" && r.NetworkId == radio.NetworkId);
            RadioModel RepeaterPTPRadio = AppRepository.Instance.RadioDictionary.Values.SingleOrDefault(r => r.CurrentOperatingMode.Mode == "RP_PTP" && r.NetworkId == radio.NetworkId);
            NetworkLinkModel networkLink1 = null, networkLink2 = null, networkLink3 = null;
            // With both a repeater and an endpoint, the two candidate first hops are computed
            // without being stored, and only the one CompareLinks keeps is added.
            if (RepeaterPTPRadio != null && EndPointPTPRadio != null)
            {
                networkLink1 = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(AccessPointPTPRadio, RepeaterPTPRadio));
                if (networkLink1 == null)
                {
                    networkLink1 = new NetworkLinkModel(AccessPointPTPRadio, RepeaterPTPRadio);
                }
                CalculateLinkQuality(networkLink1);
                networkLink2 = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(AccessPointPTPRadio, EndPointPTPRadio));
                if (networkLink2 == null)
                {
                    networkLink2 = new NetworkLinkModel(AccessPointPTPRadio, EndPointPTPRadio);
                }
                CalculateLinkQuality(networkLink2);

                NetworkLinkModel linkToKeep = null;
                linkToKeep = CompareLinks(networkLink1, networkLink2);
                if (!AppRepository.Instance.LinkDictionary.ContainsKey(linkToKeep.LinkKey1))
                {
                    AppRepository.Instance.LinkDictionary.Add(linkToKeep.LinkKey1, linkToKeep);
                }

                // Any stored repeater-to-endpoint link is looked up here so it can be dropped or
                // reused depending on which first hop was kept.
                networkLink3 = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(RepeaterPTPRadio, EndPointPTPRadio));
                // Direct access point to endpoint path kept, so the repeater is cut out entirely
                // and both of its links are removed.
                if (linkToKeep == networkLink2)
                {
                    AppRepository.Instance.LinkDictionary.Remove(networkLink1.LinkKey1);
                    if (networkLink3 != null)
                        AppRepository.Instance.LinkDictionary.Remove(networkLink3.LinkKey1);
                }
                else
                {
                    // Repeater path kept, so the direct link is dropped and the second hop is
                    // created if missing. The second hop's quality is computed after it is stored,
                    // and it is kept whatever its quality.
                    AppRepository.Instance.LinkDictionary.Remove(networkLink2.LinkKey1);
                    if (networkLink3 == null)
                    {
                        networkLink3 = new NetworkLinkModel(RepeaterPTPRadio, EndPointPTPRadio);
                        AppRepository.Instance.LinkDictionary.Add(networkLink3.LinkKey1, networkLink3);
                    }
                    CalculateLinkQuality(networkLink3);
                }
            }
            else if (RepeaterPTPRadio != null)
            {
                // Only a repeater present: the access point to repeater link is ensured and
                // refreshed, with no comparison.
                networkLink1 = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(AccessPointPTPRadio, RepeaterPTPRadio));
                if (networkLink1 == null)
                {
                    networkLink1 = new NetworkLinkModel(AccessPointPTPRadio, RepeaterPTPRadio);
                    AppRepository.Instance.LinkDictionary.Add(networkLink1.LinkKey1, networkLink1);
                }
                CalculateLinkQuality(networkLink1);
            }
            else if (EndPointPTPRadio != null)
            {
                // Only an endpoint present: the access point to endpoint link is ensured and
                // refreshed.
                networkLink2 = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(AccessPointPTPRadio, EndPointPTPRadio));
                if (networkLink2 == null)
                {
                    networkLink2 = new NetworkLinkModel(AccessPointPTPRadio, EndPointPTPRadio);
                    AppRepository.Instance.LinkDictionary.Add(networkLink2.LinkKey1, networkLink2);
                }
                CalculateLinkQuality(networkLink2);
            }
        }
        /// <summary>
        /// Gives an infrastructure endpoint exactly one parent link, from the network's access
        /// point or from one of its repeaters. Nothing happens when the network has no AP_INFRA
        /// radio. The kept link is stored whatever its quality, so an endpoint stays attached even
        /// at NoLink.
        /// </summary>
        private static void CalculateEndPointInfrastructureLinks(RadioModel radio)
        {
            RadioModel AccessPointInfrastructureRadio = AppRepository.Instance.RadioDictionary.Values.SingleOrDefault(r => r.CurrentOperatingMode.Mode == "AP_INFRA" && r.NetworkId == radio.NetworkId);
            if (AccessPointInfrastructureRadio != null && AccessPointInfrastructureRadio.NetworkId != null)
            {
                NetworkLinkModel linkToKeep = null;
                // The endpoint's current parent link is found as the one stored link whose Radio2
                // is this radio. SingleOrDefault throws if more than one such link is stored.
                NetworkLinkModel currentLink = AppRepository.Instance.LinkDictionary.Values.SingleOrDefault(n => n.Radio2 == radio);
                NetworkLinkModel APLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(AccessPointInfrastructureRadio, radio));
                if (APLink == null)
                {
                    APLink = new NetworkLinkModel(AccessPointInfrastructureRadio, radio);
                }
                CalculateLinkQuality(APLink);


                // Repeater candidates are reduced pairwise with CompareLinks, so after the loop
                // linkToKeep holds the repeater link that CompareLinks ranks first.
                List<RadioModel> RepeaterInfrastructureRadios = AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "RP_INFRA" && r.NetworkId == radio.NetworkId).ToList();
                if (RepeaterInfrastructureRadios.Count > 0)
                {
                    foreach (RadioModel r in RepeaterInfrastructureRadios)

                    {
                        NetworkLinkModel RPLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(r, radio));
                        if (RPLink == null)
                        {
                            RPLink = new NetworkLinkModel(r, radio);
                        }
                        CalculateLinkQuality(RPLink);
                        if (linkToKeep == null)
                        {
                            linkToKeep = RPLink;
                        }
                        else
                        {
                            linkToKeep = CompareLinks(linkToKeep, RPLink);
                        }
                    }
                    // APLink is passed first, so the access point wins when its link ties the best
                    // repeater link on both quality and distance.
                    linkToKeep = CompareLinks(APLink, linkToKeep);
                }
                else
                {
                    linkToKeep = APLink;
                }
                //remove rest
                if (currentLink != linkToKeep)
                {
                    // On a change of parent the old link is removed before the new one is added.
                    // The key check prevents adding a link that is already stored under LinkKey1.
                    if (currentLink != null)
                        AppRepository.Instance.LinkDictionary.Remove(currentLink.LinkKey1);
                    if (!AppRepository.Instance.LinkDictionary.ContainsKey(linkToKeep.LinkKey1))
                    {
                        AppRepository.Instance.LinkDictionary.Add(linkToKeep.LinkKey1, linkToKeep);
                    }
                }
                else if (currentLink != null)
                {
                    // When the kept link is the current one, it is removed and added back under
                    // the same key. The same object stays in the dictionary, its fields already
                    // refreshed above.
                    AppRepository.Instance.LinkDictionary.Remove(currentLink.LinkKey1);
                    if (!AppRepository.Instance.LinkDictionary.ContainsKey(currentLink.LinkKey1))
                    {
                        AppRepository.Instance.LinkDictionary.Add(currentLink.LinkKey1, currentLink);
                    }
                }
            }
        }
        /// <summary>
        /// A change to an access point rebuilds the repeater tree once per repeater in the network,
        /// then re-links every endpoint. The endpoint pass must come last because each repeater
        /// rebuild removes all links whose Radio1 is in the network, endpoint links included.
        /// </summary>
        private static void CalculateAccessPointInfrastructureLinks(RadioModel radio)
        {
            AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "RP_INFRA" && r.NetworkId == radio.NetworkId).ToList().ForEach(r =>
            {
                CalculateRepeaterInfrastructureLinks(r, false, radio);
            });

            AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "EP_INFRA" && r.NetworkId == radio.NetworkId).ToList().ForEach(r =>
            {
                CalculateEndPointInfrastructureLinks(r);
            });
        }
        /// <summary>
        /// Rebuilds the repeater tree of an infrastructure network. Repeaters the access point
        /// reaches become Level 1, and the rest are attached level by level to the previous level's
        /// repeaters. The access point is looked up from the repeater's network when the caller
        /// does not pass one.
        /// </summary>
        private static void CalculateRepeaterInfrastructureLinks(RadioModel repeaterRadio, bool modifyLinksWithEndpoint = false, RadioModel accessPointRadio = null)
        {
            List<RadioModel> repeaterRadiosLinkedToCurrentRP;
            NetworkLinkModel networkLink, linkWithLowestPath;
            List<RadioModel> bestConnectedRPs;
            if (accessPointRadio == null && repeaterRadio.NetworkId != null)
                accessPointRadio = AppRepository.Instance.RadioDictionary.Values.SingleOrDefault(r => r.CurrentOperatingMode.Mode == "AP_INFRA" && r.NetworkId == repeaterRadio.NetworkId);
            // With an access point found, every link whose Radio1 is in the network is dropped
            // first and rebuilt from scratch. Without one, this method changes nothing.
            if (accessPointRadio != null)
            {
                //Remove existing links
                AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio1.NetworkId == accessPointRadio.NetworkId).ToList().ForEach(l =>
                {
                    AppRepository.Instance.LinkDictionary.Remove(l.LinkKey1);
                });
                repeaterRadiosLinkedToCurrentRP = AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "RP_INFRA" && r.NetworkId == accessPointRadio.NetworkId).ToList();
                linkWithLowestPath = null;
                bestConnectedRPs = new List<RadioModel>();
                List<RadioModel> disconnectedRadio = new List<RadioModel>();
                // Every repeater of the network gets an access point link, and Level is reset for
                // all of them. Level 1 means directly reached and Level 0 means not yet placed,
                // which GetBestTwoLinksWithPreviousLevel relies on.
                foreach (RadioModel r in repeaterRadiosLinkedToCurrentRP)
                {
                    networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(accessPointRadio, r));
                    if (networkLink == null)
                    {
                        networkLink = new NetworkLinkModel(accessPointRadio, r);
                    }
                    CalculateLinkQuality(networkLink);
                    if (networkLink.LinkQuality == LinkQuality.NoLink)
                    {
                        r.Level = 0;
                        disconnectedRadio.Add(r);
                    }
                    else
                    {
                        r.Level = 1;
                        bestConnectedRPs.Add(r);
                    }
                    linkWithLowestPath = networkLink;
                    if (linkWithLowestPath != null)
                    {
                        // The access point link is stored even at NoLink, unless the pair is
                        // already present under either of the link's keys.
                        if (!AppRepository.Instance.LinkDictionary.ContainsKey(linkWithLowestPath.LinkKey1) && !AppRepository.Instance.LinkDictionary.ContainsKey(linkWithLowestPath.LinkKey2))
                        {
                            AppRepository.Instance.LinkDictionary.Add(linkWithLowestPath.LinkKey1, linkWithLowestPath);
                        }
                    }
                }
                // Each pass tries to attach the still unplaced repeaters to the repeaters placed
                // in the previous pass, and the newly placed ones become the next pass's parents.
                // For example, R1 reached by the access point is Level 1, R2 reaching only R1
                // becomes Level 2, and R3 reaching only R2 becomes Level 3 on the next pass. The
                // loop stops when a pass places nobody.
                if (disconnectedRadio.Count > 0)
                {
                    while (bestConnectedRPs.Count > 0)
                    {
                        if (bestConnectedRPs.Count > 0)
                        {
                            bestConnectedRPs = GetBestTwoLinksWithPreviousLevel(disconnectedRadio, bestConnectedRPs);
                            bestConnectedRPs.ForEach(r =>
                            {
                                disconnectedRadio.Remove(r);
                            });
                        }
                        else
                        {
                            bestConnectedRPs.Clear();
                        }
                    }
                }
                // Only when asked, the endpoints of the repeater's network choose their parent
                // again, since the clearing step above removed their links.
                if (modifyLinksWithEndpoint)
                    AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "EP_INFRA" && r.NetworkId == repeaterRadio.NetworkId).ToList().ForEach(r =>
                    {
                        CalculateEndPointInfrastructureLinks(r);
                    });

            }
        }
        /// <summary>
        /// Links an ad hoc endpoint to the network's access point, to every ad hoc repeater and to
        /// every other ad hoc endpoint. Missing links are created and stored, and all are
        /// recalculated. Nothing is removed here, so links at NoLink are kept.
        /// </summary>
        private static void CalculateEndPointAdhocLinks(RadioModel radio)
        {
            RadioModel AccessPointAdhocRadio = AppRepository.Instance.RadioDictionary.Values.SingleOrDefault(r => r.CurrentOperatingMode.Mode == "AP_ADHOC" && r.NetworkId == radio.NetworkId);
            NetworkLinkModel networkLink;

            if (AccessPointAdhocRadio != null)
            {
                networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(AccessPointAdhocRadio, radio));
                if (networkLink == null)
                {
                    networkLink = new NetworkLinkModel(AccessPointAdhocRadio, radio);
                    AppRepository.Instance.LinkDictionary.Add(networkLink.LinkKey1, networkLink);
                }
                CalculateLinkQuality(networkLink);
            }
            IEnumerable<RadioModel> RepeaterAdhocRadio = AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "RP_ADHOC" && r.NetworkId == radio.NetworkId);
            foreach (RadioModel r in RepeaterAdhocRadio)
            {
                networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(r, radio));
                if (networkLink == null)
                {
                    networkLink = new NetworkLinkModel(r, radio);
                    AppRepository.Instance.LinkDictionary.Add(networkLink.LinkKey1, networkLink);
                }
                CalculateLinkQuality(networkLink);
            }
            IEnumerable<RadioModel> EndPointAdhocRadio = AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "EP_ADHOC" && r.NetworkId == radio.NetworkId);
            foreach (RadioModel r in EndPointAdhocRadio)
            {
                if (r != radio)
                {
                    // The endpoint pair may have been stored with either radio first, so both
                    // orders are tried before a new link is created with the other endpoint as
                    // Radio1.
                    networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(r, radio));
                    if (networkLink == null)
                    {
                        networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(radio, r));
                    }
                    if (networkLink == null)
                    {
                        networkLink = new NetworkLinkModel(r, radio);
                        AppRepository.Instance.LinkDictionary.Add(networkLink.LinkKey1, networkLink);
                    }
                    CalculateLinkQuality(networkLink);
                }
            }
        }
        /// <summary>
        /// Links an ad hoc repeater to the access point, to every other ad hoc repeater (either
        /// stored order), and to every ad hoc endpoint with the repeater as Radio1. Links are
        /// created as needed and never removed.
        /// </summary>
        private static void CalculateRepeaterAdhocLinks(RadioModel radio)
        {
            RadioModel AccessPointAdhocRadio = AppRepository.Instance.RadioDictionary.Values.SingleOrDefault(r => r.CurrentOperatingMode.Mode == "AP_ADHOC" && r.NetworkId == radio.NetworkId);
            NetworkLinkModel networkLink;

            if (AccessPointAdhocRadio != null)
            {
                networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(AccessPointAdhocRadio, radio));
                if (networkLink == null)
                {
                    networkLink = new NetworkLinkModel(AccessPointAdhocRadio, radio);
                    AppRepository.Instance.LinkDictionary.Add(networkLink.LinkKey1, networkLink);
                }
                CalculateLinkQuality(networkLink);
            }
            IEnumerable<RadioModel> RepeaterAdhocRadio = AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "RP_ADHOC" && r.NetworkId == radio.NetworkId);
            foreach (RadioModel r in RepeaterAdhocRadio)
            {
                if (r != radio)
                {
                    networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(r, radio));
                    if (networkLink == null)
                    {
                        networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(radio, r));
                    }
                    if (networkLink == null)
                    {
                        networkLink = new NetworkLinkModel(r, radio);
                        AppRepository.Instance.LinkDictionary.Add(networkLink.LinkKey1, networkLink);
                    }
                    CalculateLinkQuality(networkLink);
                }
            }
            IEnumerable<RadioModel> EndPointAdhocRadio = AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "EP_ADHOC" && r.NetworkId == radio.NetworkId);
            foreach (RadioModel r in EndPointAdhocRadio)
            {

                networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(radio, r));
                if (networkLink == null)
                {
                    networkLink = new NetworkLinkModel(radio, r);
                    AppRepository.Instance.LinkDictionary.Add(networkLink.LinkKey1, networkLink);
                }
                CalculateLinkQuality(networkLink);
            }
        }
        /// <summary>
        /// Links an ad hoc access point to every ad hoc repeater and endpoint in its network,
        /// always with the access point as Radio1. Repeater-to-repeater and endpoint-to-endpoint
        /// links are left as they are.
        /// </summary>
        private static void CalculateAccessPointAdhocLinks(RadioModel radio)
        {
            IEnumerable<RadioModel> RepeaterAdhocRadio = AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "RP_ADHOC" && r.NetworkId == radio.NetworkId);
            NetworkLinkModel networkLink;

            foreach (RadioModel r in RepeaterAdhocRadio)
            {
                networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(radio, r));
                if (networkLink == null)
                {
                    networkLink = new NetworkLinkModel(radio, r);
                    AppRepository.Instance.LinkDictionary.Add(networkLink.LinkKey1, networkLink);
                }
                CalculateLinkQuality(networkLink);
            }
            IEnumerable<RadioModel> EndPointAdhocRadio = AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "EP_ADHOC" && r.NetworkId == radio.NetworkId);
            foreach (RadioModel r in EndPointAdhocRadio)
            {
                networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(radio, r));
                if (networkLink == null)
                {
                    networkLink = new NetworkLinkModel(radio, r);
                    AppRepository.Instance.LinkDictionary.Add(networkLink.LinkKey1, networkLink);
                }
                CalculateLinkQuality(networkLink);
            }
        }
        /// <summary>
        /// Rebuilds a WiHART network around its access point. Endpoints the access point reaches
        /// become Level 1. Each level is then joined to its own peers by
        /// GetBestPossibleLinkWithSameLevel, and the still unplaced endpoints are attached to up to
        /// two radios of the previous level.
        /// </summary>
        private static void CalculateAccessPointWihartLinks(RadioModel radio)
        {
            //remove links of the current access point
            AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio1.NetworkId == radio.NetworkId).ToList().ForEach(l =>
            {
                AppRepository.Instance.LinkDictionary.Remove(l.LinkKey1);
            });
            //get all end points

            IEnumerable<RadioModel> EndPointAdhocRadio = AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "EP_ADHOC" && r.NetworkId == radio.NetworkId);
            // Unplaced endpoints wait in disconnectedRadios. bestConnectedRadios always holds the
            // most recent level, starting with the access point's direct neighbours.
            List<RadioModel> disconnectedRadios = new List<RadioModel>();
            List<RadioModel> bestConnectedRadios = new List<RadioModel>();
            // The access point link is stored before its quality is known, so endpoints out of
            // range still keep a NoLink link to the access point.
            foreach (RadioModel r in EndPointAdhocRadio)
            {
                NetworkLinkModel apLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(radio, r));
                if (apLink == null)
                {
                    apLink = new NetworkLinkModel(radio, r);
                    AppRepository.Instance.LinkDictionary.Add(apLink.LinkKey1, apLink);
                }
                CalculateLinkQuality(apLink);
                if (apLink.LinkQuality == LinkQuality.NoLink)
                {
                    r.Level = 0;
                    disconnectedRadios.Add(r);
                }
                else
                {
                    r.Level = 1;
                    bestConnectedRadios.Add(r);
                }
            }
            // Each pass links one level among itself, then finds the next level. The loop ends
            // when no unplaced endpoints remain or a pass places none.
            while (bestConnectedRadios.Count > 0)
            {
                //get best possible link between the end points that are linked to Access Point and level 1
                GetBestPossibleLinkWithSameLevel(bestConnectedRadios);
                //For every disconnected new with one best link to level 1
                if (disconnectedRadios.Count > 0)
                {
                    bestConnectedRadios = GetBestTwoLinksWithPreviousLevel(disconnectedRadios, bestConnectedRadios);
                    bestConnectedRadios.ForEach(r =>
                    {
                        disconnectedRadios.Remove(r);
                    });
                }
                else
                {
                    bestConnectedRadios.Clear();
                }
            }
        }
        /// <summary>
        /// A WiHART endpoint change rebuilds the whole network through its AP_ADHOC access point.
        /// Without one, nothing changes.
        /// </summary>
        private static void CalculateEndPointWihartLinks(RadioModel radio)
        {
            RadioModel APHartRadio;
            APHartRadio = AppRepository.Instance.RadioDictionary.Values.SingleOrDefault(r => r.CurrentOperatingMode.Mode == "AP_ADHOC" && r.NetworkId == radio.NetworkId);
            if (APHartRadio != null)
            {
                CalculateAccessPointWihartLinks(APHartRadio);
            }
        }

        /// <summary>
        /// Links an ad hoc bridge to every other bridge in its network. Both stored orders are
        /// tried, and new links get the other bridge as Radio1. Existing links are refreshed and
        /// none are removed.
        /// </summary>
        private static void CalculateAdhocBridgeLinks(RadioModel radio)
        {
            IEnumerable<RadioModel> AdhocBridgeRadios = AppRepository.Instance.RadioDictionary.Values.Where(r => r != radio && r.CurrentOperatingMode.Mode == "BRIDGE_ADHOC" && r.NetworkId == radio.NetworkId);
            NetworkLinkModel networkLink;

            foreach (RadioModel r in AdhocBridgeRadios)
            {
                networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(r, radio));
                if (networkLink == null)
                {
                    networkLink = AppRepository.Instance.LinkDictionary.TryGetValue(CommonHelper.GetLinkKey(radio, r));
                }
                if (networkLink == null)
                {
                    networkLink = new NetworkLinkModel(r, radio);
                    AppRepository.Instance.LinkDictionary.Add(networkLink.LinkKey1, networkLink);
                }
                CalculateLinkQuality(networkLink);
            }
        }
        /// <summary>
        /// Builds a link from radioToFindBestPath to each radio in the list and keeps the one
        /// CompareLinks ranks first, whatever its quality. When neither of the kept link's keys is
        /// stored, it adds the link, removes radioToFindBestPath from the list and moves the ref to
        /// the chosen radio. Repeated calls can therefore walk a chain from radio to radio.
        /// </summary>
        private static void FindBestPossibleLinkWithSingleRepeater(ref List<RadioModel> radios, ref RadioModel radioToFindBestPath)
        {
            NetworkLinkModel linkWithLowestPath = null;
            NetworkLinkModel currentLink = null;




            foreach (RadioModel r in radios)
            {
                currentLink = new NetworkLinkModel(radioToFindBestPath, r);
                CalculateLinkQuality(currentLink);

                if (linkWithLowestPath == null)
                {
                    linkWithLowestPath = currentLink;
                }
                else
                {
                    linkWithLowestPath = CompareLinks(linkWithLowestPath, currentLink);
                }
            }
            if (linkWithLowestPath != null)
            {
                if (!AppRepository.Instance.LinkDictionary.ContainsKey(linkWithLowestPath.LinkKey1) && !AppRepository.Instance.LinkDictionary.ContainsKey(linkWithLowestPath.LinkKey2))
                {
                    AppRepository.Instance.LinkDictionary.Add(linkWithLowestPath.LinkKey1, linkWithLowestPath);
                    // Radio2 of every candidate is an element of the list, so the ref always moves
                    // to a radio still in the list.
                    radios.Remove(radioToFindBestPath);
                    radioToFindBestPath = linkWithLowestPath.Radio2;
                }
            }
        }
        /// <summary>
        /// For each radio in one level that has fewer than two stored incoming links from radios
        /// other than an AP_ADHOC access point, adds its one top-ranked reachable peer in the same
        /// level. Links at NoLink are never chosen.
        /// </summary>
        private static void GetBestPossibleLinkWithSameLevel(List<RadioModel> radios)
        {
            NetworkLinkModel bestLink;
            NetworkLinkModel currentLink;


            for (int i = 0; i < radios.Count; i++)
            {
                // Counts only links with this radio as Radio2, while the link added below has it
                // as Radio1, so adding peer links for radio i does not raise its own count.
                if (AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio2 == radios[i] && l.Radio1.CurrentOperatingMode.Mode != "AP_ADHOC").Count() < 2)
                {
                    bestLink = null;
                    for (int j = 0; j < radios.Count; j++)
                    {
                        if (i != j)
                        {
                            currentLink = new NetworkLinkModel(radios[i], radios[j]);
                            CalculateLinkQuality(currentLink);
                            if (currentLink.LinkQuality != LinkQuality.NoLink)
                            {
                                if (bestLink == null)
                                {
                                    bestLink = currentLink;
                                }
                                else
                                {
                                    bestLink = CompareLinks(bestLink, currentLink);
                                }
                            }
                        }

                    }
                    if (bestLink != null)
                    {
                        // The pair is skipped if it is already stored under either key, which also
                        // keeps a pair added from the other radio's side from appearing twice.
                        if (!AppRepository.Instance.LinkDictionary.ContainsKey(bestLink.LinkKey1) && !AppRepository.Instance.LinkDictionary.ContainsKey(bestLink.LinkKey2))
                        {
                            AppRepository.Instance.LinkDictionary.Add(bestLink.LinkKey1, bestLink);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Attaches each disconnected radio to up to two radios of the previous level and returns
        /// those that got attached. They become the next level's parents, and the caller removes
        /// them from the disconnected list.
        /// </summary>
        private static List<RadioModel> GetBestTwoLinksWithPreviousLevel(List<RadioModel> disconnectedRadios, List<RadioModel> previousLevelNodes)
        {
            List<RadioModel> levelOneRadios = new List<RadioModel>();
            foreach (RadioModel r in disconnectedRadios)
            {

                GetBestTwoLinksWithPreviousLevel(r, previousLevelNodes);
                // A radio counts as attached only if its Level rose above 0, so callers must set
                // Level to 0 on every disconnected radio before the first call.
                if (r.Level > 0)
                {
                    levelOneRadios.Add(r);
                }
            }
            return levelOneRadios;
        }
        /// <summary>
        /// Builds a link from every previous-level radio to currentRadio, discards those at NoLink,
        /// then stores the top two links by CompareLinks. currentRadio's Level is set one above its
        /// first parent. When nothing reaches it, the method returns early and Level is left
        /// unchanged.
        /// </summary>
        private static void GetBestTwoLinksWithPreviousLevel(RadioModel currentRadio, List<RadioModel> previousLevelNodes)
        {
            List<NetworkLinkModel> levelLinks = new List<NetworkLinkModel>();
            NetworkLinkModel radioLink;
            foreach (RadioModel r in previousLevelNodes)
            {
                radioLink = new NetworkLinkModel(r, currentRadio);
                CalculateLinkQuality(radioLink);
                if (radioLink.LinkQuality != LinkQuality.NoLink)
                {
                    levelLinks.Add(radioLink);
                }
            }
            if (levelLinks.Count == 0)
            {
                return;
            }
            NetworkLinkModel linkToKeep = null, secondBestLink = null;
            // Running selection of first and second place. For example, with three equal-quality
            // links A (50), B (30) and C (40) in that order: A becomes first, B then beats A so A
            // drops to second, and C loses to B but beats A. The result is B first and C second.
            foreach (NetworkLinkModel link in levelLinks)
            {
                if (linkToKeep == null)
                {
                    linkToKeep = link;
                }
                else if (secondBestLink == null)
                {
                    NetworkLinkModel temp = CompareLinks(linkToKeep, link);
                    if (temp == linkToKeep)
                    {
                        secondBestLink = link;
                    }
                    else
                    {
                        secondBestLink = linkToKeep;
                        linkToKeep = temp;
                    }
                }
                else
                {
                    NetworkLinkModel temp = CompareLinks(linkToKeep, link);
                    if (temp == linkToKeep)
                    {
                        secondBestLink = CompareLinks(secondBestLink, link);
                    }
                    else
                    {
                        secondBestLink = linkToKeep;
                        linkToKeep = temp;
                    }
                }
            }
            if (linkToKeep != null)
            {
                AppRepository.Instance.LinkDictionary.Add(linkToKeep.LinkKey1, linkToKeep);
                if (secondBestLink != null)
                {
                    AppRepository.Instance.LinkDictionary.Add(secondBestLink.LinkKey1, secondBestLink);
                }
                // The level follows the first-place parent only. For example, a parent at Level 2
                // gives this radio Level 3.
                currentRadio.Level = linkToKeep.Radio1.Level + 1;
            }
        }

        /// <summary>
        /// Returns link1 unless link1's LinkQuality is greater in enum order than link2's, or the
        /// qualities are equal and link1 is longer. For example, equal qualities with distances 80
        /// and 60 return link2, and fully equal links return link1. Several callers rely on link1
        /// winning ties.
        /// </summary>
        private static NetworkLinkModel CompareLinks(NetworkLinkModel link1, NetworkLinkModel link2)
        {
            NetworkLinkModel linkToKeep = link1;
            if (link1.LinkQuality > link2.LinkQuality)
            {
                linkToKeep = link2;
            }
            else if (link1.LinkQuality == link2.LinkQuality)
            {
                if (link1.Distance > link2.Distance)
                {
                    linkToKeep = link2;
                }
            }
            return linkToKeep;
        }
        /// <summary>
        /// Removes every radio of a device from RadioDictionary and then clears or recalculates its
        /// links, all under the class lock.
        /// </summary>
        public static void DeleteLinks(DeviceModel deviceModel)
        {
            RadioModel currentRadio;
            lock (_syncRoot)
            {
                foreach (int radioId in deviceModel.DeviceMetadata.Radios.Keys)
                {
                    currentRadio = AppRepository.Instance.RadioDictionary[CommonHelper.GetRadioKey(deviceModel, radioId)];
                    if (currentRadio != null)
                    {
                        // The radio leaves RadioDictionary before its links are handled, so the
                        // network-wide recalculations in DeleteRadioLinks no longer see it as a
                        // candidate.
                        AppRepository.Instance.RadioDictionary.Remove(currentRadio.RadioKey);
                        if (currentRadio.NetworkId != null)
                        {
                            DeleteRadioLinks(currentRadio, currentRadio.NetworkId);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Removes the links of a radio that left a network and repairs the rest of that network
        /// according to the radio's protocol and mode. The AP cases and the WiHART and
        /// point-to-point lookups use previousNetworkId, while the RP_INFRA case uses
        /// deletedRadio.NetworkId.
        /// </summary>
        public static void DeleteRadioLinks(RadioModel deletedRadio, String previousNetworkId)
        {
            RadioModel tempRadio;
            try
            {
                AppRepository.Instance.RadioDictionary.Lock();
                AppRepository.Instance.LinkDictionary.Lock();
                if (deletedRadio.CurrentProtocol.ProtocolName == "WIHART")
                {
                    switch (deletedRadio.CurrentOperatingMode.Mode)
                    {
                        case "AP_ADHOC":
                            // Losing a WiHART access point drops all links whose Radio1 is in the
                            // network and detaches every radio still in it.
                            AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio1.NetworkId == previousNetworkId).ToList().ForEach(l =>
                            {
                                AppRepository.Instance.LinkDictionary.Remove(l.LinkKey1);
                            });
                            ResetNetworkId(previousNetworkId);
                            break;
                        case "EP_ADHOC":
                            // Losing a WiHART endpoint rebuilds the network from its access point,
                            // which also clears the links the endpoint had.
                            tempRadio = AppRepository.Instance.RadioDictionary.Values.SingleOrDefault(r => r.CurrentOperatingMode.Mode == "AP_ADHOC" && r.NetworkId == previousNetworkId);
                            if (tempRadio != null)
                            {
                                CalculateAccessPointWihartLinks(tempRadio);
                            }
                            break;
                    }

                }
                else
                {
                    switch (deletedRadio.CurrentOperatingMode.Mode)
                    {
                        case "EP_PTP":
                        case "RP_PTP":
                            //delete all links pf the radio which is deleted
                            AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio1 == deletedRadio || l.Radio2 == deletedRadio).ToList().ForEach(l =>
                            {
                                AppRepository.Instance.LinkDictionary.Remove(l.LinkKey1);
                            });
                            // After the repeater or endpoint and all its links are gone, the
                            // access point's path is chosen again from whatever radios remain.
                            tempRadio = AppRepository.Instance.RadioDictionary.Values.SingleOrDefault(r => r.CurrentOperatingMode.Mode == "AP_PTP" && r.NetworkId == previousNetworkId);
                            if (tempRadio != null)
                            {
                                ///recalculate links to Access point
                                CalculatePointToPointLinks(tempRadio);
                            }
                            break;
                        // An infrastructure endpoint only ever appears as Radio2, so removing
                        // those links is enough and no recalculation follows.
                        case "EP_INFRA":
                            //delete all links pf the radio which is deleted
                            AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio2 == deletedRadio).ToList().ForEach(l =>
                            {
                                AppRepository.Instance.LinkDictionary.Remove(l.LinkKey1);
                            });
                            break;
                        // Losing any access point drops all links whose Radio1 is in the network
                        // and clears NetworkId on the network's radios, so CalculateLinks and
                        // ModifyLinks skip them afterwards.
                        case "AP_ADHOC":
                        case "AP_PTP":
                        case "AP_INFRA":
                            AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio1.NetworkId == previousNetworkId).ToList().ForEach(l =>
                            {
                                AppRepository.Instance.LinkDictionary.Remove(l.LinkKey1);
                            });
                            ResetNetworkId(previousNetworkId);
                            break;
                        // Losing an infrastructure repeater drops its links on both sides. The
                        // remaining repeaters then rebuild the tree, each with its endpoint pass,
                        // and every endpoint picks its parent again.
                        case "RP_INFRA":
                            AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio2 == deletedRadio).ToList().ForEach(l =>
                            {
                                AppRepository.Instance.LinkDictionary.Remove(l.LinkKey1);
                            });
                            AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio1 == deletedRadio).ToList().ForEach(l =>
                            {
                                AppRepository.Instance.LinkDictionary.Remove(l.LinkKey1);
                            });
                            AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio1 == deletedRadio).ToList().ForEach(n =>
                            {
                                CalculateEndPointInfrastructureLinks(n.Radio2);                                
                            });
                            AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "RP_INFRA" && r.NetworkId == deletedRadio.NetworkId).ToList().ForEach(r =>
                            {
                                CalculateRepeaterInfrastructureLinks(r, true);
                            });
                            AppRepository.Instance.RadioDictionary.Values.Where(r => r.CurrentOperatingMode.Mode == "EP_INFRA" && r.NetworkId == deletedRadio.NetworkId).ToList().ForEach(r =>
                            {
                                CalculateEndPointInfrastructureLinks(r);
                            });
                            break;
                        // Ad hoc and bridge radios lose every link they take part in, and the rest
                        // of the mesh is left as it is.
                        case "EP_ADHOC":
                        case "RP_ADHOC":
                        case "BRIDGE_ADHOC":
                            AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio1 == deletedRadio || l.Radio2 == deletedRadio).ToList().ForEach(l =>
                            {
                                AppRepository.Instance.LinkDictionary.Remove(l.LinkKey1);
                            });
                            break;

                    }
                }
            }
            finally
            {
                AppRepository.Instance.RadioDictionary.ReleaseLock();
                AppRepository.Instance.LinkDictionary.ReleaseLock();
            }
        }

        /// <summary>
        /// Sets NetworkId to null on every radio currently in the given network. The list is copied
        /// first and only a property changes, so RadioDictionary itself is not altered.
        /// </summary>
        static void ResetNetworkId(String networkId)
        {
            AppRepository.Instance.RadioDictionary.Values.Where(r=>r.NetworkId==networkId).ToList().ForEach(r=>
                r.NetworkId=null);
               
        }
        /// <summary>
        /// Recalculates links after a radio's settings change, under the class lock and both
        /// dictionary locks. Null radios and radios without a network are ignored.
        /// </summary>
        public static void ModifyLinks(RadioModel radio)
        {
            lock (_syncRoot)
            {
                if (radio != null && radio.NetworkId != null)
                {
                    try
                    {
                        AppRepository.Instance.RadioDictionary.Lock();
                        AppRepository.Instance.LinkDictionary.Lock();
                        if (radio.CurrentProtocol.ProtocolName == "WIHART")
                        {
                            switch (radio.CurrentOperatingMode.Mode)
                            {
                                case "AP_ADHOC":
                                    CalculateAccessPointWihartLinks(radio);
                                    break;
                                case "EP_ADHOC":
                                    CalculateEndPointWihartLinks(radio);
                                    break;
                            }
                        }
                        else
                        {
                            switch (radio.CurrentOperatingMode.Mode)
                            {
                                case "EP_PTP":
                                case "AP_PTP":
                                case "RP_PTP":
                                    CalculatePointToPointLinks(radio);
                                    break;
                                case "EP_INFRA":
                                    CalculateEndPointInfrastructureLinks(radio);
                                    break;
                                case "RP_INFRA":
                                    CalculateRepeaterInfrastructureLinks(radio,true,null);
                                    break;
                                case "AP_INFRA":
                                    CalculateAccessPointInfrastructureLinks(radio);
                                    break;
                                // For ad hoc and bridge modes no links are created or removed.
                                // Only the stored links whose Radio1 is in the radio's network get
                                // their distance, signal and quality recalculated.
                                case "EP_ADHOC":
                                case "RP_ADHOC":
                                case "AP_ADHOC":
                                case "BRIDGE_ADHOC":
                                    AppRepository.Instance.LinkDictionary.Values.Where(l => l.Radio1.NetworkId == radio.NetworkId).ToList().ForEach(l =>
                                    {
                                        CalculateLinkQuality(l);
                                    });
                                    break;

                            }

                        }
                    }
                    finally
                    {
                        AppRepository.Instance.RadioDictionary.ReleaseLock();
                        AppRepository.Instance.LinkDictionary.ReleaseLock();
                    }
                }
            }

        }
        /// <summary>
        /// Runs ModifyLinks for every radio under one hold of the class lock. Each radio takes and
        /// releases the dictionary locks on its own.
        /// </summary>
        public static void ModifyAllLinks()
        {
            lock (_syncRoot)
            {
                foreach (RadioModel r in AppRepository.Instance.RadioDictionary.Values)
                {
                    ModifyLinks(r);
                }
            }
        }
        /// <summary>
        /// Looks up each radio of the device by its radio key and recalculates its links. A null
        /// result from the lookup is passed on and ignored by ModifyLinks.
        /// </summary>
        public static void ModifyLinks(DeviceModel deviceModel)
        {
            RadioModel currentRadio;
            lock (_syncRoot)
            {
                foreach (int radioId in deviceModel.DeviceMetadata.Radios.Keys)
                {
                    currentRadio = AppRepository.Instance.RadioDictionary[CommonHelper.GetRadioKey(deviceModel, radioId)];
                    ModifyLinks(currentRadio);
                }
            }
        }
    }
}
