/*
 * Carries the event description, name and group text for one ticket.
 */
namespace GalneTix.Entities
{
	public class EventTicket
	{
		public string sEventDescription = string.Empty;
		public string sName = string.Empty;
		public string sGroup = string.Empty;

	}
}
