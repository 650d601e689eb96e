/*
 * Holds one attendee's name, address, group, rate and event details, and supplies IComparer
 * classes that a caller passes to List.Sort to order attendees by full name, group name, rate text
 * or event price. Each text comparer uses string.Compare, so ordering follows the current culture
 * and a null string sorts before any other. Each comparer differs from its partner only by
 * swapping x and y.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Windows.Forms;
using System.Collections;

namespace GalneTix.Entities
{
	public class Attendee
	{

		public Guid gPersonID;
		public Name oName;
		public Address oAddress;
		public string sGroupName = string.Empty;
		public string sAttendeeRate = string.Empty;
		public string sEventName = string.Empty;
		public double dEventPrice;
		public double dAttendeePrice;

		/// <summary>
		/// Name and address start as new objects, so FullName and ToString work on a fresh attendee
		/// without null checks.
		/// </summary>
		public Attendee()
		{
			oName = new Name();
			oAddress = new Address();
		}

		public override string ToString()
		{
			return oName.FullName();
		}

	}

	public class AttendeeNameIteratorDesc : IComparer<Attendee>
	{
		/// <summary>
		/// Orders by full name, A to Z. Attendees with identical names compare as 0, so their
		/// relative order after List.Sort, which is unstable, is not fixed.
		/// </summary>
		public int Compare(Attendee x, Attendee y)
		{
			return string.Compare(x.oName.FullName(), y.oName.FullName());
		}
	}


	public class AttendeeNameIteratorAsc : IComparer<Attendee>
	{
		public int Compare(Attendee x, Attendee y)
		{
			return string.Compare(y.oName.FullName(), x.oName.FullName());
		}
	}

	public class AttendeeGroupIteratorDesc : IComparer<Attendee>
	{
		public int Compare(Attendee x, Attendee y)
		{
			return string.Compare(x.sGroupName, y.sGroupName);
		}
	}

	public class AttendeeGroupIteratorAsc : IComparer<Attendee>
	{
		public int Compare(Attendee x, Attendee y)
		{
			return string.Compare(y.sGroupName, x.sGroupName);
		}
	}

	public class AttendeeRateIteratorDesc : IComparer<Attendee>
	{
		public int Compare(Attendee x, Attendee y)
		{
			return string.Compare(x.sAttendeeRate, y.sAttendeeRate);
		}
	}

	public class AttendeeRateIteratorAsc : IComparer<Attendee>
	{
		public int Compare(Attendee x, Attendee y)
		{
			return string.Compare(y.sAttendeeRate, x.sAttendeeRate);
		}
	}

	public class AttendeePriceIteratorDesc : IComparer<Attendee>
	{
		/// <summary>
		/// Orders by dEventPrice, highest first. dAttendeePrice is not used. The casts to decimal
		/// throw OverflowException for NaN, infinity or values beyond decimal's range.
		/// </summary>
		public int Compare(Attendee x, Attendee y)
		{
			return decimal.Compare((decimal)y.dEventPrice, (decimal)x.dEventPrice);
		}
	}

	public class AttendeePriceIteratorAsc : IComparer<Attendee>
	{
		public int Compare(Attendee x, Attendee y)
		{
			return decimal.Compare((decimal)x.dEventPrice, (decimal)y.dEventPrice);
		}
	}
}
