/*
 * Avery 8371 event ticket report; TicketAsyncBase supplies the ticket data fetch, and only
 * metadata and layout type are set here.
 */
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    public class MiviLioTicket8371Aync : TicketAsyncBase 
    {
        public MiviLioTicket8371Aync()
        {
            sKey = "AV8371";
            sDescription = "Event Ticket (Avery 8371)";
            sTitle = sDescription;
            eReportType = ReportType.SingleEvent;
            oDisplayReport = typeof(rptCardAvery8371);
        }
    }
}
