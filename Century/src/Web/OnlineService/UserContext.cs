namespace Century.Web.OnlineService
{
    /// <summary>
    /// A user taking part in the online service, as the sender or receiver of a Message.
    /// </summary>
    public class UserContext
    {
    }
}
