/*
 * Runs KNmMapos end to end against ServidorKactus over net.tcp on loopback, checking how
 * arguments, results, nulls and server faults cross the channel. ServidorFixture opens one host on
 * port 8611 that every KNmMaposTests test shares. Each test logs in through Conectar with its own
 * KNmMapos. The server keeps the login, company and provider names per session, and the assertions
 * expect each KNmMapos to get a session of its own. ReconexionTests opens and closes its own hosts
 * on other ports to drop a session while the client is using it.
 */
namespace KNmMaposBD.Tests {
    using AppServer;
    using System;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using Xunit;
    
    
    /// <summary>
    /// Hospeda el servidor sustituto en un puerto de loopback mientras corren las pruebas de la clase
    /// </summary>
    public class ServidorFixture : IDisposable {
        
        /// <summary>
        /// Kept apart from 8612 and 8613, which ReconexionTests opens and closes by itself, so
        /// closing those hosts never touches this one.
        /// </summary>
        public const string Servidor = "localhost:8611";
        
        /// <summary>
        /// Opened once when xUnit builds the fixture, before the first test of KNmMaposTests;
        /// Dispose closes it after the last one.
        /// </summary>
        private ServiceHost host = ServidorKactus.Abrir(Servidor, "KNmMaposWCF");
        
        public void Dispose() {
            this.host.Close();
        }
    }
    
    public class KNmMaposTests : IClassFixture<ServidorFixture> {
        
        /// <summary>
        /// Shared with ReconexionTests: logs in as ana and asserts that the server echoed the user
        /// back, so any caller starts from a logged-in session.
        /// </summary>
        internal static KNmMapos Conectar(string servidor) {
            KNmMapos mapos = new KNmMapos();
            mapos.Set_Appserver(servidor, "KNmMaposWCF");
            object datos;
            string error;
            Assert.Equal(0, mapos.ProgramLogin(new object[] { "ana", "clave" }, out datos, out error));
            Assert.Equal(new object[] { "ana" }, datos);
            return mapos;
        }
        
        [Fact]
        public void ProgramLogin_acepta_usuario_y_clave_y_rechaza_usuario_vacio() {
            // The first login shows that valid credentials work; a new KNmMapos then gets its own
            // session, where the empty user makes the server answer 1.
            Conectar(ServidorFixture.Servidor);
            KNmMapos mapos = new KNmMapos();
            mapos.Set_Appserver(ServidorFixture.Servidor, "KNmMaposWCF");
            object datos;
            string error;
            Assert.Equal(1, mapos.ProgramLogin(new object[] { "", "clave" }, out datos, out error));
            Assert.Equal("Usuario y clave son obligatorios", error);
        }
        
        [Fact]
        public void Generic_envia_DBNull_como_vacio() {
            KNmMapos mapos = Conectar(ServidorFixture.Servidor);
            object datos;
            // The server returns the input length and puts the session's company first, still
            // empty here: {"a",7} gives 2 and {"","a",7}.
            Assert.Equal(2, mapos.Generic(new object[] { "a", 7 }, out datos));
            Assert.Equal(new object[] { "", "a", 7 }, datos);
            // DBNull.Value reaches the server as a one-element array holding an empty string,
            // hence the count 1 and {"",""}.
            Assert.Equal(1, mapos.Generic(DBNull.Value, out datos));
            Assert.Equal(new object[] { "", "" }, datos);
        }
        
        [Fact]
        public void BuscarFechaServidor_devuelve_la_hora_del_servidor() {
            // One second of slack on each side covers the round trip; client and server read the
            // same machine's clock.
            DateTime antes = DateTime.Now.AddSeconds(-1);
            DateTime fecha = Conectar(ServidorFixture.Servidor).BuscarFechaServidor();
            Assert.InRange(fecha, antes, DateTime.Now.AddSeconds(1));
        }
        
        [Fact]
        public void ActualizarSalidas_sin_codigo_llega_como_COMException() {
            KNmMapos mapos = Conectar(ServidorFixture.Servidor);
            mapos.ActualizarSalidas("NM001");
            // The server's FaultException surfaces as a COMException that carries the same text.
            Assert.Equal("El código del programa es obligatorio", Assert.Throws<COMException>(() => mapos.ActualizarSalidas("")).Message);
        }
        
        [Fact]
        public void BuscarPathProgramaArreglo_devuelve_un_path_por_programa() {
            object datos;
            Conectar(ServidorFixture.Servidor).BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "-p", "A", "ana", out datos);
            // Each entry is type/user/program, then a space, then the parameters.
            Assert.Equal(new object[] { "A/ana/NM001 -p", "A/ana/NM002 -p" }, datos);
        }
        
        [Fact]
        public void GenerarRMT_devuelve_la_respuesta_del_servidor() {
            Assert.Equal(3, Conectar(ServidorFixture.Servidor).GenerarRMT(new object[] { 1, 2, 3 }));
        }
        
        [Fact]
        public void EjecutarSQL_lleva_la_empresa_asignada_y_rechaza_sentencia_vacia() {
            KNmMapos mapos = Conectar(ServidorFixture.Servidor);
            // The company stays in this session and is put before the sentence in the SQL result.
            mapos.AsignaEmpresa(new object[] { "E01" });
            object datos;
            string error;
            Assert.Equal(0, mapos.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
            Assert.Equal(new object[] { "E01", "SELECT 1" }, datos);
            Assert.Equal(1, mapos.EjecutarSQL(new object[] { "" }, out datos, out error));
            Assert.Equal("La sentencia SQL está vacía", error);
        }
        
        [Fact]
        public void Llamadas_del_proveedor_MIDAS() {
            KNmMapos mapos = Conectar(ServidorFixture.Servidor);
            int registros;
            object parametros = DBNull.Value;
            object dueno = "d";
            // The null command text and the DBNull parameters come back as two empty strings;
            // RecsOut echoes Count.
            Assert.Equal(new object[] { "", "" }, mapos.AS_GetRecords("P1", 5, out registros, 0, null, ref parametros, ref dueno));
            Assert.Equal(5, registros);
            parametros = 9;
            Assert.Equal(new object[] { "SELECT 1", 9 }, mapos.AS_GetRecords("P1", 5, out registros, 0, "SELECT 1", ref parametros, ref dueno));
            // After the call the ref parameters read as an empty string, not the 9 that was sent.
            Assert.Equal("", parametros);
            int errores;
            // The server's null result arrives as DBNull.Value.
            Assert.Equal(DBNull.Value, mapos.AS_ApplyUpdates("P2", "delta", -1, out errores, ref dueno));
            Assert.Equal(0, errores);
            Assert.Equal(new object[] { "" }, mapos.AS_DataRequest("P1", DBNull.Value));
            // OwnerData "d" travels to the server and comes back inside the result.
            Assert.Equal(new object[] { "P3", "d" }, mapos.AS_GetParams("P3", ref dueno));
            Assert.Equal(new object[] { "fila", 2 }, mapos.AS_RowRequest("P1", "fila", 2, ref dueno));
            mapos.AS_Execute("P1", "DELETE", ref parametros, ref dueno);
            // The server writes the provider and command into OwnerData, and the ref argument
            // receives that value.
            Assert.Equal("P1: DELETE", dueno);
            // Providers are listed in order of first use with no duplicates: P1 was used five
            // times but appears once, P2 came from ApplyUpdates and P3 from GetParams.
            Assert.Equal("P1,P2,P3", mapos.AS_GetProviderNames());
        }
        
        [Fact]
        public void Falla_del_servidor_llega_como_COMException_con_su_mensaje() {
            // This instance never logged in, so the server's session check fails and its message
            // comes through unchanged.
            KNmMapos mapos = new KNmMapos();
            mapos.Set_Appserver(ServidorFixture.Servidor, "KNmMaposWCF");
            object datos;
            string error;
            COMException e = Assert.Throws<COMException>(() => mapos.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
            Assert.Equal("La sesión no ha ingresado al servidor, por favor ingrese nuevamente", e.Message);
        }
        
        [Fact]
        public void Dispose_cierra_el_canal() {
            KNmMapos mapos = Conectar(ServidorFixture.Servidor);
            mapos.Dispose();
            Assert.Throws<COMException>(() => mapos.BuscarFechaServidor());
        }
    }
    
    /// <summary>
    /// Each test opens and closes its own hosts to make the client lose its session.
    /// </summary>
    public class ReconexionTests {
        
        [Fact]
        public void Sesion_perdida_se_reconecta_e_ingresa_de_nuevo() {
            ServiceHost host = ServidorKactus.Abrir("localhost:8612", "KNmMaposWCF");
            KNmMapos mapos = KNmMaposTests.Conectar("localhost:8612");
            object datos;
            string error;
            host.Close();
            // The reopened host holds no session, yet the call returns 0, so the client logs in
            // again and repeats the call; the new session has no company.
            host = ServidorKactus.Abrir("localhost:8612", "KNmMaposWCF");
            Assert.Equal(0, mapos.EjecutarSQL(new object[] { "SELECT 2" }, out datos, out error));
            Assert.Equal(new object[] { "", "SELECT 2" }, datos);
            host.Close();
            host = ServidorKactus.Abrir("localhost:8612", "KNmMaposWCF");
            int registros;
            object parametros = "x";
            object dueno = null;
            // The same recovery applies to a MIDAS provider call.
            Assert.Equal(new object[] { "SELECT 3", "x" }, mapos.AS_GetRecords("P1", 1, out registros, 0, "SELECT 3", ref parametros, ref dueno));
            host.Close();
            // El servidor responde pero sin el servicio: el nuevo ingreso falla y no se repite la llamada
            host = ServidorKactus.Abrir("localhost:8612", "Otro");
            Assert.Throws<COMException>(() => mapos.EjecutarSQL(new object[] { "SELECT 4" }, out datos, out error));
            host.Close();
        }
        
        [Fact]
        public void ProgramLogin_con_la_conexion_perdida_devuelve_1_y_el_error() {
            // Port 8613 is closed and never reopened, so every reconnection attempt fails.
            ServiceHost host = ServidorKactus.Abrir("localhost:8613", "KNmMaposWCF");
            KNmMapos mapos = KNmMaposTests.Conectar("localhost:8613");
            host.Close();
            object datos;
            string error;
            Assert.Equal(1, mapos.ProgramLogin(new object[] { "ana", "clave" }, out datos, out error));
            // On that failure datos holds the integer 0 instead of an array, and error carries a
            // message.
            Assert.Equal(0, datos);
            Assert.False(string.IsNullOrEmpty(error));
        }
    }
}
