/*
 * Remotable administrator session. A client logs in against the credentials stored in the service
 * context, then may change the password or obtain a fax account manager. Login state is held in
 * each Admin instance rather than in the shared context.
 */
using System;

using RtxServerPlugin.TypeLib;

namespace RtxServerPlugin.Core.Manage
{
    public class Admin:MarshalByRefObject,IAdmin
    {
        bool isLogin;

        public Admin()
        {
            this.isLogin=false;
        }

        public bool IsLogin
        {
            get
            {
                return isLogin;
            }
        }

        /// <summary>
        /// Throws if CreateDefaultContext has not run. A failed attempt returns false but leaves an
        /// earlier successful login in effect.
        /// </summary>
        public bool Login(string adminID, string password)
        {
            if (ServiceContext.Current == null)
            {
                throw new FaxException("服务器尚未启动。");
            }
            if (ServiceContext.Current.Container.AdminID == adminID
                && ServiceContext.Current.Container.Password == password)
            {
                isLogin=true;
                return true;
            }
            return false;
        }

        public bool ChangePassword(string adminID, string oldPassword, string newPassword)
        {
            if (!isLogin)
            {
                throw new ApplicationException("请先登录。");
            }
            if (ServiceContext.Current.Container.AdminID == adminID
                && ServiceContext.Current.Container.Password==oldPassword)
            {
                // The new password is persisted at once by rewriting the encrypted data file.
                ServiceContext.Current.Container.Password = newPassword;
                ServiceContext.Current.SaveData();
                return true;
            }
            return false;
        }

        public IFaxAccountManager CreateFaxAccountManager()
        {
            if (!isLogin)
            {
                throw new ApplicationException("请先登录。");
            }
            return new FaxAccountManager();
        }
    }
}
