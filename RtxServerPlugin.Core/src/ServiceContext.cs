/*
 * Singleton that owns the fax account data and the TCP service that hands accounts to clients.
 * CreateDefaultContext must run first: it builds the instance and loads the encrypted data file,
 * and until then Current is null. Start listens on port 6791 and accepts connections on a
 * dedicated thread, passing each to the thread pool. There, one instruction is read and answered,
 * and the connection is closed. Account data is saved as XML encrypted with TripleDES, both here
 * and by the management classes after each change.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using System.Security.Cryptography;
using RtxServerPlugin.Core.Network;
using RtxServerPlugin.TypeLib;

using Century;

namespace RtxServerPlugin.Core
{
    public class ServiceContext
    {
        /// <summary>
        /// LoadData replaces this field wholesale, and every reader goes through it.
        /// </summary>
        internal DataContainer Container;

        #region service operations

        TcpListener listener;
        bool started;

        public bool Started
        {
            get
            {
                return started;
            }
        }

        public void Start()
        {
            if (Started)
            {
                return;
            }
            listener = new TcpListener(6791);
            listener.Start();
            started = true;
            // Runs until AcceptTcpClient throws. The finally block stops the listener on every
            // exit path.
            ThreadStart threadStart = delegate()
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessInstruction), client);
                    }
                }
                catch (Exception e)
                {
                    if (Started)
                    {
                        Log.Fatal("未知错误", e);
                        throw e;
                    }
                }
                finally
                {
                    listener.Stop();
                }
            };

            Thread thread = new Thread(threadStart);
            thread.Start();
        }

        public void Stop()
        {
            // Clearing the flag before stopping the listener tells the accept thread that the
            // resulting exception is an expected shutdown, so it is neither logged nor rethrown.
            started = false;
            this.listener.Stop();
        }

        void ProcessInstruction(object status)
        {
            if (!(status is TcpClient))
            {
                return;
            }
            TcpClient client = (TcpClient)status;
            NetworkStream stream = null;
            try
            {
                stream=client.GetStream();
                NetworkInstructionReader reader = new NetworkInstructionReader(stream);
                NetworkInstruction instruction = reader.Read();

                // Only code 1, an account lookup by RTX ID, is understood. Any other code is
                // logged, and the connection is closed without a reply.
                switch (instruction.InstructionCode)
                {
                    case 1:
                        GetAccount(stream, instruction);
                        break;
                    default:
                        Log.Info("未识别的指令，来自 " + client.Client.RemoteEndPoint.ToString() + "。");
                        break;
                }
                
            }
            catch (Exception e)
            {
                // Errors from reading or answering, including malformed payloads, are logged here
                // and do not propagate to the thread pool. The finally block then closes the
                // connection.
                Log.Fatal("处理指令时发生错误。", e);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
                if (client != null)
                {
                    client.Close();
                }
            }
        }

        void GetAccount(NetworkStream stream, NetworkInstruction instruction)
        {
            Encoding gb2312 = Encoding.GetEncoding("gb2312");
            // Datas must hold at least two entries. With fewer, the indexing throws and the
            // request is only logged by ProcessInstruction.
            string rtxID = gb2312.GetString(instruction.Datas[0]);
            string ipAddress;
            if (instruction.Datas[1] != null)
            {
                ipAddress = gb2312.GetString(instruction.Datas[1]);
            }
            NetworkInstruction responseInstruction = new NetworkInstruction();
            FaxAccount account = this.Container.GetFaxAccountByRtxID(rtxID);
            if (account != null)
            {
                // Reply code 2 carries the account ID and password as GB2312 bytes. Code 3 with no
                // fields means no account is bound to that RTX ID.
                responseInstruction.InstructionCode = 2;
                responseInstruction.Datas = new byte[2][];
                responseInstruction.Datas[0] = gb2312.GetBytes(account.AccountID);
                responseInstruction.Datas[1] = gb2312.GetBytes(account.Password);
            }
            else
            {
                responseInstruction.InstructionCode = 3;
                responseInstruction.Datas = new byte[0][];
            }
            NetworkInstructionWriter writer = new NetworkInstructionWriter(stream);
            writer.Write(responseInstruction);
        }

        #endregion

        #region dataprovider

        static string DataFile = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\data.dat";
        static TripleDESCryptoServiceProvider DES = new TripleDESCryptoServiceProvider();

        static XmlSerializer Serializer = new XmlSerializer(typeof(DataContainer));

        /// <summary>
        /// Serializes the container to XML in memory and encrypts the whole buffer in one
        /// TransformFinalBlock call. It then overwrites the file, since FileMode.Create truncates
        /// any existing one.
        /// </summary>
        internal void SaveData()
        {
            MemoryStream stream=new MemoryStream();
            Serializer.Serialize(stream, Container);
            byte[] buffer = new byte[stream.Length];
            stream.Seek(0, SeekOrigin.Begin); 
            stream.Read(buffer, 0, buffer.Length);
            stream.Close();
            ICryptoTransform encryptor = DES.CreateEncryptor();
            byte[] data = encryptor.TransformFinalBlock(buffer, 0, buffer.Length);

            using (FileStream fs = new FileStream(DataFile, FileMode.Create, FileAccess.Write))
            {
                fs.Write(data, 0, data.Length);
            }
        }

        internal void LoadData()
        {
            // A first run starts with admin ID admin, an empty password and no accounts. Nothing
            // is written until the first SaveData.
            if (!File.Exists(DataFile))
            {
                Container = new DataContainer();
                Container.FaxAccounts = new List<FaxAccount>();
                Container.AdminID = "admin";
                Container.Password = string.Empty;
                return;
            }
            byte[] buffer;
            using (FileStream fs = new FileStream(DataFile, FileMode.Open, FileAccess.Read))
            {
                buffer = new byte[fs.Length];
                fs.Read(buffer, 0, buffer.Length);
            }
            ICryptoTransform decryptor = DES.CreateDecryptor();

            // A corrupted or differently encrypted file makes decryption or deserialization throw,
            // which propagates to the caller of CreateDefaultContext.
            byte[] data = decryptor.TransformFinalBlock(buffer, 0, buffer.Length);
            using (MemoryStream stream = new MemoryStream(data))
            {
                Container = (DataContainer)Serializer.Deserialize(stream);
            }
        }

        static ServiceContext()
        {
            // ECB mode uses no initialization vector, so encryptors and decryptors made from this
            // one provider need only the shared key to agree.
            DES.Mode = CipherMode.ECB;
            DES.Key = Convert.FromBase64String("Xf0l6AkHH+NSyUHjosaZcYUG6AhX6DUO");
        }

        #endregion

        #region instance

        /// <summary>
        /// Private so that CreateDefaultContext is the only way to obtain an instance.
        /// </summary>
        private ServiceContext()
        {
        }

        static ServiceContext current;

        public static ServiceContext Current
        {
            get
            {
                return ServiceContext.current;
            }
        }

        /// <summary>
        /// 建立默认上下文。
        /// </summary>
        public static void CreateDefaultContext()
        {
            // Calling this again replaces the instance and reloads the file.
            current = new ServiceContext();
            current.LoadData();
        }

        #endregion
    }
}
