/*
 * Holds one report column's number, name and width as plain settable properties with no logic.
 */
using System.Windows.Controls;
using System.Windows;

using Microsoft.Reporting.WinForms;

namespace TORTARIX.Views.Reports
{
    public class ReportColumn
    {
        public int ColumnNo { get; set; }
        public string ColumnName { get; set; }
        public double ColumnWidth { get; set; }
    }
}
