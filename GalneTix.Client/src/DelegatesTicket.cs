/*
 * Callback signatures for event tickets: a report definition, or the list of chosen tickets.
 */
using System.Collections.Generic;
using GalneTix.Entities;
using GalneTix.Reports;

namespace GalneTix.Client
{
    public delegate void EventTicketDelegate(ReportDefinition oReportDef);
    public delegate void TicketChoosenDelegate(List<EventTicket> oEventTickets);
}
