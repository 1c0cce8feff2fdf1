namespace KactusDiscovery {
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    
    
    /// <summary>
    /// Construye el canal WCF (net.tcp, con sesión) hacia el servidor de aplicaciones Kactus
    /// </summary>
    public class ServiceWrapper<T> {
        
        private T channel;
        
        /// <param name="servidor">Servidor como host:puerto</param>
        /// <param name="servicio">Nombre del servicio</param>
        public ServiceWrapper(string servidor, string servicio) {
            // Security is off, and the host's endpoint must use the same net.tcp binding settings
            // or no channel opens.
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + servidor + "/" + servicio);
            ChannelFactory<T> factory = new ChannelFactory<T>(binding, address);
            // This has to run before CreateChannel, because that call opens the factory and later
            // changes to the operation behaviors are not applied.
            SerializadorTiposConocidos.Aplicar(factory.Endpoint);
            this.channel = factory.CreateChannel();
        }
        
        public T Channel {
            get {
                return this.channel;
            }
        }
    }
    
    /// <summary>
    /// Serializa cada operación con sus ServiceKnownType (object[] en los parámetros object):
    /// Mono no se los entrega al serializador en las operaciones síncronas
    /// </summary>
    public class SerializadorTiposConocidos : DataContractSerializerOperationBehavior {
        
        private OperationDescription operacion;
        
        public SerializadorTiposConocidos(OperationDescription operacion) : base(operacion) {
            this.operacion = operacion;
        }
        
        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes) {
            // The knownTypes argument is ignored and replaced by the operation's own
            // ServiceKnownType list.
            return base.CreateSerializer(type, name, ns, this.operacion.KnownTypes);
        }
        
        public static void Aplicar(ServiceEndpoint endpoint) {
            foreach (OperationDescription operacion in endpoint.Contract.Operations) {
                // The default behavior is removed first so that only this subclass builds the
                // operation's serializers.
                operacion.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operacion.Behaviors.Add(new SerializadorTiposConocidos(operacion));
            }
        }
    }
}
