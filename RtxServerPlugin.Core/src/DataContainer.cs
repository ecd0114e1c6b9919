/*
 * Holds the persisted configuration: the administrator credentials and the list of fax accounts,
 * each of which can be bound to an RTX user ID. ServiceContext serializes the public fields to
 * XML, so they must stay public and serializable. Every method locks on the container while it
 * scans or changes the list. Lookups return the first match by exact, case-sensitive string
 * comparison, and changes throw FaxException when the target account is missing or would be
 * duplicated.
 */
using System.Collections.Generic;
using RtxServerPlugin.TypeLib;

namespace RtxServerPlugin.Core
{
    public class DataContainer
    {
        public string AdminID;
        public string Password;
        public List<FaxAccount> FaxAccounts;

        /// <summary>
        /// This is a linear scan that returns null when no account is bound to rtxID.
        /// ServiceContext.GetAccount turns that null into a not-found reply.
        /// </summary>
        public FaxAccount GetFaxAccountByRtxID(string rtxID)
        {
            lock (this)
            {
                foreach (FaxAccount account in this.FaxAccounts)
                {
                    if (account.RtxID == rtxID)
                    {
                        return account;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Rejects an accountID that already appears in the current context's account list. The new
        /// account's RtxID is left unset.
        /// </summary>
        public void AddFaxAccount(string accountID, string password)
        {
            lock (this)
            {
                foreach (FaxAccount account in ServiceContext.Current.Container.FaxAccounts)
                {
                    if (account.AccountID == accountID)
                    {
                        throw new FaxException("指定帐户已存在。");
                    }
                }
                FaxAccount faxAccount = new FaxAccount();
                faxAccount.AccountID = accountID;
                faxAccount.Password = password;
                this.FaxAccounts.Add(faxAccount);
            }
        }

        /// <summary>
        /// Removes only the first matching entry and returns silently when accountID is absent, so
        /// deleting twice is harmless.
        /// </summary>
        public void DeleteFaxAccount(string accountID)
        {
            lock (this)
            {
                for (int i = 0; i < FaxAccounts.Count; i++)
                {
                    if (FaxAccounts[i].AccountID == accountID)
                    {
                        FaxAccounts.RemoveAt(i);
                        return;
                    }
                }
            }
        }

        public void SetFaxAccountPassword(string accountID, string password)
        {
            lock (this)
            {
                foreach (FaxAccount account in ServiceContext.Current.Container.FaxAccounts)
                {
                    if (account.AccountID == accountID)
                    {
                        account.Password = password;
                        return;
                    }
                }
                throw new FaxException("没有找到指定帐户");
            }
        }

        /// <summary>
        /// An RTX ID may be bound to only one account. Example: if account A holds u1, the call (A,
        /// u1) returns with no change and (B, u1) throws. The call (B, u2), with u2 unbound,
        /// replaces whatever ID B had.
        /// </summary>
        public void SetFaxAccountRtxID(string accountID, string rtxID)
        {
            lock(this)
            {
                FaxAccount assignedAccount = ServiceContext.Current.Container.GetFaxAccountByRtxID(rtxID);
                if (assignedAccount!=null)
                {
                    if (accountID == assignedAccount.AccountID)
                    {
                        return;
                    }
                    throw new FaxException("此用户已有网络传真号，请误重复分配。");
                }
                foreach (FaxAccount account in ServiceContext.Current.Container.FaxAccounts)
                {
                    if (account.AccountID == accountID)
                    {
                        account.RtxID = rtxID;
                        return;
                    }
                }
            }
            // Reached only when no account has accountID; the exception is thrown after the lock
            // is released.
            throw new FaxException("没有找到网络传真帐户，请确认此网络传真帐户是否存在。");
        }

        public FaxAccount GetFaxAccountByID(string accountID)
        {
            lock (this)
            {
                for (int i = 0; i < FaxAccounts.Count; i++)
                {
                    if (FaxAccounts[i].AccountID == accountID)
                    {
                        return this.FaxAccounts[i];
                    }
                }
            }
            return null;
        }
    }
}
