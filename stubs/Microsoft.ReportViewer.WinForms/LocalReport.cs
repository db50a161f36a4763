// Stand-in for Microsoft.Reporting.WinForms.LocalReport (Microsoft ReportViewer), which no registry here serves.
// It keeps the data sources and the name of the report definition; it renders no definition.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// The report a <see cref="ReportViewer"/> shows, processed on this machine.
    /// </summary>
    public class LocalReport
    {
        private readonly Collection<ReportDataSource> _dataSources = new Collection<ReportDataSource>();

        /// <summary>
        /// Occurs when the report is asked to refresh.
        /// </summary>
        internal event EventHandler Refreshed;

        /// <summary>
        /// Gets the data sources of the report.
        /// </summary>
        public Collection<ReportDataSource> DataSources
        {
            get { return _dataSources; }
        }

        /// <summary>
        /// Gets or sets the name of the embedded report definition.
        /// </summary>
        public string ReportEmbeddedResource { get; set; }

        /// <summary>
        /// Processes the report again.
        /// </summary>
        public void Refresh()
        {
            if (Refreshed != null)
            {
                Refreshed(this, EventArgs.Empty);
            }
        }
    }
}
