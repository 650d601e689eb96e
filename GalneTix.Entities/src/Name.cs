/*
 * Holds a person's first name, middle initial and last name. It joins them with single spaces and
 * makes field-by-field copies.
 */
using System.Text;
using System.Linq;

namespace GalneTix.Entities
{
	public class Name
	{

		public string sFirstName = string.Empty;
		public string sLastName = string.Empty;
		public string sMI = string.Empty;

		public string FullName()
		{
			StringBuilder sb = new StringBuilder();

			// Empty parts are skipped, but an empty first name leaves a leading space, as in " J
			// Doe".
			if (sFirstName.Length > 0) sb.Append(sFirstName);
			if (sMI.Length > 0) sb.Append(" " + sMI);
			if (sLastName.Length > 0) sb.Append(" " + sLastName);

			return sb.ToString();
		}

		public Name GetCopy()
		{
			Name oName = new Name();

			oName.sFirstName = this.sFirstName;
			oName.sLastName = this.sLastName;
			oName.sMI = this.sMI;

			return oName;

		}
	}
}
