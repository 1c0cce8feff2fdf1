// Sustituto (stand-in) del servidor de aplicaciones Kactus: no hay base de datos ni proveedores
// MIDAS reales; cada respuesta se calcula con lo que envía la llamada, en una sesión por cliente.
namespace AppServer {
    using KactusDiscovery;
    using KNmMaposBD.ServiceReference;
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    
    
    // IncludeExceptionDetailInFaults: sin él, Mono cambia el mensaje de cada FaultException por uno genérico
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServidorKactus : IAppServerWcf {
        
        private bool conectado;
        
        private string empresa = "";
        
        private List<string> proveedores = new List<string>();
        
        /// <summary>
        /// Abre el servicio en net.tcp://{servidor}/{servicio}
        /// </summary>
        public static ServiceHost Abrir(string servidor, string servicio) {
            ServiceHost host = new ServiceHost(typeof(ServidorKactus));
            ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IAppServerWcf), new NetTcpBinding(SecurityMode.None), "net.tcp://" + servidor + "/" + servicio);
            SerializadorTiposConocidos.Aplicar(endpoint);
            host.Open();
            return host;
        }
        
        private void ValidarSesion() {
            if (!this.conectado) {
                throw new FaultException("La sesión no ha ingresado al servidor, por favor ingrese nuevamente");
            }
        }
        
        private void UsarProveedor(string ProviderName) {
            this.ValidarSesion();
            if (!this.proveedores.Contains(ProviderName)) {
                this.proveedores.Add(ProviderName);
            }
        }
        
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
            this.UsarProveedor(ProviderName);
            ErrorCount = 0;
            return null;
        }
        
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData) {
            this.UsarProveedor(ProviderName);
            RecsOut = Count;
            List<object> registros = new List<object>();
            registros.Add(CommandText);
            registros.AddRange(Params);
            return registros.ToArray();
        }
        
        public object AS_DataRequest(string ProviderName, object[] Data) {
            this.UsarProveedor(ProviderName);
            return Data;
        }
        
        public object AS_GetProviderNames() {
            this.ValidarSesion();
            return string.Join(",", this.proveedores);
        }
        
        public object AS_GetParams(string ProviderName, ref object OwnerData) {
            this.UsarProveedor(ProviderName);
            return new object[] { ProviderName, OwnerData };
        }
        
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) {
            this.UsarProveedor(ProviderName);
            return new object[] { Row, RequestType };
        }
        
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) {
            this.UsarProveedor(ProviderName);
            OwnerData = ProviderName + ": " + CommandText;
        }
        
        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError) {
            string usuario = pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
            string clave = pDataIN.Length > 1 ? Convert.ToString(pDataIN[1]) : "";
            this.conectado = usuario != "" && clave != "";
            if (!this.conectado) {
                pDataOUT = new object[0];
                pStError = "Usuario y clave son obligatorios";
                return 1;
            }
            pDataOUT = new object[] { usuario };
            pStError = "";
            return 0;
        }
        
        public int Generic(object[] pDataIN, out object[] pDataOUT) {
            this.ValidarSesion();
            List<object> datos = new List<object>(pDataIN);
            datos.Insert(0, this.empresa);
            pDataOUT = datos.ToArray();
            return pDataIN.Length;
        }
        
        public DateTime BuscarFechaServidor() {
            this.ValidarSesion();
            return DateTime.Now;
        }
        
        public void ActualizarSalidas(string pStCodProg) {
            this.ValidarSesion();
            if (string.IsNullOrEmpty(pStCodProg)) {
                throw new FaultException("El código del programa es obligatorio");
            }
        }
        
        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT) {
            this.ValidarSesion();
            pDataOUT = new object[pArrPrograma.Length];
            for (int i = 0; i < pArrPrograma.Length; i++) {
                pDataOUT[i] = pStTipUsua + "/" + pStCodUsua + "/" + pArrPrograma[i] + " " + pStParams;
            }
        }
        
        public int GenerarRMT(object[] pDataIN) {
            this.ValidarSesion();
            return pDataIN.Length;
        }
        
        public void AsignaEmpresa(object[] pDataIN) {
            this.ValidarSesion();
            this.empresa = Convert.ToString(pDataIN[0]);
        }
        
        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError) {
            this.ValidarSesion();
            string sentencia = pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
            if (sentencia.Trim() == "") {
                pDataOUT = new object[0];
                pStError = "La sentencia SQL está vacía";
                return 1;
            }
            pDataOUT = new object[] { this.empresa, sentencia };
            pStError = "";
            return 0;
        }
    }
}
