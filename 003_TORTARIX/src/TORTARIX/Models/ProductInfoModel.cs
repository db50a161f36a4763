/*
 * Holds the program's product and version data as plain settable properties. It derives from
 * ModelBase, but no setter here raises a change notification.
 */
namespace TORTARIX.Models
{
    /// <summary>
    /// Product and version information of the program, read from ProductInfo.xml; the project and bundle headers write it byte for byte.
    /// </summary>
    public class ProductInfoModel : ModelBase
    {
        #region Properties

        public string ProductName { get; set; }

        public string CompanyName { get; set; }

        public string CompanyUrl { get; set; }

        public ushort ProductCode { get; set; }

        public ushort MajorVersion { get; set; }

        public ushort MinorVersion { get; set; }

        public char BuildType { get; set; }

        public ushort BuildTypeCount { get; set; }

        public ushort BuildRevisionNumber { get; set; }

        /// <summary>
        /// The SupportedFile group mirrors the program's own version fields one for one, with a
        /// build-type char between the minor and count values.
        /// </summary>
        public ushort SupportedFileMajorVersion { get; set; }

        public ushort SupportedFileMinorVersion { get; set; }

        public char SupportedFileBuildType { get; set; }

        public ushort SupportedFileBuildTypeCount { get; set; }

        public ushort SupportedFileBuildRevisionNumber { get; set; }

        /// <summary>
        /// The Xml version has only major, minor and revision numbers, and no build type or count.
        /// </summary>
        public ushort XmlMajorVersion { get; set; }

        public ushort XmlMinorVersion { get; set; }

        public ushort XmlRevisionNumber { get; set; }

        #endregion
    }
}
