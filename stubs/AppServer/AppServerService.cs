// Stand-in for the app server, which can't be had here: not the real server. It has no business
// logic and no database; each operation answers from its own arguments.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Kactus.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServerService : IAppServerService
    {
        private bool loggedIn;
        private readonly List<string> providerNames = new List<string>();

        private void CheckLogin(string operation)
        {
            if (!loggedIn)
                throw new FaultException("La sesión no ha iniciado: ProgramLogin debe preceder a " + operation);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = pDataIN;
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "Usuario no válido";
                return 1;
            }
            loggedIn = true;
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            CheckLogin("AS_ApplyUpdates");
            ErrorCount = 0;
            return Delta;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            CheckLogin("AS_GetRecords");
            providerNames.Add(ProviderName);
            RecsOut = Params.Length;
            return new object[] { ProviderName, CommandText, Params };
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            CheckLogin("AS_DataRequest");
            return Data;
        }

        public object AS_GetProviderNames()
        {
            CheckLogin("AS_GetProviderNames");
            return string.Join(",", providerNames);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            CheckLogin("AS_GetParams");
            return new object[] { ProviderName, OwnerData };
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            CheckLogin("AS_RowRequest");
            return new object[] { ProviderName, Row, RequestType };
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            CheckLogin("AS_Execute");
            OwnerData = new object[] { ProviderName, CommandText, Params };
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            CheckLogin("Generic");
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            CheckLogin("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            CheckLogin("ActualizarSalidas");
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            CheckLogin("BuscarPathProgramaArreglo");
            pDataOUT = new object[] { pArrPrograma, pStParams, pStTipUsua, pStCodUsua };
        }

        public int GenerarRMT(object[] pDataIN)
        {
            CheckLogin("GenerarRMT");
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            CheckLogin("AsignaEmpresa");
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            CheckLogin("EjecutarSQL");
            pDataOUT = pDataIN;
            pStError = "";
            return pDataIN.Length;
        }

        public int ManageTransaction(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            CheckLogin("ManageTransaction");
            pDataOut = pDataIn;
            pStError = "";
            return pDataIn.Length;
        }
    }
}
