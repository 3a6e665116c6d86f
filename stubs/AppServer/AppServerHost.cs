// Stand-in for the app server's host, not the real one: serves AppServerService over net.tcp at
// the address that ServiceWrapper builds from Set_Appserver's two values. Tests open it in-process.
using System;
using System.ServiceModel;
using System.Threading;
using Kactus.ServiceReference;
using KactusDiscovery;

namespace AppServer
{
    public class AppServerHost : IDisposable
    {
        private readonly ServiceHost host = new ServiceHost(typeof(AppServerService));

        public AppServerHost(string valueA, string valueB)
        {
            var endpoint = host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.None), "net.tcp://" + valueA + "/" + valueB);
            KnownTypesBehavior.Apply(endpoint);
            host.Open();
        }

        public void Dispose()
        {
            host.Close();
        }

        /// <summary>Usage: AppServer.exe [valueA=localhost:8523] [valueB=KNmLiqai]; runs until stopped.</summary>
        public static void Main(string[] args)
        {
            string valueA = args.Length > 0 ? args[0] : "localhost:8523";
            string valueB = args.Length > 1 ? args[1] : "KNmLiqai";
            using (new AppServerHost(valueA, valueB))
            {
                Console.WriteLine("Listening at net.tcp://{0}/{1}", valueA, valueB);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
