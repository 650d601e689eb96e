/*
 * Finds a category by ID or by description, scanning in list order and returning the first match,
 * or null when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace GalneTix.Entities
{
	public class CategoryList : List<Category>
	{
		public Category CategoryGet(Guid gCategoryID)
		{
			Category oOut = null;

			foreach (Category oItem in this)
			{
				if (oItem.gCategoryID == gCategoryID)
				{
					oOut = oItem;
					break;
				}
			}

			return oOut;
		}

		public Category CategoryGet(string sName)
		{
			Category oOut = null;

			foreach (Category oItem in this)
			{
				// Both sides are trimmed and uppercased, so " music " matches "MUSIC".
				if (oItem.sCategoryDescription.ToUpper().Trim() == sName.ToUpper().Trim())
				{
					oOut = oItem;
					break;
				}
			}

			return oOut;
		}
	}
}
