/*
 * Builds a bill-of-materials report and shows it in a WinForms ReportViewer hosted in a WPF window
 * that exists at most once at a time. When the viewer raises Load, CreateBillOfMaterialReport
 * fills the shared billOfMaterial with three lists. They are a front page, a header record whose
 * column captions come from the ReportTemplates.Xml resource, and item rows that count devices per
 * model, accessories and expansion modules from AppRepository. On the first load only, those lists
 * are wrapped in three named ReportDataSource objects, attached with the embedded .rdlc template
 * and rendered. Closing the window clears Instance so the next access creates a fresh window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System;
using Microsoft.Reporting.WinForms;
using TORTARIX.Models;
using TORTARIX.Resources;
using TORTARIX.Repository;
using TORTARIX.Core.ResourceManagement;
using TORTARIX.Helpers;
using System.Xml;
using System.Windows.Forms;

namespace TORTARIX.Views.Reports
{  
    /// <summary>
    /// Interaction logic for BillOfMaterialReport.xaml
    /// </summary>
    public partial class BillOfMaterialReport : Window
    {
        #region Local Varibale Declaration
        /// <summary>
        /// Set after the first Load so the data sources and template are attached to the
        /// LocalReport only once; adding them again would put duplicate entries into its
        /// DataSources collection.
        /// </summary>
        bool _isReportViewerLoaded = false;
        /// <summary>
        /// Backing field for Instance; volatile so the unlocked null check in the getter sees a
        /// window published by another thread.
        /// </summary>
        private static volatile BillOfMaterialReport _instance;
        /// <summary>
        /// Lock object that serialises creation of the window inside the Instance getter.
        /// </summary>
        private static object _syncRoot = new object();
        /// <summary>
        /// Holds the three lists built by CreateBillOfMaterialReport; SetReportDataSources reads
        /// them, so it must run after that method.
        /// </summary>
        BillOfMaterial billOfMaterial = new BillOfMaterial();
        /// <summary>
        /// The three data source fields start empty and get their names and values in
        /// SetReportDataSources; the names given there must match the dataset names in the .rdlc
        /// template.
        /// </summary>
        ReportDataSource reportDataSourceFrontPageDataSet = new ReportDataSource();
        ReportDataSource reportDataSourceMaterialBillHeaderDataSet = new ReportDataSource();
        ReportDataSource reportDataSourceListOfMaterialBillItemsDataSet = new ReportDataSource();

        /// <summary>
        /// Lazily creates the window with double-checked locking: the outer check skips the lock
        /// once a window exists, the inner one stops two threads that both saw null from each
        /// creating one. The setter lets Window_Closed reset it to null.
        /// </summary>
        public static BillOfMaterialReport Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new BillOfMaterialReport();
                        }
                    }
                }

                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
        #endregion




        #region Constructor

        /// <summary>
        /// Private, so windows are obtained only through Instance; report data is built when the
        /// hosted viewer raises Load, not here.
        /// </summary>
        private BillOfMaterialReport()
        {
            InitializeComponent();
            this.BillOfMaterialReportViewer.Load += new System.EventHandler(this.BillOfMaterialReportViewer_Load);
        }


        #endregion
        #region Application Specific Code       
        /// <summary>
        /// Column captions and widths from the most recent BindColumnNames call; each call replaces
        /// the list.
        /// </summary>
        public List<ReportColumn> ReportColumns { get; set; }
        /// <summary>
        /// Builds the item rows in three groups in fixed order: one row per metadata model with at
        /// least one placed device, then each accessory entry, then each expansion-module entry.
        /// SrNO runs from 1 across all groups without gaps, because index only advances when a row
        /// is added.
        /// </summary>
        private List<MaterialBillItems> LoadBillOfMaterilsData(List<DeviceModel> listOfDevices, Dictionary<string, Tuple<string, string, int>> allAccessaries, Dictionary<string, Tuple<string, string, int>> expModules)
        {
            List<MaterialBillItems> materialBillItems = new List<MaterialBillItems>();
            MaterialBillItems materialBillItem = new MaterialBillItems();

            int index = 1;
            int devicecount = 0;
            int setCount = 0;
            

            foreach (ModelMetadataModel modelMetadaDataModel in MetadataRepository.Instance.Models.Values)
            {
                // Counts placed devices whose metadata ModelId equals this model; a count of zero
                // leads to no row below.
                devicecount = listOfDevices.Count(a => a.DeviceMetadata.ModelId == modelMetadaDataModel.ModelId);
                // Models with DeviceSetCount above 1 are billed in whole sets, rounding up.
                // Example: DeviceSetCount 4 and 10 devices give 10 / 4 = 2 with remainder 2, so
                // the quantity becomes 3; with 8 devices the remainder is 0 and the quantity is 2.
                if (modelMetadaDataModel.DeviceSetCount > 1)
                {
                    setCount = devicecount / modelMetadaDataModel.DeviceSetCount;
                    if (devicecount % modelMetadaDataModel.DeviceSetCount > 0)
                    {
                        // Pre-increment adds one set for the partial remainder and stores the
                        // result as the quantity.
                        devicecount = ++setCount;
                    }
                    else
                    {
                        devicecount = setCount;
                    }
                }

                // Models without placed devices produce no row and use up no serial number.
                if (devicecount > 0)
                {
                    materialBillItem = new MaterialBillItems();
                    materialBillItem.SrNO = index;
                    materialBillItem.DeviceType = modelMetadaDataModel.ModelName;
                    materialBillItem.DeviceModelNumber = modelMetadaDataModel.PartNumber;
                    materialBillItem.Quantity = devicecount;
                    materialBillItems.Add(materialBillItem);
                    index++;
                }
            }

            // Tuple layout shared with the expansion modules: Item1 is the name, Item2 the part
            // number, Item3 the count.
            foreach (KeyValuePair<string, Tuple<string, string, int>> accessory in allAccessaries)
            {
                MaterialBillItems accessoryItem = new MaterialBillItems();
                accessoryItem.SrNO = index;
                accessoryItem.DeviceType = accessory.Value.Item1;
                accessoryItem.DeviceModelNumber = accessory.Value.Item2;
                accessoryItem.Quantity = accessory.Value.Item3;
                materialBillItems.Add(accessoryItem);
                index++;
            }

            // Expansion modules are listed after accessories and use the same tuple layout.
            foreach (KeyValuePair<string, Tuple<string, string, int>> expModule in expModules)
            {
                MaterialBillItems expModuleItem = new MaterialBillItems();
                expModuleItem.SrNO = index;
                expModuleItem.DeviceType = expModule.Value.Item1;
                expModuleItem.DeviceModelNumber = expModule.Value.Item2;
                expModuleItem.Quantity = expModule.Value.Item3;
                materialBillItems.Add(expModuleItem);
                index++;
            }

            return materialBillItems;
        }

        /// <summary>
        /// Copies AppRepository's DeviceDictionary into a new dictionary with the same keys, so
        /// callers may change the result without touching the repository's dictionary; the
        /// DeviceModel objects themselves are shared, not copied.
        /// </summary>
        public Dictionary<string, DeviceModel> GetNetworkDeviceDetails()
        {
            Dictionary<string, DeviceModel> networkDeviceDetails = new Dictionary<string, DeviceModel>();
            foreach (KeyValuePair<string, DeviceModel> item in AppRepository.Instance.DeviceDictionary)
            {
                networkDeviceDetails.Add(item.Key,item.Value);
            }

            return networkDeviceDetails;
        }

        /// <summary>
        /// Tallies accessories by metadata model Id into (name, part number, count) tuples. Each
        /// device with a wall-mounting kit counts one kit, and each radio counts one for each of
        /// adapter, antenna, cable and surge suppressor it carries. Parts of different kinds that
        /// share an Id merge into one entry and one count.
        /// </summary>
        private Dictionary<string, Tuple<string, string, int>> GetAccessariesDetails()
        {
            // Keeps only radios carrying at least one of the four accessories; each accessory is
            // still null-checked separately below.
            IEnumerable<RadioModel> radios = AppRepository.Instance.RadioDictionary.Values.ToList().Where(radio => radio.Adapter != null || radio.Antenna != null || radio.Cable != null || radio.SurgeSuppressor != null);
            Dictionary<string, Tuple<string, string, int>> radiosAccessaries = new Dictionary<string, Tuple<string, string, int>>();

            // Only devices with a wall-mounting kit contribute; kits are counted before radio
            // accessories, which fixes their order in the result.
            var wallMountingDevices = from device in AppRepository.Instance.DeviceDictionary.Values.ToList() where device.WallMountingKit != null select device;

            foreach (var device in wallMountingDevices)
            {
                // The first occurrence of an Id starts at 1; later ones replace the immutable
                // tuple with one whose Item3 is one higher, taking name and part number from the
                // latest item.
                if (!radiosAccessaries.ContainsKey(device.WallMountingKit.MetadataModel.Id))
                {
                    radiosAccessaries.Add(device.WallMountingKit.MetadataModel.Id, new Tuple<string, string, int>(device.WallMountingKit.MetadataModel.Name, device.WallMountingKit.MetadataModel.PartNumber, 1));
                }
                else
                {
                    var value = radiosAccessaries[device.WallMountingKit.MetadataModel.Id];
                    radiosAccessaries[device.WallMountingKit.MetadataModel.Id] = new Tuple<string, string, int>(device.WallMountingKit.MetadataModel.Name, device.WallMountingKit.MetadataModel.PartNumber, value.Item3 + 1);

                }
            }
            foreach (var item in radios)
            {
                // Same add-or-increment step as for wall-mounting kits, repeated for each of the
                // four radio accessory kinds.
                if (item.Adapter != null)
                {
                    if (!radiosAccessaries.ContainsKey(item.Adapter.MetadataModel.Id))
                    {
                        radiosAccessaries.Add(item.Adapter.MetadataModel.Id, new Tuple<string, string, int>(item.Adapter.MetadataModel.Name, item.Adapter.MetadataModel.PartNumber, 1));
                    }
                    else
                    {
                        var value = radiosAccessaries[item.Adapter.MetadataModel.Id];
                        radiosAccessaries[item.Adapter.MetadataModel.Id] = new Tuple<string, string, int>(item.Adapter.MetadataModel.Name, item.Adapter.MetadataModel.PartNumber, value.Item3 + 1);

                    }
                }
                if (item.Antenna != null)
                {
                    if (!radiosAccessaries.ContainsKey(item.Antenna.MetadataModel.Id))
                    {
                        radiosAccessaries.Add(item.Antenna.MetadataModel.Id, new Tuple<string, string, int>(item.Antenna.MetadataModel.Name, item.Antenna.MetadataModel.PartNumber, 1));
                    }
                    else
                    {
                        var value = radiosAccessaries[item.Antenna.MetadataModel.Id];
                        radiosAccessaries[item.Antenna.MetadataModel.Id] = new Tuple<string, string, int>(item.Antenna.MetadataModel.Name, item.Antenna.MetadataModel.PartNumber, value.Item3 + 1);

                    }
                }
                
                if (item.Cable != null)
                {
                    if (!radiosAccessaries.ContainsKey(item.Cable.MetadataModel.Id))
                    {
                        radiosAccessaries.Add(item.Cable.MetadataModel.Id, new Tuple<string, string, int>(item.Cable.MetadataModel.Name, item.Cable.MetadataModel.PartNumber, 1));
                    }
                    else
                    {
                        var value = radiosAccessaries[item.Cable.MetadataModel.Id];
                        radiosAccessaries[item.Cable.MetadataModel.Id] = new Tuple<string, string, int>(item.Cable.MetadataModel.Name, item.Cable.MetadataModel.PartNumber, value.Item3 + 1);

                    }
                }

                if (item.SurgeSuppressor != null)
                {
                    if (!radiosAccessaries.ContainsKey(item.SurgeSuppressor.MetadataModel.Id))
                    {
                        radiosAccessaries.Add(item.SurgeSuppressor.MetadataModel.Id, new Tuple<string, string, int>(item.SurgeSuppressor.MetadataModel.Name, item.SurgeSuppressor.MetadataModel.PartNumber, 1));
                    }
                    else
                    {
                        var value = radiosAccessaries[item.SurgeSuppressor.MetadataModel.Id];
                        radiosAccessaries[item.SurgeSuppressor.MetadataModel.Id] = new Tuple<string, string, int>(item.SurgeSuppressor.MetadataModel.Name, item.SurgeSuppressor.MetadataModel.PartNumber, value.Item3 + 1);

                    }
                }
                
            }

            return radiosAccessaries;
        }

        /// <summary>
        /// Sums expansion module quantities per metadata Id across all devices. Unlike accessories,
        /// each module adds its own Quantity rather than one. Example: two devices holding 2 and 3
        /// of the same module give one entry with count 5.
        /// </summary>
        private Dictionary<string, Tuple<string, string, int>> GetExpansionModuleDetails()
        {
            Dictionary<string, Tuple<string, string, int>> expansionModule = new Dictionary<string, Tuple<string, string, int>>();

            foreach (KeyValuePair<string, DeviceModel> deviceKVP in AppRepository.Instance.DeviceDictionary)
            {
                // Devices with a null ExpansionModules collection are skipped.
                if (deviceKVP.Value.ExpansionModules != null)
                {
                    foreach (ExpansionModuleModel exp in deviceKVP.Value.ExpansionModules)
                    {
                        // Modules with a Quantity of zero or less add nothing and create no entry.
                        if (exp.Quantity > 0)
                        {
                            if (!expansionModule.ContainsKey(exp.MetadataModel.Id))
                            {
                                expansionModule.Add(exp.MetadataModel.Id, new Tuple<string, string, int>(exp.MetadataModel.Name, exp.MetadataModel.PartNumber, exp.Quantity));
                            }
                            else
                            {

                                var value = expansionModule[exp.MetadataModel.Id];
                                expansionModule[exp.MetadataModel.Id] = new Tuple<string, string, int>(exp.MetadataModel.Name, exp.MetadataModel.PartNumber, value.Item3 + exp.Quantity);
                            }
                        }
                    }
                }

            }
            return expansionModule;
        }



        /// <summary>
        /// Maps a report key to the element name searched for in ReportTemplates.Xml; NETWORK_MAP
        /// is returned unchanged and an unknown key yields an empty string.
        /// </summary>
        private string GetReportXMLName(string reportName)
        {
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
        /// Reads the ReportTemplates.Xml resource again on every call and walks three levels under
        /// each element named for the report: header groups, then column elements. Each column
        /// becomes one ReportColumn, numbered from 1 in document order across all groups. The
        /// result is also stored in ReportColumns.
        /// </summary>
        public List<ReportColumn> BindColumnNames(string reportName)
        {
            XDocument reportXml;
            // The using block disposes the resource stream once XDocument.Load has read it
            // completely.
            using (System.IO.Stream reportStream = ResourceManager.GetDataFolderResourceStream("ReportTemplates.Xml"))
            {
                reportXml = XDocument.Load(reportStream);
            }
            IEnumerable<XElement> query = reportXml.Root.Descendants(GetReportXMLName(reportName));
            ReportColumns = new List<ReportColumn>();
            ReportColumn reportColumn;
            int index = 1;

            foreach (var reportChildElement in query)
            {

                foreach (var colHeader in reportChildElement.Elements())
                {
                    foreach (var childCol in colHeader.Elements())
                    {
                        reportColumn = new ReportColumn();
                        switch (childCol.Name.ToString())
                        {
                            // Coordinate columns read the gps_name_ attribute when the current
                            // floor plan uses GPS coordinates, else name_. With language code x,
                            // the attribute read is gps_name_x or name_x.
                            case "XCoordinate":
                            case "YCoordinate":
                                if (AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate)
                                {
                                    reportColumn.ColumnName = CommonHelper.ReadAttribute(childCol, "gps_name_" + ResourceManager.Language);
                                }
                                else
                                {
                                    reportColumn.ColumnName = CommonHelper.ReadAttribute(childCol, "name_" + ResourceManager.Language);
                                }
                                break;                            
                            default:
                                reportColumn.ColumnName = CommonHelper.ReadAttribute(childCol, "name_" + ResourceManager.Language);
                                break;
                        }
                        
                        reportColumn.ColumnNo = index++;
                        reportColumn.ColumnWidth = Convert.ToDouble(childCol.FirstAttribute.Value);
                        ReportColumns.Add(reportColumn);
                    }
                }
            }
            
            return ReportColumns;
        }
        /// <summary>
        /// Builds the single header record holding the page title and the four column captions
        /// shown above the item rows.
        /// </summary>
        private List<MaterialBill> CreateMaterialOfBill()
        {
            List<MaterialBill> materialBill = new List<MaterialBill>();
            MaterialBill materialOfBill = new MaterialBill();
            materialOfBill.MaterialBillTitle = AppResource.BillOfMaterialReportPageTitle;
            ReportColumns = BindColumnNames("BILL_OF_MATERIEALS");
            // Captions are mapped by position only when the template yields exactly four columns;
            // otherwise only the title is set.
            if (ReportColumns.Count == 4)
            {
                materialOfBill.HeaderSrNO = ReportColumns[0].ColumnName;
                materialOfBill.HeaderDeviceType = ReportColumns[1].ColumnName;
                materialOfBill.HeaderDeviceModelNumber = ReportColumns[2].ColumnName;
                materialOfBill.HeaderQuantity = ReportColumns[3].ColumnName;
            }
            materialBill.Add(materialOfBill);

            return materialBill;
        }

        /// <summary>
        /// The three collections are gathered independently from AppRepository; row order is
        /// decided by LoadBillOfMaterilsData, not by the order of these calls.
        /// </summary>
        private List<MaterialBillItems> CreateListOfMaterialBillItems()
        {
            List<DeviceModel> listOfDevices = GetNetworkDeviceDetails().Values.ToList();

            Dictionary<string, Tuple<string, string, int>> expModules = GetExpansionModuleDetails();

            Dictionary<string, Tuple<string, string, int>> allAccessaries = GetAccessariesDetails();

            return LoadBillOfMaterilsData(listOfDevices, allAccessaries, expModules);
        }

        /// <summary>
        /// Builds the single front page record; the project file name falls back to the untitled
        /// text when FileName is null.
        /// </summary>
        private List<FrontPage> CreateFrontPage()
        {
            List<FrontPage> frontPage = new List<FrontPage>();
            string filename = "";
            if (AppRepository.Instance.ProjectInfo.FileName != null)
            {
                filename = AppRepository.Instance.ProjectInfo.FileName;
            }
            else
            {
                filename = AppResource.CurrentProjectFileNameUntitled;
            }
            // The date label and the date, formatted as day, abbreviated month and year in the
            // current culture, are joined directly with no separator added.
            FrontPage frontPageObj = new FrontPage(AppResource.FrontPageReportBillOfMaterialText, AppResource.FrontPageReportForText, filename, AppResource.FrontPageReportDateText + DateTime.Now.ToString("dd MMM yyyy"), AppResource.StartupScreenDisclaimerTextBlock);
            frontPage.Add(frontPageObj);

            return frontPage;
        }

        /// <summary>
        /// Points each data source at the lists held in billOfMaterial, so
        /// CreateBillOfMaterialReport must have run first.
        /// </summary>
        private void SetReportDataSources()
        {
            this.reportDataSourceFrontPageDataSet.Name = "FrontPageDataSet";
            this.reportDataSourceFrontPageDataSet.Value = this.billOfMaterial.frontPage;

            this.reportDataSourceMaterialBillHeaderDataSet.Name = "MaterialBillHeaderDataSet";
            this.reportDataSourceMaterialBillHeaderDataSet.Value = this.billOfMaterial.materialBill;

            this.reportDataSourceListOfMaterialBillItemsDataSet.Name = "ListOfMaterialBillItemsDataSet";
            this.reportDataSourceListOfMaterialBillItemsDataSet.Value = this.billOfMaterial.ListOfMaterialBillItem;
        }
        /// <summary>
        /// ReportEmbeddedResource names the .rdlc compiled into this assembly by its manifest
        /// resource name, which is the namespace followed by the file name.
        /// </summary>
        private void AddReportDataSources()
        {
            this.BillOfMaterialReportViewer.LocalReport.DataSources.Add(this.reportDataSourceFrontPageDataSet);
            this.BillOfMaterialReportViewer.LocalReport.DataSources.Add(this.reportDataSourceMaterialBillHeaderDataSet);
            this.BillOfMaterialReportViewer.LocalReport.DataSources.Add(this.reportDataSourceListOfMaterialBillItemsDataSet);
            this.BillOfMaterialReportViewer.LocalReport.ReportEmbeddedResource = "TORTARIX.Views.Reports.BillOfMaterial.rdlc";
        }

        /// <summary>
        /// Rebuilds all three lists on every call and replaces the ones in billOfMaterial.
        /// </summary>
        private void CreateBillOfMaterialReport()
        {

            this.billOfMaterial.frontPage = CreateFrontPage();
            this.billOfMaterial.materialBill = CreateMaterialOfBill();
            this.billOfMaterial.ListOfMaterialBillItem = CreateListOfMaterialBillItems();
        }
        #endregion
        #region Control Events
        
        /// <summary>
        /// Runs on each viewer Load and rebuilds the report data every time, but attaches the data
        /// sources, sets the template and renders only on the first load.
        /// </summary>
        private void BillOfMaterialReportViewer_Load(object sender, System.EventArgs e)
        {
            this.CreateBillOfMaterialReport();
            if (!_isReportViewerLoaded)
            {
                this.SetReportDataSources();
                this.AddReportDataSources();
                // LocalReport.Refresh reprocesses the report with the attached data, and
                // RefreshReport then redraws the viewer.
                this.BillOfMaterialReportViewer.LocalReport.Refresh();
                this.BillOfMaterialReportViewer.RefreshReport();
                _isReportViewerLoaded = true;
            }
        }

        #endregion

        #region Windows Events
        
        /// <summary>
        /// Clears the stored window so the next Instance access creates a new one, because a closed
        /// WPF Window cannot be shown again.
        /// </summary>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            Instance = null;
        }
         #endregion
    }
}
