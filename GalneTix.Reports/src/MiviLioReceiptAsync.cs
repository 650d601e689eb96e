/*
 * Describes the payment receipt, which sets no eReportOptions and, when run, fetches receipt data
 * for gCompanyID with the demo flag.
 */
using System.Data.Common;
using GalneTix.Entities;
using static GalneTix.Entities.Constants;


namespace GalneTix.Reports
{
    public class MiviLioReceiptAsync : ReportAsyncBase
    {
        public MiviLioReceiptAsync()
        {
            sTitle = "Receipt";
            sKey = "RECEIPT";
            sDescription = "Receipt";
            eReportType = ReportType.ProcessPayment;
            oDisplayReport = typeof(rptReceipt);
        }

        protected override void ActionToRun()
        {
            // gCompanyID and bIsDemoMode are base class fields, so set them before RunAction
            // starts the worker thread.
            oDataReturn = oReportEngine.ReceiptGet(gCompanyID, bIsDemoMode);
        }
    }
}
