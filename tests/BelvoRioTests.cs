using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using LanviLia;
using LanviLia.AppServer;
using Xunit;

public class BelvoRioTests : IDisposable
{
	private string g_puerto;

	private ServiceHost g_host;

	private BelvoRio g_belvo = new BelvoRio();

	public BelvoRioTests()
	{
		TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
		libre.Start();
		g_puerto = ((IPEndPoint)libre.LocalEndpoint).Port.ToString();
		libre.Stop();
		g_host = ServidorKactus.Abrir(g_puerto);
		g_belvo.Set_Appserver("localhost", g_puerto);
	}

	public void Dispose()
	{
		g_host.Abort();
	}

	private int Login(string usuario, out object datos, out string error)
	{
		return g_belvo.ProgramLogin(new object[] { usuario, "clave" }, out datos, out error);
	}

	[Fact]
	public void ConectaEIniciaSesion()
	{
		object datos;
		string error;
		Assert.Equal(0, Login("ana", out datos, out error));
		Assert.Equal("ana", ((object[])datos)[0]);
	}
}
