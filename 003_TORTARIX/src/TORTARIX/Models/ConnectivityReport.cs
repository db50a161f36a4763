/*
 * Holds a connectivity report's title and four column header strings, filled either by the
 * five-argument constructor or by the setters after the empty constructor.
 */
namespace TORTARIX.Models
{
    public class ConnectivityReport
    {
        public string ConnectivityReportTitle { get; set; }
        public string HeaderSrNO { get; set; }
        public string HeaderLink { get; set; }
        public string HeaderNetworkId { get; set; }
        public string HeaderLinkQuality { get; set; }

        /// <summary>
        /// The argument order differs from the property order: network id comes third and link
        /// fourth.
        /// </summary>
        public ConnectivityReport(string connectivityReportTitle, string headerSrNO, string headerNetworkId, string headerLink, string headerLinkQuality)
        {
            this.ConnectivityReportTitle = connectivityReportTitle;
            this.HeaderSrNO = headerSrNO;
            this.HeaderLink = headerLink;
            this.HeaderNetworkId = headerNetworkId;
            this.HeaderLinkQuality = headerLinkQuality;
        }
        public ConnectivityReport()
        {

        }
    }
}
