// Stand-in for Microsoft.Reporting.WinForms.ReportViewer (Microsoft ReportViewer), which no registry here serves:
// a plain viewer that shows each data source it was handed as a table, one tab each.
using System.Collections;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// Shows a <see cref="LocalReport"/>.
    /// </summary>
    public class ReportViewer : UserControl
    {
        private readonly LocalReport _localReport = new LocalReport();
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportViewer"/> class.
        /// </summary>
        public ReportViewer()
        {
            Controls.Add(_tabs);
            _localReport.Refreshed += (sender, e) => RefreshReport();
        }

        /// <summary>
        /// Gets the report shown.
        /// </summary>
        public LocalReport LocalReport
        {
            get { return _localReport; }
        }

        /// <summary>
        /// Shows the report's data sources again.
        /// </summary>
        public void RefreshReport()
        {
            _tabs.TabPages.Clear();
            foreach (ReportDataSource dataSource in _localReport.DataSources)
            {
                IList rows = dataSource.Value as IList;
                if (rows == null)
                {
                    rows = new ArrayList();
                    if (dataSource.Value != null)
                    {
                        rows.Add(dataSource.Value);
                    }
                }

                DataGridView grid = new DataGridView
                {
                    Dock = DockStyle.Fill,
                    ReadOnly = true,
                    AllowUserToAddRows = false,
                    AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                    DataSource = rows
                };

                TabPage page = new TabPage(dataSource.Name);
                page.Controls.Add(grid);
                _tabs.TabPages.Add(page);
            }
        }
    }
}
