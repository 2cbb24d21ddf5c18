// Hace la parte del cliente COM: crea LanviLia.BelvoRio y recorre sus llamadas contra el servidor de aplicaciones.
// Argumentos: equipo puerto usuario clave empresa proveedor fila...
using System;
using System.Linq;
using System.Text;
using LanviLia;

/// <summary>
/// Runs one pass over the client with command-line arguments: args[0] and args[1] are the host and
/// port, args[2] and args[3] the login, args[4] the company, args[5] the provider name, and args[6]
/// onward the rows to write.
/// </summary>
class Ejemplo
{
	static void Main(string[] args)
	{
		BelvoRio belvo = new BelvoRio();
		belvo.Set_Appserver(args[0], args[1]);
		object datos;
		string error;
		// A result of 1 means the login was refused, and error holds the server's text; the
		// program releases the client and stops before any other call.
		if (belvo.ProgramLogin(new object[] { args[2], args[3] }, out datos, out error) == 1)
		{
			Console.WriteLine("Inicio de sesión rechazado: " + error);
			belvo.Dispose();
			return;
		}
		Console.WriteLine("Sesión iniciada: " + ((object[])datos)[0]);
		belvo.AsignaEmpresa(new object[] { args[4] });
		Console.WriteLine("Empresa asignada: " + args[4]);
		Console.WriteLine("Fecha del servidor: " + belvo.BuscarFechaServidor());
		int errores;
		object owner = null;
		// The rows from args[6] onward are joined with newlines and sent as one UTF-8 byte block,
		// so each argument becomes one row of provider args[5].
		belvo.AS_ApplyUpdates(args[5], Encoding.UTF8.GetBytes(string.Join("\n", args.Skip(6))), 0, out errores, ref owner);
		Console.WriteLine("Filas enviadas a " + args[5] + ", errores: " + errores);
		Console.WriteLine("Proveedores: " + belvo.AS_GetProviderNames());
		int filas;
		object parametros = DBNull.Value;
		// A Count of -1 asks for every stored row, and DBNull.Value is passed as the parameters,
		// as the tests do.
		object registros = belvo.AS_GetRecords(args[5], -1, out filas, 0, null, ref parametros, ref owner);
		Console.WriteLine(filas + " filas: " + Encoding.UTF8.GetString((byte[])registros).Replace("\n", " | "));
		// The statement is built from the provider name in args[5], and the first element of the
		// returned array is printed.
		belvo.EjecutarSQL(new object[] { "SELECT * FROM " + args[5] }, out datos, out error);
		Console.WriteLine("SQL: " + ((object[])datos)[0]);
		belvo.Dispose();
	}
}
