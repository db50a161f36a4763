/*
 * One row of a connectivity report: serial number, network ID, link and link quality. The
 * parameterless constructor leaves the number at 0 and the strings at null, to be assigned later.
 */
namespace TORTARIX.Models
{
    public class ConnectivityReportItem
    {
        public int SrNO { get; set; }

        public string Link { get; set; }

        public string NetworkId { get; set; }

        public string LinkQuality { get; set; }

        public ConnectivityReportItem(int srNo, string networkId, string link, string linkQuality)
        {
            SrNO = srNo;
            NetworkId = networkId;
            Link = link;
            LinkQuality = linkQuality;
        }

        public ConnectivityReportItem()
        {
        }
    }
}
