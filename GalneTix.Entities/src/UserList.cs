/*
 * Keeps application users, builds WinForms list-view rows for them, finds them by ID and adds them
 * with replace-by-ID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace GalneTix.Entities
{
	public class UserList : List<User>
	{
		public ArrayList GetListView()
		{
			ArrayList arr = new ArrayList();
			ListViewItem lvItem;

			foreach (User oItem in this)
			{
				// Deleted users get no row. Each row's Tag holds the user ID, so a selected row
				// can be mapped back through UserGet.
				if (!oItem.flgDelete)
				{
					lvItem = new ListViewItem();
					lvItem.Tag = oItem.gUserID;
					lvItem.Text = oItem.oName.FullName();
					lvItem.SubItems.Add(oItem.sLogin);
					arr.Add(lvItem);
				}
			}

			return arr;

		}

		public User UserGet(Guid  gUserID)
		{
			User oOut = null;

			foreach (User oItem in this)
			{
				if (oItem.gUserID == gUserID)
				{
					oOut = oItem;
					break;
				}
			}

			return oOut;
		}

		public void UserAdd(User oUserToAdd)
		{
			int iPos = -1;
			int iCount = -1;

			// An empty ID is always appended. A matching ID is removed first, so the new user
			// lands at the end.
			if (oUserToAdd.gUserID != System.Guid.Empty)
			{
				foreach (User oItem in this)
				{
					iCount += 1;
					if (oItem.gUserID == oUserToAdd.gUserID)
					{
						iPos = iCount;
						break;
					}
				}
				if (iPos > -1) this.RemoveAt(iPos);
			}
			this.Add(oUserToAdd);

		}

	}
}
