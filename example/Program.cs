/*
 * Connects a KRlCuent to the application server named by the first two arguments and logs in with
 * the user and password in the next two. It then calls each remaining member once and prints what
 * comes back. A login result of 1 disposes the client and ends the run with exit code 1. Otherwise
 * the client is disposed at the end and the exit code is 0. One owner object, and the out
 * variables g_salida, g_cantidad and g_error, are reused from call to call.
 */
using System;
using System.Text;
using KRlCuentBD;

namespace Example
{
    /// <summary>
    /// Plays the COM client's part: connects, logs in, then calls each member once.
    /// Usage: HOST PORT USER PASSWORD
    /// </summary>
    public static class Program
    {
        private static string Texto(object pValor)
        {
            object[] g_arreglo = pValor as object[];
            // An array prints as its items joined by commas in braces, for example {juan} for a
            // one-item login answer; anything else goes through Convert.ToString, so null prints
            // as an empty string.
            return g_arreglo == null ? Convert.ToString(pValor) : "{" + string.Join(",", g_arreglo) + "}";
        }

        public static int Main(string[] args)
        {
            KRlCuent g_cliente = new KRlCuent();
            // Needs at least four arguments; with fewer, IndexOutOfRangeException is thrown here
            // or at the login.
            g_cliente.Set_Appserver(args[0], args[1]);
            object g_salida;
            string g_error;
            int g_codigo = g_cliente.ProgramLogin(new object[] { args[2], args[3] }, out g_salida, out g_error);
            Console.WriteLine("ProgramLogin: " + g_codigo + " " + Texto(g_salida) + " " + g_error);
            if (g_codigo == 1)
            {
                g_cliente.Dispose();
                return 1;
            }

            object g_owner = null;
            object g_params = new object[] { "2026", 7 };
            int g_cantidad;
            object g_registros = g_cliente.AS_GetRecords("Clientes", -1, out g_cantidad, 0, "SELECT * FROM CLIENTES", ref g_params, ref g_owner);
            Console.WriteLine("AS_GetRecords: " + Encoding.UTF8.GetString((byte[])g_registros) + " (" + g_cantidad + ")");
            Console.WriteLine("AS_ApplyUpdates: " + Texto(g_cliente.AS_ApplyUpdates("Clientes", "delta", 0, out g_cantidad, ref g_owner)) + " errores " + g_cantidad);
            Console.WriteLine("AS_DataRequest: " + Texto(g_cliente.AS_DataRequest("Clientes", new object[] { "a", 1 })));
            Console.WriteLine("AS_GetParams: " + Texto(g_cliente.AS_GetParams("Nomina", ref g_owner)));
            Console.WriteLine("AS_RowRequest: " + Texto(g_cliente.AS_RowRequest("Nomina", "fila 1", 1, ref g_owner)));
            object g_comando = "p1";
            g_cliente.AS_Execute("Nomina", "UPDATE NOMINA SET X = 1", ref g_comando, ref g_owner);
            Console.WriteLine("AS_Execute: hecho");
            Console.WriteLine("AS_GetProviderNames: " + Texto(g_cliente.AS_GetProviderNames()));
            Console.WriteLine("Generic: " + g_cliente.Generic(new object[] { "x", "y" }, out g_salida) + " " + Texto(g_salida));
            Console.WriteLine("BuscarFechaServidor: " + g_cliente.BuscarFechaServidor());
            g_cliente.ActualizarSalidas("PRG01");
            Console.WriteLine("ActualizarSalidas: hecho");
            // The login user from the third argument is passed again here as the user code.
            g_cliente.BuscarPathProgramaArreglo(new object[] { "nomina", "contab" }, "", "U", args[2], out g_salida);
            Console.WriteLine("BuscarPathProgramaArreglo: " + Texto(g_salida));
            Console.WriteLine("GenerarRMT: " + g_cliente.GenerarRMT(new object[] { "rmt", 1 }));
            g_cliente.AsignaEmpresa(new object[] { "001" });
            Console.WriteLine("AsignaEmpresa: hecho");
            Console.WriteLine("EjecutarSQL: " + g_cliente.EjecutarSQL(new object[] { "SELECT 1" }, out g_salida, out g_error) + " " + Texto(g_salida) + " " + g_error);
            g_cliente.Dispose();
            return 0;
        }
    }
}
