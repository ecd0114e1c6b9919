/*
 * Exercises the service end to end: Admin login and password change, fax accounts saved to
 * data.dat and reloaded by a fresh ServiceContext, and the TCP look-up on port 6791. Send frames
 * every value as little-endian Int32 fields and GB2312 text with byte-length prefixes, and reads
 * the answer until the service closes the connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using log4net;
using log4net.Appender;
using RtxServerPlugin.Core;
using RtxServerPlugin.Core.Manage;
using RtxServerPlugin.TypeLib;
using Xunit;

namespace Tests
{
    public class ServiceTests
    {
        private static readonly Encoding Gb2312 = Encoding.GetEncoding("gb2312");

        public ServiceTests()
        {
            // Removing the data file before a new default context starts each test with no
            // accounts and the default admin password.
            File.Delete(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\data.dat");
            ServiceContext.CreateDefaultContext();
        }

        private static IFaxAccountManager LogIn()
        {
            Admin admin = new Admin();
            // The default admin password is the empty string.
            Assert.True(admin.Login("admin", ""));
            return admin.CreateFaxAccountManager();
        }

        /// <summary>
        /// Sends one instruction to port 6791 and returns the code and items of the answer, or
        /// null when the connection closes without one.
        /// </summary>
        private static Tuple<int, string[]> Send(int code, params string[] items)
        {
            TcpClient client = null;
            // Up to 51 attempts, 100 ms apart, about five seconds in all, while the listener comes
            // up; the last failure is rethrown.
            for (int attempt = 0; client == null; attempt++)
            {
                try
                {
                    client = new TcpClient("127.0.0.1", 6791);
                }
                catch (SocketException)
                {
                    if (attempt == 50) throw;
                    Thread.Sleep(100);
                }
            }
            using (client)
            {
                BinaryWriter writer = new BinaryWriter(client.GetStream());
                writer.Write(code);
                writer.Write(items.Length);
                foreach (string item in items)
                {
                    // The prefix counts bytes, not characters: 用户1 is two two-byte characters plus
                    // one, so 5.
                    writer.Write(Gb2312.GetByteCount(item));
                    writer.Write(Gb2312.GetBytes(item));
                }
                MemoryStream answerBytes = new MemoryStream();
                // CopyTo returns only when the service closes its end, so the whole answer is
                // buffered before parsing; nothing read means no answer was sent.
                client.GetStream().CopyTo(answerBytes);
                if (answerBytes.Length == 0) return null;
                answerBytes.Position = 0;
                BinaryReader reader = new BinaryReader(answerBytes);
                int answer = reader.ReadInt32();
                string[] data = new string[reader.ReadInt32()];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = Gb2312.GetString(reader.ReadBytes(reader.ReadInt32()));
                }
                return Tuple.Create(answer, data);
            }
        }

        [Fact]
        public void StartedServiceAnswersLookUpsAndLogsUnknownInstructionsUntilStopped()
        {
            ServiceContext.Current.Start();
            // Starting and stopping once, then replacing the context, shows that a new default
            // context can follow a stopped one.
            ServiceContext.Current.Stop();
            ServiceContext.CreateDefaultContext();
            ServiceContext context = ServiceContext.Current;
            context.Start();
            // A second Start on a running context is accepted.
            context.Start();
            Assert.True(context.Started);
            try
            {
                IFaxAccountManager manager = LogIn();
                manager.AddFaxAccount("fax01", "secret");
                manager.SetFaxAccountRtxID("fax01", "用户1");

                // Code 1 asks for the account of an RtxID; answer 2 carries its ID and password.
                Tuple<int, string[]> found = Send(1, "用户1", "127.0.0.1");
                Assert.Equal(2, found.Item1);
                Assert.Equal(new[] { "fax01", "secret" }, found.Item2);
                Tuple<int, string[]> missing = Send(1, "nobody", "127.0.0.1");
                // Answer 3 means no account, with no items.
                Assert.Equal(3, missing.Item1);
                Assert.Empty(missing.Item2);

                // An unknown code gets no answer at all, only a log entry.
                Assert.Null(Send(9));
                // Expects exactly one MemoryAppender in log4net's repository for the assembly of
                // Log.
                MemoryAppender log = LogManager.GetRepository(typeof(Log).Assembly).GetAppenders().OfType<MemoryAppender>().Single();
                Assert.Contains(log.GetEvents(), e => e.RenderedMessage.StartsWith("未识别的指令"));
            }
            finally
            {
                context.Stop();
            }
            // Once stopped, the port refuses connections.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 6791));
        }

        [Fact]
        public void AdminNeedsLoginAndKeepsAChangedPassword()
        {
            Admin admin = new Admin();
            // Without a login, asking for a manager throws.
            Assert.Throws<ApplicationException>(() => admin.CreateFaxAccountManager());
            Assert.False(admin.Login("admin", "wrong"));
            Assert.True(admin.Login("admin", ""));
            Assert.True(admin.ChangePassword("admin", "", "changed"));

            // A fresh context reloads from the data file, so only the changed password works.
            ServiceContext.CreateDefaultContext();
            Assert.False(new Admin().Login("admin", ""));
            Assert.True(new Admin().Login("admin", "changed"));
        }

        [Fact]
        public void ManagerRefusesConflictsAndSavesEveryChange()
        {
            IFaxAccountManager manager = LogIn();
            manager.AddFaxAccount("fax01", "a");
            manager.AddFaxAccount("fax02", "b");
            manager.AddFaxAccount("fax03", "c");
            manager.SetFaxAccountRtxID("fax01", "u1");
            manager.SetFaxAccountPassword("fax02", "b2");
            manager.DeleteFaxAccount("fax03");
            // Duplicate account IDs, an RtxID already given to another account and unknown account
            // IDs each throw FaxException.
            Assert.Throws<FaxException>(() => manager.AddFaxAccount("fax01", "x"));
            Assert.Throws<FaxException>(() => manager.SetFaxAccountRtxID("fax02", "u1"));
            Assert.Throws<FaxException>(() => manager.SetFaxAccountRtxID("none", "u2"));
            Assert.Throws<FaxException>(() => manager.SetFaxAccountPassword("none", "x"));
            Assert.Throws<FaxException>(() => manager.GetFaxAccountPassword("none"));

            ServiceContext.CreateDefaultContext();
            manager = LogIn();
            // Reloaded: fax03 is gone, fax02 keeps b2 and fax01 keeps u1.
            Assert.Equal(2, manager.GetAllFaxAccounts().Count);
            Assert.Equal("fax01", manager.GetFaxAccountByRtxID("u1").AccountID);
            Assert.Equal("b2", manager.GetFaxAccountPassword("fax02"));
            Assert.Null(manager.GetFaxAccountByID("fax03"));
        }
    }
}
