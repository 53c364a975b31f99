/*
 * Exposes a COM-creatable object that forwards its operations to a session-based WCF service and
 * turns WCF and other failures into COMException for the COM caller. Callers first call
 * Set_Appserver to build the channel and then ProgramLogin, whose input is kept so that a lost
 * session can be rebuilt. InicializaServer replays both steps. Some wrappers call it after a
 * CommunicationException or TimeoutException and retry once, while others report the inactivity
 * text instead. FaultException derives from CommunicationException, so each wrapper catches it
 * first; service-side faults are then reported instead of triggering a reconnect.
 */
using System;
using System.Runtime.InteropServices;
using KactusDiscovery;

namespace KRlCuentBD
{
	/// <summary>
	/// AutoDual exposes the class's own members as a dual interface, so COM clients can bind early
	/// or late. ProgId lets them create the object by name.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("58A10029-9232-4F8A-B80E-4CEFAB2A2B08")]
    [ProgId("KRlCuentBD.KRlCuent")]
    [ComVisible(true)]
    public class KRlCuent : IKRlCuent, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Proxy from the most recent Set_Appserver. It is null until then, so a call made earlier
        /// fails on a null reference inside the try and comes back through the general catch as a
        /// COMException.
        /// </summary>
        private ServiceReference.IKRlCuentWCF com;
        /// <summary>
        /// Login input from the last ProgramLogin, replayed by InicializaServer. It is stored
        /// before the service call, so a failed login still replaces it.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Output and error text of a replayed login. Only g_Txterror is read, as the message when
        /// the re-login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Endpoint saved by Set_Appserver so that InicializaServer can rebuild the channel without
        /// the caller.
        /// </summary>
        private string g_Servidor;
        private string g_Puerto;

        /// <summary>
        /// User-facing text asking the user to sign in again after inactivity. It is appended after
        /// the exception's type name.
        /// </summary>
        string g_TxtInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        #region Class Methods

        public KRlCuent()
        {
        }
        /// <summary>
        /// Rebuilds the channel on the stored endpoint and logs in again with the stored input. A
        /// return of 1, which ProgramLogin also produces for communication or timeout failures,
        /// becomes a COMException carrying the error text; other return codes are accepted. If
        /// ProgramLogin was never called, the replay passes a null array.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_Servidor, g_Puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }
        /// <summary>
        /// The endpoint is stored first so that later reconnects reuse it.
        /// </summary>
        public void Set_Appserver(string pStServidor, string pStPuerto)
        {
            g_Servidor = pStServidor;
            g_Puerto = pStPuerto;
            // Abort drops the old channel without a round trip even when it is faulted. The
            // contract requires sessions, so the new channel starts a new session, which is why
            // InicializaServer logs in right after calling this.
            if (com != null)
            {
                ((System.ServiceModel.ICommunicationObject)(com)).Abort();
            }
            // ServiceWrapper builds the typed proxy for this server and port; only its Channel is
            // kept.
            ServiceWrapper<ServiceReference.IKRlCuentWCF> ws = new ServiceWrapper<ServiceReference.IKRlCuentWCF>(pStServidor, pStPuerto);
            com = ws.Channel;
        }
        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Close throws on a faulted channel, so a faulted one is aborted instead. With no channel
        /// yet, nothing happens.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((System.ServiceModel.ICommunicationObject)(com)).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((System.ServiceModel.ICommunicationObject)(com)).Abort();
                }
                else
                {
                    ((System.ServiceModel.ICommunicationObject)(com)).Close();
                }
            }
        }

        #endregion

        #region Midas.IAppServer Methods

        /// <summary>
        /// Forwards the update delta. On a CommunicationException or TimeoutException it logs in
        /// again and repeats the call once.
        /// </summary>
        public Object AS_ApplyUpdates(string ProviderName, Object Delta, int MaxErrors, out int ErrorCount,ref Object OwnerData)
        {
            try
            {
                object g_Res;
                g_Res = com.AS_ApplyUpdates(ProviderName,Delta,MaxErrors,out ErrorCount,ref OwnerData);
                if (g_Res == null)
                {
                    // A null result is returned as DBNull.Value, which COM sees as a Null variant
                    // instead of an Empty one.
                    return System.DBNull.Value;
                }
                else
                {
                    return g_Res;
                }
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException) 
            {
                // An exception from the re-login or the retry leaves this method unwrapped,
                // because a catch block is not covered by its sibling catch clauses. A failed
                // re-login surfaces as InicializaServer's COMException.
                InicializaServer();
                object g_Res;
                g_Res = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (g_Res == null)
                {
                    return System.DBNull.Value;
                }
                else
                {
                    return g_Res;
                }
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                object g_Res;
                g_Res = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (g_Res == null)
                {
                    return System.DBNull.Value;
                }
                else
                {
                    return g_Res;
                }
            }
            catch (Exception e)
            {
                // The full type name is followed directly by the message, with no separator, for
                // example "System.InvalidCastException" immediately followed by its text.
                throw new COMException(e.GetType().FullName + e.Message.ToString());
            }
        }

        /// <summary>
        /// Converts inputs to the array the service expects. A null CommandText becomes "", a
        /// DBNull Params becomes "", and any non-array value is wrapped, so DBNull ends up as { ""
        /// } and 5 as { 5 }. Arrays pass through unchanged.
        /// </summary>
        public Object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref Object Params, ref Object OwnerData)
        {
            if (CommandText == null)
            {
                CommandText = "";
            }
            if (Params is System.DBNull)
            {
                Params = "";
            }
            object[] g_parameters;
            if (Params is object[])
            {
                g_parameters = (object[])Params;
            }
            else
            {
                g_parameters = new Object[1]
                {
                  Params
                };
            }
            try
            {
                object g_Res = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref g_parameters, ref OwnerData);
                // On success the caller's Params is set to "", whatever the service returned in
                // g_parameters.
                Params = "";
                return g_Res;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // The retry reuses the already normalized array.
                InicializaServer();
                object g_Res = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref g_parameters, ref OwnerData);
                Params = "";
                return g_Res;
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                object g_Res = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref g_parameters, ref OwnerData);
                Params = "";
                return g_Res;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message.ToString());
            }
        }
                
        /// <summary>
        /// Data must be DBNull or an object array. DBNull becomes { "" }. Any other non-array value
        /// fails the cast before the try, so it reaches the caller as an InvalidCastException
        /// rather than a COMException. A null Data passes the check and is sent as a null array.
        /// </summary>
        public Object AS_DataRequest(string ProviderName, Object Data)
        {
            object[] g_data;
            if (!(Data is System.DBNull))
            {
                g_data = (object[])Data;
            }
            else
            {
                g_data = new Object[1]
                {
                  ""
                };
            }
            try
            {
                return com.AS_DataRequest(ProviderName, g_data);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException ) 
            {
                // Here only a CommunicationException gets a reconnect and one retry; a timeout is
                // reported with the inactivity text instead.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, g_data);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + g_TxtInactividad);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message.ToString());
            }
        }
        public Object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException ) 
            {
                // Same mapping as AS_DataRequest: a communication failure triggers a reconnect and
                // one retry, and a timeout is reported with the inactivity text.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + g_TxtInactividad);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message.ToString());
            }
        }

        public Object AS_GetParams(string ProviderName,ref Object OwnerData)
        {
            try
            {
                // OwnerData is passed by reference to the proxy, so the value the service returns
                // replaces the caller's value.
                return com.AS_GetParams(ProviderName,ref OwnerData);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException ) 
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + g_TxtInactividad);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message.ToString());
            }
        }

        public Object AS_RowRequest(string ProviderName, Object Row, int RequestType,ref Object OwnerData)
        {
            try
            {
                // Row is forwarded as given, with no array normalization, unlike AS_GetRecords and
                // AS_DataRequest.
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException ) 
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + g_TxtInactividad);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message.ToString());
            }
        }

        /// <summary>
        /// Unlike the other provider calls, no reconnect is tried: a communication failure is
        /// reported with its own message. Params and OwnerData come back by reference from the
        /// service.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText,ref Object Params, ref Object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText,ref Params,ref OwnerData);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException e ) 
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + g_TxtInactividad);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message.ToString());
            }
        }
        #endregion

        #region IKRlCuent Methods
        /// <summary>
        /// Stores the input first so that InicializaServer can replay it, then casts it to an
        /// object array. A non-array input fails inside the try and is reported as a COMException.
        /// Communication and timeout failures do not throw. They return 1, set p_data_out to a
        /// boxed 0 and put the exception message in p_txtError, which InicializaServer then turns
        /// into a COMException.
        /// </summary>
        public int ProgramLogin(
          Object p_data_in,
          out Object p_data_out,
          out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                object[] g_data_Out;
                // The service's return code is passed through unchanged; only 1 has a meaning
                // inside this class.
                int g_data_ret = com.ProgramLogin((object[])p_data_in, out g_data_Out, out p_txtError);
                p_data_out = g_data_Out;
                return g_data_ret;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                p_data_out = 0;
                p_txtError = e.Message.ToString();
                return 1;
            }
            catch (System.TimeoutException e)
            {
                p_data_out = 0;
                p_txtError = e.Message.ToString();
                return 1;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message.ToString());
            }
        }

        /// <summary>
        /// A DBNull input is sent as { "" }. Any other value must be an object array, and that cast
        /// sits outside the try. Channel loss and timeouts are both reported with the inactivity
        /// text and never retried.
        /// </summary>
        public Int32 Generic(Object pDataIN, out Object pDataOUT)
        {
            object[] g_data;
            if (pDataIN is System.DBNull)
            {
                g_data = new Object[1]
                {
            ""
                };
            }
            else
            {
                g_data = (object[])pDataIN;
            }
            try
            {
                object[] g_data_Out;
                int g_data_ret = com.Generic(g_data, out g_data_Out);
                pDataOUT = g_data_Out;
                return g_data_ret;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + g_TxtInactividad);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + g_TxtInactividad);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message.ToString());
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException e) 
            {
                // Failures are not retried. Here two spaces separate the type name from the text,
                // for example "System.TimeoutException" followed by two spaces and the inactivity
                // message.
                throw new COMException(e.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message.ToString());
            }
        }
        /// <summary>
        /// Same error mapping as BuscarFechaServidor. There is no return value, so success is only
        /// the absence of an exception.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message.ToString());
            }
        }

        /// <summary>
        /// The program argument must be an object array. Because the cast is inside the try,
        /// another type arrives as a COMException naming InvalidCastException. The service's output
        /// array is handed back as is.
        /// </summary>
        public void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out Object pDataOUT)
        {
            try
            {
                object[] g_data = (object[])pArrPrograma;
                object[] g_data_Out;
                com.BuscarPathProgramaArreglo(g_data,pStParams, pStTipUsua, pStCodUsua, out g_data_Out);
                pDataOUT = g_data_Out;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the service's code unchanged; no reconnect is attempted on failure.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] g_data = (object[])pDataIN;
                return com.GenerarRMT(g_data);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message.ToString());
            }
        }

        /// <summary>
        /// The input must be an object array, and the cast failure is wrapped like any other error.
        /// </summary>
        public void AsignaEmpresa(Object pDataIN)
        {
            try
            {
                Object[] g_data = (Object[])pDataIN;
                com.AsignaEmpresa(g_data);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message.ToString());
            }
        }


        /// <summary>
        /// Sends the request array and returns the service's code, with the output array in
        /// pDataOUT and the error text in pStError.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            
            try
            {
                object[] g_data = (object[])pDataIN;
                object[] g_data_Out;
                int g_data_ret = com.EjecutarSQL(g_data, out g_data_Out, out pStError);
                pDataOUT = g_data_Out;
                return g_data_ret;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message.ToString());
            }
            catch (System.ServiceModel.CommunicationException )
            {
                // Like AS_ApplyUpdates, it logs in again and retries once. The input is cast again
                // because locals declared in the try are out of scope in the catch.
                InicializaServer();
                object[] g_data = (object[])pDataIN;
                object[] g_data_Out;
                int g_data_ret = com.EjecutarSQL(g_data, out g_data_Out, out pStError);
                pDataOUT = g_data_Out;
                return g_data_ret;
            }
            catch (System.TimeoutException )
            {
                InicializaServer();
                object[] g_data = (object[])pDataIN;
                object[] g_data_Out;
                int g_data_ret = com.EjecutarSQL(g_data, out g_data_Out, out pStError);
                pDataOUT = g_data_Out;
                return g_data_ret;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message.ToString());
            }
        }


        #endregion
    }
}
