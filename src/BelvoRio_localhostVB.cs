/*
 * Exposes a remote WCF service to COM clients. BelvoRio implements Midas.IAppServer and
 * IAppServerBridge by forwarding each call to the IBelvoRioWCF channel in com, turning COM values
 * such as DBNull or single values into the object arrays the contract expects. Set_Appserver must
 * run first to build the channel and remember its arguments, and ProgramLogin remembers its input.
 * Together these let InicializaServer rebuild the channel and log in again when some calls fail
 * with a CommunicationException or TimeoutException, after which those calls are retried once.
 * Other failures reach COM as COMException, mostly with the exception type name prepended.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Midas;
using KactusDiscovery;
using LanviLia.ServiceReference;

namespace LanviLia
{
	/// <summary>
	/// AutoDual generates a class interface from the public members so COM clients can bind early
	/// or late; the ProgId is the name COM clients create the object by.
	/// </summary>
	[Guid("DE0A0B91-C8C5-46ED-90FE-CB3089108F5C"), ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual), ProgId("LanviLia.BelvoRio")]
	public class BelvoRio : IAppServerBridge, Midas.IAppServer, IDisposable
	{
		/// <summary>
		/// Channel every forwarding method calls; it is null until Set_Appserver runs, and a call
		/// made before then fails inside its try and is rethrown by the catch-all as a
		/// COMException.
		/// </summary>
		private IBelvoRioWCF com;

		/// <summary>
		/// Input of the last ProgramLogin call, replayed by InicializaServer to log in again on a
		/// new channel.
		/// </summary>
		private object g_data_in;

		/// <summary>
		/// Receives the data output of a login replayed by InicializaServer.
		/// </summary>
		private object g_data_out;

		/// <summary>
		/// Error text of a replayed login, used as the COMException message when the replay returns
		/// 1.
		/// </summary>
		private string g_Txterror;

		/// <summary>
		/// Both arguments of the last Set_Appserver call, kept so InicializaServer can build an
		/// equivalent channel.
		/// </summary>
		private string g_valueA;

		private string g_valueB;

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			try
			{
				object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				// A null result becomes DBNull.Value, so the COM caller receives a null variant
				// rather than a null reference.
				if (result == null)
				{
					return DBNull.Value;
				}
				return result;
			}
			catch (FaultException ex)
			{
				// FaultException derives from CommunicationException, so this earlier handler
				// sends service faults straight to COM instead of into the reconnect-and-retry
				// path below.
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				// Reconnects, logs in again and retries once; an exception thrown by the retry
				// leaves this handler without being converted.
				InicializaServer();
				object result2 = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				if (result2 == null)
				{
					return DBNull.Value;
				}
				return result2;
			}
			catch (TimeoutException)
			{
				// TimeoutException is not a CommunicationException, so it needs its own handler
				// for the same reconnect and single retry.
				InicializaServer();
				object result3 = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				if (result3 == null)
				{
					return DBNull.Value;
				}
				return result3;
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + ex4.Message);
			}
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
		{
			if (CommandText == null)
			{
				CommandText = "";
			}
			// DBNull Params becomes "" and is then wrapped, so the service receives {""}; an
			// object[] passes through as is, and any other single value is wrapped, e.g. 5 becomes
			// {5}.
			if (Params is DBNull)
			{
				Params = "";
			}
			object[] input;
			if (Params is object[] && !(Params is DBNull))
			{
				input = (object[])Params;
			}
			else
			{
				input = new object[]
				{
					Params
				};
			}
			try
			{
				object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref input, ref OwnerData);
				// Params is reset to an empty string after the call, so values the service writes
				// back into input are not returned to the caller.
				Params = "";
				return result;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				object result2 = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref input, ref OwnerData);
				Params = "";
				return result2;
			}
			catch (TimeoutException)
			{
				InicializaServer();
				object result3 = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref input, ref OwnerData);
				Params = "";
				return result3;
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + ex4.Message);
			}
		}

		public object AS_DataRequest(string ProviderName, object Data)
		{
			object[] input;
			// Any non-DBNull Data must already be an object[]; this cast runs before the try, so
			// its InvalidCastException is not converted by the handlers below.
			if (!(Data is DBNull))
			{
				input = (object[])Data;
			}
			else
			{
				input = new object[]
				{
					""
				};
			}
			try
			{
				return com.AS_DataRequest(ProviderName, input);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				// Only communication failures are retried here; a timeout is reported with the
				// fixed text in Message instead of the exception's own message.
				InicializaServer();
				return com.AS_DataRequest(ProviderName, input);
			}
			catch (TimeoutException ex3)
			{
				throw new COMException(ex3.GetType().FullName + Message);
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + ex4.Message);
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
			catch (CommunicationException)
			{
				InicializaServer();
				return com.AS_GetProviderNames();
			}
			catch (TimeoutException ex3)
			{
				throw new COMException(ex3.GetType().FullName + Message);
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + ex4.Message);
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
			catch (CommunicationException)
			{
				InicializaServer();
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch (TimeoutException ex3)
			{
				throw new COMException(ex3.GetType().FullName + Message);
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + ex4.Message);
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
			catch (CommunicationException)
			{
				InicializaServer();
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
			catch (TimeoutException ex3)
			{
				throw new COMException(ex3.GetType().FullName + Message);
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + ex4.Message);
			}
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			try
			{
				com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex2)
			{
				// Unlike most IAppServer methods above, a communication failure here is not
				// retried; its message goes straight to COM.
				throw new COMException(ex2.Message);
			}
			catch (TimeoutException ex3)
			{
				throw new COMException(ex3.GetType().FullName + Message);
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + ex4.Message);
			}
		}

		public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
		{
			try
			{
				// The input is stored before the call so InicializaServer can replay this login
				// after a reconnect.
				this.g_data_in = p_data_in;
				object[] output;
				int result = com.ProgramLogin((object[])p_data_in, out output, out p_txtError);
				p_data_out = output;
				return result;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex2)
			{
				// Communication and timeout failures are reported, not thrown: the result is 0,
				// p_data_out holds a boxed 0 and p_txtError the exception message.
				p_data_out = 0;
				p_txtError = ex2.Message;
				return 0;
			}
			catch (TimeoutException ex3)
			{
				p_data_out = 0;
				p_txtError = ex3.Message;
				return 0;
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.Message);
			}
		}

		public int Generic(object pDataIN, out object pDataOUT)
		{
			object[] input;
			// DBNull input is sent as {""}; anything else must already be an object[], and that
			// cast runs before the try.
			if (pDataIN is DBNull)
			{
				input = new object[]
				{
					""
				};
			}
			else
			{
				input = (object[])pDataIN;
			}
			try
			{
				object[] output;
				int result = com.Generic(input, out output);
				pDataOUT = output;
				return result;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex2)
			{
				// No retry here: the exception type name is combined with the fixed text in
				// Message, not with the exception's message.
				throw new COMException(ex2.GetType().FullName + Message);
			}
			catch (TimeoutException ex3)
			{
				throw new COMException(ex3.GetType().FullName + Message);
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + ex4.Message);
			}
		}

		public DateTime BuscarFechaServidor()
		{
			try
			{
				return com.BuscarFechaServidor();
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex2)
			{
				throw new COMException(ex2.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex3)
			{
				throw new COMException(ex3.GetType().FullName + "  " + Message);
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + "  " + ex4.Message);
			}
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			try
			{
				com.ActualizarSalidas(pStCodProg);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex2)
			{
				throw new COMException(ex2.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex3)
			{
				throw new COMException(ex3.GetType().FullName + "  " + Message);
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + "  " + ex4.Message);
			}
		}

		public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
		{
			try
			{
				object[] output;
				// pArrPrograma must be an object[]; this cast sits inside the try, so a mismatch
				// reaches COM through the catch-all handler.
				com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out output);
				pDataOUT = output;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex2)
			{
				throw new COMException(ex2.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex3)
			{
				throw new COMException(ex3.GetType().FullName + "  " + Message);
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + "  " + ex4.Message);
			}
		}

		public int GenerarRMT(object pDataIN)
		{
			try
			{
				return com.GenerarRMT((object[])pDataIN);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex2)
			{
				throw new COMException(ex2.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex3)
			{
				throw new COMException(ex3.GetType().FullName + "  " + Message);
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + "  " + ex4.Message);
			}
		}

		public void AsignaEmpresa(object pDataIN)
		{
			try
			{
				com.AsignaEmpresa((object[])pDataIN);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex2)
			{
				throw new COMException(ex2.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex3)
			{
				throw new COMException(ex3.GetType().FullName + "  " + Message);
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + "  " + ex4.Message);
			}
		}

		public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
		{
			object[] output;
			try
			{
				int result = com.EjecutarSQL((object[])pDataIN, out output, out pStError);
				pDataOUT = output;
				return result;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				// Same reconnect-and-retry scheme as AS_ApplyUpdates; the retry casts pDataIN
				// again and overwrites output and pStError.
				this.InicializaServer();
				int result2 = com.EjecutarSQL((object[])pDataIN, out output, out pStError);
				pDataOUT = output;
				return result2;
			}
			catch (TimeoutException)
			{
				this.InicializaServer();
				int result3 = com.EjecutarSQL((object[])pDataIN, out output, out pStError);
				pDataOUT = output;
				return result3;
			}
			catch (Exception ex4)
			{
				throw new COMException(ex4.GetType().FullName + "  " + ex4.Message);
			}
		}

		/// <summary>
		/// Fixed user-facing text that several communication and timeout handlers use in place of
		/// the exception message.
		/// </summary>
		private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

		/// <summary>
		/// COM activation by ProgId uses this parameterless constructor; no channel exists until
		/// Set_Appserver is called.
		/// </summary>
		public BelvoRio()
		{
		}

		/// <summary>
		/// Rebuilds the channel from the saved Set_Appserver arguments and replays the saved login;
		/// a login result of 1 is treated as failure and thrown with the login's error text.
		/// </summary>
		private void InicializaServer()
		{
			this.Set_Appserver(this.g_valueA, this.g_valueB);
			if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
			{
				throw new COMException(g_Txterror);
			}
		}

		public void Set_Appserver(string valueA, string valueB)
		{
			g_valueA = valueA;
			g_valueB = valueB;
			// Each call replaces com with a new channel built from the same two arguments.
			this.com = new ServiceWrapper<IBelvoRioWCF>(valueA, valueB).Channel;
		}

		void OnChannelFaulted(object sender, EventArgs e)
		{
		}

		public void Dispose()
		{
			// A faulted WCF channel is aborted because Close on it throws; a channel in any other
			// state is closed normally.
			if (com != null)
			{
				IClientChannel channel = (IClientChannel)com;
				if (channel.State == System.ServiceModel.CommunicationState.Faulted)
				{
					channel.Abort();
				}
				else
				{
					channel.Close();
				}
			}
		}
	}
}
