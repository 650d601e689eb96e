/*
 * Callback signatures used across the client: a chosen attendee group, print cancel, conference
 * name change, a new conference data file path, and a report to print.
 */
using GalneTix.Entities;
using GalneTix.Reports;

namespace GalneTix.Client
{
    public delegate void GroupChoosenDelegate(System.Guid gAttendeeGroupID);
    public delegate void PrintCancelDeletegate();
    public delegate void ConferenceNameChangeDelegate();
    public delegate void NewConferenceDelegate(string sDataFile);

    public delegate void PrintDelegate(ReportAsyncBase oReport);

}
