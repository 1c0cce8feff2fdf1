// Ejemplo: hace la parte del cliente Delphi que crea "KNmMaposBD.KNmMapos".
namespace Cliente {
    using KNmMaposBD;
    using System;
    
    
    public class Program {
        
        /// <summary>
        /// Uso: Cliente.exe host:puerto servicio usuario clave "sentencia SQL"
        /// </summary>
        public static void Main(string[] args) {
            KNmMapos mapos = new KNmMapos();
            // Arguments are read by position with no checks, so a missing one throws
            // IndexOutOfRangeException once it is reached.
            mapos.Set_Appserver(args[0], args[1]);
            object datos;
            string error;
            int codigo = mapos.ProgramLogin(new object[] { args[2], args[3] }, out datos, out error);
            // On code 0 the casts expect datos to be an object[]; on any other code the error text
            // is printed instead.
            Console.WriteLine("ProgramLogin: " + codigo + " " + (codigo == 0 ? string.Join(",", (object[])datos) : error));
            // The remaining calls run only after a successful login.
            if (codigo == 0) {
                Console.WriteLine("BuscarFechaServidor: " + mapos.BuscarFechaServidor());
                codigo = mapos.EjecutarSQL(new object[] { args[4] }, out datos, out error);
                Console.WriteLine("EjecutarSQL: " + codigo + " " + (codigo == 0 ? string.Join(",", (object[])datos) : error));
            }
            // Dispose is reached only if nothing above throws.
            mapos.Dispose();
        }
    }
}
