/*
 * Plain license records: a workstation name with its key date, and a serial number with company,
 * product type and workstation count.
 */
using System;

namespace GalneTix.Entities
{
	public class WorkstationLicense
	{
		public DateTime dKeyDate;
		public string sWorkstationName = string.Empty;
	}

	public class SerialKeyLicense
	{
		public string sLicenseCompanyName;
		public Constants.ProductType eLicenseProductType;
		public int iLicenseWorkstationCount;
		public string sSerialNumber;
	}
}
