using System;
using System.Runtime.InteropServices;

namespace Kactus
{
    /// <summary>
    /// A COM-visible interface identified by this Guid. Its member order defines the COM vtable, so
    /// new members should be added only at the end.
    /// </summary>
    [ComVisible(true)]
    [Guid("1D91EC3E-7AC7-4CFA-9878-1FDB057E4B87")]
    public interface IAppServerProxy
    {
        /// <summary>
        /// Determina valores a usar para Configurar la comunicacíon con el app server
        /// </summary>
        /// <param name="valueA">Variable de tipo String que guarda valor de conexion A (Depende del callcenter)</param>
        /// <param name="valueB">Variable de tipo String que guarda valor de conexion B (Depende del cliente)</param>
        void Set_Appserver(string valueA, string valueB);

        /// <summary>
        /// Este metodo realiza el logueo del programa y valida si el host o user tiene accesso a utilizar el produto que se ha seleccionado.
        /// </summary>
        /// <param name="p_data_in">Variable de tipo object que contiene valor asociado a tarifasBD.ProgramLogin (entrada)</param>
        /// <param name="p_data_out">Variable de tipo object que contiene valor asociado a tarifasBD.ProgramLogin (salida)</param>
        /// <param name="p_txtError">Variable de tipo string que guarda comentario asociado a mensaje de advertencia en caso de error</param>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        
        /// <summary>
        /// Array arguments from COM callers arrive typed as object. The implementation expects each
        /// of them to be an object[], except where it substitutes a value for DBNull.
        /// </summary>
        int Generic(object pDataIN, out object pDataOUT);
        
        DateTime BuscarFechaServidor();
        
        void ActualizarSalidas(string pStCodProg);
        
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        
        int GenerarRMT(object pDataIN);
        
        void AsignaEmpresa(object pDataIN);
        
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

        int ManageTransaction(object pDataIn, out object pDataOut, out string pStError);
    }
}
