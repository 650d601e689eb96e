/*
 * Keeps a group's payments. It finds them by ID or creation time, replaces by ID on add, and
 * totals the amounts of payments not marked deleted.
 */
using System;
using System.Collections.Generic;

namespace GalneTix.Entities
{
    [Serializable()]
    public class PaymentList : List<Payment>
    {
        public Payment PaymentGet(Guid gPaymentID)
        {
            Payment oOut = null;

            foreach (Payment oItem in this)
            {
                if (oItem.gPaymentID == gPaymentID)
                {
                    oOut = oItem;
                    break;
                }
            }

            return oOut;
        }

        public Payment PaymentGet(System.DateTime dPaymentTime)
        {
            Payment oOut = null;

            foreach (Payment oItem in this)
            {
                // Times are compared through their default text form, which drops fractions of a
                // second, so of two payments made in the same second the first one found is
                // returned.
                if (oItem.dtCreated.ToString() ==  dPaymentTime.ToString())
                {
                    oOut = oItem;
                    break;
                }
            }

            return oOut;
        }

		public void PaymentAdd(Payment oPaymentToAdd)
		{
			int iPos = -1;
			int iCount = -1;

			// A payment with an empty ID is always appended. Otherwise any payment with the same
			// ID is removed and the new one goes to the end, not to the old position.
			if (oPaymentToAdd.gPaymentID != System.Guid.Empty)
			{
				foreach (Payment oItem in this)
				{
					iCount += 1;
					if (oItem.gPaymentID == oPaymentToAdd.gPaymentID)
					{
						iPos = iCount;
						break;
					}
				}
				if (iPos > -1) this.RemoveAt(iPos);
			}
			this.Add(oPaymentToAdd);

		}

		public decimal PaymentTotalFee()
		{
			decimal dOut = 0;
			foreach (Payment oItem in this)
			{
				if (!oItem.flgDelete)
					dOut += (decimal)oItem.dValue;
			}
			return dOut;
		}

	}
}
