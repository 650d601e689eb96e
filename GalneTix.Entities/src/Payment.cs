/*
 * Records one payment against a group and, through IHistory, turns a comparison with another
 * Payment into a History entry for create, modify or delete. HandleHistory reads the other
 * payment's flgDelete and flgIsChanged flags to choose the action, and uses ChangeFieldsGet for
 * the description. The comparer classes give List.Sort orderings by group name, creation time,
 * amount and payment method.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace GalneTix.Entities
{
	[Serializable()]
	public class Payment : IHistory
	{
		public Guid gPaymentID;
		public Guid gCompanyID;
		public DateTime dtCreated;
		public Constants.PaymentMethod eMethod;
		public double dValue;

		public string sGroupName = string.Empty;
		public string sDescription = string.Empty;
		public int iAdditionalNumber = 0;
		public bool flgIsChanged;
		public bool flgDelete;

		/// <summary>
		/// Differences are written as current value then compared value, with no line breaks
		/// between them, as in "  Value: 10 to 15". Without a compare object, the method is always
		/// listed and the value only when it is positive.
		/// </summary>
		public string ChangeFieldsGet(Payment oCompare)
		{
			StringBuilder sb = new StringBuilder();

			if (oCompare != null)
			{
				if (oCompare.eMethod != this.eMethod)
					sb.Append("  Method: " + this.eMethod.ToString() + " to " + oCompare.eMethod.ToString());
				if (oCompare.dValue != this.dValue)
					sb.Append("  Value: " + this.dValue.ToString() + " to " + oCompare.dValue.ToString());
			}
			else
			{
				sb.Append("  Method: " + this.eMethod.ToString());
				if (this.dValue > 0) sb.Append("  Value: " + this.dValue.ToString());
			}

			return sb.ToString();
		}

		public History HandleHistory(object oCompare, DateTime dtTime)
		{
			History oHistory = new History();

			oHistory.eHistoryType = Constants.HistoryType.Payment;
			oHistory.gCompanyID = this.gCompanyID;
			oHistory.dtCreated = dtTime;

			// If the compared payment is flagged neither for deletion nor as changed, neither the
			// action type nor the description is set, yet the record is still returned.
			if (oCompare != null)
			{
				if (((Payment)oCompare).flgDelete)
				{
					oHistory.eActionType = Constants.HistoryAction.delete;
					oHistory.sDescription = "Deleting payment";
				}
				else if (((Payment)oCompare).flgIsChanged)
				{
					oHistory.eActionType = Constants.HistoryAction.modify;
					oHistory.sDescription = this.ChangeFieldsGet((Payment)oCompare);
				}
			}
			else
			{
				oHistory.eActionType = Constants.HistoryAction.create;
				oHistory.sDescription = this.ChangeFieldsGet(null);
			}

			return oHistory;
		}

	}

	public class PaymentGroupIteratorDesc : IComparer<Payment>
	{
		public int Compare(Payment x, Payment y)
		{
			return string.Compare(x.sGroupName, y.sGroupName);
		}
	}

	public class PaymentGroupIteratorAsc : IComparer<Payment>
	{
		public int Compare(Payment x, Payment y)
		{
			return string.Compare(y.sGroupName, x.sGroupName);
		}
	}

	public class PaymentDateIteratorDesc : IComparer<Payment>
	{
		public int Compare(Payment x, Payment y)
		{
			return DateTime.Compare(x.dtCreated, y.dtCreated);
		}
	}

	public class PaymentDateIteratorAsc : IComparer<Payment>
	{
		public int Compare(Payment x, Payment y)
		{
			return DateTime.Compare(y.dtCreated, x.dtCreated);
		}
	}

	public class PaymentAmountIteratorDesc : IComparer<Payment>
	{
		public int Compare(Payment x, Payment y)
		{
			// Orders by dValue, smallest first. The decimal casts throw OverflowException for NaN
			// or infinity.
			return decimal.Compare((decimal)x.dValue, (decimal)y.dValue);
		}
	}

	public class PaymentAmountIteratorAsc : IComparer<Payment>
	{
		public int Compare(Payment x, Payment y)
		{
			return decimal.Compare((decimal)y.dValue, (decimal)x.dValue);
		}
	}

	public class PaymentTypeIteratorAsc : IComparer<Payment>
	{
		/// <summary>
		/// Compares the enum values directly: a higher method value sorts earlier, and equal
		/// methods give 0.
		/// </summary>
		public int Compare(Payment x, Payment y)
		{
			int iOut = 0;
			if (x.eMethod < y.eMethod)
				iOut = 1;
			if (x.eMethod > y.eMethod)
				iOut = -1;
			return iOut;
		}
	}

	public class PaymentTypeIteratorDesc : IComparer<Payment>
	{
		public int Compare(Payment x, Payment y)
		{
			int iOut = 0;
			if (x.eMethod < y.eMethod)
				iOut = -1;
			if (x.eMethod > y.eMethod)
				iOut = 1;
			return iOut;
		}
	}
}
