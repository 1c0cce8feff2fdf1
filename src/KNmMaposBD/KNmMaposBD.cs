/*
 * Exposes a COM-visible object that forwards each data-access and application call to a
 * session-based WCF service channel, turning COM-style arguments such as DBNull or single values
 * into the object arrays the service contract expects. Set_Appserver builds the channel and
 * remembers the server and service names, and ProgramLogin remembers the login payload. Together
 * these let InicializaServer open a new channel and log in again. Some methods do this after a
 * communication failure or timeout and then retry the call once. Service faults and most other
 * errors reach COM callers as COMException, and Dispose closes or aborts the channel.
 */
#pragma warning disable 1591
namespace KNmMaposBD
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ClassInterface que contiene los métodos de <see cref="KNmMapos" />
    /// </summary>
    [ComVisibleAttribute(true)]
    [GuidAttribute("781ECBFA-D913-4388-B1CF-5BC3CC09CB1F")]
    public interface IKNmMapos
    {
        /// <summary>
        /// Must be called before any other member, because it creates the channel that every other
        /// call goes through; until then the channel field is null.
        /// </summary>
        void Set_Appserver(string pStServidor, string pStServicio);
        
        /// <summary>
        /// Returns 1 with an error text when the service cannot be reached, instead of throwing;
        /// InicializaServer uses that value as its login-failure signal.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        
        int Generic(object pDataIN, out object pDataOUT);
        
        System.DateTime BuscarFechaServidor();
        
        void ActualizarSalidas(string pStCodProg);
        
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        
        int GenerarRMT(object pDataIN);
        
        void AsignaEmpresa(object pDataIN);
        
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
#pragma warning restore 1591

namespace KNmMaposBD {
    using Midas;
    using ServiceReference;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    
    
    /// <summary>
    /// AutoDual publishes a class interface with every public method, so COM clients can call the
    /// IAppServer members as well as those of IKNmMapos.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [GuidAttribute("CD1D4E03-4B9C-4D99-92BE-B7C264EFF997")]
    [ComVisibleAttribute(true)]
    [ProgIdAttribute("KNmMaposBD.KNmMapos")]
    public class KNmMapos : IKNmMapos, IAppServer, IDisposable {
        
        /// <summary>
        /// The WCF channel proxy. Set_Appserver replaces it with a new one, and Dispose closes it.
        /// </summary>
        private global::KNmMaposBD.ServiceReference.IAppServerWcf com;
        
        /// <summary>
        /// Login payload from the last ProgramLogin call. InicializaServer replays it on a new
        /// channel, so it must be set before any reconnecting retry can log in.
        /// </summary>
        private object g_data_in;
        
        /// <summary>
        /// Receives the login output during reconnection. Nothing else reads it.
        /// </summary>
        private object g_data_out;
        
        /// <summary>
        /// Inactivity text shown to the user when a timeout or communication error is reported
        /// without a retry. It takes the place of the exception's own message.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        
        /// <summary>
        /// Error text from the replayed login. If that login returns 1, it becomes the COMException
        /// message.
        /// </summary>
        private string g_Txterror;
        
        /// <summary>
        /// Server name saved by Set_Appserver so InicializaServer can rebuild the channel with the
        /// same endpoint.
        /// </summary>
        private string g_servidor;
        
        private string g_servicio;
        
        public KNmMapos() {}
                
        /// <summary>
        /// On a communication error or timeout, reconnects and calls once more. The second call
        /// sits inside a catch block, so any exception it throws reaches the caller as it is, not
        /// as a COMException.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
            try
            {
                object returnValue = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is returned as DBNull.Value, which COM interop marshals as a
                // VARIANT null rather than an empty variant.
                if (returnValue == null){
                    return DBNull.Value;
                }
                return returnValue;
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException){
                this.InicializaServer();
                object returnValue = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (returnValue == null){
                    return DBNull.Value;
                }
                return returnValue;
            }
            catch(TimeoutException){
                this.InicializaServer();
                object returnValue = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (returnValue == null){
                    return DBNull.Value;
                }
                return returnValue;
            }
            catch(Exception e){
                // The exception type name is prepended to the message with no separator, e.g.
                // "System.InvalidCastException" followed directly by the message text.
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        
        /// <summary>
        /// Normalises COM arguments before the call. A null CommandText becomes "". Params becomes
        /// an object array: a DBNull turns into {""}, a scalar like 5 into {5}, and an existing
        /// array passes unchanged.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData) {
            // Convertir CommandText: Vacio a '' solo si es null
            if((CommandText == null)) {
                CommandText = "";
            }
            // Convertir Params: Vacio a '' solo si es DBNull
            if((Params is DBNull)) {
                Params = "";
            }
            object [] wS_Params;
            if((Params is object[])) {
                wS_Params = ((object[])(Params));
            }
            else {
                wS_Params = new object[] {
                        Params};
            }
            try
            {
                object returnValue = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref wS_Params, ref OwnerData);
                // The caller's Params is always reset to "" after the call. Whatever the service
                // returned through the ref array is discarded.
                Params = "";
                return returnValue;
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException){
                this.InicializaServer();
                object returnValue = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref wS_Params, ref OwnerData);
                Params = "";
                return returnValue;
            }
            catch(TimeoutException){
                this.InicializaServer();
                object returnValue = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref wS_Params, ref OwnerData);
                Params = "";
                return returnValue;
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        
        /// <summary>
        /// The conversion runs before the try block. A Data value that is not DBNull and not an
        /// object array throws InvalidCastException directly, not a COMException.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data) {
            object [] wS_Data;
            if(!(Data is DBNull)) {
                wS_Data = ((object[])(Data));
            }
            else {
                // DBNull is sent as a one-element array holding "", so the service always receives
                // an array.
                wS_Data = new object[] {
                        ""};
            }
            try
            {
                return  com.AS_DataRequest(ProviderName, wS_Data);
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException){
                // Only communication errors get a reconnect and retry here. A timeout is reported
                // to the caller with the inactivity message.
                this.InicializaServer();
                return  com.AS_DataRequest(ProviderName, wS_Data);
            }
            catch(TimeoutException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + this.Message);
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        
        /// <summary>
        /// Same pattern as AS_DataRequest: one retry after a communication error, and the
        /// inactivity message on timeout.
        /// </summary>
        public object AS_GetProviderNames() {
            try
            {
                return  com.AS_GetProviderNames();
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException){
                this.InicializaServer();
                return  com.AS_GetProviderNames();
            }
            catch(TimeoutException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + this.Message);
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        
        /// <summary>
        /// Passes OwnerData by ref, so the service's changes to it reach the COM caller.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData) {
            try
            {
                return  com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException){
                this.InicializaServer();
                return  com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch(TimeoutException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + this.Message);
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        
        /// <summary>
        /// Row is passed as received, with no array conversion.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) {
            try
            {
                return  com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException){
                this.InicializaServer();
                return  com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch(TimeoutException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + this.Message);
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        
        /// <summary>
        /// No reconnect happens here. A communication error is rethrown with its own message, and a
        /// timeout with the inactivity message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(TimeoutException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + this.Message);
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        
        /// <summary>
        /// Also the login that InicializaServer replays.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError) {
            try
            {
                // Stored before the call, so the payload is kept even if the login fails. The next
                // reconnection uses it.
                this.g_data_in = p_data_in;
                // The cast is inside the try, so a non-array argument ends in the general catch as
                // a COMException carrying only the cast error's message.
                object [] wS_p_data_in = ((object[])(p_data_in));
                object [] wS_p_data_out;
                int returnValue = com.ProgramLogin(wS_p_data_in, out wS_p_data_out, out p_txtError);
                p_data_out = wS_p_data_out;
                return returnValue;
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException e){
                // A connection failure becomes a return value: p_data_out gets a boxed 0,
                // p_txtError gets the exception message, and the method returns 1. This is the
                // value InicializaServer treats as a failed login.
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch(TimeoutException e) {
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
        }
        
        /// <summary>
        /// A DBNull input becomes {""}, and any other value must already be an object array. There
        /// is no reconnect: communication errors and timeouts both report the inactivity message.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT) {
            object [] wS_pDataIN;
            // Convertir pDataIN: Vacio a {  }
            if((pDataIN is DBNull)) {
                wS_pDataIN = new object[] {
                        ""};
            }
            else {
                wS_pDataIN = ((object[])(pDataIN));
            }
            try
            {
                object [] wS_pDataOUT;
                int returnValue = com.Generic(wS_pDataIN, out wS_pDataOUT);
                pDataOUT = wS_pDataOUT;
                return returnValue;
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + this.Message);
            }
            catch(TimeoutException e ) {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + this.Message);
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        
        /// <summary>
        /// Every COMException built here separates the type name from the text with two spaces,
        /// unlike the AS_ methods.
        /// </summary>
        public System.DateTime BuscarFechaServidor() {
            try
            {
                return  com.BuscarFechaServidor();
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + this.Message);
            }
            catch(TimeoutException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + this.Message);
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        
        /// <summary>
        /// Forwards the single string unchanged. Failures are reported without reconnecting.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg) {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + this.Message);
            }
            catch(TimeoutException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + this.Message);
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        
        /// <summary>
        /// Only the first argument needs array conversion. The string arguments pass through
        /// unchanged, and the service's output array is returned as an object.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT) {
            try
            {
                object [] wS_pArrPrograma = ((object[])(pArrPrograma));
                object [] wS_pDataOUT;
                com.BuscarPathProgramaArreglo(wS_pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out wS_pDataOUT);
                pDataOUT = wS_pDataOUT;
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + this.Message);
            }
            catch(TimeoutException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + this.Message);
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        
        /// <summary>
        /// Returns the service's integer result unchanged. No reconnect is attempted.
        /// </summary>
        public int GenerarRMT(object pDataIN) {
            try
            {
                object [] wS_pDataIN = ((object[])(pDataIN));
                return com.GenerarRMT(wS_pDataIN);
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + this.Message);
            }
            catch(TimeoutException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + this.Message);
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        
        /// <summary>
        /// The cast happens inside the try, so a non-array argument becomes a COMException with the
        /// type name and two-space separator.
        /// </summary>
        public void AsignaEmpresa(object pDataIN) {
            try
            {
                object [] wS_pDataIN = ((object[])(pDataIN));
                com.AsignaEmpresa(wS_pDataIN);
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + this.Message);
            }
            catch(TimeoutException e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + this.Message);
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        
        /// <summary>
        /// The one method outside the AS_ group that reconnects and retries on both communication
        /// errors and timeouts. As elsewhere, an exception thrown by the retry is not converted to
        /// a COMException.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError) {
            try
            {
                object [] wS_pDataIN = ((object[])(pDataIN));
                object [] wS_pDataOUT;
                int returnValue = com.EjecutarSQL(wS_pDataIN, out wS_pDataOUT, out pStError);
                pDataOUT = wS_pDataOUT;
                return returnValue;
            }
            catch(FaultException e){
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch(CommunicationException){
                this.InicializaServer();
                // The input is cast again because the variable declared inside the try block is
                // out of scope in the catch.
                object [] wS_pDataIN = ((object[])(pDataIN));
                object [] wS_pDataOUT;
                int returnValue = com.EjecutarSQL(wS_pDataIN, out wS_pDataOUT, out pStError);
                pDataOUT = wS_pDataOUT;
                return returnValue;
            }
            catch(TimeoutException){
                this.InicializaServer();
                object [] wS_pDataIN = ((object[])(pDataIN));
                object [] wS_pDataOUT;
                int returnValue = com.EjecutarSQL(wS_pDataIN, out wS_pDataOUT, out pStError);
                pDataOUT = wS_pDataOUT;
                return returnValue;
            }
            catch(Exception e){
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        
        /// <summary>
        /// Rebuilds the channel with the saved endpoint, then logs in again with the saved payload.
        /// The service contract needs a session, so a new channel needs this login before the
        /// retried call. If the login returns 1, the retry is abandoned and a COMException carries
        /// the login error text.
        /// </summary>
        private void InicializaServer(){
            this.Set_Appserver(g_servidor,g_servicio);
            if(this.ProgramLogin(this.g_data_in,out this.g_data_out,out this.g_Txterror)==1){
                throw new System.Runtime.InteropServices.COMException(this.g_Txterror);
            }
        }
        
        /// <summary>
        /// The names are saved before the channel is built, so InicializaServer can rebuild later.
        /// The new channel replaces the old one without closing it.
        /// </summary>
        public void Set_Appserver(string pStServidor, string pStServicio) {
            g_servidor = pStServidor;
            g_servicio = pStServicio;
            com = new KactusDiscovery.ServiceWrapper<global::KNmMaposBD.ServiceReference.IAppServerWcf>(pStServidor,pStServicio).Channel;
        }
        
        private void OnChannelFaulted(object sender, EventArgs e) {
        }
        
        /// <summary>
        /// Does nothing if Set_Appserver was never called. A faulted channel is aborted rather than
        /// closed, because WCF's Close on a faulted channel throws.
        /// </summary>
        public void Dispose() {
            if ((this.com != null)) {
                if ((((IClientChannel)(this.com)).State == CommunicationState.Faulted)) {
                    ((IClientChannel)(this.com)).Abort();
                    return;
                }
                ((IClientChannel)(this.com)).Close();
            }
        }
    }
}
