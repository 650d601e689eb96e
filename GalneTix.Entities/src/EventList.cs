/*
 * Finds an event by ID or by description, returning the first match in list order or null. The
 * description match ignores case and surrounding spaces.
 */
using System;
using System.Collections.Generic;

namespace GalneTix.Entities
{
	public class EventList : List<Event>
	{
		public Event EventGet(Guid gEventID)
		{
			Event oOut = null;

			foreach (Event oItem in this)
			{
				if (oItem.gEventID == gEventID)
				{
					oOut = oItem;
					break;
				}
			}

			return oOut;
		}

		public Event EventGet(string sDescription)
		{
			Event oOut = null;

			foreach (Event oItem in this)
			{
				if (oItem.sDescription.ToUpper().Trim() == sDescription.ToUpper().Trim())
				{
					oOut = oItem;
					break;
				}
			}

			return oOut;
		}


	}
}
