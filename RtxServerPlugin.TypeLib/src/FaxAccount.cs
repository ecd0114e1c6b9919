using System;

namespace RtxServerPlugin.TypeLib
{
	/// <summary>
	/// A fax account and the user ID it is given to; passed by value to remote callers.
	/// </summary>
	[Serializable()]
	public class FaxAccount
	{
		private string accountID;
		private string password;
		private string rtxID;

		public FaxAccount() { }

		public string AccountID
		{
			get { return accountID; }
			set { accountID = value; }
		}

		public string Password
		{
			get { return password; }
			set { password = value; }
		}

		public string RtxID
		{
			get { return rtxID; }
			set { rtxID = value; }
		}
	}
}
