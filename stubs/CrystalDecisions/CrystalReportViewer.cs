// Stand-in for the Crystal Reports runtime (CrystalDecisions), which cannot be had here.
// Only the members that GalneTix calls; no .rpt layout is read or written.
using System.Data;
using System.Text;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    /// <summary>
    /// Shows a report as text: its name, then each row of its data.
    /// </summary>
    public class CrystalReportViewer : UserControl
    {
        private readonly TextBox txtReport = new TextBox();
        private object moReportSource;

        public CrystalReportViewer()
        {
            txtReport.Multiline = true;
            txtReport.ReadOnly = true;
            txtReport.ScrollBars = ScrollBars.Both;
            txtReport.Dock = DockStyle.Fill;
            Controls.Add(txtReport);
        }

        public object ReportSource
        {
            get { return moReportSource; }
            set
            {
                moReportSource = value;
                ReportDocument oReport = value as ReportDocument;
                StringBuilder sText = new StringBuilder();

                if (oReport != null)
                {
                    sText.AppendLine(oReport.GetType().Name);
                    if (oReport.oDataSource != null)
                    {
                        foreach (DataTable oTable in oReport.oDataSource.Tables)
                        {
                            foreach (DataRow oRow in oTable.Rows)
                            {
                                sText.AppendLine(string.Join("\t", oRow.ItemArray));
                            }
                        }
                    }
                }
                txtReport.Text = sText.ToString();
            }
        }
    }
}
