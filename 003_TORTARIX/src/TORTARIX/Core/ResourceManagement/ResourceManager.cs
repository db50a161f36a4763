using System;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Resources;
using System.IO;
using System.Windows.Resources;
using System.Threading;
using System.Globalization;
using TORTARIX.Core.LogManagement;
using TORTARIX.Resources;

namespace TORTARIX.Core.ResourceManagement
{
    /// <summary>
    /// Resource manager used to read/write resource files
    /// </summary>
    public class ResourceManager
    {
        #region Constants

        private const string NameSpace = "BelmeLia.BACtest.ui.ResourceManagement";
        private const string ClassName = "ResourceManager";
        
        /// <summary>
        /// Image directory path
        /// </summary>
        private const string IMAGE_DIR_PATH = "/Resources/Images/";

        /// <summary>
        /// Data directory path
        /// </summary>
        private const string DATA_DIR_PATH = "/Resources/Data/";
        #endregion

        #region Public Methods

        /// <summary>
        /// Keeps the current resource instance
        /// </summary>
        private static ObjectDataProvider _resourceProvider;

        public AppResource GetResourceInstance()
        {
            return new AppResource();
        }

        public static ObjectDataProvider ResourceProvider
        {
            get
            {
                if (_resourceProvider == null)
                {
                    _resourceProvider = (ObjectDataProvider)App.Current.FindResource("AppResource");
                }                
                return _resourceProvider;
            }
        }

        /// <summary>
        /// Get image from resource folder
        /// </summary>
        /// <param name="imageName">Name of the image file</param>
        /// <param name="readFromCoB">Passed on to the image uri lookup</param>
        /// <returns>returns the bitmap image</returns>
        public static BitmapImage GetImageFromResource(string imageName, bool readFromCoB)
        {
            string methodName = "GetImageFromResource";

            BitmapImage bitmapImage = null;

            try
            {
                bitmapImage = new BitmapImage(GetImageUriFromResource(imageName, readFromCoB));
            }
            catch (Exception ex)
            {
                Logger.Instance.AddLog(LogCategory.Error, NameSpace, ClassName, methodName, "", ex);
            }

            return bitmapImage;
        }

        public static Uri GetImageUriFromResource(string imageName, bool readFromCoB)
        {
            string methodName = "GetImageFromResource";

            Uri imageUri = null;

            try
            {
                imageUri = new Uri(IMAGE_DIR_PATH + imageName, UriKind.Relative);
            }
            catch (Exception ex)
            {
                Logger.Instance.AddLog(LogCategory.Error, NameSpace, ClassName, methodName, "", ex);
            }

            return imageUri;
        }

        private static string _language = "en-US";
        
        public static string Language
        {
            get
            {
                return _language;
            }
            set
            {
                _language = value;
                ChangeCulture(_language);
            }
        }

        private static void ChangeCulture(string culture)
        {
            TORTARIX.Resources.AppResource.Culture = new System.Globalization.CultureInfo(culture);

            ResourceProvider.Refresh();

            // the running thread stays on en-US
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");           
        }

        /// <summary>
        /// Get value from resource
        /// </summary>
        /// <param name="resourceKey">Key of the string value in the resource</param>
        /// <param name="parameters">Values formatted into the resource string</param>
        /// <returns>returns the string by using resource key and parameter values</returns>
        public static string GetValueFromResource(string resourceKey, params object[] parameters)
        {

            System.Resources.ResourceManager resourceManager = TORTARIX.Resources.AppResource.ResourceManager;
            if (parameters != null && parameters.Length > 0)
            {
                return string.Format(resourceManager.GetString(resourceKey), parameters);
            }
            else
            {
                return resourceManager.GetString(resourceKey);
            }
        }

        /// <summary>
        /// Get image uri from resource folder
        /// </summary>
        /// <param name="imageName">Name of the image file</param>
        /// <returns>returns the image uri</returns>
        public static Uri GetImageUriFromResource(string imageName)
        {
            Uri imageUri = null;

            try
            {
                imageUri = new Uri(IMAGE_DIR_PATH + imageName, UriKind.Relative);
            }
            catch (Exception)
            {
                
            }

            return imageUri;
        }

        

        /// <summary>
        /// It is used to get the stream from data folder by using resource file path
        /// </summary>
        /// <param name="fileName">It is the file path to read the resource stream</param>
        /// <returns>It is returns stream</returns>
        public static Stream GetDataFolderResourceStream(string fileName)
        {
            return GetResourceStream(DATA_DIR_PATH + fileName);
        }

        /// <summary>
        /// It is used to get the resource stream by using the file path
        /// </summary>
        /// <param name="filePath">It is the file path to read the resource stream</param>
        /// <returns>It return stream</returns>
        public static Stream GetResourceStream(string filePath)
        {
            Uri uri = new Uri(filePath, UriKind.Relative);            
            StreamResourceInfo resourceStream = Application.GetResourceStream(uri);
            return resourceStream.Stream;
        }
        #endregion
    }
}
