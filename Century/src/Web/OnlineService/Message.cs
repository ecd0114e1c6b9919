using System;
using System.Web;

namespace Century.Web.OnlineService
{
    /// <summary>
    /// A message passed between two users; only this assembly can create one or change anything but
    /// the body, so callers outside can read and edit text only.
    /// </summary>
    public class Message
    {
        private UserContext sender;
        private UserContext receiver;
        private DateTime sendTime;
        /// <summary>
        /// Stays null until the message is received; a null value means not yet delivered.
        /// </summary>
        private DateTime? receiveTime;
        private MessageType messageType;
        private string messageBody;

        /// <summary>
        /// Stays 0 until assigned from inside the assembly; the constructor never sets it.
        /// </summary>
        private int messageID;

        internal Message(UserContext sender, UserContext receiver, string messageBody,
            MessageType messageType)
        {
            // Local server time taken at construction, not when the message is actually delivered.
            this.SendTime = DateTime.Now;
            this.Sender = sender;
            this.Receiver = receiver;
            this.MessageBody = messageBody;
            this.MessageType = messageType;
        }

        /// <summary>
        /// Gets or sets the message ID.
        /// </summary>
        /// <value>The message ID.</value>
        public int MessageID
        {
            get { return messageID; }
            internal set { messageID = value; }
        }

        /// <summary>
        /// Gets or sets the sender.
        /// </summary>
        /// <value>The sender.</value>
        public UserContext Sender
        {
            get { return sender; }
            internal set { sender = value; }
        }

        /// <summary>
        /// Gets or sets the receiver.
        /// </summary>
        /// <value>The receiver.</value>
        public UserContext Receiver
        {
            get { return receiver; }
            internal set { receiver = value; }
        }

        /// <summary>
        /// Gets or sets the send time.
        /// </summary>
        /// <value>The send time.</value>
        public DateTime SendTime
        {
            get { return sendTime; }
            internal set { sendTime = value; }
        }

        /// <summary>
        /// Gets the receive time.
        /// </summary>
        /// <value>The receive time.</value>
        public DateTime? ReceiveTime
        {
            get { return receiveTime; }
            internal set { receiveTime = value; }
        }

        /// <summary>
        /// Gets or sets the type of the message.
        /// </summary>
        /// <value>The type of the message.</value>
        public MessageType MessageType
        {
            get { return messageType; }
            internal set { messageType = value; }
        }

        /// <summary>
        /// Gets or sets the message body.
        /// </summary>
        /// <value>The message body.</value>
        public string MessageBody
        {
            get { return messageBody; }
            // The only public setter, so the body can be rewritten after the message is created.
            set { messageBody = value; }
        }
    }
}
