/*
 * Declares a class without members, internal because no access modifier is given.
 */
namespace Century.Web.OnlineService.ServiceHandlers
{
    class OnlineServiceHandlerFactory
    {
    }
}
