/*
 * Holds each person's set of registered events, one RegisteredEvents per person, with lookup by
 * person ID or full name, replace-on-add and a fee total. Matching runs inside the loop over each
 * entry's events, so an entry with no events is never matched by add or get.
 */
using System;
using System.Collections.Generic;

namespace GalneTix.Entities
{
	public class RegisteredEntries : List<RegisteredEvents>
	{
		public void RegisteredEntriesAdd(RegisteredEvents oRegisteredEvents)
		{
			int iPos = -1;
			int iCount = -1;

			// Check if this person has been added to the group list already
			// If so, remove so we can add over top. If not, just add the person.

			if (oRegisteredEvents.oPerson.gPersonID != System.Guid.Empty)
			{
				foreach (RegisteredEvents oItem in this)
				{
					iCount += 1;
					foreach (Event e in oItem)
					{
						if (oItem.oPerson.gPersonID == oRegisteredEvents.oPerson.gPersonID)
						{
							iPos = iCount;
							break;
						}
					}
					if (iPos > -1) break;
				}
			}
			else
			{
				foreach (RegisteredEvents oItem in this)
				{
					iCount += 1;
					foreach (Event r in oItem)
					{
						if (oItem.oPerson.oName.FullName().ToUpper() == oRegisteredEvents.oPerson.oName.FullName().ToUpper())
						{
							iPos = iCount;
							break;
						}
					}
					if (iPos > -1) break;
				}
			}

			if (iPos > -1) this.RemoveAt(iPos);

			this.Add(oRegisteredEvents);

		}

		public RegisteredEvents RegisteredEntriesGet(Guid gPersonID)
		{
			RegisteredEvents oOut = null;

			foreach (RegisteredEvents oItem in this)
			{
				foreach (Event e in oItem)
				{
					if (oItem.oPerson.gPersonID == gPersonID)
					{
						oOut = oItem;
						break;
					}
				}
				if (oOut != null) { break; }
			}

			return oOut;
		}

		public RegisteredEvents RegisteredEntriesGet(string sName)
		{
			RegisteredEvents oOut = null;

			foreach (RegisteredEvents oItem in this)
			{
				foreach (Event e in oItem)
				{
					if (oItem.oPerson.oName.FullName().ToUpper() == sName.ToUpper())
					{
						oOut = oItem;
						break;
					}
				}
				if (oOut != null) { break; }
			}

			return oOut;
		}

		/// <summary>
		/// Sums the dValue of every event in each entry not flagged for deletion. Events priced 20
		/// and 30 in a live entry plus 40 in a deleted one total 50.
		/// </summary>
		public decimal RegisteredEntryTotalFee()
		{
			decimal dOut = 0;

			foreach(RegisteredEvents oItem in this)
			{
				if(!oItem.flgDelete)
				{
					foreach(Event e in oItem)
					{
						dOut += (decimal)e.dValue;
					}
				}
			}

			return dOut;
		}
	}
}
