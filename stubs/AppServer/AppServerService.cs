// Stand-in for the remote application server: answers each call of ServiceReference.IKRlCuentWCF
// from its own arguments. Where the contract says object it answers a string, a number, a byte[] or
// null, since Mono's WCF cannot send an object[] there.
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Text;
using KRlCuentBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServerService : IKRlCuentWCF
    {
        #region Properties

        /// <summary>
        /// One line per call received: its name and its arguments.
        /// </summary>
        public static readonly List<string> Lineas = new List<string>();

        /// <summary>
        /// Providers named by this session so far.
        /// </summary>
        private readonly List<string> g_proveedores = new List<string>();

        #endregion

        #region Class Methods

        private static void Anotar(string pNombre, params object[] pArgumentos)
        {
            string[] g_textos = new string[pArgumentos.Length];
            for (int i = 0; i < pArgumentos.Length; i++)
            {
                object[] g_arreglo = pArgumentos[i] as object[];
                g_textos[i] = g_arreglo == null ? Convert.ToString(pArgumentos[i]) : "{" + string.Join(",", g_arreglo) + "}";
            }
            string g_linea = pNombre + "(" + string.Join(", ", g_textos) + ")";
            lock (Lineas)
            {
                Lineas.Add(g_linea);
            }
            Console.WriteLine(g_linea);
        }

        /// <summary>
        /// Logs an AS_ call and keeps its provider; an empty provider is a fault.
        /// </summary>
        private void Proveedor(string pNombre, string ProviderName, params object[] pArgumentos)
        {
            object[] g_todos = new object[pArgumentos.Length + 1];
            g_todos[0] = ProviderName;
            pArgumentos.CopyTo(g_todos, 1);
            Anotar(pNombre, g_todos);
            if (string.IsNullOrEmpty(ProviderName))
            {
                throw new FaultException(pNombre + ": falta el nombre del proveedor");
            }
            if (!g_proveedores.Contains(ProviderName))
            {
                g_proveedores.Add(ProviderName);
            }
        }

        /// <summary>
        /// Answers with the first value of pDataIN: 0 and {value}, or, where it is empty or
        /// missing, 1, an empty array and pError.
        /// </summary>
        private static int Primero(object[] pDataIN, string pError, out object[] pDataOUT, out string pStError)
        {
            string g_valor = pDataIN != null && pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
            pDataOUT = g_valor == "" ? new object[0] : new object[] { g_valor };
            pStError = g_valor == "" ? pError : "";
            return g_valor == "" ? 1 : 0;
        }

        #endregion

        #region IKRlCuentWCF Methods

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Proveedor("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Proveedor("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            RecsOut = Params.Length;
            return Encoding.UTF8.GetBytes(ProviderName + "|" + CommandText + "|" + string.Join(",", Params));
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Proveedor("AS_DataRequest", ProviderName, (object)Data);
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            Anotar("AS_GetProviderNames");
            return string.Join(",", g_proveedores);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Proveedor("AS_GetParams", ProviderName, OwnerData);
            return ProviderName;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Proveedor("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Proveedor("AS_Execute", ProviderName, CommandText, Params, OwnerData);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Anotar("ProgramLogin", (object)pDataIN);
            return Primero(pDataIN, "Usuario vacío: ingrese un usuario", out pDataOUT, out pStError);
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Anotar("Generic", (object)pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Anotar("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Anotar("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Anotar("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = new object[pArrPrograma.Length];
            for (int i = 0; i < pArrPrograma.Length; i++)
            {
                pDataOUT[i] = Path.GetFullPath(pArrPrograma[i] + ".exe");
            }
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Anotar("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Anotar("AsignaEmpresa", (object)pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Anotar("EjecutarSQL", (object)pDataIN);
            return Primero(pDataIN, "Sentencia SQL vacía", out pDataOUT, out pStError);
        }

        #endregion
    }
}
