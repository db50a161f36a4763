/*
 * Shows a network link's figures: its path length in the current floor plan's unit, its free-space
 * path loss, and the fade margin and RSSI at each end, labelled with the device names. Each
 * label's text comes from the resource manager, keyed by the class name joined to the control's
 * own name, with the link's value passed in. The close button closes the link details child window
 * kept by the main window's location map control.
 */
using System.Windows;
using System.Windows.Controls;
using TORTARIX.Core.ResourceManagement;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.ViewModels;
namespace TORTARIX.Views.Map
{
    public partial class LinkDetails : UserControl
    {
        /// <summary>
        /// Prefix for every resource key. For example, the path length label looks up
        /// "LinkDetailsPathLengthValueCustomTextBlock", so renaming this field or a named control
        /// breaks that label's lookup.
        /// </summary>
        string ClassName = "LinkDetails";

        public LinkDetails(NetworkLinkModel networkLinkModel)
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the named labels exist only after it runs.
            SetValues(networkLinkModel);
        }

        /// <summary>
        /// Public, so a control already on screen can be refilled with another link. The link's
        /// Radio1 and Radio2 with their devices, and the repository's current floor plan, must all
        /// be set, or a NullReferenceException is thrown.
        /// </summary>
        public void SetValues(NetworkLinkModel networkLinkModel)
        {
            PathLengthValueCustomTextBlock.Content = ResourceManager.GetValueFromResource(this.ClassName + PathLengthValueCustomTextBlock.Name,
                networkLinkModel.Distance, AppRepository.Instance.CurrentFloorPlanModel.UnitShortName);
            FreeSpacePathLossValueCustomTextBlock.Content = ResourceManager.GetValueFromResource(this.ClassName + FreeSpacePathLossValueCustomTextBlock.Name,
                networkLinkModel.PathLoss);
            FadeMarginDevice1CustomTextBlock.Content = ResourceManager.GetValueFromResource(this.ClassName + FadeMarginDevice1CustomTextBlock.Name,
                networkLinkModel.Radio1.Device.DeviceName);
            FadeMarginDevice1ValueCustomTextBlock.Content = ResourceManager.GetValueFromResource(this.ClassName + FadeMarginDevice1ValueCustomTextBlock.Name,
                networkLinkModel.FadeMarginAtDevice1);
            FadeMarginDevice2CustomTextBlock.Content = ResourceManager.GetValueFromResource(this.ClassName + FadeMarginDevice2CustomTextBlock.Name,
                networkLinkModel.Radio2.Device.DeviceName);
            FadeMarginDevice2ValueCustomTextBlock.Content = ResourceManager.GetValueFromResource(this.ClassName + FadeMarginDevice2ValueCustomTextBlock.Name,
                networkLinkModel.FadeMarginAtDevice2);
            RSSIDevice1CustomTextBlock.Content = ResourceManager.GetValueFromResource(this.ClassName + RSSIDevice1CustomTextBlock.Name,
                networkLinkModel.Radio1.Device.DeviceName);
            RSSIDevice1ValueCustomTextBlock.Content = ResourceManager.GetValueFromResource(this.ClassName + RSSIDevice1ValueCustomTextBlock.Name,
                networkLinkModel.RssiAtDevice1);
            RSSIDevice2CustomTextBlock.Content = ResourceManager.GetValueFromResource(this.ClassName + RSSIDevice2CustomTextBlock.Name,
                networkLinkModel.Radio2.Device.DeviceName);
            RSSIDevice2ValueCustomTextBlock.Content = ResourceManager.GetValueFromResource(this.ClassName + RSSIDevice2ValueCustomTextBlock.Name,
                networkLinkModel.RssiAtDevice2);
        }

        /// <summary>
        /// Closes the child window that hosts this control, found through the main window.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            (Application.Current.MainWindow as MainWindow).LocationMapControl.LinkDetailsChildWindow.Close();
        }
    }
}
