/*
 * Models an event with a price, code, capacity and enrolment count, and builds change-history
 * records for it through IHistory. HandleHistory calls ChangeFieldsGet to get either a text diff
 * against another Event or a listing of the fields when there is nothing to compare. It drops the
 * record when that text is empty. The comparer classes give List.Sort orderings by code,
 * description, price, maximum and enrolled count.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Collections;

namespace GalneTix.Entities
{
	public class Event : IHistory
	{
		public Guid		gEventID;
		public string	sDescription = string.Empty;
		public double	dValue;
		public string	sEventCode = string.Empty;
		public int		iMax;
		public int		iEnrolled;
		public bool		flgDelete = false;
		public bool		flgIsChanged = false;

		public Event()
		{
			sDescription = string.Empty;

		}

		public override string ToString()
		{
			return sDescription;
		}

		/// <summary>
		/// Each differing field adds one line of the form current value "to" compared value, so
		/// iMax 50 against 60 gives "  Max:50 to 60". Without a compare object, only non-empty text
		/// and positive numbers are listed, so a zero price is left out.
		/// </summary>
		public string ChangeFieldsGet(Event oCompare)
		{
			StringBuilder sb = new StringBuilder();

			if (oCompare != null)
			{
				if (oCompare.sDescription != this.sDescription)
					sb.Append("  Description:" + this.sDescription + " to " + oCompare.sDescription + Environment.NewLine);
				if (oCompare.sEventCode != this.sEventCode)
					sb.Append("  Code:" + this.sEventCode + " to " + oCompare.sEventCode + Environment.NewLine);
				if (oCompare.iMax != this.iMax)
					sb.Append("  Max:" + this.iMax.ToString() + " to " + oCompare.iMax.ToString() + Environment.NewLine);
				if (oCompare.dValue != this.dValue)
					sb.Append("  Rate Value:" + this.dValue.ToString() + " to " + oCompare.dValue.ToString() + Environment.NewLine);
			}
			else
			{
				if (this.sDescription.Length > 0) sb.Append("  Description:" + this.sDescription + Environment.NewLine);
				if (this.sEventCode.Length > 0) sb.Append("  Code:" + this.sEventCode + Environment.NewLine);
				if (this.iMax > 0) sb.Append("  Max:" + this.iMax.ToString() + Environment.NewLine);
				if (this.dValue > 0) sb.Append("  Rate Value:" + this.dValue.ToString() + Environment.NewLine);
			}


			return sb.ToString();
		}

		/// <summary>
		/// oCompare must be null or an Event, since it is cast without a check. Null marks a
		/// creation and anything else a modification.
		/// </summary>
		public History HandleHistory(object oCompare, DateTime dtTime)
		{
			History oHistory = new History();

			oHistory.eHistoryType = Constants.HistoryType.Group;
			oHistory.dtCreated = dtTime;

			string sHist = string.Empty;

			if (oCompare == null)
			{
				oHistory.eActionType = Constants.HistoryAction.create;
			}
			else
			{
				oHistory.eActionType = Constants.HistoryAction.modify;
			}

			oHistory.sDescription = ChangeFieldsGet((Event)oCompare);

			// When no field line was written, the text is empty and null is returned instead of a
			// record. This happens when comparing two identical events, or when creating one whose
			// fields are all blank or zero.
			sHist = oHistory.sDescription.TrimStart(Environment.NewLine.ToCharArray());
			if (sHist.Length == 0)
				oHistory = null;

			return oHistory;
		}

	}

	public class EventCodeIteratorDesc : IComparer<Event>
	{
		public int Compare(Event x, Event y)
		{
			return string.Compare(x.sEventCode, y.sEventCode);
		}
	}

	public class EventCodeIteratorAsc : IComparer<Event>
	{
		public int Compare(Event x, Event y)
		{
			return string.Compare(y.sEventCode, x.sEventCode);
		}
	}

	public class EventNameIteratorDesc : IComparer<Event>
	{
		public int Compare(Event x, Event y)
		{
			return string.Compare(x.sDescription, y.sDescription);
		}
	}


	public class EventNameIteratorAsc : IComparer<Event>
	{
		public int Compare(Event x, Event y)
		{
			return string.Compare(y.sDescription, x.sDescription);
		}
	}

	/// <summary>
	/// Orders by dValue, highest first. The decimal casts throw OverflowException for NaN or
	/// infinite values.
	/// </summary>
	public class EventPriceIteratorDesc : IComparer<Event>
	{
		public int Compare(Event x, Event y)
		{
			return decimal.Compare((decimal)y.dValue, (decimal)x.dValue);
		}
	}

	public class EventPriceIteratorAsc : IComparer<Event>
	{
		public int Compare(Event x, Event y)
		{
			return decimal.Compare((decimal)x.dValue, (decimal)y.dValue);
		}
	}

	/// <summary>
	/// The int values convert to decimal implicitly, so decimal.Compare needs no casts. This
	/// comparer puts the largest iMax first.
	/// </summary>
	public class EventMaxIteratorDesc : IComparer<Event>
	{
		public int Compare(Event x, Event y)
		{
			return decimal.Compare(y.iMax, x.iMax);
		}
	}

	public class EventMaxIteratorAsc : IComparer<Event>
	{
		public int Compare(Event x, Event y)
		{
			return decimal.Compare(x.iMax, y.iMax);
		}
	}

	public class EventEnrolledIteratorDesc : IComparer<Event>
	{
		public int Compare(Event x, Event y)
		{
			return decimal.Compare(y.iEnrolled, x.iEnrolled);
		}
	}

	public class EventEnrolledIteratorAsc : IComparer<Event>
	{
		public int Compare(Event x, Event y)
		{
			return decimal.Compare(x.iEnrolled, y.iEnrolled);
		}

	}
}
