/*
 * Fetches ticket label data for the tickets in oTickets, also passing the demo flag as an argument
 * on the worker thread.
 */
using System.Data.Common;
using System.Collections.Generic;
using GalneTix.Entities;

namespace GalneTix.Reports
{
    public abstract class TicketAsyncBase : ReportAsyncBase
    {
        public List<EventTicket> oTickets;

        protected override void ActionToRun()
        {
            oDataReturn = oReportEngine.TicketLabelsGet(oTickets, bIsDemoMode);
        }
    }
}
