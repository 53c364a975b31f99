using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Opens a WCF channel of contract T to the application server over net.tcp, at
    /// net.tcp://{host}:{port}/{contract name}.
    /// </summary>
    public class ServiceWrapper<T>
    {
        #region Properties

        /// <summary>
        /// The channel created by the constructor.
        /// </summary>
        public T Channel { get; private set; }

        #endregion

        #region Class Methods

        /// <summary>
        /// pStServidor is the application server's host name, pStPuerto its port.
        /// </summary>
        public ServiceWrapper(string pStServidor, string pStPuerto)
        {
            ChannelFactory<T> g_factory = new ChannelFactory<T>(new NetTcpBinding(),
                new EndpointAddress("net.tcp://" + pStServidor + ":" + pStPuerto + "/" + typeof(T).Name));
            Channel = g_factory.CreateChannel();
        }

        #endregion
    }
}
