/*
 * Keeps per-session window visibility, window positions and zoom/pan state in one lazily created
 * process-wide object. Callers reach it only through Instance, which builds it on first use under
 * a lock, and every later read returns that same object, so a change made by one caller is seen by
 * all. The zoom/pan state is created with the singleton and exposed read-only, though its own
 * properties stay writable.
 */
using System;
using System.Windows;

namespace TORTARIX.Models
{
    public sealed class SessionConfigModel
    {
        #region Constructor & Destructor

        /// <summary>
        /// Create a singleton instance when the class is instantiated
        /// </summary>
        private SessionConfigModel()
        {
            // Device list and navigator windows start shown; grid settings and device tag windows
            // keep the default false.
            DisplayDeviceListWindow = true;
            DisplayNavigatorWindow = true;
            _currentZoomAndPanPreferenceModel = new ZoomAndPanPreferenceModel();
        }

        #endregion Constructor & Destructor

        #region Public member

        public bool DisplayGridSettingsWindow { get; set; }

        public bool DisplayDeviceListWindow { get; set; }

        public bool DisplayNavigatorWindow { get; set; }

        public bool DisplayDeviceTagWindow { get; set; }

        /// <summary>
        /// Each location starts null, since the constructor never sets any of them.
        /// </summary>
        public Point? GridSettingsWindowLocation { get; set; }

        public Point? DeviceListWindowLocation { get; set; }

        public Point? NavigatorWindowLocation { get; set; }

        public Point? DeviceTagWindowLocation { get; set; }

        public ZoomAndPanPreferenceModel CurrentZoomAndPanPreferenceModel { get { return _currentZoomAndPanPreferenceModel; } }

        /// <summary>
        /// Return the instance.
        /// This returned instance is thread safe
        /// </summary>
        public static SessionConfigModel Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists; the inner check stops a
                // thread that waited on the lock from creating a second instance.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new SessionConfigModel();
                        }
                    }
                }
                return _instance;
            }
        }

        #endregion Public member

        #region Private member

        const string NameSpace = "TORTARIX.Models";
        const string ClassName = "SessionConfigModel";
        private ZoomAndPanPreferenceModel _currentZoomAndPanPreferenceModel = null;
        /// <summary>
        /// Volatile so the unlocked read in Instance sees an assignment made by another thread.
        /// </summary>
        private static volatile SessionConfigModel _instance;
        private static object _syncRoot = new Object();

        #endregion Private member
    }

    public class ZoomAndPanPreferenceModel
    {
        public const double ZOOM_DEFAULT = 1.0;

        public ZoomAndPanPreferenceModel()
        { 
            ResetZoomAndPan();
        }

        public double Zoom 
        {
            get
            {
                return _zoom;
            }
            set
            {
                // Only values above 1.0 are stored: 1.5 sets IsZoomApplied and keeps 1.5, while
                // 1.0 or 0.5 resets zoom to 1.0 and also clears every pan and translate value.
                if (value > ZoomAndPanPreferenceModel.ZOOM_DEFAULT)
                {
                    IsZoomApplied = true;
                    _zoom = value;
                }
                else
                {
                    ResetZoomAndPan();
                }
            }
        }
        public bool IsZoomApplied { get; private set; }
        public bool IsPanApplied { get; set; }

        public double ScaleTransformCenterX { get; set; }
        public double ScaleTransformCenterY { get; set; }
        public double TranslateTransformX { get; set; }
        public double TranslateTransformY { get; set; }
        public double TranslateTransformNavFrameX { get; set; }
        public double TranslateTransformNavFrameY { get; set; }

        public Point PanStartPoint { get; set; }
        public double PanX { get; set; }
        public double PanY { get; set; }

        public void ResetZoomAndPan() 
        {
            _zoom = ZOOM_DEFAULT;
            IsZoomApplied = false;
            IsPanApplied = false;
            PanX = 0.0;
            PanY = 0.0;
            ScaleTransformCenterX = 0.0;
            ScaleTransformCenterY = 0.0;
            TranslateTransformX = 0.0;
            TranslateTransformY = 0.0;
            TranslateTransformNavFrameX = 0.0;
            TranslateTransformNavFrameY = 0.0;
            PanStartPoint = new Point(0.0,0.0);
        }

        private double _zoom;
    }
}
