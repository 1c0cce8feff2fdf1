// Sustituto (stand-in) del servidor de aplicaciones Kactus: programa de consola que lo hospeda.
namespace AppServer {
    using System;
    using System.Threading;
    
    
    public class Program {
        
        /// <summary>
        /// Uso: AppServer.exe [host:puerto] [servicio]
        /// </summary>
        public static void Main(string[] args) {
            string servidor = args.Length > 0 ? args[0] : "localhost:8523";
            string servicio = args.Length > 1 ? args[1] : "KNmMaposWCF";
            ServidorKactus.Abrir(servidor, servicio);
            Console.WriteLine("Escuchando en net.tcp://" + servidor + "/" + servicio);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
