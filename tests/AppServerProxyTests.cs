using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using AppServer;
using Kactus;
using Xunit;

/// <summary>
/// Drives the real AppServerProxy, as a COM client would, against the stand-in app server opened
/// in-process on a free localhost port.
/// </summary>
public class AppServerProxyTests : IDisposable
{
    private const string valueB = "KNmLiqai";
    private readonly string valueA;
    private AppServerHost server;
    private readonly AppServerProxy proxy = new AppServerProxy();
    /// <summary>
    /// Shared ref argument for the Midas calls within one test, so a value set or replaced by one
    /// call is seen by the next.
    /// </summary>
    private object ownerData;

    public AppServerProxyTests()
    {
        // Binding port 0 makes the OS pick a free port. The listener is stopped again so that
        // AppServerHost can bind that same port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        valueA = "localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        server = new AppServerHost(valueA, valueB);
        proxy.Set_Appserver(valueA, valueB);
    }

    public void Dispose()
    {
        // The proxy is closed before the server, so its channel does not outlive the host.
        proxy.Dispose();
        server.Dispose();
    }

    private int Login(string user)
    {
        object dataOut;
        string error;
        return proxy.ProgramLogin(new object[] { user }, out dataOut, out error);
    }

    /// <summary>The session the proxy holds is dropped; on Mono its next call times out.</summary>
    private void RestartServer()
    {
        server.Dispose();
        // The new host serves the same address, but the proxy's earlier session no longer exists
        // on it.
        server = new AppServerHost(valueA, valueB);
    }

    private object GetRecords(object parameters, out int recsOut)
    {
        // CommandText is null here, and the tests expect "" in its slot of the reply.
        return proxy.AS_GetRecords("Empleados", -1, out recsOut, 0, null, ref parameters, ref ownerData);
    }

    [Fact]
    public void SetAppserverConnectsAndDisposeClosesTheChannel()
    {
        Login("pedro");
        Assert.InRange(proxy.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));

        proxy.Dispose();
        // After Dispose, the proxy reports a call as a COMException.
        Assert.Throws<COMException>(() => proxy.BuscarFechaServidor());
    }

    [Fact]
    public void ProgramLoginAcceptsRefusesAndReportsALostServer()
    {
        object dataOut;
        string error;
        Assert.Equal(0, proxy.ProgramLogin(new object[] { "pedro", "clave" }, out dataOut, out error));
        Assert.Equal(new object[] { "pedro", "clave" }, dataOut);

        Assert.Equal(1, proxy.ProgramLogin(new object[] { "" }, out dataOut, out error));
        Assert.Equal("Usuario no válido", error);

        server.Dispose();
        // With the server closed, ProgramLogin does not throw. It returns 1, sets dataOut to 0 and
        // gives a non-empty error.
        Assert.Equal(1, proxy.ProgramLogin(new object[] { "pedro" }, out dataOut, out error));
        Assert.Equal(0, dataOut);
        Assert.NotEmpty(error);
    }

    [Fact]
    public void GetRecordsWrapsParamsAndResetsThem()
    {
        Login("pedro");
        object parameters = 5;
        int recsOut;
        var records = proxy.AS_GetRecords("Empleados", -1, out recsOut, 0, null, ref parameters, ref ownerData);
        // The scalar 5 reaches the server as { 5 }. RecsOut is that array's length, 1, and
        // parameters comes back as "".
        Assert.Equal(new object[] { "Empleados", "", new object[] { 5 } }, records);
        Assert.Equal(1, recsOut);
        Assert.Equal("", parameters);

        // DBNull is sent as { "" }, while an array passes through unchanged.
        Assert.Equal(new object[] { "Empleados", "", new object[] { "" } }, GetRecords(DBNull.Value, out recsOut));
        Assert.Equal(new object[] { "Empleados", "", new object[] { 1, "a" } }, GetRecords(new object[] { 1, "a" }, out recsOut));
    }

    [Fact]
    public void DataRequestSendsDBNullAsEmptyAndReportsAScalarAsCOMException()
    {
        Login("pedro");
        Assert.Equal(new object[] { "" }, proxy.AS_DataRequest("Empleados", DBNull.Value));
        Assert.Equal(new object[] { 1, "a" }, proxy.AS_DataRequest("Empleados", new object[] { 1, "a" }));

        // A scalar that is not DBNull fails a cast, and the message starts with the exception's
        // type name.
        var ex = Assert.Throws<COMException>(() => proxy.AS_DataRequest("Empleados", 5));
        Assert.StartsWith("System.InvalidCastException", ex.Message);
    }

    [Fact]
    public void OtherMidasMembersRelayBothWays()
    {
        Login("pedro");
        int errorCount;
        Assert.Equal(DBNull.Value, proxy.AS_ApplyUpdates("Empleados", null, 0, out errorCount, ref ownerData));
        Assert.Equal(0, errorCount);

        int recsOut;
        GetRecords(1, out recsOut);
        GetRecords(2, out recsOut);
        // Each of the two GetRecords calls added "Empleados" to the session's provider list, which
        // the server joins with commas.
        Assert.Equal("Empleados,Empleados", proxy.AS_GetProviderNames());

        ownerData = "dueño";
        Assert.Equal(new object[] { "Cargos", "dueño" }, proxy.AS_GetParams("Cargos", ref ownerData));
        Assert.Equal(new object[] { "Cargos", new object[] { 7 }, 2 }, proxy.AS_RowRequest("Cargos", new object[] { 7 }, 2, ref ownerData));

        object parameters = new object[] { new object[] { "ID", 7 } };
        proxy.AS_Execute("Cargos", "DELETE FROM CARGOS WHERE ID = :ID", ref parameters, ref ownerData);
        Assert.Equal(new object[] { "Cargos", "DELETE FROM CARGOS WHERE ID = :ID", parameters }, ownerData);
    }

    [Fact]
    public void ServerFunctionsRelay()
    {
        Login("pedro");
        object dataOut;
        // DBNull goes out as { "" }, so Generic returns its length, 1.
        Assert.Equal(1, proxy.Generic(DBNull.Value, out dataOut));
        Assert.Equal(new object[] { "" }, dataOut);

        proxy.ActualizarSalidas("NM001");

        proxy.BuscarPathProgramaArreglo(new object[] { "NM001" }, "p", "A", "pedro", out dataOut);
        Assert.Equal(new object[] { new object[] { "NM001" }, "p", "A", "pedro" }, dataOut);

        // GenerarRMT returns the length of the array, 2.
        Assert.Equal(2, proxy.GenerarRMT(new object[] { "2026", 12 }));
        proxy.AsignaEmpresa(new object[] { "01" });
    }

    [Fact]
    public void EjecutarSQLAndManageTransactionRelay()
    {
        Login("pedro");
        object dataOut;
        string error;
        Assert.Equal(2, proxy.EjecutarSQL(new object[] { "UPDATE SALIDAS SET ESTADO = :E", 1 }, out dataOut, out error));
        Assert.Equal(new object[] { "UPDATE SALIDAS SET ESTADO = :E", 1 }, dataOut);

        Assert.Equal(1, proxy.ManageTransaction(new object[] { "COMMIT" }, out dataOut, out error));
        Assert.Equal(new object[] { "COMMIT" }, dataOut);
        Assert.Equal("", error);
    }

    [Fact]
    public void DroppedSessionIsRebuiltWithTheStoredLogin()
    {
        Login("pedro");
        RestartServer();
        int recsOut;
        // The read succeeds after the restart, so the proxy logged in again as "pedro" and sent
        // the call again.
        Assert.Equal(new object[] { "Empleados", "", new object[] { 5 } }, GetRecords(5, out recsOut));
    }

    [Fact]
    public void RefusedReplayedLoginCarriesTheServerText()
    {
        Login("");
        RestartServer();
        int recsOut;
        var ex = Assert.Throws<COMException>(() => GetRecords(5, out recsOut));
        // The stored user is "", so the replayed login is refused, and the server's text becomes
        // the exception message word for word.
        Assert.Equal("Usuario no válido", ex.Message);
    }

    [Fact]
    public void WritesAreNotSentAgainAfterADroppedSession()
    {
        Login("pedro");
        RestartServer();
        object parameters = new object[0];
        // AS_Execute is not sent again after the dropped session, so the call fails.
        Assert.Throws<COMException>(() => proxy.AS_Execute("Cargos", "DELETE FROM CARGOS", ref parameters, ref ownerData));

        // Set_Appserver is called again before the next login and restart.
        proxy.Set_Appserver(valueA, valueB);
        Login("pedro");
        RestartServer();
        object dataOut;
        string error;
        var ex = Assert.Throws<COMException>(() => proxy.ManageTransaction(new object[] { "COMMIT" }, out dataOut, out error));
        // ManageTransaction is not retried either, and the message starts with the timeout's type
        // name.
        Assert.StartsWith("System.TimeoutException", ex.Message);

        // EjecutarSQL and AS_ApplyUpdates rebuild the session with the stored login, but leave
        // sending the write again to the caller.
        proxy.Set_Appserver(valueA, valueB);
        Login("pedro");
        RestartServer();
        ex = Assert.Throws<COMException>(() => proxy.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
        Assert.StartsWith("System.TimeoutException", ex.Message);
        // Returns 1, the length of the one-element array, because the failed call just before left
        // a logged-in session behind.
        Assert.Equal(1, proxy.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));

        RestartServer();
        int errorCount;
        Assert.Throws<COMException>(() => proxy.AS_ApplyUpdates("Empleados", "delta", 0, out errorCount, ref ownerData));
        Assert.Equal("delta", proxy.AS_ApplyUpdates("Empleados", "delta", 0, out errorCount, ref ownerData));
    }

    [Fact]
    public void CallBeforeLoginCarriesTheServerText()
    {
        var ex = Assert.Throws<COMException>(() => proxy.BuscarFechaServidor());
        Assert.Equal("La sesión no ha iniciado: ProgramLogin debe preceder a BuscarFechaServidor", ex.Message);
    }
}
