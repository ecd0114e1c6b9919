/*
 * Remotable front end for fax account administration, handed out by Admin only after login. Each
 * call forwards to the shared DataContainer of ServiceContext.Current. Each changing call then
 * persists the whole container through SaveData. If the container throws, nothing is saved.
 */
using System;
using System.Collections.Generic;

using RtxServerPlugin.Core;
using RtxServerPlugin.TypeLib;

namespace RtxServerPlugin.Core.Manage
{
    class FaxAccountManager:MarshalByRefObject,IFaxAccountManager
    {

        #region IFaxAccountManager 成员

        public void AddFaxAccount(string accountID, string password)
        {
            ServiceContext.Current.Container.AddFaxAccount(accountID, password);
            OnDataChange();
        }

        public void DeleteFaxAccount(string accountID)
        {
            ServiceContext.Current.Container.DeleteFaxAccount(accountID);
            OnDataChange();
        }

        public void SetFaxAccountPassword(string accountID, string password)
        {
            ServiceContext.Current.Container.SetFaxAccountPassword(accountID, password);
            OnDataChange();
        }

        public void SetFaxAccountRtxID(string accountID, string rtxID)
        {
            ServiceContext.Current.Container.SetFaxAccountRtxID(accountID, rtxID);
            OnDataChange();
        }

        /// <summary>
        /// Returns the container's own list rather than a copy.
        /// </summary>
        public System.Collections.Generic.List<FaxAccount> GetAllFaxAccounts()
        {
            return ServiceContext.Current.Container.FaxAccounts;
        }

        /// <summary>
        /// A missing account here raises FaxException, whereas GetFaxAccountByID returns null.
        /// </summary>
        public string GetFaxAccountPassword(string accountID)
        {
            FaxAccount account = ServiceContext.Current.Container.GetFaxAccountByID(accountID);
            if (account == null)
            {
                throw new FaxException("没有找到指定帐户");
            }
            return account.Password;
        }

        public FaxAccount GetFaxAccountByRtxID(string rtxID)
        {
            return ServiceContext.Current.Container.GetFaxAccountByRtxID(rtxID);
        }

        public FaxAccount GetFaxAccountByID(string accountID)
        {
            return ServiceContext.Current.Container.GetFaxAccountByID(accountID);
        }

        #endregion

        /// <summary>
        /// Rewrites the entire encrypted data file, so each change costs one full serialization of
        /// all accounts.
        /// </summary>
        void OnDataChange()
        {
            ServiceContext.Current.SaveData();
        }
    }
}
