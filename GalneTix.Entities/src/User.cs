/*
 * Holds a user's ID, login, password text, name and deletion flag.
 */
using System;

namespace GalneTix.Entities
{
	public class User
	{
		public Guid		gUserID;
		public string	sLogin = string.Empty;
		public string	sPassword = string.Empty;
		public Name		oName = new Name();
		public bool		flgDelete;
	}
}
