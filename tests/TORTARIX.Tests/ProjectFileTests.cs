/*
 * Exercises the encryption, checksum and stream copy used by plan files. The first test builds
 * plan-shaped XML containing non-ASCII text, encrypts and decrypts it with AES using the key and
 * IV from CommonHelper, and reads attributes back through ReadAttribute. The other two tests check
 * the checksum's length and its sensitivity to a single changed byte, and show that cloning a
 * stream copies all of it.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using TORTARIX.Helpers;
using TORTARIX.Models;
using Xunit;

namespace TORTARIX.Tests
{
    /// <summary>
    /// What runs here of the .pln round trip: SaveProjectHelper and OpenProjectHelper take the LocationMap
    /// control, so only the encryption and checksum they share are run, with the key and IV both sides use.
    /// </summary>
    public class ProjectFileTests
    {
        [Fact]
        public void PlanXmlEncryptedOnSaveIsReadBackOnOpen()
        {
            // The umlaut and the euro sign check that non-ASCII text survives the round trip, and
            // DisableFormatting keeps the string comparison exact.
            string xml = new XElement("FloorPlan",
                new XAttribute("unit", 1), new XAttribute("dimX", 120.5f), new XAttribute("opacity", 0.4),
                new XElement("Devices",
                    new XElement("Device", new XAttribute("id", 2), new XAttribute("name", "Gerät Nord €"), new XAttribute("modelId", "MOD_FHE900"),
                        new XElement("Radios",
                            new XElement("Radio", new XAttribute("id", 1), new XAttribute("antenna", "ANT_OMNI_900_5"), new XAttribute("adapter", "ADP_NM_NM"))))))
                .ToString(SaveOptions.DisableFormatting);

            byte[] written = CryptoHelper.EncryptStringToBytesByAES(xml, CommonHelper.GetByteCollectionOfKeyValues(), CommonHelper.GetByteCollectionOfIVValues());
            string read = CryptoHelper.DecryptStringByAES(written, CommonHelper.GetByteCollectionOfKeyValues(), CommonHelper.GetByteCollectionOfIVValues());

            // Not finding the root element's name in the encrypted bytes shows the output is not
            // plain text.
            Assert.DoesNotContain("FloorPlan", Encoding.UTF8.GetString(written));
            Assert.Equal(xml, read);

            XElement device = XDocument.Parse(read).Root.Element("Devices").Element("Device");
            XElement radio = device.Element("Radios").Elements().Single();
            Assert.Equal("Gerät Nord €", CommonHelper.ReadAttribute(device, "name", false));
            Assert.Equal("ADP_NM_NM", CommonHelper.ReadAttribute(radio, "adapter", true));
            // A missing optional attribute gives null, and a missing required one throws
            // InvalidFileException.
            Assert.Null(CommonHelper.ReadAttribute(radio, "networkId", true));
            Assert.Throws<InvalidFileException>(() => CommonHelper.ReadAttribute(radio, "protocol", false));
        }

        [Fact]
        public void ChecksumIsTwentyBytesAndFindsAChangedByte()
        {
            // The bytes count 0 to 255 and then wrap to 0 to 43 through the byte cast.
            byte[] data = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();

            byte[] checksum = CommonHelper.GetChecksum(data);

            Assert.Equal(20, checksum.Length);
            // A copy in a different array gives the same checksum, so it depends only on the
            // content.
            Assert.Equal(checksum, CommonHelper.GetChecksum((byte[])data.Clone()));
            // Flipping the lowest bit of one byte in the middle must change the checksum.
            data[150] ^= 1;
            Assert.NotEqual(checksum, CommonHelper.GetChecksum(data));
        }

        [Fact]
        public void StreamCloneCopiesTheWholeStreamWhereverItStands()
        {
            byte[] data = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            MemoryStream written = new MemoryStream();
            written.Write(data, 0, data.Length);

            // After Write the position is at the end, yet all 300 bytes are copied. The source is
            // left at position 0.
            Assert.Equal(data, written.CloneToMemoryStream().ToArray());
            Assert.Equal(0, written.Position);
        }
    }
}
