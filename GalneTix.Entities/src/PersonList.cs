/*
 * Keeps a group's people and finds them by ID, by full name or by name parts. It adds people with
 * replace-on-match and totals their rate values. PersonAdd sets flgIsChanged on each person it
 * adds.
 */
using System;
using System.Collections.Generic;

namespace GalneTix.Entities
{
	[Serializable()]
	public class PersonList : List<Person>
	{

		public Person PersonGet(Guid gPersonID)
		{
			Person oOut = null;

			foreach (Person oItem in this)
			{
				if (oItem.gPersonID == gPersonID)
				{
					oOut = oItem;
					break;
				}
			}

			return oOut;
		}

		public Person PersonGet(string sName)
		{
			Person oOut = null;

			foreach (Person oItem in this)
			{
				// Uses FullName, so a first name "Ann Lee" with no last name matches "ann lee",
				// just as first "Ann" and last "Lee" would. No trimming is done.
				if (oItem.oName.FullName().ToUpper() == sName.ToUpper())
				{
					oOut = oItem;
					break;
				}
			}

			return oOut;
		}

        public void PersonAdd(Person oPersonToAdd)
        {
            int iPos = -1;
            int iCount = -1;

            // Check if this person has been added to the group list already
            // If so, remove so we can add over top. If not, just add the person.

            if (oPersonToAdd.gPersonID != System.Guid.Empty)
            {
                foreach (Person oItem in this)
                {
                    iCount += 1;
                    if (oItem.gPersonID == oPersonToAdd.gPersonID)
                    {
                        iPos = iCount;
                        break;
                    }
                }
                if (iPos > -1) this.RemoveAt(iPos);
            }
            else
            {
                // Without an ID, the person whose full name matches ignoring case is replaced
                // instead. Only the first match is removed.
                foreach (Person item in this)
                {
                    iCount += 1;
                    if (item.oName.FullName().ToUpper() == oPersonToAdd.oName.FullName().ToUpper())
                    {
                        iPos = iCount;
                        break;
                    }
                }
                if (iPos > -1) this.RemoveAt(iPos);
            }

            Add(oPersonToAdd);
            oPersonToAdd.flgIsChanged = true;
        }

		public Person PersonFind(Name oName)
		{
			Person oFind = null;

			foreach (Person oItem in this)
			{
				// Unlike the name lookup, this compares each part separately, so first "Ann Lee"
				// with no last name does not match first "Ann", last "Lee".
				if (oItem.oName.sFirstName.ToUpper() == oName.sFirstName.ToUpper() &&
					oItem.oName.sLastName.ToUpper() == oName.sLastName.ToUpper() &&
					oItem.oName.sMI.ToUpper() == oName.sMI.ToUpper())
				{
					oFind = oItem;
					break;
				}
			}

			return oFind;
		}

		public decimal PersonTotalFee()
		{
			decimal dOut = 0;
			foreach (Person oItem in this)
			{
				// Deleted people are left out of the sum, and each counted person's oRate.dValue
				// is cast to decimal.
				if (!oItem.flgDelete)
					dOut += (decimal)oItem.oRate.dValue;
			}
			return dOut;
		}

	}
}
