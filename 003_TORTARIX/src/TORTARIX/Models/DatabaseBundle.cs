/*
 * Holds the version numbers and request/read flags for a database bundle alongside its XML
 * document. All members are plain auto-properties except HasVersion, which derives its answer from
 * the three non-bundle version numbers.
 */
using System.Xml.Linq;

namespace TORTARIX.Models
{
    public class DatabaseBundle
    {
        public bool IsBundleUpdateRequested { get; set; }

        public bool IsBundleRead { get; set; }

        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public int RevisionNo { get; set; }

        public int BundleMajorVersion { get; set; }
        public int BundleMinorVersion { get; set; }
        public int BundleRevisionNo { get; set; }

        public XDocument XmlDocument { get; set; }

        private XDocument _xmlConfigurationDoc;

        public bool HasVersion
        {
            get
            {
                // False only when major, minor and revision are all zero, so 0.0.1 counts as
                // having a version; the Bundle* numbers play no part.
                if(MajorVersion == 0 && MinorVersion == 0 && RevisionNo ==0)
                {
                    return false;                    
                }

                return true;
            }
        }
       
    }
}
