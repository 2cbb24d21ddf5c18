using System.ServiceModel;

namespace KactusDiscovery
{
	/// <summary>
	/// Abre el canal WCF hacia el servidor de aplicaciones Kactus.
	/// </summary>
	public class ServiceWrapper<T>
	{
		private T g_channel;

		/// <param name="equipo">Nombre del equipo del servidor de aplicaciones.</param>
		/// <param name="puerto">Puerto del servidor de aplicaciones.</param>
		public ServiceWrapper(string equipo, string puerto)
		{
			ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), new EndpointAddress("net.tcp://" + equipo + ":" + puerto + "/"));
			g_channel = factory.CreateChannel();
		}

		public T Channel
		{
			get { return g_channel; }
		}
	}
}
