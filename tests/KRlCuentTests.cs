using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using AppServer;
using KRlCuentBD;
using Xunit;

namespace KRlCuentBD.Tests
{
    /// <summary>
    /// Drives a real KRlCuent as the COM client does, against the stand-in server on a free port.
    /// </summary>
    public class KRlCuentTests : IDisposable
    {
        #region Setup

        private readonly int g_puerto;
        private ServiceHost g_host;
        private readonly KRlCuent g_cliente = new KRlCuent();
        private object g_owner;

        public KRlCuentTests()
        {
            // Port 0 lets the system pick a free loopback port. The listener is stopped at once so
            // the host can bind that port, and the port is kept so Reiniciar can reuse it.
            TcpListener g_libre = new TcpListener(IPAddress.Loopback, 0);
            g_libre.Start();
            g_puerto = ((IPEndPoint)g_libre.LocalEndpoint).Port;
            g_libre.Stop();
            g_host = Program.Iniciar(g_puerto);
            g_cliente.Set_Appserver("localhost", g_puerto.ToString());
        }

        public void Dispose()
        {
            // Errors from the client's Dispose are swallowed so the host is still aborted, for
            // example when Dispose_CierraElCanal has already disposed the client.
            try { g_cliente.Dispose(); } catch (Exception) { }
            g_host.Abort();
        }

        private int Entrar(string pUsuario, out object pSalida, out string pError)
        {
            return g_cliente.ProgramLogin(new object[] { pUsuario, "clave" }, out pSalida, out pError);
        }

        private void Entrar()
        {
            object g_salida;
            string g_error;
            Assert.Equal(0, Entrar("juan", out g_salida, out g_error));
        }

        /// <summary>
        /// The stand-in goes away and comes back on the same port; the client keeps its old channel.
        /// </summary>
        private void Reiniciar()
        {
            g_host.Abort();
            g_host = Program.Iniciar(g_puerto);
        }

        private static string Ultima()
        {
            // Lineas is one static list for every host in the process, so this returns the newest
            // call logged anywhere; it is locked as Anotar locks it when adding.
            lock (AppServerService.Lineas)
            {
                return AppServerService.Lineas.Last();
            }
        }

        private static string Recibido(object pValor)
        {
            return Encoding.UTF8.GetString((byte[])pValor);
        }

        #endregion

        #region Jobs

        [Fact]
        public void Dispose_CierraElCanal()
        {
            Entrar();
            g_cliente.Dispose();
            COMException g_ex = Assert.Throws<COMException>(() => g_cliente.BuscarFechaServidor());
            Assert.Contains("Disposed", g_ex.Message);
        }

        [Fact]
        public void ProgramLogin_Aceptado()
        {
            object g_salida;
            string g_error;
            Assert.Equal(0, Entrar("juan", out g_salida, out g_error));
            Assert.Equal(new object[] { "juan" }, (object[])g_salida);
            Assert.Equal("", g_error);
        }

        [Fact]
        public void ProgramLogin_Rechazado_DevuelveUnoYElTexto()
        {
            object g_salida;
            string g_error;
            Assert.Equal(1, Entrar("", out g_salida, out g_error));
            Assert.Equal("Usuario vacío: ingrese un usuario", g_error);

            Reiniciar();
            Assert.Equal(1, Entrar("juan", out g_salida, out g_error));
            Assert.NotEmpty(g_error);
        }

        [Fact]
        public void AS_GetRecords_LeeRegistros()
        {
            Entrar();
            object g_params = new object[] { "a", 2 };
            int g_cantidad;
            object g_res = g_cliente.AS_GetRecords("Clientes", -1, out g_cantidad, 0, "SELECT 1", ref g_params, ref g_owner);
            Assert.Equal("Clientes|SELECT 1|a,2", Recibido(g_res));
            Assert.Equal(2, g_cantidad);
            // The client is expected to hand Params back as an empty string.
            Assert.Equal("", g_params);
        }

        [Fact]
        public void AS_ApplyUpdates_RespuestaNulaLlegaComoDBNull()
        {
            Entrar();
            int g_errores = -1;
            Assert.Same(DBNull.Value, g_cliente.AS_ApplyUpdates("Clientes", "delta", 0, out g_errores, ref g_owner));
            Assert.Equal(0, g_errores);
            Assert.Equal("AS_ApplyUpdates(Clientes, delta, 0, )", Ultima());
        }

        [Fact]
        public void AS_GetProviderNames_ListaLosProveedores()
        {
            Entrar();
            g_cliente.AS_GetParams("Clientes", ref g_owner);
            g_cliente.AS_GetParams("Nomina", ref g_owner);
            // Providers are listed in the order the session first named them, and each test's new
            // host starts with an empty list.
            Assert.Equal("Clientes,Nomina", g_cliente.AS_GetProviderNames());
        }

        [Fact]
        public void AS_GetParams_LeeLosParametros()
        {
            Entrar();
            Assert.Equal("Nomina", g_cliente.AS_GetParams("Nomina", ref g_owner));
        }

        [Fact]
        public void AS_RowRequest_PideUnaFila()
        {
            Entrar();
            Assert.Equal("fila", g_cliente.AS_RowRequest("Nomina", "fila", 1, ref g_owner));
        }

        [Fact]
        public void AS_DataRequest_EnviaLosDatos()
        {
            Entrar();
            Assert.Equal("a,1", g_cliente.AS_DataRequest("Nomina", new object[] { "a", 1 }));
        }

        [Fact]
        public void AS_Execute_EjecutaElComando()
        {
            Entrar();
            object g_params = "p1";
            g_cliente.AS_Execute("Nomina", "UPDATE X", ref g_params, ref g_owner);
            Assert.Equal("AS_Execute(Nomina, UPDATE X, p1, )", Ultima());
        }

        [Fact]
        public void Generic_DevuelveLaRespuesta()
        {
            Entrar();
            object g_salida;
            Assert.Equal(2, g_cliente.Generic(new object[] { "x", "y" }, out g_salida));
            Assert.Equal(new object[] { "x", "y" }, (object[])g_salida);
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFecha()
        {
            Entrar();
            Assert.InRange(g_cliente.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidas_RegistraLaSalida()
        {
            Entrar();
            g_cliente.ActualizarSalidas("PRG01");
            Assert.Equal("ActualizarSalidas(PRG01)", Ultima());
        }

        [Fact]
        public void BuscarPathProgramaArreglo_DevuelveLasRutas()
        {
            Entrar();
            object g_salida;
            g_cliente.BuscarPathProgramaArreglo(new object[] { "nomina" }, "", "U", "juan", out g_salida);
            // Server and test run in one process with one current directory, so GetFullPath gives
            // the same path on both sides.
            Assert.Equal(new object[] { System.IO.Path.GetFullPath("nomina.exe") }, (object[])g_salida);
        }

        [Fact]
        public void GenerarRMT_DevuelveElResultado()
        {
            Entrar();
            Assert.Equal(3, g_cliente.GenerarRMT(new object[] { "a", "b", "c" }));
        }

        [Fact]
        public void AsignaEmpresa_AsignaLaEmpresa()
        {
            Entrar();
            g_cliente.AsignaEmpresa(new object[] { "001" });
            Assert.Equal("AsignaEmpresa({001})", Ultima());
        }

        [Fact]
        public void EjecutarSQL_EjecutaLaSentencia()
        {
            Entrar();
            object g_salida;
            string g_error;
            Assert.Equal(0, g_cliente.EjecutarSQL(new object[] { "SELECT 1" }, out g_salida, out g_error));
            Assert.Equal(new object[] { "SELECT 1" }, (object[])g_salida);
        }

        #endregion

        #region Rules

        [Fact]
        public void AS_GetRecords_ConvierteParamsYCommandText()
        {
            Entrar();
            int g_cantidad;
            object g_params = 5;
            // A plain 5 reaches the server as a one-item array, printed as 5, and the null command
            // shows as nothing between the bars.
            Assert.Equal("P||5", Recibido(g_cliente.AS_GetRecords("P", 0, out g_cantidad, 0, null, ref g_params, ref g_owner)));
            Assert.Equal("", g_params);
            g_params = DBNull.Value;
            Assert.Equal("P|c|", Recibido(g_cliente.AS_GetRecords("P", 0, out g_cantidad, 0, "c", ref g_params, ref g_owner)));
            // DBNull is sent as a one-item array whose value prints empty, so RecsOut is 1.
            Assert.Equal(1, g_cantidad);
        }

        [Fact]
        public void Entradas_DBNullYTiposErroneos()
        {
            Entrar();
            object g_salida;
            Assert.Equal("", g_cliente.AS_DataRequest("P", DBNull.Value));
            Assert.Equal(1, g_cliente.Generic(DBNull.Value, out g_salida));
            Assert.Equal(new object[] { "" }, (object[])g_salida);
            // A string given where an array is wanted throws InvalidCastException straight from
            // AS_DataRequest. BuscarPathProgramaArreglo instead wraps it in a COMException whose
            // message starts with the exception type and two spaces.
            Assert.Throws<InvalidCastException>(() => g_cliente.AS_DataRequest("P", "texto"));
            COMException g_ex = Assert.Throws<COMException>(() => g_cliente.BuscarPathProgramaArreglo("texto", "", "", "", out g_salida));
            Assert.StartsWith("System.InvalidCastException  ", g_ex.Message);
        }

        [Fact]
        public void Falla_DelServidor_LlegaComoCOMExceptionConSuTexto()
        {
            Entrar();
            COMException g_ex = Assert.Throws<COMException>(() => g_cliente.AS_GetParams("", ref g_owner));
            Assert.Equal("AS_GetParams: falta el nombre del proveedor", g_ex.Message);
        }

        [Fact]
        public void Reconexion_EjecutarSQL_GetRecords_ApplyUpdates()
        {
            Entrar();
            object g_salida;
            string g_error;
            Reiniciar();
            Assert.Equal(0, g_cliente.EjecutarSQL(new object[] { "SELECT 2" }, out g_salida, out g_error));
            Assert.Equal(new object[] { "SELECT 2" }, (object[])g_salida);
            // The last logged call is the retried EjecutarSQL, so the one before it must be a
            // fresh login with the stored user and password.
            Assert.Equal("ProgramLogin({juan,clave})", AppServerService.Lineas[AppServerService.Lineas.Count - 2]);

            Reiniciar();
            int g_cantidad;
            object g_params = 7;
            // After this second restart the scalar 7 is again sent as a one-item array, and Params
            // again comes back as an empty string.
            Assert.Equal("P|c|7", Recibido(g_cliente.AS_GetRecords("P", 0, out g_cantidad, 0, "c", ref g_params, ref g_owner)));
            Assert.Equal("", g_params);

            Reiniciar();
            Assert.Same(DBNull.Value, g_cliente.AS_ApplyUpdates("P", "d", 0, out g_cantidad, ref g_owner));
            Assert.Equal("ProgramLogin({juan,clave})", AppServerService.Lineas[AppServerService.Lineas.Count - 2]);
        }

        [Fact]
        public void Reconexion_ConLoginRechazado_DaElTextoDelLogin()
        {
            object g_salida;
            string g_error;
            Entrar("", out g_salida, out g_error);
            Reiniciar();
            COMException g_ex = Assert.Throws<COMException>(() => g_cliente.EjecutarSQL(new object[] { "SELECT 1" }, out g_salida, out g_error));
            // The re-login sends the stored empty user, which the new host rejects, and the
            // login's error text becomes the COMException message.
            Assert.Equal("Usuario vacío: ingrese un usuario", g_ex.Message);
        }

        [Fact]
        public void SinReintento_DaElTextoDeInactividad()
        {
            Entrar();
            Reiniciar();
            COMException g_ex = Assert.Throws<COMException>(() => g_cliente.BuscarFechaServidor());
            // BuscarFechaServidor does not log in again after a restart; its message is the
            // exception type, two spaces and the inactivity text.
            Assert.Equal("System.TimeoutException  El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", g_ex.Message);

            // Setting the address again is expected to let the next login succeed.
            g_cliente.Set_Appserver("localhost", g_puerto.ToString());
            Entrar();
            Reiniciar();
            g_ex = Assert.Throws<COMException>(() => g_cliente.AS_GetProviderNames());
            // AS_GetProviderNames does not log in again either, and here the type is joined to the
            // text with no space.
            Assert.Equal("System.TimeoutExceptionEl tiempo de inactividad ha sido superado, por favor ingrese nuevamente", g_ex.Message);
        }

        #endregion
    }
}
