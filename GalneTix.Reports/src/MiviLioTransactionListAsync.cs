/*
 * Describes the transaction register report and, on the worker thread, hands its date range, group
 * range, payment method and three limit flags to the engine in one call.
 */
using System;
using System.Data.Common;
using GalneTix.Entities;
using static GalneTix.Entities.Constants;


namespace GalneTix.Reports
{
    public class MiviLioTransactionListAsync : ReportAsyncBase
    {
        /// <summary>
        /// Defaults until a caller sets them: both dates DateTime.MinValue, method cash, all three
        /// flags false and both group bounds empty.
        /// </summary>
        public DateTime dStartDate = DateTime.MinValue;
        public DateTime dEndDate = DateTime.MinValue;
        public PaymentMethod ePaymentMethod = PaymentMethod.cash;
        public Boolean flgLimitDate = false;
        public Boolean flgLimitMethod = false;
        public Boolean flgLimitGroup = false;
        public String sFromText = String.Empty;
        public String sToText = String.Empty;

        public MiviLioTransactionListAsync()
        {
            sTitle = "Transaction Listing Report";
            sKey = "TRANSACTIONDETAIL";
            sDescription = "Gives a register of payment transactions";
            eReportType = ReportType.ListingRange;
            eReportOptions = ReportLimiter.AllSixLimiter; 
            oDisplayReport = typeof(rptFinancialTransactions);
        }

        protected override void ActionToRun()
        {
            // The argument order is start date, end date, group bounds, method, then the date,
            // method and group flags, so keep that order in step with the engine signature.
            oDataReturn = oReportEngine.TranactionListByDateRangeGet(dStartDate, dEndDate, sFromText, sToText, ePaymentMethod,
                                                         flgLimitDate, flgLimitMethod, flgLimitGroup);
        }
    }
}
