// Stand-in for the remote application server: starts the stand-in service on the port given.
using System;
using System.ServiceModel;
using System.Threading;

namespace AppServer
{
    public static class Program
    {
        #region Class Methods

        /// <summary>
        /// Opens the service at net.tcp://localhost:{pPuerto}/IKRlCuentWCF, the address that
        /// ServiceWrapper builds for host localhost.
        /// </summary>
        public static ServiceHost Iniciar(int pPuerto)
        {
            ServiceHost g_host = new ServiceHost(typeof(AppServerService));
            g_host.AddServiceEndpoint(typeof(KRlCuentBD.ServiceReference.IKRlCuentWCF), new NetTcpBinding(),
                "net.tcp://localhost:" + pPuerto + "/IKRlCuentWCF");
            g_host.Open();
            return g_host;
        }

        public static void Main(string[] args)
        {
            Iniciar(int.Parse(args[0]));
            Console.WriteLine("Escuchando en net.tcp://localhost:" + args[0] + "/IKRlCuentWCF");
            Thread.Sleep(Timeout.Infinite);
        }

        #endregion
    }
}
