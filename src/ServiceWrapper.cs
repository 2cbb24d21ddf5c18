using System.ServiceModel;

namespace KactusDiscovery
{
	/// <summary>
	/// Abre el canal WCF hacia el servidor de aplicaciones Kactus.
	/// </summary>
	public class ServiceWrapper<T>
	{
		private T g_channel;

		/// <param name="valueA">Nombre del equipo del servidor de aplicaciones.</param>
		/// <param name="valueB">Puerto del servidor de aplicaciones.</param>
		public ServiceWrapper(string valueA, string valueB)
		{
			ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/"));
			g_channel = factory.CreateChannel();
		}

		public T Channel
		{
			get { return g_channel; }
		}
	}
}
