using System;
using System.Runtime.Remoting;
using RtxServerPlugin.Core;

namespace RtxServerPlugin.Service
{
    /// <summary>
    /// Starts the service: the look-up listener on port 6791 and Admin published as the config file
    /// says, until Enter or the end of input.
    /// </summary>
    class Program
    {
        static void Main()
        {
            ServiceContext.CreateDefaultContext();
            ServiceContext.Current.Start();
            RemotingConfiguration.Configure(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, false);
            Console.WriteLine("Started; press Enter to stop.");
            Console.ReadLine();
            ServiceContext.Current.Stop();
        }
    }
}
