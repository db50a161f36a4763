/*
 * Holds shared values as compile-time constants, so the compiler copies each value into the code
 * that uses it. They cover distance unit codes, colour palettes, report keys, radio protocol and
 * operating mode strings, and floor plan status codes. They also cover frequency keys with their
 * megahertz values, geographic and propagation figures, and the element and attribute names of the
 * project file. The class has no state or behaviour, and changing a value only takes effect in
 * code compiled against the new value.
 */
using TORTARIX.Properties;
using TORTARIX.LogManager;
using System.Windows;
using TORTARIX.Repository;

namespace TORTARIX.Helpers
{
    public class ConsoleConstants
    {
        /// <summary>
        /// Distance unit codes run from 1 to 5 with no zero entry, so a default int of 0 matches
        /// none of them.
        /// </summary>
        public const int UNIT_FEET = 1;
        public const int UNIT_METER = 2;
        public const int UNIT_YARD = 3;
        public const int UNIT_KILOMETER = 4;
        public const int UNIT_MILE = 5;

        /// <summary>
        /// Each palette is one string of thirteen comma-separated colours in #AARRGGBB form, and
        /// splitting on commas gives them in order. All three palettes hold the same list, so an
        /// index picked in one names the same colour in the others.
        /// </summary>
        public const string LOCATION_MAP_FONT_COLORS = "#FF969696,#FF000000,#FFFFFFFF,#FFC00000,#FFFE0000,#FFFFC000,#FFFFFF00,#FF01B051,#FF92D051,#FF1070C1,#FF01B0F1,#FF012060,#FF7030A0";
        public const string LOCATION_MAP_BACKGROUND_COLORS = "#FF969696,#FF000000,#FFFFFFFF,#FFC00000,#FFFE0000,#FFFFC000,#FFFFFF00,#FF01B051,#FF92D051,#FF1070C1,#FF01B0F1,#FF012060,#FF7030A0";
        public const string LOCATION_MAP_GRID_LINE_COLORS = "#FF969696,#FF000000,#FFFFFFFF,#FFC00000,#FFFE0000,#FFFFC000,#FFFFFF00,#FF01B051,#FF92D051,#FF1070C1,#FF01B0F1,#FF012060,#FF7030A0";

        public const int DEVICE_TAGGED = 1;
        public const int DEVICE_UNTAGGED = 0;

        /// <summary>
        /// Report keys, where the first four have a matching XML name below, such as
        /// BILL_OF_MATERIEALS with "BillOfMaterials", and the network map report has none.
        /// </summary>
        public const string BILL_OF_MATERIEALS = "BILL_OF_MATERIEALS";
        public const string CONNECTIVITY_REPORT = "CONNECTIVITY_REPORT";
        public const string DEVICE_PLACEMENT_REPORT = "DEVICE_PLACEMENT";
        public const string NETWORK_MAP_REPORT = "NETWORK_MAP";
        public const string NEIGHBOR_DEVICES_REPORT = "NEIGHBOR_DEVICES";

        public const string BILL_OF_MATERIEALS_XML_NAME = "BillOfMaterials";
        public const string CONNECTIVITY_REPORT_XML_NAME = "ConnectivityReport";
        public const string DEVICE_PLACEMENT_REPORT_XML_NAME = "DevicePlacement";
        public const string NEIGHBOR_DEVICES_XML_NAME = "NeighborDevices";

        public const int Y = 2;
        public const int Z = 3;

        #region Protocols

        /// <summary>
        /// Protocol identifiers mix case styles, for example "WIHART", "Bluetooth" and
        /// "BLUETOOTH-IO-Point-to-Point", so any exact string comparison must use the values
        /// exactly as written.
        /// </summary>
        public const string PROTOCOL_WIHART = "WIHART";
        public const string PROTOCOL_802_11_A = "802.11a";
        public const string PROTOCOL_802_11_B = "802.11b";
        public const string PROTOCOL_802_11_G = "802.11g";
        public const string PROTOCOL_802_11_N = "802.11n";
        public const string PROTOCOL_TWE_900 = "TWE900";
        public const string PROTOCOL_TWE_2400 = "TWE2400";
        public const string PROTOCOL_BLUETOOTH = "Bluetooth";
        public const string PROTOCOL_BLUETOOTH_IO = "Bluetooth-IO";
        public const string PROTOCOL_BLUETOOTH_IO_POINT_TO_POINT = "BLUETOOTH-IO-Point-to-Point";
        public const string PROTOCOL_TWU_900 = "TWU900";
        public const string PROTOCOL_TWB_900 = "TWB900";
        public const string PROTOCOL_TWBPM_900 = "TWBPM900";
        public const string PROTOCOL_TWS_900 = "TWS900";
        public const string PROTOCOL_BLUETOOTH_2_1_DER = "BLUETOOTH 2.1 + DER";

        #endregion

        #region Operation Modes

        /// <summary>
        /// Each mode code is a role prefix (AP, EP, RP or BRIDGE) joined by an underscore to INFRA,
        /// ADHOC or PTP.
        /// </summary>
        public const string OPERATINGMODE_ACCESS_POINT_I = "AP_INFRA";
        public const string OPERATINGMODE_ACCESS_POINT_A = "AP_ADHOC";
        public const string OPERATINGMODE_ENDPOINT_I = "EP_INFRA";
        public const string OPERATINGMODE_ENDPOINT_A = "EP_ADHOC";
        public const string OPERATINGMODE_REPEATER_I = "RP_INFRA";
        public const string OPERATINGMODE_REPEATER_A = "RP_ADHOC";
        public const string OPERATINGMODE_ACCESS_POINT_PTP = "AP_PTP";
        public const string OPERATINGMODE_REPEATER_PTP = "RP_PTP";
        public const string OPERATINGMODE_END_POINT_PTP = "EP_PTP";
        public const string OPERATINGMODE_BRIDGE_A = "BRIDGE_ADHOC";

        #endregion

        /// <summary>
        /// Holds the same ".pln" value as PROJECT_FILE_EXTENSION, so either constant selects the
        /// same files.
        /// </summary>
        public const string AD_FILE_EXTENSION = ".pln";
        /// <summary>
        /// Written in the WPF pack URI form for resources of this assembly; appending a relative
        /// path gives a component path such as "/TORTARIX;component/Views/Page.xaml".
        /// </summary>
        public const string APPLICATION_PACKAGE_NAME = @"/TORTARIX;component/";

        /// <summary>
        /// Floor plan states are numbered 0 to 5 with INIT as 0, so a freshly zeroed status field
        /// reads as the initial state.
        /// </summary>
        public const int FLOOR_PLAN_STATUS_INIT = 0;
        public const int FLOOR_PLAN_STATUS_BLANK = 1;
        public const int FLOOR_PLAN_STATUS_NEW = 2;
        public const int FLOOR_PLAN_STATUS_MODIFIED = 3;
        public const int FLOOR_PLAN_STATUS_SAVED = 4;
        public const int FLOOR_PLAN_STATUS_OPEN = 5;

        public const string REGION_SUFFIX = "REG_";
        /// <summary>
        /// Each frequency key pairs with the *_VALUE constant below that gives the same band in
        /// megahertz, for example "FREQ_2_4_GHz" with 2400.0 and "FREQ_5_GHz" with 5000.0.
        /// </summary>
        public const string OPERATING_FREQUENCY_900_MHZ = "FREQ_900_MHz";
        public const string OPERATING_FREQUENCY_2_4_GHZ = "FREQ_2_4_GHz";
        public const string OPERATING_FREQUENCY_5_GHZ = "FREQ_5_GHz";

        public const double OPERATING_FREQUENCY_900_MHZ_VALUE = 900.0;
        public const double OPERATING_FREQUENCY_2_4_GHZ_VALUE = 2400.0;
        public const double OPERATING_FREQUENCY_5_GHZ_VALUE = 5000.0;

        public const string ANTENNA_ORENTATION_YAGI = "ORT_YAGI";
        public const string ANTENNA_ORENTATION_OMNI = "ORT_OMNI";

        public const string INTERFACE_IO = "IO";
        public const string INTERFACE_SERIAL = "SERIAL";
        public const string INTERFACE_ETHERNET = "ETHERNET";
        public const string INTERFACE_HART = "HART";
        public const string PRODUCT_LINE_WLAN = "WLAN";

        public const string LANGUAGE_ENGLISH = "en-US";

        public const string SINGLE_INSTANCE_KEY = "RenbeTo - Wireless Network Planner";

        /// <summary>
        /// Equals the circumference from EARTH_RADIUS divided by 360: 2 × π × 6378.1 ≈ 40074.8 km,
        /// and 40074.8 / 360 ≈ 111.3188 km per degree.
        /// </summary>
        public const double ONE_DEGREE_LATITUDE_IN_KM = 111.318845021450340;

        public const double EARTH_RADIUS = 6378.1; // (km)

        /// <summary>
        /// App_Startup joins this folder name to the user's Personal folder to build
        /// AppRepository's data folder path; it is the same string as SINGLE_INSTANCE_KEY.
        /// </summary>
        public const string DATA_FOLDER = "RenbeTo - Wireless Network Planner";

        /// <summary>
        /// Begins with a backslash, so it can be appended directly to a folder path that has no
        /// trailing separator, such as the data folder path built in App_Startup.
        /// </summary>
        public const string TORTARIX_PREFERENCES = "\\TORTARIX.pref";

        public const string PROJECT_FILE_EXTENSION = ".pln";

        /// <summary>
        /// Element names of the project file, listed as plural and singular pairs such as "Devices"
        /// and "Device" or "Radios" and "Radio".
        /// </summary>
        public const string PROJECT_XML_NODE_FLOOR_PLAN = "FloorPlan";
        public const string PROJECT_XML_NODE_NEW_PLAN = "NewPlan";
        public const string PROJECT_XML_NODE_FREQUENCIES = "Frequencies";
        public const string PROJECT_XML_NODE_FREQUENCY = "Frequency";
        public const string PROJECT_XML_NODE_DEVICES = "Devices";
        public const string PROJECT_XML_NODE_DEVICE = "Device";
        public const string PROJECT_XML_NODE_EXPANSION_MODULES = "ExpansionModules";
        public const string PROJECT_XML_NODE_EXPANSION_MODULE = "ExpansionModule";
        public const string PROJECT_XML_NODE_RADIOS = "Radios";
        public const string PROJECT_XML_NODE_RADIO = "Radio";
        public const string PROJECT_XML_NODE_SLAVE_INTERFACES = "SlaveInterfaces";
        public const string PROJECT_XML_NODE_SLAVE_INTERFACE = "SlaveInterface";

        /// <summary>
        /// XML attribute names are case-sensitive, so "FloorPlanImagePath", the only one that
        /// starts with a capital letter, must be matched exactly as written.
        /// </summary>
        public const string PROJECT_XML_ATT_FONT_COLOR = "fontColor";
        public const string PROJECT_XML_ATT_BACKGROUND_COLOR = "backgroundColor";
        public const string PROJECT_XML_ATT_UNIT = "unit";
        public const string PROJECT_XML_ATT_FloorPlanImagePath = "FloorPlanImagePath";
        public const string PROJECT_XML_ATT_DIM_X = "dimX";
        public const string PROJECT_XML_ATT_DIM_Y = "dimY";
        public const string PROJECT_XML_ATT_OPACITY = "opacity";
        public const string PROJECT_XML_ATT_USE_GPS = "useGps";
        public const string PROJECT_XML_ATT_LATITUDE = "latitude";
        public const string PROJECT_XML_ATT_LONGITUDE = "longitude";
        public const string PROJECT_XML_ATT_REGION = "region";
        public const string PROJECT_XML_ATT_PRODUCT_LINE = "productLine";
        public const string PROJECT_XML_ATT_MIN_DEVICE_COUNT = "minDeviceCount";
        public const string PROJECT_XML_ATT_MAX_DEVICE_COUNT = "maxDeviceCount";
        public const string PROJECT_XML_ATT_FLOW_BASED_ON_REGION = "flowBasedOnRegion";
        public const string PROJECT_XML_ATT_MASTER_INTERFACE = "masterInterface";
        public const string PROJECT_XML_ATT_VALUE = "value";
        public const string PROJECT_XML_ATT_ID = "id";
        public const string PROJECT_XML_ATT_QUANTITY = "quantity";
        public const string PROJECT_XML_ATT_NAME = "name";
        public const string PROJECT_XML_ATT_MODEL_ID = "modelId";
        public const string PROJECT_XML_ATT_COR_X = "corX";
        public const string PROJECT_XML_ATT_COR_Y = "corY";
        public const string PROJECT_XML_ATT_TRANSMISSION_POWER = "transmissionPower";
        public const string PROJECT_XML_ATT_PROTOCOL = "protocol";
        public const string PROJECT_XML_ATT_PROTOCOL_OPERATING_FREQUENCY = "operatingFrequency";
        public const string PROJECT_XML_ATT_RECEIVER_SENSITIVITY = "receiverSensitivity";
        public const string PROJECT_XML_ATT_OPERATING_MODE = "operatingMode";
        public const string PROJECT_XML_ATT_NETWORK_ID = "networkId";
        public const string PROJECT_XML_ATT_ANTENNA = "antenna";
        public const string PROJECT_XML_ATT_ADAPTER = "adapter";
        public const string PROJECT_XML_ATT_CABLE = "cable";
        public const string PROJECT_XML_ATT_SURGE_SUPPRESSOR = "surgeSuppressor";
        public const string PROJECT_XML_ATT_WALL_MOUNTING_KIT = "wallMountingKit";

        /// <summary>
        /// Defaults are opaque black text on an opaque white background, and both colours also
        /// appear in the palettes above.
        /// </summary>
        public const string DEFAULT_FONT_COLOR = "#FF000000";
        public const string DEFAULT_BACKGROUND_COLOR = "#FFFFFFFF";
        /// <summary>
        /// In the standard free-space path loss formula in decibels, 32.44 is the term used with
        /// distance in kilometres and frequency in megahertz, which matches the MHz values above.
        /// For example, 1 km at 2400 MHz gives 20·log10(1) + 20·log10(2400) + 32.44 ≈ 0 + 67.6 +
        /// 32.44 ≈ 100.0 dB.
        /// </summary>
        public const double FREE_SPACE_CONSTANT = 32.44;
        public const int PROJECT_FILE_HEADER_LENGHT = 41;
        public const int PREFERENCE_FILE_HEADER_LENGHT = 37;
        public const int CONFIGURATION_FILE_HEADER_LENGTH = 46;

        /// <summary>
        /// Display labels used as plain text, "PDF Files (*.pdf)" and "CSV Files (*.csv)" among
        /// them, with "Other" as the catch-all choice.
        /// </summary>
        public const string NETWORK_ID = "Network ID";
        public const string SSID = "SSID";
        public const string PDF_FORMAT = "PDF Files (*.pdf)";
        public const string CSV_FORMAT = "CSV Files (*.csv)";
        public const string Other_FORMAT = "Other";
        public const string ANTENNA_NF_CONNECTOR = "N(F)";
        public const string ANTENNA_NM_CONNECTOR = "N(M)";

        /// <summary>
        /// Fade factors rise from POOR through MEDIUM to GOOD: 14.0, 16.0 and 22.0.
        /// </summary>
        public const double POOR_FADE_FACTOR = 14.0;
        public const double MEDIUM_FADE_FACTOR = 16.0;
        public const double GOOD_FADE_FACTOR = 22.0;
        /// <summary>
        /// Keys for the antenna, adapter, surge suppressor and cable drop-down dictionaries, one
        /// per accessory kind, matching the accessory attribute names of the project file.
        /// </summary>
        public const string ANTENNA_DROP_DOWN_DICT = "AntennaDropDown";
        public const string ADAPTER_DROP_DOWN_DICT = "AdapterDropDown";
        public const string SURGE_SUPPRESSOR_DROP_DOWN_DICT = "SurgeSuppressorDropDown";
        public const string CABLE_DROP_DOWN_DICT = "CableDropDown";
        public const int CABLE_DEPENDENT_ADAPTER = 1;

        /// <summary>
        /// File name of the configuration database, a bare name with no folder, so it has to be
        /// joined to a directory before it can be opened.
        /// </summary>
        public const string TORTARIX_BUNDLE_DATABASE = "Config.wnpdb";
    }
}
