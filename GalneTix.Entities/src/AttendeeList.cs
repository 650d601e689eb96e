/*
 * Turns the attendee list into WinForms list-view rows, one per attendee in list order. Each row
 * has the full name as its text and the group name as its only sub-item, and no Tag is set.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace GalneTix.Entities
{
    public class AttendeeList : List<Attendee>
    {
        public ArrayList GetListView()
        {
            ArrayList arr = new ArrayList();
            ListViewItem lvItem;

            foreach (Attendee oItem in this)
            {
                lvItem = new ListViewItem();
                lvItem.Text = oItem.oName.FullName();
                lvItem.SubItems.Add(oItem.sGroupName);
                arr.Add(lvItem);
            }

            return arr;

        }
    }
}
