/*
 * Exposes a WCF service to COM clients: each public method forwards its arguments to the service
 * channel and turns the results and errors into COM-friendly forms. Set_Appserver must run first,
 * because it builds the channel and keeps the connection values. ProgramLogin keeps its payload,
 * so that after a failure InicializaServer can rebuild the channel and log in again. The calls
 * AS_GetRecords, AS_DataRequest, AS_GetProviderNames, AS_GetParams and AS_RowRequest then repeat
 * the request once. AS_ApplyUpdates and EjecutarSQL reconnect but still report the failure, and
 * the other methods only report it, mostly as COMException.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Kactus.ServiceReference;
using KactusDiscovery;

namespace Kactus
{
    /// <summary>
    /// The class is registered for COM under the shown ProgId and Guid. AutoDual gives COM callers
    /// a dual interface that lists the class's public members.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("239A01B8-D400-4F4D-BF9E-B37411277494")]
    [ProgId("KNmLiqaiBD.KNmLiqai")]
    public class AppServerProxy : IAppServerProxy, Midas.IAppServer, IDisposable
    {

        /// <summary>
        /// The service channel. It stays null until Set_Appserver is called, and every forwarding
        /// method calls through it.
        /// </summary>
        private IAppServerService com;
        /// <summary>
        /// Holds the last payload passed to ProgramLogin. InicializaServer sends it again after a
        /// reconnect, and only ProgramLogin sets it.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// These fields receive the output and error text of the login that InicializaServer
        /// replays. That method reads only g_Txterror, which becomes its exception text.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// The connection values from the last Set_Appserver call are kept here so that
        /// InicializaServer can rebuild an equivalent channel.
        /// </summary>
        private string g_valueA;
        private string g_valueB;
        /// <summary>
        /// This fixed Spanish text tells the user that the idle time was exceeded and that they
        /// must log in again. It is appended to the exception type name for timeouts and
        /// communication failures. For example, a timeout in AS_ApplyUpdates produces
        /// "System.TimeoutException" followed directly by this text.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// The constructor leaves com null. Any call made before Set_Appserver hits a
        /// NullReferenceException, which the catch-all handler reports as a COMException starting
        /// with "System.NullReferenceException".
        /// </summary>
        public AppServerProxy()
        {
        }

        #region 'INVOCACIÓN AL SERVIDOR'

        /// <summary>
        /// Rebuilds the channel from the stored connection values, then logs in again with the
        /// stored payload. A login result of 1 is raised as a COMException carrying the server's
        /// error text. If ProgramLogin itself fails to communicate, it returns 1 with the exception
        /// message, which is raised here the same way, so the caller does not retry without a login.
        /// </summary>
        private void InicializaServer()
        {
            // The service contract requires a session, so the new channel starts a new session.
            // The stored login payload is sent on it next.
            Set_Appserver(g_valueA, g_valueB);
            
            // ProgramLogin stores g_data_in again, with the same value, and overwrites g_data_out
            // and g_Txterror with the replayed login's results.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException derives from CommunicationException, so its handler comes first.
            // Faults reported by the server therefore pass on only the server's message and never
            // trigger a reconnect.
            try
            {
                var value = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is turned into DBNull.Value, so the COM caller gets a null variant
                // instead of an empty one.
                if (value == null)
                        return DBNull.Value;
                else return value;

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
             // Si ocurre algún error de comunicaciones, creamos nuevo chanel 
            catch (CommunicationException ex)
            {
                // The delta is not sent again on the new channel: it may already have been
                // applied, so the failure is reported to the caller instead.
                InicializaServer();
                // There is no separator between the type name and Message in the AS_ methods. If
                // InicializaServer throws first, its login error replaces this exception.
                throw new COMException(ex.GetType().FullName + Message);
            }
            // Si ocurre algún error de conexión (por tiempo de espera), creamos nuevo chanel 
            catch (TimeoutException ex)
            {
                InicializaServer();
                throw new COMException(ex.GetType().FullName + Message);
            } 
            catch (Exception ex)
            {
                // Any other failure, such as a cast error, is wrapped with its full type name
                // before the message.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText is sent as an empty string.
            if (CommandText == null)
            {
                CommandText = "";
            }

            // Params is normalized into an array before it is sent. A DBNull becomes "", which is
            // then wrapped as { "" }. An object[] is sent as it is, and any single value, such as
            // 5, is wrapped as { 5 }.
            if (Params is DBNull)
            {
                Params = "";
            }

            object[] parametros;

            if (Params is object[] && !(Params is DBNull))
            {
                parametros = (object[])Params;
            }
            else
            {
                parametros = new object[1];
                parametros[0] = Params;
            }
            
            try
            {
                var value = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref parametros, ref OwnerData);
                // The caller always gets an empty string back in Params. The parametros array
                // returned by the service is not handed back.
                Params = "";
                return value;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            // Si ocurre algún error de comunicaciones, creamos nuevo chanel 
            catch(CommunicationException)
            {
                // The call is made once more on the rebuilt channel. This repeat sits outside the
                // try, so a second failure leaves with its own exception type instead of a
                // COMException.
                InicializaServer();
                var value = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref parametros, ref OwnerData);
                Params = "";
                return value;
            }
            // Si ocurre algún error de conexión (por tiempo de espera), creamos nuevo chanel 
            catch (TimeoutException)
            {
                // Unlike the other reading calls, AS_GetRecords also reconnects and retries after
                // a timeout.
                InicializaServer();
                var value =  com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref parametros, ref OwnerData);
                Params = "";
                return value;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] parametros = null;

            try
            {
                // A DBNull becomes { "" }, and any other value is cast to object[]. A null passes
                // through as a null array. A value that is not an array raises
                // InvalidCastException, which the catch-all handler reports.
                if (!(Data is DBNull))
                {
                    parametros = (object[])Data;
                }
                else
                {

                    parametros = new object[1];
                    parametros[0] = "";
                }

                return com.AS_DataRequest(ProviderName, parametros);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            // Si ocurre algún error de comunicaciones, creamos nuevo chanel 
            catch (CommunicationException)
            {
                // A single retry follows a communication failure. A timeout, handled below, is
                // reported without reconnecting.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, parametros);

            }
           catch (TimeoutException ex)
            {
               throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
  

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            // Si ocurre algún error de comunicaciones, creamos nuevo chanel 
            catch (CommunicationException)
            {
                // The retry follows the same pattern as AS_DataRequest: one reconnect, then one
                // unguarded call.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
          catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
           catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            // Si ocurre algún error de comunicaciones, creamos nuevo chanel 
            catch (CommunicationException)
            {
                InicializaServer();
                // OwnerData is passed by ref again in the retry, so it holds whatever the retried
                // call returns.
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
 
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            // Si ocurre algún error de comunicaciones, creamos nuevo chanel 
            catch (CommunicationException)
            {
                InicializaServer();
                // The retry sends the same Row and RequestType, and OwnerData again by ref.
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
           catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            } 
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
           


            try
            {
                // AS_Execute neither reconnects nor retries on any failure.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // A communication failure here carries only the exception's own message, with
                // neither the type name nor Message.
                throw new COMException(ex.Message);
            } 
           catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
            
        }

        #endregion

        #region 'FUNCIONES CREADAS'

        /// <summary>
        /// Returns the server's result code. A value of 1 is what InicializaServer treats as a
        /// login failure. On a communication failure or timeout this method returns 1 with the
        /// exception message in p_txtError and p_data_out set to 0, rather than throwing.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            object[] parameters;

            try
            {
                // The payload is stored before the cast and before the call, so it becomes the
                // payload that InicializaServer replays whatever the outcome.
                g_data_in = p_data_in;
                parameters = (object[])p_data_in;
                // The same local variable receives the service's output array, which is then
                // returned through p_data_out.
                int nResult = com.ProgramLogin(parameters, out parameters, out p_txtError);
                p_data_out = parameters;
                return nResult;
            }
            catch (FaultException ex)
            {
                // A server fault is thrown instead of returning 1. Inside InicializaServer, the
                // caller then sees the server's message directly.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // On a transport failure, the caller receives a boxed 0 instead of an array, along
                // with the exception message.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (Exception ex)
            {
                // A payload that is not an object[] ends up here as an InvalidCastException, whose
                // message is passed on without the type name.
                throw new COMException(ex.Message);

            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {

            object[] parameters;

            // As in AS_DataRequest, a DBNull input is sent as the one-element array { "" }.
            if (pDataIN is DBNull)
            {
                parameters = new object[1];
                parameters[0] = "";
            }
            else
            {
                parameters = (object[])pDataIN;
            }
            
            try
            {
                // The same array variable is reused to receive the service's output.
                int nResult = com.Generic(parameters, out parameters);
                pDataOUT = parameters;
                return nResult;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Generic reports communication failures without reconnecting, so the channel
                // stays as it is.
                throw new COMException(ex.GetType().FullName + Message);
            }
           catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
           catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }


        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                // This and the remaining methods use a two-space separator. For example, a timeout
                // yields "System.TimeoutException" followed by two spaces and Message.
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
             catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
             catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {          
            try
            {
                 // Nothing is returned, so success is known only from the absence of an exception.
                 com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
             catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }

            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            
            try
            {
                // The cast sits inside the try, so an argument that is not an array is reported as
                // a COMException naming InvalidCastException.
                object[] parameters = (object[])pArrPrograma;
                object[] parameters2;

                com.BuscarPathProgramaArreglo(parameters, pStParams, pStTipUsua, pStCodUsua, out parameters2);
                
                // pDataOUT is assigned only after the service returns. Every failure path throws,
                // so a caller never sees it unset.
                pDataOUT = parameters2;

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
             catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
 
            }
        }

        public int GenerarRMT(object pDataIN)
        {

            try
            {
                object[] parameters = (object[])pDataIN;

                // The service's integer result is returned unchanged.
                return com.GenerarRMT(parameters);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }

             catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
             catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
 
            }


        }

        public void AsignaEmpresa(object pDataIN)
        {
           
            try
            {
                object[] parameters = (object[])pDataIN;
                // The cast array is forwarded, and this call has no result to pass back.
                com.AsignaEmpresa(parameters);

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            
           catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
 
            }
        }

        /// <summary>
        /// On a communication failure or timeout, this method reconnects but does not execute the
        /// SQL a second time, because a statement that already reached the server would run
        /// twice. The failure is reported as a COMException.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {

            try
            {
                object[] parameters = (object[])pDataIN;
                object[] parameters2;

                // The result code and pStError come straight from the service. On success, the
                // caller must read both to tell a SQL error apart from a transport failure.
                int nResult = com.EjecutarSQL(parameters, out parameters2, out pStError);
                pDataOUT = parameters2;

                return nResult;
 

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
             // Si ocurre algún error de comunicaciones, creamos nuevo chanel 
            catch (CommunicationException ex)
            {
                // The channel is rebuilt and login is replayed before the failure is reported, so
                // the next call runs on a fresh session. If that login fails, its COMException
                // replaces this one.
                InicializaServer();
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);

            }

            

        }

        /// <summary>
        /// Like EjecutarSQL, this method never retries, so a transaction step is not replayed on a
        /// fresh session; unlike it, this method does not reconnect either.
        /// </summary>
        public int ManageTransaction(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] parameters = (object[])pDataIn;
                object[] parameters2;
                // The output array and error text are passed through unchanged. Failures are only
                // wrapped, and the channel is left as it is.
                int nResult = com.ManageTransaction(parameters, out parameters2, out pStError);
                pDataOut = parameters2;
                return nResult;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);

            }

        }

        #endregion

        /// <summary>
        /// Determina valores a usar para Configurar la comunicacíon con el app server
        /// </summary>
        /// <param name="valueA">Variable de tipo String que guarda valor de conexion A (Depende del callcenter)</param>
        /// <param name="valueB">Variable de tipo String que guarda valor de conexion B (Depende del cliente)</param>
        public void Set_Appserver(string valueA, string valueB)
        {
 
            // The values are stored before the channel is built, so InicializaServer can later
            // rebuild it from the same pair.
            g_valueA = valueA;
            g_valueB = valueB;
            
            // The previous channel is aborted before it is replaced, and Dispose closes the current one.
            if (com != null)
            {
                ((IClientChannel)com).Abort();
            }
            // The channel comes from ServiceWrapper's Channel property. The IClientChannel casts
            // in Set_Appserver and Dispose assume that this object implements that interface.
            com = new ServiceWrapper<IAppServerService>(valueA, valueB).Channel;

        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Este metodo se utiliza para cerrar la conexion con el WCF.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                // Calling Close on a faulted channel throws, so a faulted channel is aborted
                // instead. A healthy channel is closed normally, which lets the session end
                // cleanly.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }

            }
        }
    }
}
