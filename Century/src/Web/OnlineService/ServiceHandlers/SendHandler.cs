/*
 * Declares an empty internal handler class with only a default constructor.
 */
using System.Net.Sockets;
using System.Resources;
using Century.Web.OnlineService;

namespace Century.Web.OnlineService.ServiceHandlers
{
	class SendHandler
	{
		public SendHandler()
		{
		}
	}
}
