using System.Linq;
using TORTARIX.Models;
using TORTARIX.Repository;

namespace TORTARIX.Helpers
{
    /// <summary>
    /// The work that <see cref="TORTARIX.Command.BackgroundWorkerCommand"/> runs when devices and radios change: it recomputes the links.
    /// </summary>
    public static class BackgroundHelper
    {
        #region Methods

        /// <summary>
        /// Computes the links of a device placed or moved, or recomputes every link when no device is given.
        /// </summary>
        /// <param name="device">The <see cref="DeviceModel"/>, or null.</param>
        public static void DevicePositionChanged(object device)
        {
            if (device == null)
            {
                LinkHelper.ModifyAllLinks();
            }
            else
            {
                LinkHelper.AddLinks((DeviceModel)device);
            }
        }

        /// <summary>
        /// Removes the links and radios of a device taken off the map.
        /// </summary>
        /// <param name="device">The <see cref="DeviceModel"/>.</param>
        public static void DeviceDeleted(object device)
        {
            LinkHelper.DeleteLinks((DeviceModel)device);
        }

        /// <summary>
        /// Moves the links of a radio whose network id changed: removes those of the network it was in
        /// (the network of the radios it is still linked to) and computes those of its new network.
        /// </summary>
        /// <param name="radio">The <see cref="RadioModel"/>.</param>
        public static void LinkParamChanged(object radio)
        {
            RadioModel radioModel = (RadioModel)radio;
            NetworkLinkModel link;
            try
            {
                AppRepository.Instance.LinkDictionary.Lock();
                link = AppRepository.Instance.LinkDictionary.Values.FirstOrDefault(l => l.Radio1 == radioModel || l.Radio2 == radioModel);
            }
            finally
            {
                AppRepository.Instance.LinkDictionary.ReleaseLock();
            }

            if (link != null)
            {
                string previousNetworkId = (link.Radio1 == radioModel ? link.Radio2 : link.Radio1).NetworkId;
                if (previousNetworkId != null && previousNetworkId != radioModel.NetworkId)
                {
                    LinkHelper.DeleteRadioLinks(radioModel, previousNetworkId);
                }
            }

            LinkHelper.CalculateLinks(radioModel);
        }

        /// <summary>
        /// Recomputes the RF ranges and the links of a radio whose Tx power, receiver sensitivity or accessory gain changed.
        /// </summary>
        /// <param name="radio">The <see cref="RadioModel"/>.</param>
        public static void RadioParamChanged(object radio)
        {
            RadioModel radioModel = (RadioModel)radio;
            RFViewHelper.SetRFDistance(radioModel);
            LinkHelper.ModifyLinks(radioModel);
        }

        #endregion
    }
}
