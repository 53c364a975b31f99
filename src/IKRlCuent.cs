/*
 * Declares the COM-visible contract that COM clients call: Set_Appserver chooses the endpoint,
 * ProgramLogin opens the session, and the other operations pass variant arrays through to the
 * remote service.
 */
using System;

using System.Runtime.InteropServices;

namespace KRlCuentBD
{
    [ComVisible(true)]
	[GuidAttribute("50375245-B34A-454C-9931-4B9086495FD6")]
    public interface IKRlCuent
    {
        void Set_Appserver(string pStServidor, string pStPuerto);

        /// <summary>
        /// Returns 1 on failure, with the reason in p_txtError; the implementation treats that
        /// value as fatal when it reconnects.
        /// </summary>
        int ProgramLogin(
          Object p_data_in,
          out Object p_data_out,
          out string p_txtError);
        
        int Generic(Object pDataIN, out Object pDataOUT);

        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out Object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(Object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

       
    }

}
