/*
 * Template picker for name badges. NameBadgeList fills the combo box, and Print raises ClosingForm
 * with the selected ReportDefinition or shows the red error label when nothing is chosen. Close
 * raises CancelOperation for the host to handle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GalneTix.Business;
using GalneTix.Entities;

namespace GalneTix.Client
{
    public partial class ctlBadgeOptions : UserControl
    {
        protected GalneTixProcessor moEngine;
        protected List<Guid> moList;
        protected List<ReportDefinition> moNameBadgeList = null;

        public ctlBadgeOptions()
        {
            InitializeComponent();
        }

        public event NameBadgeDelegate ClosingForm;

        public event EventHandler CancelOperation;

        public List<ReportDefinition> NameBadgeList
        {
            get { return moNameBadgeList; }
            // Clears and refills the combo from the new list, so any previous selection is lost;
            // assigning null throws.
            set
            {
                moNameBadgeList = value;

                this.comboBoxEx1.Items.Clear();
                foreach (ReportDefinition oDef in moNameBadgeList)
                {
                    this.comboBoxEx1.Items.Add(oDef);
                }
            }
        }

        public List<Guid> goList
        {
            set { moList = value; }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            lblErrors.Visible = false;

            // With no ClosingForm subscriber the click does nothing, not even show the error
            // label.
            if (ClosingForm != null)
            {
                if (comboBoxEx1.SelectedItem != null)
                {
                    ClosingForm((ReportDefinition) comboBoxEx1.SelectedItem);
                }
                else
                {
                    lblErrors.Visible = true;
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // The host receives the Close button itself as sender.
            if (CancelOperation != null)
                CancelOperation(sender, e);
        }
    }
}
