/*
 * Builds a multi-section network planning report and shows it in an RDLC report viewer hosted in a
 * single-instance window. When the viewer raises Load, CreateNetworkReport fills the shared
 * networkReports object section by section, reading devices, radios and links from AppRepository
 * and device models from MetadataRepository. The item builders also store a page count per section
 * at 18 rows per page, and the table of contents is built last because its page numbers are sums
 * of those counts. On the first load only, each ReportDataSource field is named and pointed at its
 * list, then added to the LocalReport with the embedded rdlc before both refreshes run.
 * ReportColumns is shared state that every header builder overwrites through BindColumnNames and
 * reads back at once.
 */
#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.IO;

using Microsoft.Reporting.WinForms;

using TORTARIX.Core.ResourceManagement;
using TORTARIX.Models;
using TORTARIX.Resources;
using TORTARIX.Repository;
using TORTARIX.Helpers;

#endregion

// DESCRIPTION:
// This is the Code Behind of the Network Report Window.
namespace TORTARIX.Views.Reports
{
    /// <summary>
    /// Interaction logic for NetworkReport.xaml
    /// </summary>
    public partial class NetworkReport
    {
        #region VARIABLES

        /// <summary>
        /// Constant variable to define the number rows to be contained in the report pages
        /// </summary>
        private const int numberOfRows = 18;
        /// <summary>
        /// Constant variable to define the number of initial pages in the report
        /// </summary>
        private const int initialPageNumber = 2;

        /// <summary>
        /// Checks whether the Report viewer is Loaded or not
        /// </summary>
        private bool _isReportViewerLoaded;

        #endregion

        #region SINGLETON

        /// <summary>
        /// Gets and sets the instance of the Window
        /// </summary>
        public static NetworkReport Instance
        {
            // Double-checked locking: the outer null test skips the lock once the window exists,
            // and the inner test inside the lock stops two threads that both saw null from each
            // creating a window.
            get
            {
                // Fast path; after the first creation every read returns here without taking the
                // lock.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        // Re-tested under the lock because another thread may have created the
                        // window while this one waited.
                        if (_instance == null)
                        {
                            _instance = new NetworkReport();
                        }
                    }
                }

                return _instance;
            }
            // Window_Closed assigns null here, so the next read of Instance builds a fresh window
            // rather than returning the closed one.
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Lock object that serialises the creation step in the Instance getter.
        /// </summary>
        private static object _syncRoot = new object();
        /// <summary>
        /// Volatile so that a thread reading the field outside the lock sees the published
        /// reference once the creating thread has written it.
        /// </summary>
        private static volatile NetworkReport _instance;

        #endregion

        #region INTANTIATIONS

        /// <summary>
        /// Instantitates the object of NetworkReports class
        /// </summary>
        private NetworkReports networkReports = new NetworkReports();
        /// <summary>
        /// Instantitates the object of ReportDataSource class for FrontPage
        /// </summary>
        private ReportDataSource reportDataSourceFrontPageDataSet = new ReportDataSource();
        /// <summary>
        /// Instantitates the object of ReportDataSource class for TableOfContent
        /// </summary>
        private ReportDataSource reportDataSourceTableOfContentDataSet = new ReportDataSource();
        /// <summary>
        /// Instantitates the object of ReportDataSource class for MaterialBill
        /// </summary>
        private ReportDataSource reportDataSourceMaterialBillHeaderDataSet = new ReportDataSource();
        /// <summary>
        /// Instantitates the object of ReportDataSource class for ListOfMaterialBillItems
        /// </summary>
        private ReportDataSource reportDataSourceListOfMaterialBillItemsDataSet = new ReportDataSource();
        /// <summary>
        /// Instantitates the object of ReportDataSource class for PlacedDevice
        /// </summary>
        private ReportDataSource reportDataSourcePlacedDeviceDataSet = new ReportDataSource();
        /// <summary>
        /// Instantitates the object of ReportDataSource class for PlacedDeviceItems
        /// </summary>
        private ReportDataSource reportDataSourcePlacedDeviceItemsDataSet = new ReportDataSource();
        /// <summary>
        /// Instantitates the object of ReportDataSource class for ConnectivityReport
        /// </summary>
        private ReportDataSource reportDataSourceConnectivityReportDataSet = new ReportDataSource();
        /// <summary>
        /// Instantitates the object of ReportDataSource class for ConnectivityReportItem
        /// </summary>
        private ReportDataSource reportDataSourceConnectivityReportItemDataSet = new ReportDataSource();
        /// <summary>
        /// Instantitates the object of ReportDataSource class for DeviceNeighbor
        /// </summary>
        private ReportDataSource reportDataSourceDeviceNeighborDataSet = new ReportDataSource();
        /// <summary>
        /// Instantitates the object of ReportDataSource class for DeviceNeighborItems
        /// </summary>
        private ReportDataSource reportDataSourceDeviceNeighborItemsDataSet = new ReportDataSource();
        /// <summary>
        /// Instantitates the object of ReportDataSource class for NetworkMap
        /// </summary>
        private ReportDataSource reportDataSourceNetworkMapDataSet = new ReportDataSource();

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Initializes the Window and hooks the Report viewer load event
        /// </summary>
        private NetworkReport()
        {
            // Must run before the handler is attached, because NetworkReportViewer is created by
            // the XAML initialisation.
            InitializeComponent();
            // Starting value only; CreateListOfMaterialBillItems replaces it with the real count
            // on each load, before the table of contents reads it.
            BillofMaterialPageCount = 3;
            // All report data is built from this handler, not from the constructor, so the
            // repositories are read when the viewer loads.
            this.NetworkReportViewer.Load += NetworkReportViewer_Load;
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or Sets the BillofMaterialPageCount
        /// </summary>
        public int BillofMaterialPageCount { get; set; }
        /// <summary>
        /// Gets or Sets the DeviceReportPageCount
        /// </summary>
        public int DeviceReportPageCount { get; set; }
        /// <summary>
        /// Gets or Sets the ConnectivityReportPageCount
        /// </summary>
        public int ConnectivityReportPageCount { get; set; }
        /// <summary>
        /// Gets or Sets the NetworkMapPageCount
        /// </summary>
        public int NetworkMapPageCount { get; set; }
        /// <summary>
        /// Gets or Sets the NeighbourReportPageCount
        /// </summary>
        public int NeighbourReportPageCount { get; set; }
        /// <summary>
        /// Gets or Sets the ReportColumns
        /// </summary>
        public List<ReportColumn> ReportColumns { get; set; }
        /// <summary>
        /// Gets or sets the LocationMapParent
        /// </summary>
        public UIElement LocationMapParent { get; set; }
        /// <summary>
        /// Gets or sets the LocationMapImageBackGroundBorderActualWidth
        /// </summary>
        public double LocationMapImageBackGroundBorderActualWidth { get; set; }
        /// <summary>
        /// Gets or sets the LocationMapImageBackGroundBorderActualHeight
        /// </summary>
        public double LocationMapImageBackGroundBorderActualHeight { get; set; }

        #endregion

        #region METHODS

        #region DATASOURCE

        /// <summary>
        /// Loads the Neighbors of the device
        /// </summary>
        /// <param name="devices">Networks devices list</param>
        /// <param name="links">Network links list</param>
        /// <returns>Neighbors list</returns>
        private List<DeviceNeighborItems> LoadDeviceNeighborItems(List<DeviceModel> devices, List<NetworkLinkModel> links)
        {
            // One row per device, in the order of the devices list, whether or not the device has
            // any neighbors.
            List<DeviceNeighborItems> listOfDeviceNeighborItems = new List<DeviceNeighborItems>();
            // Counts from zero and each row shows rowCounter + 1, so the first device is numbered
            // 1.
            int rowCounter = 0;

            //0.Load neighbours
            for (int deviceCounter = 0; deviceCounter < devices.Count; deviceCounter++)
            {
                var device = devices[deviceCounter];

                // The row is added to the list before its neighbor fields are filled in further
                // down this iteration.
                var deviceNeighborItems = new DeviceNeighborItems();
                deviceNeighborItems.SrNO = rowCounter + 1;
                deviceNeighborItems.Device = device.DeviceName;
                listOfDeviceNeighborItems.Add(deviceNeighborItems);

                // Collects the name of the device at the far end of every link that touches this
                // device.
                var neighborsList = new List<string>();
                // Every link is scanned for every device, so the work grows with devices times
                // links. Example: device A with links A–B and C–A gets NoOfNeighbors 2 and
                // NeighborsName "B, C"; a device with no links gets 0 and an empty string.
                foreach (NetworkLinkModel link in links)
                {
                    DeviceModel otherDevice = null;
                    // Checks both ends of the link with ==, because the device may sit on either
                    // radio; the other end becomes the neighbor.
                    if (link.Radio1.Device == device)
                        otherDevice = link.Radio2.Device;
                    else if (link.Radio2.Device == device)
                        otherDevice = link.Radio1.Device;

                    // A link that touches neither end of this device leaves otherDevice null and
                    // adds nothing.
                    if (otherDevice != null)
                        neighborsList.Add(otherDevice.DeviceName);
                }

                // Count of entries collected, so two links to the same device add that neighbor
                // twice and count 2.
                deviceNeighborItems.NoOfNeighbors = neighborsList.Count;
                // Names are joined with a comma and a space, in the order the links were
                // enumerated.
                deviceNeighborItems.NeighborsName = String.Join(", ", neighborsList);
                rowCounter++;
            }

            return listOfDeviceNeighborItems;
        }

        /// <summary>
        /// Loads the Connectivity report items
        /// </summary>
        /// <param name="links">Network links list</param>
        /// <returns>Connectivity report items list</returns>
        private List<ConnectivityReportItem> LoadConnectivityItems(List<NetworkLinkModel> links)
        {
            // One row per link, numbered from 1 in the order of the list passed in.
            List<ConnectivityReportItem> listOfConnectivityReportItems = new List<ConnectivityReportItem>();
            int rowCounter = 0;

            for (int linkCounter = 0; linkCounter < links.Count; linkCounter++)
            {
                var link = links[linkCounter];

                var connectivityReportItem = new ConnectivityReportItem();
                connectivityReportItem.SrNO = rowCounter + 1;
                // The link column shows both end device names, the first radio's device before the
                // second, separated by a comma and a space.
                connectivityReportItem.Link = link.Radio1.Device.DeviceName + ", " + link.Radio2.Device.DeviceName;
                // The display text is looked up by the resource key "LinkQuality" followed by the
                // enum value's text, so each LinkQuality value needs a matching resource entry.
                connectivityReportItem.LinkQuality = ResourceManager.GetValueFromResource("LinkQuality" + link.LinkQuality);
                // The network id is taken from the first radio only.
                connectivityReportItem.NetworkId = link.Radio1.NetworkId;
                listOfConnectivityReportItems.Add(connectivityReportItem);
                rowCounter++;
            }
            return listOfConnectivityReportItems;
        }

        /// <summary>
        /// Loads the Report columns
        /// </summary>
        /// <param name="reportName">Report Name</param>
        /// <returns>ReportColumns list</returns>
        public List<ReportColumn> BindColumnNames(string reportName)
        {
            // Reads and parses ReportTemplates.Xml from the data folder on every call; nothing is
            // cached between the four header builders.
            var document = XDocument.Load(ResourceManager.GetDataFolderResourceStream("ReportTemplates.Xml"));

            // Selects every descendant element whose name GetReportXMLName maps from the report
            // key, at any depth under the root.
            var reports = document.Root.Descendants(GetReportXMLName(reportName));
            // Replaces the shared list; the caller reads it back right after this returns.
            this.ReportColumns = new List<ReportColumn>();
            ReportColumn reportColumn;
            // Numbering runs on across every matched report element and record group, giving
            // columns 1 to n in document order.
            int columnNo = 1;
            
            // Expected layout: report element, then group elements, then one child element per
            // column; each third-level element becomes one ReportColumn.
            foreach (var report in reports)
            {
                string reportCaption = string.Empty;
                foreach (var records in report.Elements())
                {
                    foreach (var record in records.Elements())
                    {
                        reportColumn = new ReportColumn();
                        switch (record.Name.ToString())
                        {
                            // Coordinate columns read a different caption attribute when the floor
                            // plan uses GPS, so the headers match the latitude and longitude text
                            // that LoadDevicesPlaced writes into the same columns.
                            case "XCoordinate":
                            case "YCoordinate":
                                // The caption attribute is picked by ResourceManager.Language,
                                // e.g. gps_name_ followed by the language code.
                                if(AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate)
                                    reportColumn.ColumnName = CommonHelper.ReadAttribute(record, "gps_name_" + ResourceManager.Language);
                                else
                                    reportColumn.ColumnName = CommonHelper.ReadAttribute(record, "name_" + ResourceManager.Language);
                                break;
                            default:
                                // All other columns read the attribute name_ followed by the
                                // current language code.
                                reportColumn.ColumnName = CommonHelper.ReadAttribute(record, "name_" + ResourceManager.Language);
                                break;
                        }
                        reportColumn.ColumnNo = columnNo++;
                        reportColumn.ColumnWidth = Convert.ToDouble(record.FirstAttribute.Value);
                        this.ReportColumns.Add(reportColumn);
                    }
                }
            }
            return ReportColumns;
        }

        /// <summary>
        /// Gets the Report Name from ReportTemplates.xml
        /// </summary>
        /// <param name="reportName">Report names</param>
        /// <returns></returns>
        private string GetReportXMLName(string reportName)
        {
            // Maps the caller's report key to the element name used in ReportTemplates.Xml;
            // NETWORK_MAP keeps its own spelling, and any key not listed gives an empty string.
            switch (reportName)
            {
                case "BILL_OF_MATERIEALS":
                    return "BillOfMaterials";
                case "CONNECTIVITY_REPORT":
                    return "ConnectivityReport";
                case "DEVICE_PLACEMENT":
                    return "DevicePlacement";
                case "NETWORK_MAP":
                    return "NETWORK_MAP";
                case "NEIGHBOR_DEVICES":
                    return "NeighborDevices";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the network devices details
        /// </summary>
        /// <returns>Network device details</returns>
        public Dictionary<string, DeviceModel> GetNetworkDeviceDetails()
        {
            // Copies the repository's devices into a new dictionary, so the caller works on its
            // own collection rather than on the repository's.
            var deviceDetailsList = new Dictionary<string, DeviceModel>();

            // Unlike GetNetworkDeviceLinkDetails, no lock is taken on the device dictionary while
            // it is enumerated.
            foreach (var model in AppRepository.Instance.DeviceDictionary)
            {
                deviceDetailsList.Add(model.Key, model.Value);
            }

            return deviceDetailsList;
        }

        /// <summary>
        /// Gets the Accessories details
        /// </summary>
        /// <returns>Accessories list</returns>
        private Dictionary<string, Tuple<string, string,int>> GetAccessariesDetails()
        {
            // Only radios carrying at least one of the four accessory kinds take part; the result
            // maps a metadata Id to (name, part number, count).
            var radios = AppRepository.Instance.RadioDictionary.Values.ToList()
                                       .Where(radio => radio.Adapter != null || radio.Antenna != null || radio.Cable != null || radio.SurgeSuppressor != null);
            var accessoriesList = new Dictionary<string, Tuple<string, string, int>>();
            // Devices without a wall mounting kit are left out before counting.
            var devices = AppRepository.Instance.DeviceDictionary.Values.ToList()
                         .Where(device => device.WallMountingKit != null);

            // Each kit found counts as one unit. Tuples cannot be changed, so an existing entry is
            // replaced by a new tuple whose count is one higher. Example: three devices with the
            // same kit Id end as (name, part, 3).
            foreach (var device in devices)
            {
                if (!accessoriesList.ContainsKey(device.WallMountingKit.MetadataModel.Id))
                    accessoriesList.Add(device.WallMountingKit.MetadataModel.Id, new Tuple<string, string, int>(
                                        device.WallMountingKit.MetadataModel.Name,
                                        device.WallMountingKit.MetadataModel.PartNumber, 1));
                else
                    accessoriesList[device.WallMountingKit.MetadataModel.Id] = new Tuple<string, string, int>(
                                        device.WallMountingKit.MetadataModel.Name,
                                        device.WallMountingKit.MetadataModel.PartNumber,
                                        accessoriesList[device.WallMountingKit.MetadataModel.Id].Item3 + 1);
            }

            // Wall kits are counted first, then for each radio its adapter, antenna, cable and
            // surge suppressor, each counting one unit under its own metadata Id.
            foreach (var radio in radios)
            {
                // Accessories of different kinds that share a metadata Id fold into one entry,
                // whose name and part number come from the last one counted.
                if (radio.Adapter != null)
                {
                    if (!accessoriesList.ContainsKey(radio.Adapter.MetadataModel.Id))
                        accessoriesList.Add(radio.Adapter.MetadataModel.Id, new Tuple<string, string, int>(
                                            radio.Adapter.MetadataModel.Name, radio.Adapter.MetadataModel.PartNumber, 1));
                    else
                        accessoriesList[radio.Adapter.MetadataModel.Id] = new Tuple<string, string, int>(
                                            radio.Adapter.MetadataModel.Name, radio.Adapter.MetadataModel.PartNumber,
                                            accessoriesList[radio.Adapter.MetadataModel.Id].Item3 + 1);
                }

                if (radio.Antenna != null)
                {
                    if (!accessoriesList.ContainsKey(radio.Antenna.MetadataModel.Id))
                        accessoriesList.Add(radio.Antenna.MetadataModel.Id, new Tuple<string, string, int>(
                                            radio.Antenna.MetadataModel.Name, radio.Antenna.MetadataModel.PartNumber, 1));
                    else
                        accessoriesList[radio.Antenna.MetadataModel.Id] = new Tuple<string, string, int>(
                                            radio.Antenna.MetadataModel.Name, radio.Antenna.MetadataModel.PartNumber,
                                            accessoriesList[radio.Antenna.MetadataModel.Id].Item3 + 1);
                }

                if (radio.Cable != null)
                {
                    if (!accessoriesList.ContainsKey(radio.Cable.MetadataModel.Id))
                        accessoriesList.Add(radio.Cable.MetadataModel.Id, new Tuple<string, string, int>(
                                            radio.Cable.MetadataModel.Name, radio.Cable.MetadataModel.PartNumber, 1));
                    else
                        accessoriesList[radio.Cable.MetadataModel.Id] = new Tuple<string, string, int>(
                                            radio.Cable.MetadataModel.Name, radio.Cable.MetadataModel.PartNumber,
                                            accessoriesList[radio.Cable.MetadataModel.Id].Item3 + 1);
                }

                if (radio.SurgeSuppressor != null)
                {
                    if (!accessoriesList.ContainsKey(radio.SurgeSuppressor.MetadataModel.Id))
                        accessoriesList.Add(radio.SurgeSuppressor.MetadataModel.Id, new Tuple<string, string, int>(
                                            radio.SurgeSuppressor.MetadataModel.Name, radio.SurgeSuppressor.MetadataModel.PartNumber, 1));
                    else
                        accessoriesList[radio.SurgeSuppressor.MetadataModel.Id] = new Tuple<string, string, int>(
                                            radio.SurgeSuppressor.MetadataModel.Name, radio.SurgeSuppressor.MetadataModel.PartNumber,
                                            accessoriesList[radio.SurgeSuppressor.MetadataModel.Id].Item3+1);
                }

            }

            // Insertion order of this dictionary decides the order in which LoadBillOfMaterilsData
            // lists the accessories.
            return accessoriesList;
        }

        /// <summary>
        /// Gets the Expansion module details
        /// </summary>
        /// <returns>Expansion module list</returns>
        private Dictionary<string, Tuple<string, string, int>> GetExpansionModuleDetails()
        {
            // Sums module quantities per metadata Id across all devices; the value is (name, part
            // number, total quantity).
            var expModuleDetailsList = new Dictionary<string, Tuple<string, string, int>>();

            foreach (var model in AppRepository.Instance.DeviceDictionary)
            {
                var device = model.Value;
                // Devices with no module collection are skipped.
                if (device.ExpansionModules != null)
                {
                    foreach (var expModule in device.ExpansionModules)
                    {
                        // Entries with a quantity of zero or less are ignored, so they neither
                        // create a row nor lower a total. Example: one device with 2 of a module
                        // and another with 3 of the same Id give a total of 5.
                        if (expModule.Quantity > 0)
                        {
                            if (!expModuleDetailsList.ContainsKey(expModule.MetadataModel.Id))
                                expModuleDetailsList.Add(expModule.MetadataModel.Id, new Tuple<string, string, int>(expModule.MetadataModel.Name, expModule.MetadataModel.PartNumber, expModule.Quantity));
                            else
                                expModuleDetailsList[expModule.MetadataModel.Id] = new Tuple<string, string, int>(expModule.MetadataModel.Name, expModule.MetadataModel.PartNumber, expModuleDetailsList[expModule.MetadataModel.Id].Item3 + expModule.Quantity);
                        }
                    }
                }
            }

            return expModuleDetailsList;
        }

        /// <summary>
        /// Gets the Network links details
        /// </summary>
        /// <returns>Links list</returns>
        public Dictionary<string, NetworkLinkModel> GetNetworkDeviceLinkDetails()
        {
            // Result holds only the links the report should show, keyed as in the repository.
            var networkLinkModelDictionary = new Dictionary<string, NetworkLinkModel>();
            try
            {
                // The repository lock is held only while copying, and the finally block releases
                // it on return or on any exception during enumeration.
                AppRepository.Instance.LinkDictionary.Lock();

                // Take only Network Linked Devices.
                foreach (var linkModel in AppRepository.Instance.LinkDictionary)
                {
                    // Links rated NoLink are dropped here, so both the connectivity and the
                    // neighbor sections show only links with some quality.
                    if (linkModel.Value.LinkQuality != LinkQuality.NoLink)
                    {
                        networkLinkModelDictionary.Add(linkModel.Key, linkModel.Value);
                    }
                }
                return networkLinkModelDictionary;
            }
            finally
            {
                // Runs after the return value has been computed, so the copy is finished before
                // other code can change the link dictionary again.
                AppRepository.Instance.LinkDictionary.ReleaseLock();
            }
        }

        /// <summary>
        /// Loads the Device Bill of material
        /// </summary>
        /// <param name="listOfDevices">Device list</param>
        /// <param name="allAccessaries">Accessories list</param>
        /// <param name="expModules">Expansion module list</param>
        /// <returns>Device Bill of material</returns>
        private List<MaterialBillItems> LoadBillOfMaterilsData(List<DeviceModel> listOfDevices,
                                    Dictionary<string, Tuple<string,string,int>> allAccessaries,
                                    Dictionary<string, Tuple<string, string, int>> expModules)
        {
            // Rows are ordered as device models, then accessories, then expansion modules.
            var materialBills = new List<MaterialBillItems>();
            // 1. Add the Models
            var materialBillItem = new MaterialBillItems();
            // One counter shared by all three groups, so numbering runs on without restarting from
            // 1.
            int serialNo = 1;
            // Models are walked in the metadata repository's order; a model with no placed devices
            // gives no row.
            foreach (var modelMetadaDataModel in MetadataRepository.Instance.Models.Values)
            {
                // Counts placed devices whose metadata model matches this model's id.
                int deviceQnty = listOfDevices.Count(a => a.DeviceMetadata.ModelId == modelMetadaDataModel.ModelId);
                // For models sold in sets, the quantity becomes the number of sets, rounded up.
                // Example: set count 2 and 5 devices gives 5 / 2 = 2 with remainder 1, so 3 sets;
                // 4 devices gives exactly 2.
                if (modelMetadaDataModel.DeviceSetCount > 1) // DeviceSet
                {
                    //divide and round up the quantity
                    var setCount = deviceQnty / modelMetadaDataModel.DeviceSetCount;
                    if ((deviceQnty % modelMetadaDataModel.DeviceSetCount) > 0)
                        deviceQnty = setCount + 1;
                    else
                        deviceQnty = setCount;
                }
                // Models whose final quantity is zero are left out, and serialNo advances only for
                // rows that are added.
                if (deviceQnty > 0)
                {
                    materialBillItem = new MaterialBillItems();
                    materialBillItem.SrNO = serialNo;
                    materialBillItem.DeviceType = modelMetadaDataModel.ModelName;
                    materialBillItem.DeviceModelNumber = modelMetadaDataModel.PartNumber;
                    materialBillItem.Quantity = deviceQnty;
                    materialBills.Add(materialBillItem);
                    serialNo++;
                }
            }

            // 2. Add the Accessories
            foreach (var accessory in allAccessaries)
            {
                var accessaryItem = new MaterialBillItems();
                accessaryItem.SrNO = serialNo;
                accessaryItem.DeviceType = accessory.Value.Item1;
                accessaryItem.DeviceModelNumber = accessory.Value.Item2;
                accessaryItem.Quantity = accessory.Value.Item3;
                materialBills.Add(accessaryItem);
                serialNo++;
            }

            // 3. Add the Expansion Modules
            foreach (var expModule in expModules)
            {
                var expModuleItem = new MaterialBillItems();
                expModuleItem.SrNO = serialNo;
                expModuleItem.DeviceType = expModule.Value.Item1;
                expModuleItem.DeviceModelNumber = expModule.Value.Item2;
                expModuleItem.Quantity = expModule.Value.Item3;
                materialBills.Add(expModuleItem);
                serialNo++;
            }

            return materialBills;
        }

        /// <summary>
        /// Loads the Attached devices
        /// </summary>
        /// <param name="devices">Devices list</param>
        /// <returns>Attached devices</returns>
        private List<PlacedDeviceItems> LoadDevicesPlaced(List<DeviceModel> devices)
        {
            // One row per device in list order, numbered from 1.
            List<PlacedDeviceItems> listOfPlacedDeviceItems = new List<PlacedDeviceItems>();
            int rowCounter = 1;
            for (int deviceCounter = 0; deviceCounter < devices.Count; deviceCounter++)
            {
                var device = devices[deviceCounter];
                var placedDeviceItems = new PlacedDeviceItems();
                placedDeviceItems.SrNO = rowCounter;
                placedDeviceItems.Device = device.DeviceName;
                // Plane coordinates are rounded to 4 decimal places and turned into text with the
                // current culture; the GPS branch below may replace them.
                placedDeviceItems.XCoordinate = Convert.ToString(Math.Round(device.DeviceCoordinate.X, 4));
                placedDeviceItems.YCoordinate = Convert.ToString(Math.Round(device.DeviceCoordinate.Y, 4));

                // GPS text is used only when the floor plan is set to GPS and this device has a
                // GPS coordinate; otherwise the plain X/Y text stays.
                if (AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate
                    && device.DeviceGPSCoordinate != null)
                {
                    string latitudeDirection;
                    string longitudeDirection;
                    // Item1 is read as latitude and Item2 as longitude; each helper returns a
                    // magnitude and gives the direction text through the out parameter.
                    var latitude = CommonHelper.GetLatitudeDirectionString(device.DeviceGPSCoordinate.Item1, out latitudeDirection);
                    var longitude = CommonHelper.GetLongitudeDirectionString(device.DeviceGPSCoordinate.Item2, out longitudeDirection);

                    // Text is the magnitude rounded to 4 decimals, a space, then the direction
                    // text.
                    placedDeviceItems.Latitude = Math.Round(latitude, 4) + " " + latitudeDirection;
                    placedDeviceItems.Longitude = Math.Round(longitude, 4) + " " + longitudeDirection;
                    // The X and Y columns are filled with latitude and longitude too, because the
                    // report shows those columns and BindColumnNames gives them GPS captions in
                    // this mode.
                    placedDeviceItems.XCoordinate = placedDeviceItems.Latitude;
                    placedDeviceItems.YCoordinate = placedDeviceItems.Longitude;
                }

                listOfPlacedDeviceItems.Add(placedDeviceItems);
                rowCounter++;
            }

            return listOfPlacedDeviceItems;
        }

        /// <summary>
        /// Adds the report datasources
        /// </summary>
        private void AddReportDataSources()
        {
            // Adds the same ReportDataSource objects that SetReportDataSources named and filled;
            // the report matches each one to a dataset in the rdlc by its Name.
            NetworkReportViewer.LocalReport.DataSources.Add(this.reportDataSourceFrontPageDataSet);
            NetworkReportViewer.LocalReport.DataSources.Add(this.reportDataSourceTableOfContentDataSet);

            NetworkReportViewer.LocalReport.DataSources.Add(this.reportDataSourceMaterialBillHeaderDataSet);
            NetworkReportViewer.LocalReport.DataSources.Add(this.reportDataSourceListOfMaterialBillItemsDataSet);
            NetworkReportViewer.LocalReport.DataSources.Add(this.reportDataSourcePlacedDeviceDataSet);
            NetworkReportViewer.LocalReport.DataSources.Add(this.reportDataSourcePlacedDeviceItemsDataSet);
            NetworkReportViewer.LocalReport.DataSources.Add(this.reportDataSourceConnectivityReportDataSet);
            NetworkReportViewer.LocalReport.DataSources.Add(this.reportDataSourceConnectivityReportItemDataSet);

            NetworkReportViewer.LocalReport.DataSources.Add(this.reportDataSourceNetworkMapDataSet);
            NetworkReportViewer.LocalReport.DataSources.Add(this.reportDataSourceDeviceNeighborDataSet);
            NetworkReportViewer.LocalReport.DataSources.Add(this.reportDataSourceDeviceNeighborItemsDataSet);
            // The report definition is read from the rdlc embedded in the assembly under this
            // resource name.
            NetworkReportViewer.LocalReport.ReportEmbeddedResource = "TORTARIX.Views.Reports.NetworkReport.rdlc";
        }

        /// <summary>
        /// Creates the frontPage
        /// </summary>
        /// <returns>list of Intro pages</returns>
        private List<FrontPage> CreateFrontPage()
        {
            // The report reads this as a data set, so the one front page is wrapped in a list.
            List<FrontPage> frontPageList = new List<FrontPage>();
            string projectFileName = "";

            // Only null counts as a missing file name and falls back to the untitled text; an
            // empty name is shown as it is.
            if (AppRepository.Instance.ProjectInfo.FileName != null)
            {
                projectFileName = AppRepository.Instance.ProjectInfo.FileName;
            }
            else
            {
                projectFileName = AppResource.CurrentProjectFileNameUntitled;
            }

            // The date line joins the localised label with today's date, formatted as day,
            // abbreviated month name and four-digit year in the current culture.
            FrontPage frontPage = new FrontPage(AppResource.FrontPageReportWirelessNetworkText,
                                                AppResource.FrontPageReportPlanningReportText,
                                                AppResource.FrontPageReportForText,
                                                projectFileName,
                                                AppResource.FrontPageReportDateText + DateTime.Now.ToString("dd MMM yyyy"),
                                                AppResource.StartupScreenDisclaimerTextBlock);

            frontPageList.Add(frontPage);

            return frontPageList;
        }

        /// <summary>
        /// Creates the TableOfContents
        /// </summary>
        /// <returns>List of TableOfContents pages</returns>
        private List<TableOfContent> CreateTableOfContent()
        {
            // A single table-of-contents row whose page numbers are computed from the section page
            // counts.
            List<TableOfContent> tableOfContentList = new List<TableOfContent>();

            TableOfContent tableOfContent = new TableOfContent();
            tableOfContent.Title = AppResource.ReportIndexTableOfContentText;
            tableOfContent.BillofMaterials = AppResource.ReportIndexBOMText;
            // Pages 1 to initialPageNumber come before the bill of materials, so with
            // initialPageNumber 2 the bill of materials starts on page 3.
            tableOfContent.BillofMaterialsPageNumber = initialPageNumber + 1 + "";
            tableOfContent.DevicePlacement = AppResource.ReportIndexDevicePlacementText;
            // Each later section starts after the pages of all earlier sections. Example: bill 2,
            // devices 1, connectivity 3, map 1 gives device placement 5, connectivity 6, network
            // map 9 and neighbor devices 10.
            tableOfContent.DevicePlacementPageNumber = (BillofMaterialPageCount + initialPageNumber + 1) + "";
            tableOfContent.NetworkConnectivity = AppResource.ReportIndexNetworkConnectivityText;
            tableOfContent.NetworkConnectivityPageNumber = (BillofMaterialPageCount + DeviceReportPageCount + initialPageNumber + 1) + "";
            tableOfContent.NetworkMap = AppResource.ReportIndexNetworkMapText;
            tableOfContent.NetworkMapPageNumber = (BillofMaterialPageCount + DeviceReportPageCount + ConnectivityReportPageCount + initialPageNumber + 1) + "";
            tableOfContent.NeighborDevices = AppResource.ReportIndexNeighborDevicesText;
            // Correct only after every page count has been set for this load, which is why
            // CreateNetworkReport builds this section last.
            tableOfContent.NeighborDevicesPageNumber = (BillofMaterialPageCount + DeviceReportPageCount + ConnectivityReportPageCount + NetworkMapPageCount + initialPageNumber + 1) + "";

            tableOfContentList.Add(tableOfContent);

            return tableOfContentList;
        }

        /// <summary>
        /// Creates the Material of Bill
        /// </summary>
        /// <returns>List of Material of Bill pages</returns>
        private List<MaterialBill> CreateMaterialOfBill()
        {
            // Header data for the bill of materials: the title and the four column captions from
            // the template.
            var materialBillList = new List<MaterialBill>();
            var materialBill = new MaterialBill();
            materialBill.MaterialBillTitle = AppResource.BillOfMaterialReportPageTitle;

            // Overwrites the shared ReportColumns with this report's columns.
            this.ReportColumns = BindColumnNames("BILL_OF_MATERIEALS");
            // Captions are copied only when exactly four columns are found; any other count leaves
            // the header fields unset.
            if (this.ReportColumns.Count == 4)
            {
                materialBill.HeaderSrNO = ReportColumns[0].ColumnName;
                materialBill.HeaderDeviceType = ReportColumns[1].ColumnName;
                materialBill.HeaderDeviceModelNumber = ReportColumns[2].ColumnName;
                materialBill.HeaderQuantity = ReportColumns[3].ColumnName;
            }
            materialBillList.Add(materialBill);

            return materialBillList;
        }

        /// <summary>
        /// Creates the List of Material of Bill Items
        /// </summary>
        /// <returns>List of Material of Bill Items</returns>
        private List<MaterialBillItems> CreateListOfMaterialBillItems()
        {
            var listOfMaterialBillItems = new List<MaterialBillItems>();
            // Devices, expansion modules and accessories are each gathered from the repositories
            // and then merged into rows.
            var listOfDevices = GetNetworkDeviceDetails().Values.ToList();
            var expModules = GetExpansionModuleDetails();
            var allAccessaries = GetAccessariesDetails();

            listOfMaterialBillItems = LoadBillOfMaterilsData(listOfDevices, allAccessaries, expModules);

            // An empty bill still reserves one page so the table of contents keeps the section.
            if (listOfMaterialBillItems.Count == 0)
            {
                BillofMaterialPageCount = 1;
            }
            else
            {
                // Ceiling division by numberOfRows. Example: 40 rows give 40 / 18 = 2 with
                // remainder 4, so 3 pages; exactly 18 rows give 1 page.
                BillofMaterialPageCount = listOfMaterialBillItems.Count / numberOfRows;
                if (listOfMaterialBillItems.Count % numberOfRows != 0)
                {
                    BillofMaterialPageCount = BillofMaterialPageCount + 1;
                }
            }

            return listOfMaterialBillItems;
        }

        /// <summary>
        /// Creates the PlacedDevice
        /// </summary>
        /// <returns>List of PlacedDevice pages</returns>
        private List<PlacedDevice> CreatePlacedDevice()
        {
            // Header data for the device placement section.
            var placedDevices = new List<PlacedDevice>();
            // Overwrites ReportColumns; the coordinate captions depend on the floor plan's GPS
            // setting.
            this.ReportColumns = BindColumnNames("DEVICE_PLACEMENT");
            PlacedDevice placedDevice = new PlacedDevice();

            // The note fills the format string with the floor plan's unit name.
            placedDevice.PlacedDeviceNote = string.Format(AppResource.DevicePlacementReportXYUnit,
                AppRepository.Instance.CurrentFloorPlanModel.UnitName);

            placedDevice.PlacedDeviceTitle = AppResource.DevicePlacementReportPageTitle;
            // Columns are read by position as number, device, X and Y; only a four-column template
            // fills them.
            if (this.ReportColumns.Count == 4)
            {
                placedDevice.HeaderSrNO = ReportColumns[0].ColumnName;
                placedDevice.HeaderDevice = ReportColumns[1].ColumnName;
                placedDevice.HeaderXCoordinate = ReportColumns[2].ColumnName;
                placedDevice.HeaderYCoordinate = ReportColumns[3].ColumnName;
            }

            placedDevices.Add(placedDevice);

            return placedDevices;
        }

        /// <summary>
        /// Creates the List Of PlacedDevice Items
        /// </summary>
        /// <returns>List of list of PlacedDevice Items</returns>
        private List<PlacedDeviceItems> CreateListOfPlacedDeviceItems()
        {
            // One row per device, with the page count worked out from the row count.
            var placedDeviceItemsList = new List<PlacedDeviceItems>();
            var listOfDevices = GetNetworkDeviceDetails().Values.ToList();
            placedDeviceItemsList = LoadDevicesPlaced(listOfDevices);

            // No devices still gives one page, keeping the table of contents offsets in step.
            if (placedDeviceItemsList.Count == 0)
            {
                DeviceReportPageCount = 1;
            }
            else
            {
                // Same ceiling division as the other sections: full pages of 18 rows, plus one for
                // any remainder.
                DeviceReportPageCount = placedDeviceItemsList.Count / numberOfRows;
                if (placedDeviceItemsList.Count % numberOfRows != 0)
                {
                    DeviceReportPageCount = DeviceReportPageCount + 1;
                }
            }

            return placedDeviceItemsList;
        }

        /// <summary>
        /// Creates the ConnectivityReport
        /// </summary>
        /// <returns>List of ConnectivityReport pages</returns>
        private List<ConnectivityReport> CreateConnectivityReport()
        {
            // Header data for the connectivity section.
            var connectivityReports = new List<ConnectivityReport>();
            var connectivityReport = new ConnectivityReport();
            connectivityReport.ConnectivityReportTitle = AppResource.ConnectivityReportPageTitle;
            this.ReportColumns = BindColumnNames("CONNECTIVITY_REPORT");

            // Column order here is number, network id, link, link quality, which differs from the
            // order the item fields are assigned in LoadConnectivityItems.
            if (this.ReportColumns.Count == 4)
            {
                connectivityReport.HeaderSrNO = ReportColumns[0].ColumnName;
                connectivityReport.HeaderNetworkId = ReportColumns[1].ColumnName;
                connectivityReport.HeaderLink = ReportColumns[2].ColumnName;
                connectivityReport.HeaderLinkQuality = ReportColumns[3].ColumnName;
            }

            connectivityReports.Add(connectivityReport);

            return connectivityReports;
        }

        /// <summary>
        /// Creates the list of ConnectivityReport items
        /// </summary>
        /// <returns>List of list of ConnectivityReport items</returns>
        private List<ConnectivityReportItem> CreateListOfConnectivityReportItems()
        {
            // Only links not rated NoLink, copied while the repository lock is held.
            var links = GetNetworkDeviceLinkDetails().Values.ToList();
            List<ConnectivityReportItem> listOfConnectivityReportItem = new List<ConnectivityReportItem>();

            listOfConnectivityReportItem = LoadConnectivityItems(links);

            // No links still gives one page.
            if (listOfConnectivityReportItem.Count == 0)
            {
                ConnectivityReportPageCount = 1;
            }
            else
            {
                // Ceiling division by 18 rows per page. Example: 19 links give 1 full page plus 1,
                // so 2 pages.
                ConnectivityReportPageCount = listOfConnectivityReportItem.Count / numberOfRows;
                if (listOfConnectivityReportItem.Count % numberOfRows != 0)
                {
                    ConnectivityReportPageCount = ConnectivityReportPageCount + 1;
                }
            }

            return listOfConnectivityReportItem;
        }

        /// <summary>
        /// Gets the Jpg Image of the Network device locations
        /// </summary>
        /// <param name="source">Source UIElement</param>
        /// <param name="scale">Scaling factor value</param>
        /// <param name="quality">Quality value</param>
        /// <returns>byte array</returns>
        public byte[] GetJpgImage(UIElement source, double scale, int quality)
        {
           // Size comes from the stored border width and height, not from the source element, so
           // those properties must match the map area shown.
           var actualHeight = LocationMapImageBackGroundBorderActualHeight;
           var actualWidth = LocationMapImageBackGroundBorderActualWidth;

            // Get rendering height and width
            var renderHeight = actualHeight * scale;
            // Scale multiplies the pixel size; CreateNetworkMap passes 1.0, so the bitmap is the
            // border size.
            var renderWidth = actualWidth * scale;

            // Render process to bitmap
            var rtb = new RenderTargetBitmap((int)renderWidth, (int)renderHeight, 
                                              96d, 96d, PixelFormats.Pbgra32);

            // Brush that paints the source element's current visual appearance.
            var sourceBrush = new VisualBrush(source);

            var drawingVisual = new DrawingVisual();
            var drawingContext = drawingVisual.RenderOpen();

            // Disposing the context closes it, which commits the drawing into drawingVisual before
            // it is rendered.
            using (drawingContext)
            {
                // Rectangle runs from the origin to the source's rendered width and the stored
                // height, and the brush stretches the visual into it.
                drawingContext.DrawRectangle(
                             sourceBrush,
                             null,
                             new Rect(new Point(0, 0),
                                      new Point(source.RenderSize.Width, 
                                                actualHeight)));
                drawingContext.PushTransform(new ScaleTransform(scale, scale));
                
            }
            // Render process            
            rtb.Render(drawingVisual);

            // JPEG encoding of the one rendered frame.
            var jpgImageEncoder = new JpegBitmapEncoder();
            // Setting quality (*can flexibly change)
            jpgImageEncoder.QualityLevel = quality;
            jpgImageEncoder.Frames.Add(BitmapFrame.Create(rtb));
            // JPG line memory stream generation
            using (var jpgStream = new MemoryStream())
            {
                // The encoder writes the whole image into the memory stream.
                jpgImageEncoder.Save(jpgStream);
                // ToArray copies the bytes out before the using block disposes the stream.
                return jpgStream.ToArray();
            }
        }

        /// <summary>
        /// Creates the NetworkMap
        /// </summary>
        /// <returns>List of NetworkMap pages</returns>
        private List<NetworkMap> CreateNetworkMap()
        {
            // The network map always takes exactly one page in the table of contents.
            NetworkMapPageCount = 1;
            var networkMaps = new List<NetworkMap>();
            // Uses LocationMapParent and the stored border size, both set through public
            // properties before the viewer loads.
            var locationImage = this.GetJpgImage(this.LocationMapParent, 1.0, 100);

            // Legend captions and the title are localised resource strings; the image is stored as
            // JPEG bytes for the report.
            var networkMap = new NetworkMap();
            networkMap.Goodlink = AppResource.NetworkMapReportGoodLinkText;
            networkMap.MediumLink = AppResource.NetworkMapReportMediumLinkText;
            networkMap.PoorLink = AppResource.NetworkMapReportPoorLinkText;
            networkMap.NetworkMapTitle = AppResource.NetworkMapReportPageTitle;

            networkMap.NetworkMapImage = locationImage;
            networkMaps.Add(networkMap);

            return networkMaps;
        }

        /// <summary>
        /// Creates the DeviceNeighbor
        /// </summary>
        /// <returns>List of DeviceNeighbor pages</returns>
        private List<DeviceNeighbor> CreateDeviceNeighbor()
        {
            // Header data for the neighbor devices section.
            var deviceNeighborList = new List<DeviceNeighbor>();
            var deviceNeighbor = new DeviceNeighbor();
            deviceNeighbor.DeviceNeighborTitle = AppResource.DeviceNeighborReportPageTitle;
            // Overwrites ReportColumns with this report's columns.
            this.ReportColumns = BindColumnNames("NEIGHBOR_DEVICES");
            // Columns are read by position as number, device, neighbor count and neighbor names;
            // only a four-column template fills them.
            if (this.ReportColumns.Count == 4)
            {
                deviceNeighbor.HeaderSrNO = ReportColumns[0].ColumnName;
                deviceNeighbor.HeaderDevice = ReportColumns[1].ColumnName;
                deviceNeighbor.HeaderNoOfNeighbors = ReportColumns[2].ColumnName;
                deviceNeighbor.HeaderNeighborsName = ReportColumns[3].ColumnName;
            }
            deviceNeighborList.Add(deviceNeighbor);

            return deviceNeighborList;
        }

        /// <summary>
        /// Creates the List of DeviceNeighbor Items
        /// </summary>
        /// <returns>List of List of DeviceNeighbor Items</returns>
        private List<DeviceNeighborItems> CreateListOfDeviceNeighborItems()
        {
            // Links exclude NoLink ones, so a device whose only links are NoLink shows zero
            // neighbors.
            var links = GetNetworkDeviceLinkDetails().Values.ToList();
            var devices = GetNetworkDeviceDetails().Values.ToList();
            var listOfDeviceNeighborItems = new List<DeviceNeighborItems>();

            listOfDeviceNeighborItems = LoadDeviceNeighborItems(devices, links);

            // No devices still gives one page.
            if (listOfDeviceNeighborItems.Count == 0)
            {
                NeighbourReportPageCount = 1;
            }
            else
            {
                // Ceiling division by 18 rows per page, as in the other sections.
                NeighbourReportPageCount = listOfDeviceNeighborItems.Count / numberOfRows;
                if (listOfDeviceNeighborItems.Count % numberOfRows != 0)
                {
                    NeighbourReportPageCount = NeighbourReportPageCount + 1;
                }
            }

            return listOfDeviceNeighborItems;
        }

        /// <summary>
        /// Creates the NetworkReport
        /// </summary>
        private void CreateNetworkReport()
        {
            // Order matters: each header builder replaces ReportColumns before reading it, and
            // every item builder sets its page count before CreateTableOfContent adds them up
            // last.
            this.networkReports.frontPage = this.CreateFrontPage();
            this.networkReports.materialBill = this.CreateMaterialOfBill();
            this.networkReports.ListOfMaterialBillItem = this.CreateListOfMaterialBillItems();

            this.networkReports.placedDevice = this.CreatePlacedDevice();
            this.networkReports.ListOfPlacedDeviceItems = this.CreateListOfPlacedDeviceItems();
            this.networkReports.connectivityReport = this.CreateConnectivityReport();
            this.networkReports.ListOfConnectivityReportItem = this.CreateListOfConnectivityReportItems();

            this.networkReports.networkMap = this.CreateNetworkMap();
            this.networkReports.deviceNeighbor = this.CreateDeviceNeighbor();
            this.networkReports.ListOfDeviceNeighborItem = this.CreateListOfDeviceNeighborItems();
            this.networkReports.tableOfContent = this.CreateTableOfContent();
        }

        /// <summary>
        /// Sets the ReportDataSources
        /// </summary>
        private void SetReportDataSources()
        {
            // Each Name must equal a dataset name in the embedded rdlc; the Value is the list just
            // built on networkReports.
            this.reportDataSourceFrontPageDataSet.Name = "FrontPageDataSet";
            this.reportDataSourceFrontPageDataSet.Value = networkReports.frontPage;

            this.reportDataSourceTableOfContentDataSet.Name = "TableOfContentDataSet";
            this.reportDataSourceTableOfContentDataSet.Value = networkReports.tableOfContent;

            this.reportDataSourceMaterialBillHeaderDataSet.Name = "MaterialBillHeaderDataSet";
            this.reportDataSourceMaterialBillHeaderDataSet.Value = networkReports.materialBill;

            this.reportDataSourceListOfMaterialBillItemsDataSet.Name = "ListOfMaterialBillItemsDataSet";
            this.reportDataSourceListOfMaterialBillItemsDataSet.Value = networkReports.ListOfMaterialBillItem;

            this.reportDataSourcePlacedDeviceDataSet.Name = "PlacedDeviceDataSet";
            this.reportDataSourcePlacedDeviceDataSet.Value = networkReports.placedDevice;

            this.reportDataSourcePlacedDeviceItemsDataSet.Name = "PlacedDeviceItemsDataSet";
            this.reportDataSourcePlacedDeviceItemsDataSet.Value = networkReports.ListOfPlacedDeviceItems;

            this.reportDataSourceConnectivityReportDataSet.Name = "ConnectivityReportDataSet";
            this.reportDataSourceConnectivityReportDataSet.Value = networkReports.connectivityReport;

            this.reportDataSourceConnectivityReportItemDataSet.Name = "ConnectivityReportItemDataSet";
            this.reportDataSourceConnectivityReportItemDataSet.Value = networkReports.ListOfConnectivityReportItem;

            this.reportDataSourceNetworkMapDataSet.Name = "NetworkMapDataSet";
            this.reportDataSourceNetworkMapDataSet.Value = networkReports.networkMap;

            this.reportDataSourceDeviceNeighborDataSet.Name = "DeviceNeighborDataSet";
            this.reportDataSourceDeviceNeighborDataSet.Value = networkReports.deviceNeighbor;

            this.reportDataSourceDeviceNeighborItemsDataSet.Name = "DeviceNeighborItemsDataSet";
            this.reportDataSourceDeviceNeighborItemsDataSet.Value = networkReports.ListOfDeviceNeighborItem;
        }

        #endregion

        #region EVENTS

        /// <summary>
        /// Occurs when the Report viewer is loaded
        /// </summary>
        /// <param name="sender">Sender - Report viewer</param>
        /// <param name="e">EventArgs</param>
        private void NetworkReportViewer_Load(object sender, EventArgs e)
        {
            // The report data is rebuilt on every Load, including the page counts.
            CreateNetworkReport();

            // The flag stops the same data sources from being added to LocalReport.DataSources a
            // second time when Load fires again.
            if (!this._isReportViewerLoaded)
            {
                SetReportDataSources();
                AddReportDataSources();
                // Both refreshes run after the data sources and embedded report are set, so the
                // viewer renders with the new data.
                this.NetworkReportViewer.LocalReport.Refresh();
                this.NetworkReportViewer.RefreshReport();
                // Set last, so a failure earlier in this block leaves the binding to be tried on
                // the next Load.
                this._isReportViewerLoaded = true;
            }
        }

        /// <summary>
        /// Occurs when the Window is Closed.
        /// </summary>
        /// <param name="sender">Sender - Window.</param>
        /// <param name="e">EventArgs</param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // A closed window cannot be shown again, so the singleton is cleared and the next
            // Instance read creates a new window.
            NetworkReport.Instance = null;
        }

        #endregion

        #endregion
    }
}
