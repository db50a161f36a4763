/*
 * Validates and unpacks a binary configuration bundle. ReadConfigurationFile checks a 20-byte
 * checksum and reads a fixed header of version numbers and section lengths. It compares those
 * versions with the product and with any bundle already loaded, then decrypts an XML section and
 * an image-metadata section with AES and reads the raw image bytes that follow.
 * ReadImageConfiguration turns the metadata XML into a static name-to-length table, and that table
 * tells the image loop how many bytes belong to each image, so it must be filled before the image
 * section is read. Decoded images go through GetBitmapImageFromBytes into MetadataRepository, and
 * the outcome is reported as one of the byte status codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORTARIX.Core.Collections;
using System.Xml.Linq;
using TORTARIX.Repository;
using System.IO;
using System.Windows.Media.Imaging;
using TORTARIX.Core.LogManagement;
using TORTARIX.Core.ResourceManagement;
using BelmeLia.Wpf;
namespace TORTARIX.Helpers
{
    public class ConfigurationHelper
    {
        /// <summary>
        /// Status codes returned by ReadConfigurationFile; FILE_OPEN_SUCCESS is returned only after
        /// the bundle version fields have been stored.
        /// </summary>
        public const byte FILE_OPEN_SUCCESS  =      0x00;
        public const byte INVALID_FILE       =      0x01;
        public const byte INVALID_XML_FILES  =      0x02;
        public const byte INVALID_BUNDLE_FILE=      0x03;
        public const byte FILE_CURRUPT       =      0x04;
        public const byte UNKNOWN_ERROR      =      0x05;
        public const byte INVALID_PRODUCT_VERSION = 0x06;

        static string _bundleImagePath = AppRepository.Instance.DataFolderPath + "\\BundleImage";
        
        /// <summary>
        /// Image file configuration 
        /// </summary>
        private static ObservableDictionary<string, uint> _imageMetadataDictionary;

        /// <summary>
        /// Read the image from byte array stream
        /// </summary>
        /// <param name="bytes">It is the input stream</param>
        /// <returns>returns the bitmap image</returns>
        private static BitmapImage GetBitmapImageFromBytes(byte[] bytes)
        {
            BitmapImage bitmap;
            // OnLoad makes EndInit decode the whole image at once, so the bitmap stays valid after
            // the using block disposes the stream; Freeze then makes it read-only and usable from
            // threads other than the one that created it.
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.StreamSource = stream;
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.EndInit();
                bitmap.Freeze();
            }
            return bitmap;
        }

        /// <summary>
        /// Reading configuration file
        /// </summary>
        /// <param name="dataStream">It is the configuration file stream</param>
        /// <returns>returns FILE_OPEN_SUCCESS or the error code of the failure</returns>
        public static byte ReadConfigurationFile(System.IO.Stream dataStream)
        {
            // A stream shorter than the header cannot hold the checksum, version fields and
            // section lengths, so it is rejected before anything is read.
            if (dataStream.Length < ConsoleConstants.CONFIGURATION_FILE_HEADER_LENGTH)
            {
                return INVALID_FILE;
            }

            BinaryReader reader = new BinaryReader(dataStream);
            //20 bytes
            byte[] configurationCheckSumValue = reader.ReadBytes(20);
            //20 bytes to end file size
            byte[] bytes = reader.ReadBytes((int)dataStream.Length - 20);

            // The first 20 bytes hold the checksum of everything after them; a mismatch at any of
            // the 20 positions returns FILE_CURRUPT before any header field is trusted.
            byte[] bytesChecksum = CommonHelper.GetChecksum(bytes);
            for (int checksumCount = 0; checksumCount < 20; checksumCount++)
            {
                if (configurationCheckSumValue[checksumCount] != bytesChecksum[checksumCount])
                {
                    return FILE_CURRUPT;
                }
            }

            // The checksum pass read to the end of the stream, so this rewinds to just past the
            // checksum; the header offset, six version words and three section lengths follow in
            // that order.
            dataStream.Seek(20, SeekOrigin.Begin);
            ushort headerOffset     = reader.ReadUInt16();

            // The offset where the encrypted sections begin must equal the expected header length;
            // any other layout is refused.
            if (headerOffset != ConsoleConstants.CONFIGURATION_FILE_HEADER_LENGTH)
            {
                return INVALID_FILE;
            }
            ushort bundleMajorVersion    = reader.ReadUInt16();
            ushort bundleMinorVersion    = reader.ReadUInt16();
            ushort bundleRevisionNo      = reader.ReadUInt16();

            ushort xmlMajorVersion       = reader.ReadUInt16();
            ushort xmlMinorVersion       = reader.ReadUInt16();
            ushort xmlRevisionNo         = reader.ReadUInt16();

            Version productVersion       = new Version(
                MetadataRepository.Instance.ProductInfo.MajorVersion,
                MetadataRepository.Instance.ProductInfo.MinorVersion, 
                MetadataRepository.Instance.ProductInfo.BuildRevisionNumber);

            ulong configXmlVersion = Convert.ToUInt64(
                MetadataRepository.Instance.ProductInfo.XmlMajorVersion.ToString() +
                MetadataRepository.Instance.ProductInfo.XmlMinorVersion.ToString() + 
                MetadataRepository.Instance.ProductInfo.XmlRevisionNumber.ToString());

            Version configurationProductVersion = new Version(
                xmlMajorVersion,
                xmlMinorVersion,
                xmlRevisionNo);


            ulong configurationVersion = Convert.ToUInt64(
                bundleMajorVersion.ToString() +
                bundleMinorVersion.ToString() +
                bundleRevisionNo.ToString());

            // The file's XML version acts as the minimum product version it needs: a product at
            // 1.2.0 given a file declaring 1.3.0 gets INVALID_PRODUCT_VERSION, while a product at
            // 1.3.0 or later passes.
            if (productVersion < configurationProductVersion)
            {
                return INVALID_PRODUCT_VERSION;
            }

            // The bundle version must be strictly newer than the reference, compared by major,
            // then minor, then revision; with a loaded bundle at 2.1.5, a file at 2.1.5 or 2.0.9
            // is refused and 2.1.6 or 3.0.0 is accepted.
            if (MetadataRepository.Instance.DBBundle.IsBundleRead == true)
            {
                if (MetadataRepository.Instance.DBBundle.MajorVersion > bundleMajorVersion) 
                {
                    return INVALID_BUNDLE_FILE;
                }
                if (MetadataRepository.Instance.DBBundle.MajorVersion == bundleMajorVersion)
                {
                    if (MetadataRepository.Instance.DBBundle.MinorVersion > bundleMinorVersion) 
                    {
                        return INVALID_BUNDLE_FILE;
                    }
                    if (MetadataRepository.Instance.DBBundle.MinorVersion == bundleMinorVersion && 
                        MetadataRepository.Instance.DBBundle.RevisionNo >= bundleRevisionNo) 
                    {
                        return INVALID_BUNDLE_FILE;
                    }
                }

                // The previously loaded images are dropped only after a newer bundle has been
                // accepted, so their entries can be refilled from this file.
                MetadataRepository.Instance.ImageDataDictionary.Clear();
            }
            else
            {
                // With no bundle loaded yet, the product's own XML version is the reference, under
                // the same strictly-newer rule.
                if (MetadataRepository.Instance.ProductInfo.XmlMajorVersion > bundleMajorVersion)
                {
                    return INVALID_BUNDLE_FILE;
                }
                if (MetadataRepository.Instance.ProductInfo.XmlMajorVersion == bundleMajorVersion)
                {
                    if (MetadataRepository.Instance.ProductInfo.XmlMinorVersion > bundleMinorVersion)
                    {
                        return INVALID_BUNDLE_FILE;
                    }
                    if (MetadataRepository.Instance.ProductInfo.XmlMinorVersion == bundleMinorVersion &&
                        MetadataRepository.Instance.ProductInfo.XmlRevisionNumber >= bundleRevisionNo)
                    {
                        return INVALID_BUNDLE_FILE;
                    }
                }
            }
            uint xmlLength     = reader.ReadUInt32();
            uint imageMetadataLength   = reader.ReadUInt32();
            uint bundleLength  = reader.ReadUInt32();

            // Jumping to headerOffset puts the reader at the first section; the XML, image
            // metadata and image data sections are then consumed back to back, and a zero-length
            // section is skipped without moving the reader.
            dataStream.Seek(headerOffset, SeekOrigin.Begin);
            // Both encrypted sections are decrypted with this same key and IV.
            byte[] key = CommonHelper.GetByteCollectionOfKeyValues();
            byte[] iv = CommonHelper.GetByteCollectionOfIVValues();
            
            if (xmlLength > 0)
            {
                byte[] dataBytes = reader.ReadBytes((int)xmlLength);
                string xmlString = null;
                try
                {
                    // A decryption failure returns UNKNOWN_ERROR; the bundle's XML document is
                    // replaced only when decryption succeeds.
                    xmlString = CryptoHelper.DecryptStringByAES(dataBytes, key, iv);
                }
                catch
                {
                    return UNKNOWN_ERROR;
                }
                MetadataRepository.Instance.DBBundle.XmlDocument = XDocument.Parse(xmlString);
            }

            if (imageMetadataLength > 0)
            {
                byte[] dataBytes = reader.ReadBytes((int)imageMetadataLength);
                string xmlString = null;

                try
                {
                    xmlString = CryptoHelper.DecryptStringByAES(dataBytes, key, iv);
                }
                catch
                {
                    return UNKNOWN_ERROR;
                }
               
                // This fills the name-to-length table that the image loop below depends on.
                ReadImageConfiguration(xmlString);
            }

            
            if (bundleLength > 0)
            {
                try
                {
                    // Image bytes are read strictly by position: each entry's stored length
                    // decides how many bytes are taken for it. The order of the table's keys
                    // therefore has to follow the order in which the images were written, and one
                    // wrong length shifts every image after it. Any failure, including bytes that
                    // do not decode as an image, returns UNKNOWN_ERROR.
                    foreach (string fileName in _imageMetadataDictionary.Keys)
                    {
                        byte[] fileBytes = reader.ReadBytes((int)_imageMetadataDictionary.TryGetValue(fileName));
                        MetadataRepository.Instance.ImageDataDictionary.Add(fileName, GetBitmapImageFromBytes(fileBytes));
                    }
                }
                catch
                {
                    return UNKNOWN_ERROR;
                }
            }
            
            // The bundle version is recorded only once every section has been read.
            MetadataRepository.Instance.DBBundle.BundleMajorVersion = bundleMajorVersion;
            MetadataRepository.Instance.DBBundle.BundleMinorVersion = bundleMinorVersion;
            MetadataRepository.Instance.DBBundle.BundleRevisionNo = bundleRevisionNo;

            return FILE_OPEN_SUCCESS;
        }
        /// <summary>
        /// Reads the image names and lengths from the image metadata xml
        /// </summary>
        /// <param name="imageMetadataString">image metadata xml</param>
        public static void ReadImageConfiguration(string imageMetadataString)
        {
            try
            {
                // The metadata is expected as a root element holding an Images element whose Image
                // descendants carry name and length attributes; a missing Images element or a
                // non-numeric length throws.
                XDocument imageEditorDocument = XDocument.Parse(imageMetadataString);


                XElement ImagesElement = imageEditorDocument.Root.Element("Images");

                IEnumerable<XElement> imageElements = ImagesElement.Descendants("Image");

                // Each call replaces the table rather than adding to it, so entries from a
                // previous bundle do not carry into the next image read.
                _imageMetadataDictionary = new ObservableDictionary<string, uint>();

                imageElements.ToList().ForEach((XElement image) =>
                {
                    _imageMetadataDictionary.Add(
                        CommonHelper.ReadAttribute(image, "name", false),
                        Convert.ToUInt32(CommonHelper.ReadAttribute(image, "length", false)));
                });
            }
            catch
            {
                // Exceptions are rethrown unchanged to the caller.
                throw;
            }
        }
    }
}
