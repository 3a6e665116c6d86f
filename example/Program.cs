/*
 * Runs one console session against the app server through AppServerProxy. Set_Appserver points the
 * proxy at the server, then the program logs in, and only a ProgramLogin result of 0 leads on to
 * the date, record and SQL calls. The proxy is disposed on either path.
 */
using System;
using Kactus;

namespace Example
{
    /// <summary>
    /// Plays the COM client: Example.exe USER [valueA=localhost:8523] [valueB=KNmLiqai].
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string user = args.Length > 0 ? args[0] : "";
            var proxy = new AppServerProxy();
            // Missing arguments fall back to the defaults shown in the summary, and a missing user
            // becomes an empty string.
            proxy.Set_Appserver(args.Length > 1 ? args[1] : "localhost:8523", args.Length > 2 ? args[2] : "KNmLiqai");

            object dataOut;
            string error;
            int result = proxy.ProgramLogin(new object[] { user }, out dataOut, out error);
            Console.WriteLine("ProgramLogin: {0} {1}", result, error);
            if (result == 0)
            {
                Console.WriteLine("BuscarFechaServidor: {0}", proxy.BuscarFechaServidor());

                int recsOut;
                object param = 5, ownerData = null;
                var records = (object[])proxy.AS_GetRecords("Empleados", -1, out recsOut, 0, "SELECT * FROM EMPLEADOS", ref param, ref ownerData);
                Console.WriteLine("AS_GetRecords: {0} {1} {2} params, RecsOut {3}", records[0], records[1], ((object[])records[2]).Length, recsOut);

                int rows = proxy.EjecutarSQL(new object[] { "UPDATE SALIDAS SET ESTADO = 1", 7 }, out dataOut, out error);
                Console.WriteLine("EjecutarSQL: {0} -> {1}", rows, string.Join(", ", (object[])dataOut));
            }
            proxy.Dispose();
        }
    }
}
