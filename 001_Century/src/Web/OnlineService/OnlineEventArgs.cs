namespace Century.Web.OnlineService
{
    /// <summary>
    /// Signature used for online-status events.
    /// </summary>
    public delegate void OnlineEventHandle(object sender, OnlineEventArgs args);
}
