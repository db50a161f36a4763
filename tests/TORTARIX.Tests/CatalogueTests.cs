/*
 * Checks that the XML data files the program reads are packed into the TORTARIX assembly's WPF
 * resources, and that a shipped device model passes through the attribute reader.
 * LoadShippedDataFile walks the compiled resource stream entry by entry and parses the first entry
 * whose key matches, or returns null when none does. The first test asserts that every listed file
 * is found and that its root element is named after the file without its extension. The second
 * test edits the loaded model in memory to show that a missing required attribute throws.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml.Linq;
using TORTARIX.Helpers;
using TORTARIX.Models;
using Xunit;

namespace TORTARIX.Tests
{
    public class CatalogueTests
    {
        /// <summary>
        /// The mixed ".xml" and ".Xml" endings are harmless because the loader lowercases each name
        /// before matching. The case still matters for the root check, since
        /// GetFileNameWithoutExtension keeps it: "ProductLineConfig.Xml" must have the root
        /// "ProductLineConfig".
        /// </summary>
        private static readonly string[] DataFiles =
        {
            "ProductInfo.xml", "RegionConfig.xml", "ProductLineConfig.Xml", "DeviceModelConfig.Xml", "AdapterConfig.xml",
            "AntennaConfig.xml", "CableConfig.xml", "SurgeSuppressorConfig.xml", "ExpansionModuleConfig.xml",
            "WallMountingKitConfig.xml", "AccessoryCompatibility.xml", "ReportTemplates.Xml"
        };

        /// <summary>
        /// Reads a data file as the program ships it: a WPF resource of the TORTARIX assembly
        /// (ResourceManager.GetDataFolderResourceStream reads "/Resources/Data/" + name; WPF keys are lower case).
        /// </summary>
        private static XDocument LoadShippedDataFile(string fileName)
        {
            // For example, "DeviceModelConfig.Xml" becomes the key
            // "resources/data/devicemodelconfig.xml".
            string key = ("resources/data/" + fileName).ToLowerInvariant();
            using (Stream resources = typeof(XmlValidationModel).Assembly.GetManifestResourceStream("TORTARIX.g.resources"))
            using (ResourceReader reader = new ResourceReader(resources))
            {
                foreach (DictionaryEntry entry in reader)
                {
                    // The keys are compared by exact string equality, so without the lowercasing
                    // above no mixed-case name would ever match.
                    if ((string)entry.Key == key)
                    {
                        return XDocument.Load((Stream)entry.Value);
                    }
                }
            }

            // Returning null instead of throwing lets the calling test report which file is
            // missing.
            return null;
        }

        [Fact]
        public void EveryDataFileTheReadersAskForShipsWithTheApp()
        {
            foreach (string fileName in DataFiles)
            {
                XDocument document = LoadShippedDataFile(fileName);
                Assert.True(document != null, fileName + " does not ship");
                Assert.Equal(Path.GetFileNameWithoutExtension(fileName), document.Root.Name.LocalName);
            }
        }

        [Fact]
        public void ReadAttributeRefusesAMissingRequiredAttributeOfAShippedModel()
        {
            XElement model = LoadShippedDataFile("DeviceModelConfig.Xml").Root.Descendants("Model").First();

            // With true as the last argument, an absent attribute gives null instead of failing,
            // as "deviceSetCount" shows; false makes the attribute required.
            Assert.Equal("PL_FHSS", CommonHelper.ReadAttribute(model, "productLine", false));
            Assert.Null(CommonHelper.ReadAttribute(model, "deviceSetCount", true));

            // Only this freshly loaded in-memory copy changes, so other tests still read the
            // intact resource. After the removal, both the explicit false and the two-argument
            // overload throw InvalidFileException, so the overload treats the attribute as
            // required.
            model.Attribute("productLine").Remove();
            Assert.Throws<InvalidFileException>(() => CommonHelper.ReadAttribute(model, "productLine", false));
            Assert.Throws<InvalidFileException>(() => CommonHelper.ReadAttribute(model, "productLine"));
        }
    }
}
