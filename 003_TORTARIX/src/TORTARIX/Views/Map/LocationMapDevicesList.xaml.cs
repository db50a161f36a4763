/*
 * Shows the selected device models as a list and lets the user drag a device out of it. Pressing
 * an icon or a label builds a 19x19 floating Image on LayoutRoot, raises DragStarted with it,
 * moves it with the mouse and removes it on release, raising DragStopped. The single
 * _draggingImage field holds the drag state: the press handlers only build an image while it is
 * null, and the release, leave and cancel paths remove it and set it back to null. The GPS column
 * is shown or collapsed from CurrentFloorPlanModel.UseGpsCoordinate when the control is built and
 * whenever that property changes. The GPS add button opens the main window's AddDeviceChildWindow,
 * and when that window closes with a GPS assignment, OnAddDeviceByGPS is raised with the operating
 * mode kept from the click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using BelmeLia.Wpf.Controls;

using Xceed.Wpf.Toolkit;

using TORTARIX.Helpers;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.Resources;
using TORTARIX.ViewModels;
namespace TORTARIX.Views.Map
{
    public partial class LocationMapDevicesList : UserControl
    {
        /// <summary>
        /// Floating copy of the pressed device; null means no drag is in progress, which is what
        /// lets a press start a new one.
        /// </summary>
        private Image _draggingImage;
        /// <summary>
        /// Operating mode kept from the last GPS button click, read back in
        /// AddDeviceChildWindow_Closed when the event is raised.
        /// </summary>
        private OperatingModeMetadataModel _selectedOpMode;

        /// <summary>
        /// Raised with the floating Image as sender, so a handler can read its Tag to learn which
        /// model is being dragged.
        /// </summary>
        public event MouseEventHandler DragStarted;

        /// <summary>
        /// Takes no arguments; listeners only learn that the floating image has been removed.
        /// </summary>
        public delegate void DragStoppedHandler();
        public event DragStoppedHandler DragStopped;

        public event AddDeviceByGPSHandler OnAddDeviceByGPS;
        #region Constructor
        public LocationMapDevicesList()
        {
            InitializeComponent();

            this.Loaded += LocationMapDevicesList_Loaded;
            // Sets the starting visibility here, because the property handler only reacts to later
            // changes.
            ToggleGpsSupport();
        }

        private void LocationMapDevicesList_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps the handler attached once even if Loaded fires again
            // when the control re-enters the visual tree.
            AppRepository.Instance.CurrentFloorPlanModel.PropertyChanged -= CurrentFloorPlanModel_PropertyChanged;
            AppRepository.Instance.CurrentFloorPlanModel.PropertyChanged += CurrentFloorPlanModel_PropertyChanged;
        }
        #endregion
        #region CurrentFloorPlanModel_PropertyChanged

        /// <summary>
        /// event after CurrentFloorPlanModel's properties value changed
        /// </summary>
        /// <param name="sender">the object that raises event</param>
        /// <param name="e">the event arguments </param>
        private void CurrentFloorPlanModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Other property names are ignored.
                case "UseGpsCoordinate":
                    ToggleGpsSupport();
                    break;
            }
        }
        #endregion

        #region Image_MouseLeftButtonDown
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Taken relative to LayoutRoot, the element the image is added to, so the Canvas
            // offsets below share its coordinates.
            var position = e.GetPosition(LayoutRoot);

            if (_draggingImage == null)
            {
                _draggingImage = new Image();
                _draggingImage.Source = (sender as Image).Source;
                // Tag carries the pressed icon's data context so drop handlers know which model
                // was dragged.
                _draggingImage.Tag = (sender as Image).DataContext;
                // Z-index 100 keeps the floating image above the list items while it moves.
                Canvas.SetZIndex(_draggingImage, 100);

                _draggingImage.Height = 19;
                _draggingImage.Width = 19;

                // Centers the image on the cursor: a press at (50, 30) gives left 40.5 and top
                // 20.5 for the 19x19 image.
                Canvas.SetLeft(_draggingImage, position.X - _draggingImage.Width / 2);
                Canvas.SetTop(_draggingImage, position.Y - _draggingImage.Height / 2);

                if (DragStarted != null)
                {
                    DragStarted(_draggingImage, e);
                }

                // Only this press path hooks MouseMove on the image; the label path relies on
                // LayoutRoot_MouseMove alone.
                _draggingImage.MouseMove += _draggingImage_MouseMove;
                _draggingImage.MouseLeftButtonUp += _draggingImage_MouseLeftButtonUp;

                LayoutRoot.Children.Add(_draggingImage);
            }
        }
        #endregion

        #region _draggingImage_MouseMove
        private void _draggingImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (_draggingImage != null)
            {
                var position = e.GetPosition(LayoutRoot);


                // Moving outside this control's bounds cancels the drag: the image is removed and
                // the field cleared, without raising DragStopped.
                if (position.X < 0 || position.X > this.ActualWidth || position.Y < 0 || position.Y > this.ActualHeight)
                {
                    LayoutRoot.Children.Remove(_draggingImage);
                    _draggingImage = null;
                }
                else
                {
                    // Uses the rendered size rather than Width, which is 19 once the image has
                    // been laid out.
                    Canvas.SetLeft(_draggingImage, position.X - _draggingImage.ActualWidth / 2);
                    Canvas.SetTop(_draggingImage, position.Y - _draggingImage.ActualHeight / 2);
                }
            }
        }
        #endregion

        #region _draggingImage_MouseLeftButtonUp
        private void _draggingImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_draggingImage != null)
            {
                // Releasing over the floating image ends the drag and tells listeners through
                // DragStopped.
                LayoutRoot.Children.Remove(_draggingImage);
                _draggingImage = null;

                if (DragStopped != null)
                {
                    DragStopped();
                }
            }
        }
        #endregion

        #region Image_MouseLeftButtonUp
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing over an original icon ends a drag the same way as the other release
            // handlers.
            if (_draggingImage != null)
            {
                LayoutRoot.Children.Remove(_draggingImage);
                _draggingImage = null;

                if (DragStopped != null)
                {
                    DragStopped();
                }
            }
        }
        #endregion

        #region TextBlock_MouseLeftButtonUp
        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_draggingImage != null)
            {
                LayoutRoot.Children.Remove(_draggingImage);
                _draggingImage = null;

                if (DragStopped != null)
                {
                    DragStopped();
                }
            }
        }
        #endregion

        #region TextBlock_MouseLeftButtonDown
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var position = e.GetPosition(LayoutRoot);

            if (_draggingImage == null)
            {
                // Labels with no data context, or one that is not an OperatingModeMetadataModel,
                // start no drag.
                if ((sender as TextBlock).DataContext == null)
                {
                    return;
                }

                var model = (sender as TextBlock).DataContext as OperatingModeMetadataModel;
                if (model == null)
                {
                    return;
                }

                _draggingImage = new Image();
                // A TextBlock has no image of its own, so the source is loaded from the model's
                // image path.
                _draggingImage.Source = new BitmapImage(model.OperatingModeImagePath);
                _draggingImage.Tag = model;

                _draggingImage.Height = 19;
                _draggingImage.Width = 19;
                Canvas.SetZIndex(_draggingImage, 100);

                Canvas.SetLeft(_draggingImage, position.X - _draggingImage.Width / 2);
                Canvas.SetTop(_draggingImage, position.Y - _draggingImage.Height / 2);

                if (DragStarted != null)
                {
                    DragStarted(_draggingImage, e);
                }

                // No MouseMove is hooked here, so movement comes only from LayoutRoot_MouseMove.
                _draggingImage.MouseLeftButtonUp += _draggingImage_MouseLeftButtonUp;

                LayoutRoot.Children.Add(_draggingImage);
            }
        }
        #endregion

        #region LayoutRoot_SizeChanged
        private void LayoutRoot_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Insets outerBorder by 2 on each side: a 300x200 LayoutRoot gives a 296x196 border at
            // (2, 2).
            Canvas.SetLeft(outerBorder, 2);
            Canvas.SetTop(outerBorder, 2);
            outerBorder.Width = LayoutRoot.ActualWidth - 4;
            outerBorder.Height = LayoutRoot.ActualHeight - 4;
        }
        #endregion

        #region LayoutRoot_MouseMove
        private void LayoutRoot_MouseMove(object sender, MouseEventArgs e)
        {
            var position = e.GetPosition(LayoutRoot);

            if (_draggingImage != null)
            {
                // Keeps the floating image centered under the cursor while the pointer moves over
                // LayoutRoot.
                Canvas.SetLeft(_draggingImage, position.X - _draggingImage.ActualWidth / 2);
                Canvas.SetTop(_draggingImage, position.Y - _draggingImage.ActualHeight / 2);
            }
        }
        #endregion

        #region LayoutRoot_MouseLeftButtonUp
        private void LayoutRoot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ResetDraggingImage();
        }

        /// <summary>
        /// Public so other code can cancel a drag; it does nothing when no drag is in progress, and
        /// otherwise cleans up like the release handlers.
        /// </summary>
        public void ResetDraggingImage()
        {

            if(_draggingImage != null)
            {
                LayoutRoot.Children.Remove(_draggingImage);
                _draggingImage = null;

                if (DragStopped != null)
                {
                    DragStopped();
                }
            }
        }
        #endregion

        #region LayoutRoot_MouseLeave
        private void LayoutRoot_MouseLeave(object sender, MouseEventArgs e)
        {
            // Runs whether or not a drag is in progress, and clears the drag without raising
            // DragStopped.
            LayoutRoot.Children.Remove(_draggingImage);
            _draggingImage = null;
        }
        #endregion

        #region GPSHeaderTextBlock_Loaded
        private void GPSHeaderTextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as TextBlock).Text = AppResource.LocationMapdevicesListGPSHeaderTextBlock;
            // Header text and tooltip come from AppResource when the block loads.
            ToolTipService.SetToolTip(sender as TextBlock, AppResource.LocationMapdevicesListGPSHeaderTextBlockToolTip);
        }
        #endregion

        #region AddDeviceByGpsButton_Loaded
        private void AddDeviceByGpsButton_Loaded(object sender, RoutedEventArgs e)
        {
            var control = sender as ToolbarButton;
            // Removing before adding keeps a single click handler when Loaded fires more than
            // once.
            control.Click -= AddDeviceByGpsButton_Click;
            control.Click += AddDeviceByGpsButton_Click;
            ToolTipService.SetToolTip(control, AppResource.LocationMapdevicesListAddDeviceByGpsButtonToolTip);
        }
        #endregion

        #region AddDeviceByGpsButton_Click
        private void AddDeviceByGpsButton_Click(object sender, RoutedEventArgs e)
        {
            // Buttons without a data context open nothing.
            if ((sender as ToolbarButton).DataContext == null)
            {
                return;
            }

            // Stored in the field so the Closed handler can pass the same mode to
            // OnAddDeviceByGPS.
            _selectedOpMode = (sender as ToolbarButton).DataContext as OperatingModeMetadataModel;
            var apModels = CommonHelper.GetAccessPointModels(_selectedOpMode);
            var bridgeModels = CommonHelper.GetBridgeModels(_selectedOpMode);
            var radioModels = new List<RadioMetadataModel>();
            // Every access point model for the mode is offered.
            if (apModels.Count > 0)
            {
                radioModels.AddRange(apModels);
            }
            // Bridge models are offered only when GetPossibleBridges finds none for the mode's
            // default radio protocol.
            if (bridgeModels.Count > 0 && CommonHelper.GetPossibleBridges(_selectedOpMode, _selectedOpMode.Radio.DefaultProtocol).Count == 0)
            {
                radioModels.AddRange(bridgeModels);
            }

            // View and view model get the same radio list and flag, and the view model becomes the
            // view's data context.
            var addDevice = new AddDevice(radioModels, true);
            var viewModel = new AddDeviceViewModel(radioModels, true);
            addDevice.SetDataContext(viewModel);

            (Application.Current.MainWindow as MainWindow).AddDeviceChildWindow.Content = addDevice;
            (Application.Current.MainWindow as MainWindow).AddDeviceChildWindow.Closed -= AddDeviceChildWindow_Closed;
            (Application.Current.MainWindow as MainWindow).AddDeviceChildWindow.Closed += AddDeviceChildWindow_Closed;
            (Application.Current.MainWindow as MainWindow).AddDeviceChildWindow.Show();
        }
        #endregion
        #region ChangeSource
        public void ChangeSource()
        {
            // ToList takes a snapshot of the selected models, and both item controls share it;
            // later changes to SelectedModels show only after ChangeSource runs again.
            var selectedModels = AppRepository.Instance.SelectedModels.Values.ToList();
            DeviceListItemsControl.ItemsSource = selectedModels;
            GPSItemsControl.ItemsSource = selectedModels;
        }
        #endregion

        #region AddDeviceChildWindow_Closed
        private void AddDeviceChildWindow_Closed(object sender, EventArgs e)
        {
            // Reads the result back from the view model set as the window content's data context
            // in the click handler.
            var content = (sender as ChildWindow).Content as UserControl;
            var viewModel = content.DataContext as AddDeviceViewModel;
            
            // The event is raised only when the dialog was in GPS mode and an assignment was made;
            // otherwise closing raises nothing.
            if (viewModel.IsAddDeviceByGps && viewModel.IsAssigned)
            {
                if (OnAddDeviceByGPS != null)
                {
                    // Passes the mode stored at click time with the XY and GPS coordinates and
                    // network ids chosen in the dialog.
                    OnAddDeviceByGPS(_selectedOpMode, viewModel.XYCoordinate, viewModel.GPSCoordinate, viewModel.NetworkIds);
                }
            }
        }
        #endregion

        #region ToggleGpsSupport
        private void ToggleGpsSupport()
        {
            if (AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate)
            {
                GPSItemsControl.Visibility = Visibility.Visible;
            }
            else
            {
                // Collapsed rather than hidden, so the GPS column takes no layout space when GPS
                // is off.
                GPSItemsControl.Visibility = Visibility.Collapsed;
            }
        }
        #endregion
    }
}
