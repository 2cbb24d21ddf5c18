/*
 * Tests BelvoRio end to end against a ServidorKactus host opened on a free loopback port. xUnit
 * builds a new instance for each test and disposes it afterwards, so every test gets its own host
 * and client. Most tests log in and write two rows through Entrar, then check that each call
 * returns what the host derives from those rows. Server faults are expected to reach the caller as
 * COMException. Reiniciar restarts the host so tests can check that BelvoRio logs in again on its
 * own after it loses its session.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using LanviLia;
using LanviLia.AppServer;
using Xunit;

public class BelvoRioTests : IDisposable
{
	private string g_puerto;

	private ServiceHost g_host;

	private BelvoRio g_belvo = new BelvoRio();

	/// <summary>
	/// The same OwnerData slot is passed by ref to every call that takes one.
	/// </summary>
	private object g_owner;

	public BelvoRioTests()
	{
		// Port 0 lets the OS choose an unused port. The listener is stopped right away so that the
		// host can bind that same number.
		TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
		libre.Start();
		g_puerto = ((IPEndPoint)libre.LocalEndpoint).Port.ToString();
		libre.Stop();
		g_host = ServidorKactus.Abrir(g_puerto);
		g_belvo.Set_Appserver("localhost", g_puerto);
	}

	public void Dispose()
	{
		// Abort shuts the host down at once, without waiting for open sessions to close.
		g_host.Abort();
	}

	/// <summary>
	/// The password is fixed. The result is 0 when the login is accepted and 1 when it is refused.
	/// </summary>
	private int Login(string usuario, out object datos, out string error)
	{
		return g_belvo.ProgramLogin(new object[] { usuario, "clave" }, out datos, out error);
	}

	private void Entrar(string proveedor)
	{
		object datos;
		string error;
		Login("ana", out datos, out error);
		int errores;
		// A successful write of the rows "1;Juan" and "2;María" is expected to return DBNull.Value
		// with no errors.
		Assert.Equal(DBNull.Value, g_belvo.AS_ApplyUpdates(proveedor, Encoding.UTF8.GetBytes("1;Juan\n2;María"), 0, out errores, ref g_owner));
		Assert.Equal(0, errores);
	}

	private string Leer(string proveedor, ref object parametros, string comando)
	{
		int filas;
		// A Count of -1 reads every row, so each caller must have written exactly the two rows
		// from Entrar.
		object registros = g_belvo.AS_GetRecords(proveedor, -1, out filas, 0, comando, ref parametros, ref g_owner);
		Assert.Equal(2, filas);
		return Encoding.UTF8.GetString((byte[])registros);
	}

	[Fact]
	public void ConectaEIniciaSesion()
	{
		object datos;
		string error;
		Assert.Equal(0, Login("ana", out datos, out error));
		Assert.Equal("ana", ((object[])datos)[0]);
	}

	[Fact]
	public void LeeDatosDelProveedor()
	{
		Entrar("lectura");
		// The provider names come back as one comma-separated string.
		Assert.Contains("lectura", ((string)g_belvo.AS_GetProviderNames()).Split(','));
		object parametros = new object[] { "p" };
		Assert.Equal("1;Juan\n2;María", Leer("lectura", ref parametros, "SELECT"));
		Assert.Equal(2, g_belvo.AS_GetParams("lectura", ref g_owner));
		// Row index 1 is zero-based, so it picks the second row, "2;María".
		Assert.Equal("2;María", Encoding.UTF8.GetString((byte[])g_belvo.AS_RowRequest("lectura", 1, 0, ref g_owner)));
	}

	[Fact]
	public void EscribeDatosDelProveedor()
	{
		Entrar("escritura");
		object parametros = null;
		g_belvo.AS_Execute("escritura", "BORRAR", ref parametros, ref g_owner);
		// AS_Execute returns its result through the Params ref argument.
		Assert.Equal("BORRAR: 2 filas", parametros);
		Assert.Equal("escritura: 2 filas, a,b", g_belvo.AS_DataRequest("escritura", new object[] { "a", "b" }));
	}

	[Fact]
	public void LlamadasGenericasDelServidor()
	{
		Entrar("generico");
		object salida;
		Assert.Equal(2, g_belvo.Generic(new object[] { "a", "b" }, out salida));
		// Generic returns the array reversed, and its return value is the element count.
		Assert.Equal(new object[] { "b", "a" }, salida);
		Assert.InRange(g_belvo.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
		g_belvo.BuscarPathProgramaArreglo(new object[] { "NOMINA" }, "-x", "A", "ana", out salida);
		// Each program entry becomes user type, user code and program joined by "/", followed by a
		// space and the parameters.
		Assert.Equal(new object[] { "A/ana/NOMINA -x" }, salida);
		Assert.Equal(3, g_belvo.GenerarRMT(new object[] { 1, 2, 3 }));
	}

	[Fact]
	public void AsignaEmpresaYEjecutaSQL()
	{
		Entrar("sql");
		g_belvo.AsignaEmpresa(new object[] { "EMP01" });
		object datos;
		string error;
		Assert.Equal(0, g_belvo.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
		Assert.Equal(new object[] { "EMP01: SELECT 1" }, datos);
	}

	[Fact]
	public void FallosDelServidorLleganComoCOMException()
	{
		// No login has happened yet, so the server fault must surface here as a COMException.
		Assert.Throws<COMException>(() => g_belvo.ActualizarSalidas("NOMINA"));
		Entrar("fallos");
		g_belvo.ActualizarSalidas("NOMINA");
		int filas;
		object parametros = "";
		Assert.Throws<COMException>(() => g_belvo.AS_GetRecords("desconocido", -1, out filas, 0, "", ref parametros, ref g_owner));
	}

	[Fact]
	public void ElServidorRechazaUsuarioYSQLVacios()
	{
		object datos;
		string error;
		Assert.Equal(1, Login("", out datos, out error));
		Assert.Equal("Usuario no válido", error);
		Entrar("vacios");
		Assert.Equal(1, g_belvo.EjecutarSQL(new object[] { "" }, out datos, out error));
		Assert.Equal("La sentencia SQL está vacía", error);
	}

	[Fact]
	public void NormalizaDBNullYNulos()
	{
		Entrar("nulos");
		object parametros = DBNull.Value;
		Assert.Equal("1;Juan\n2;María", Leer("nulos", ref parametros, null));
		// A DBNull.Value parameter is expected back as an empty string.
		Assert.Equal("", parametros);
		Assert.Equal("nulos: 2 filas, ", g_belvo.AS_DataRequest("nulos", DBNull.Value));
		object salida;
		// A DBNull.Value input is expected to count as one element.
		Assert.Equal(1, g_belvo.Generic(DBNull.Value, out salida));
	}

	/// <summary>
	/// Reopens the host on the same port, so server-side sessions are lost while BelvoRio keeps its
	/// endpoint.
	/// </summary>
	private void Reiniciar()
	{
		g_host.Abort();
		g_host = ServidorKactus.Abrir(g_puerto);
	}

	[Fact]
	public void RecuperaLaSesionPerdida()
	{
		Entrar("perdida");
		Reiniciar();
		object parametros = "";
		// The read after the restart works only if the client logs in again on its own, and the
		// rows written before the restart are expected to still be there.
		Assert.Equal("1;Juan\n2;María", Leer("perdida", ref parametros, ""));
		Reiniciar();
		object datos;
		string error;
		Assert.Equal(0, g_belvo.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
		// No company was assigned in this test, so the statement comes back with an empty prefix.
		Assert.Equal(new object[] { ": SELECT 1" }, datos);
	}

	[Fact]
	public void ReingresoRechazadoLlegaComoCOMException()
	{
		object datos;
		string error;
		Login("", out datos, out error);
		Reiniciar();
		// The refused login is replayed after the restart, and its message is expected to come
		// back as the COMException text.
		Assert.Equal("Usuario no válido", Assert.Throws<COMException>(() => g_belvo.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error)).Message);
	}

	[Fact]
	public void DisposeLiberaLaSesion()
	{
		Entrar("liberar");
		g_belvo.Dispose();
		Assert.Throws<COMException>(() => g_belvo.BuscarFechaServidor());
	}
}
