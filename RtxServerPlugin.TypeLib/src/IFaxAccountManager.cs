/*
 * Contract for the fax-account store that IAdmin hands out after login; accounts are keyed by
 * AccountID and can also be found by the RtxID assigned to them.
 */
using System.Collections.Generic;

namespace RtxServerPlugin.TypeLib
{
	/// <summary>
	/// Manages fax accounts; every change is saved at once.
	/// </summary>
	public interface IFaxAccountManager
	{
		void AddFaxAccount(string accountID, string password);

		void DeleteFaxAccount(string accountID);

		void SetFaxAccountPassword(string accountID, string password);

		void SetFaxAccountRtxID(string accountID, string rtxID);

		List<FaxAccount> GetAllFaxAccounts();

		string GetFaxAccountPassword(string accountID);

		FaxAccount GetFaxAccountByRtxID(string rtxID);

		FaxAccount GetFaxAccountByID(string accountID);
	}
}
