using System.Configuration;
using TORTARIX.Helpers;

namespace TORTARIX.Properties
{
    /// <summary>
    /// The program's settings: the language the user chose, and the folder of the user's data.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings _defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Gets the settings of this user.
        /// </summary>
        public static Settings Default
        {
            get { return _defaultInstance; }
        }

        /// <summary>
        /// Gets or sets the language of the strings shown.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue(ConsoleConstants.LANGUAGE_ENGLISH)]
        public string Language
        {
            get { return (string)this["Language"]; }
            set { this["Language"] = value; }
        }

        /// <summary>
        /// Gets the folder, under the user's application data, that holds the program's files.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue(ConsoleConstants.DATA_FOLDER)]
        public string USER_APP_DATA_FOLDER
        {
            get { return (string)this["USER_APP_DATA_FOLDER"]; }
        }
    }
}
