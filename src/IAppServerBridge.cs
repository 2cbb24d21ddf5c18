/*
 * Declares the COM-visible operations BelvoRio offers beyond Midas.IAppServer, each mirroring an
 * IBelvoRioWCF operation.
 */
using System;
using System.Runtime.InteropServices;

[Guid("0CA86CC6-14E8-4306-B9D7-D52647F643D0"), ComVisible(true)]
public interface IAppServerBridge
{
	/// <summary>
	/// Must be called before the others; it builds the service channel they use.
	/// </summary>
	void Set_Appserver(string valueA, string valueB);

	int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

	int Generic(object pDataIN, out object pDataOUT);

	DateTime BuscarFechaServidor();

	void ActualizarSalidas(string pStCodProg);

	void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

	int GenerarRMT(object pDataIN);

	void AsignaEmpresa(object pDataIN);

	int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
}
