/*
 * Fetches address label data for the chosen group IDs in oGroups on the worker thread, passing the
 * demo flag to the engine.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using GalneTix.Entities;

namespace GalneTix.Reports
{
    public abstract class AddressLabelAsyncBase : ReportAsyncBase
    {
        public List<Guid> oGroups;

        protected override void ActionToRun()
        {
            oDataReturn = oReportEngine.AddressesGet(oGroups, bIsDemoMode);
        }
    }
}
