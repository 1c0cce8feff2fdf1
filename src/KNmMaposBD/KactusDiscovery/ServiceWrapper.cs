namespace KactusDiscovery {
    using System.ServiceModel;
    
    
    /// <summary>
    /// Construye el canal WCF (net.tcp, con sesión) hacia el servidor de aplicaciones Kactus
    /// </summary>
    public class ServiceWrapper<T> {
        
        private T channel;
        
        /// <param name="valueA">Servidor como host:puerto</param>
        /// <param name="valueB">Nombre del servicio</param>
        public ServiceWrapper(string valueA, string valueB) {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + valueA + "/" + valueB);
            ChannelFactory<T> factory = new ChannelFactory<T>(binding, address);
            this.channel = factory.CreateChannel();
        }
        
        public T Channel {
            get {
                return this.channel;
            }
        }
    }
}
