// Stand-in for Microsoft.Reporting.WinForms.ReportDataSource (Microsoft ReportViewer), which no registry here serves.
namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// A named set of data handed to a report.
    /// </summary>
    public class ReportDataSource
    {
        /// <summary>
        /// Gets or sets the name the report knows the data by.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the data: one object or a list of them.
        /// </summary>
        public object Value { get; set; }
    }
}
