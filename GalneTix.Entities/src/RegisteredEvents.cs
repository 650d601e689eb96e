/*
 * Holds the events one person is registered for and writes History records that describe how that
 * set changed. HandleHistory chooses delete or modify from the compared object's flgDelete and
 * flgIsChanged flags, or create when there is no compared object. It calls ChangeFieldsGet to list
 * the events that differ by ID. oPerson must be set before either method is called, since both
 * read it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace GalneTix.Entities
{
	public class RegisteredEvents : List<Event>, IHistory
	{
		public Person oPerson;
		public bool flgIsChanged = false;
		public bool flgDelete = false;

		public string ChangeFieldsGet(RegisteredEvents oCompare)
		{
			StringBuilder sb = new StringBuilder();
			bool flgFound;

			System.Collections.Specialized.StringCollection added = new System.Collections.Specialized.StringCollection();
			System.Collections.Specialized.StringCollection removed = new System.Collections.Specialized.StringCollection();

			// oCompare is treated as the new set: its events missing here are Added, and events
			// here missing from it are Deleted. So this {A, B} against {B, C} gives Added C, then
			// Deleted A.
			if (oCompare != null)
			{
				sb.Append("[" + this.oPerson.oName.FullName() + "]" + Environment.NewLine);
				foreach (Event oItem in oCompare)
				{
					flgFound = false;
					foreach (Event eItem in this)
					{
						if (oItem.gEventID == eItem.gEventID)
						{
							flgFound = true;
							break;
						}
					}
					if (!flgFound)
					{
						added.Add(oItem.sDescription);
					}
				}

				foreach (Event eItem in this)
				{
					flgFound = false;
					foreach (Event ocItem in oCompare)
					{
						if (eItem.gEventID == ocItem.gEventID)
						{
							flgFound = true;
							break;
						}
					}
					if (!flgFound)
					{
						removed.Add(eItem.sDescription);
					}
				}

				// The entries follow one another with no line breaks, after the bracketed name
				// line.
				foreach (string s in added)
				{
					sb.Append("  Added: " + s);
				}
				foreach (string r in removed)
				{
					sb.Append("  Deleted: " + r);
				}
			}
			else
			{
				sb.Append("[" + this.oPerson.oName.FullName() + "]" + Environment.NewLine);
				foreach (Event eItem in this)
				{
					sb.Append("  Added: " + eItem.sDescription);
				}
			}

			return sb.ToString();
		}

		public History HandleHistory(object oCompare, DateTime dtTime)
		{
			History oHistory = new History();

			oHistory.eHistoryType = Constants.HistoryType.RegisterEvent;
			oHistory.gCompanyID = oPerson.gCompanyID;
			oHistory.dtCreated = dtTime;

			if (oCompare != null)
			{
				if (((RegisteredEvents)oCompare).flgDelete)
				{
					oHistory.eActionType = Constants.HistoryAction.delete;
					oHistory.sDescription = "Deleting all events for " + this.oPerson.oName.FullName();
				}
				else if (((RegisteredEvents)oCompare).flgIsChanged)
				{
					oHistory.eActionType = Constants.HistoryAction.modify;
					oHistory.sDescription = this.ChangeFieldsGet((RegisteredEvents)oCompare);
				}
			}
			else
			{
				oHistory.eActionType = Constants.HistoryAction.create;
				oHistory.sDescription = this.ChangeFieldsGet(null);
			}

			return oHistory;
		}

		/// <summary>
		/// Removes only the first event with the same ID, and does nothing when none matches.
		/// </summary>
		public void RemoveEvent(Event oItem)
		{
			Event e;
			for (int i = 0; i < this.Count; i++)
			{
				e = this[i];
				if (e.gEventID == oItem.gEventID)
				{
					this.RemoveAt(i);
					break;
				}
			}
		}
	}
}
