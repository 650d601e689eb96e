/*
 * Keeps a group's fee and payment totals. Balance subtracts the sum of the three fees from dPaid,
 * so fees of 100, 0 and 50 with 120 paid give -30.
 */
using System;

namespace GalneTix.Entities
{
	[Serializable()]
	public class Financials
	{
		protected Group	moCompany;

		public decimal dParticipantFee = 0;
		public decimal dWorkShopFee = 0;
		public decimal dEventFee = 0;
		public decimal dPaid = 0;
		

		public Financials()
		{

		}

		public Financials(Group oCompany)
		{
			moCompany = oCompany;
		}

		public decimal TotalCharges()
		{
			return dParticipantFee + dWorkShopFee + dEventFee;
		}

		public decimal Balance()
		{
			return dPaid - TotalCharges();
		}

		/// <summary>
		/// Does nothing on an instance built without a group, and never changes dWorkShopFee.
		/// </summary>
		public void UpdateFromLists()
		{
			if (moCompany != null)
			{
				dParticipantFee = moCompany.oPersonList.PersonTotalFee();
				dEventFee = moCompany.oEventList.RegisteredEntryTotalFee();
				dPaid = moCompany.oPaymentList.PaymentTotalFee();
			}
		}
	}


}
