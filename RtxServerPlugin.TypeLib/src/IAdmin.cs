namespace RtxServerPlugin.TypeLib
{
	/// <summary>
	/// The remote administration entry: log in first, then manage fax accounts.
	/// </summary>
	public interface IAdmin
	{
		bool IsLogin { get; }

		bool Login(string adminID, string password);

		bool ChangePassword(string adminID, string oldPassword, string newPassword);

		IFaxAccountManager CreateFaxAccountManager();
	}
}
