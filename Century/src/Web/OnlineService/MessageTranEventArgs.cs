/*
 * Carries a list of Message objects as event data. The list is kept as passed and can be replaced
 * through Messages.
 */
using System;
using System.Collections.Generic;

namespace Century.Web.OnlineService
{
    public class MessageTranEventArgs : EventArgs
    {
        private List<Message> messages;

        public MessageTranEventArgs(List<Message> messages)
        {
            this.messages = messages;
        }

        public List<Message> Messages
        {
            get { return messages; }
            set { messages = value; }
        }
    }
}
