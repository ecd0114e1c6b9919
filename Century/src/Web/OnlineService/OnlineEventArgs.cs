using System;

namespace Century.Web.OnlineService
{
    /// <summary>
    /// Signature used for online-status events.
    /// </summary>
    public delegate void OnlineEventHandle(object sender, OnlineEventArgs args);

    /// <summary>
    /// Data of an online-status event; it carries nothing yet.
    /// </summary>
    public class OnlineEventArgs : EventArgs
    {
    }
}
