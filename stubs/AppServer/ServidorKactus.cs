// Stand-in del servidor de aplicaciones Kactus: un ServiceHost de WCF para IBelvoRioWCF en este equipo.
// Todo en memoria y sin base de datos; cada respuesta sale de la petición o de lo que guardaron las anteriores.
// Dentro de las casillas object los paquetes de datos viajan como byte[] UTF-8 (una fila por línea)
// y las listas como texto, porque Mono no transporta object[] ahí.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using LanviLia.ServiceReference;

namespace LanviLia.AppServer
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
	public class ServidorKactus : IBelvoRioWCF
	{
		private static readonly Dictionary<string, List<string>> g_proveedores = new Dictionary<string, List<string>>();

		private string g_usuario;

		private string g_empresa;

		private string g_programa;

		public static ServiceHost Abrir(string puerto)
		{
			ServiceHost host = new ServiceHost(typeof(ServidorKactus));
			host.AddServiceEndpoint(typeof(IBelvoRioWCF), new NetTcpBinding(SecurityMode.Transport), "net.tcp://localhost:" + puerto + "/");
			host.Open();
			return host;
		}

		static void Main(string[] args)
		{
			ServiceHost host = Abrir(args[0]);
			Console.WriteLine("Servidor Kactus escuchando en net.tcp://localhost:" + args[0] + "/");
			Console.In.ReadToEnd();
			host.Abort();
		}

		private void Sesion()
		{
			if (g_usuario == null)
			{
				throw new FaultException("La sesión no ha iniciado");
			}
		}

		private List<string> Filas(string ProviderName)
		{
			Sesion();
			lock (g_proveedores)
			{
				if (!g_proveedores.ContainsKey(ProviderName))
				{
					throw new FaultException("Proveedor desconocido: " + ProviderName);
				}
				return g_proveedores[ProviderName].ToList();
			}
		}

		private static byte[] Paquete(IEnumerable<string> filas)
		{
			return Encoding.UTF8.GetBytes(string.Join("\n", filas));
		}

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			Sesion();
			byte[] delta = Delta as byte[];
			if (delta == null)
			{
				ErrorCount = 1;
				return "Delta no es un paquete de datos";
			}
			lock (g_proveedores)
			{
				if (!g_proveedores.ContainsKey(ProviderName))
				{
					g_proveedores[ProviderName] = new List<string>();
				}
				g_proveedores[ProviderName].AddRange(Encoding.UTF8.GetString(delta).Split('\n').Where(f => f != ""));
			}
			ErrorCount = 0;
			return null;
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
		{
			List<string> filas = Filas(ProviderName);
			if (Count != -1)
			{
				filas = filas.Take(Count).ToList();
			}
			RecsOut = filas.Count;
			return Paquete(filas);
		}

		public object AS_DataRequest(string ProviderName, object[] Data)
		{
			return ProviderName + ": " + Filas(ProviderName).Count + " filas, " + string.Join(",", Data);
		}

		public object AS_GetProviderNames()
		{
			Sesion();
			lock (g_proveedores)
			{
				return string.Join(",", g_proveedores.Keys);
			}
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			return Filas(ProviderName).Count;
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			return Paquete(new[] { Filas(ProviderName)[(int)Row] });
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			Params = CommandText + ": " + Filas(ProviderName).Count + " filas";
		}

		public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			string usuario = pDataIN[0] as string;
			if (string.IsNullOrEmpty(usuario))
			{
				pDataOUT = new object[0];
				pStError = "Usuario no válido";
				return 1;
			}
			g_usuario = usuario;
			Console.WriteLine("Sesión iniciada: " + usuario);
			pDataOUT = new object[] { usuario };
			pStError = "";
			return 0;
		}

		public int Generic(object[] pDataIN, out object[] pDataOUT)
		{
			Sesion();
			pDataOUT = pDataIN.Reverse().ToArray();
			return pDataIN.Length;
		}

		public DateTime BuscarFechaServidor()
		{
			return DateTime.Now;
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			Sesion();
			g_programa = pStCodProg;
			Console.WriteLine("Salida del programa " + g_programa + " de " + g_usuario);
		}

		public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
		{
			Sesion();
			pDataOUT = pArrPrograma.Select(p => (object)(pStTipUsua + "/" + pStCodUsua + "/" + p + " " + pStParams)).ToArray();
		}

		public int GenerarRMT(object[] pDataIN)
		{
			Sesion();
			return pDataIN.Length;
		}

		public void AsignaEmpresa(object[] pDataIN)
		{
			Sesion();
			g_empresa = (string)pDataIN[0];
		}

		public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			Sesion();
			string sql = pDataIN[0] as string;
			if (string.IsNullOrEmpty(sql))
			{
				pDataOUT = new object[0];
				pStError = "La sentencia SQL está vacía";
				return 1;
			}
			pDataOUT = new object[] { g_empresa + ": " + sql };
			pStError = "";
			return 0;
		}
	}
}
