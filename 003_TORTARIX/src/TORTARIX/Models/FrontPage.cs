/*
 * Holds the text of a report's front page as six settable strings. Two constructors fill them, and
 * the longer one passes everything but the subtitle to the shorter one.
 */
namespace TORTARIX.Models
{
    /// <summary>
    /// The front page of a report.
    /// </summary>
    public class FrontPage
    {
        #region Properties

        public string ReportTitle { get; set; }

        public string ReportSubTitle { get; set; }

        public string ReportFor { get; set; }

        public string ProjectName { get; set; }

        public string ReportDate { get; set; }

        public string Disclaimer { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Chains to the five-argument constructor first, so the subtitle is the only value this
        /// body sets itself.
        /// </summary>
        public FrontPage(string reportTitle, string reportSubTitle, string reportFor, string projectName, string reportDate, string disclaimer)
            : this(reportTitle, reportFor, projectName, reportDate, disclaimer)
        {
            ReportSubTitle = reportSubTitle;
        }

        /// <summary>
        /// Leaves ReportSubTitle null, so a page built this way has no subtitle unless one is set
        /// later.
        /// </summary>
        public FrontPage(string reportTitle, string reportFor, string projectName, string reportDate, string disclaimer)
        {
            ReportTitle = reportTitle;
            ReportFor = reportFor;
            ProjectName = projectName;
            ReportDate = reportDate;
            Disclaimer = disclaimer;
        }

        #endregion
    }
}
