/*
 * Reads suppliers through named commands, using a ConnectionWrapper built from
 * Globales.ConnectionString and an optional caller connection. These methods take no transaction
 * argument, unlike the saving methods. The lookup by id reads one row into a Proveedor and returns
 * null when no row comes back. The search overloads bind name, RFC, phones, emails, contact,
 * status and paging values, then hand the whole reader to the Proveedores constructor. That
 * constructor has to finish reading before the using blocks dispose the reader and wrapper.
 */
using Evlatia.DataLibrary.Configuration;
using Evlatia.Entities;
using System;
using System.Data;
using System.Data.Common;
using Zeion.Data;
using Zeion.Data.Wrappers;

namespace Evlatia.DataLibrary.Data
{
    public partial class DAProveedores
	{
		public static Proveedor Obtener(UInt32 id, DbConnection conexion = null)
		{
			Zeion.Data.Commands.Command command = Zeion.Data.Commands.CommandsHelper.GetCommand("Proveedores.ObtenerPorId");
			command["P_Id"] = id;

			using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
			using (IDataReader reader = SqlHelper.ExecuteReader(wrapper, command))
			{
				if (reader.Read())
					return new Proveedor(reader);
			}

			return null;
		}

		/// <summary>
		/// Status defaults to Activo and both paging values default to 0. They are passed to the
		/// command unchanged, so the command decides what 0 means.
		/// </summary>
		public static Proveedores Obtener(String nombre, String rfc, String telefonos, String emails, String contacto,
									Status status = Status.Activo, UInt32 pagina = 0, UInt32 registros = 0, DbConnection conexion = null)
		{
			Zeion.Data.Commands.Command command = Zeion.Data.Commands.CommandsHelper.GetCommand("Proveedores.Obtener");
			command["P_Nombre"] = nombre;
			command["P_Rfc"] = rfc;
			command["P_Telefonos"] = telefonos;
			command["P_Emails"] = emails;
			command["P_Contacto"] = contacto;
			command["P_CveStatus"] = StatusHelper.ToString(status);
			command["P_Pagina"] = pagina;
			command["P_Registros"] = registros;

			using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
			using (IDataReader reader = SqlHelper.ExecuteReader(wrapper, command))
			{
				// The collection is built while the reader is still open. The reader is disposed
				// as soon as this returns, so any rows not read by then are lost.
				return new Proveedores(reader);
			}
		}

		/// <summary>
		/// Uses the same command and parameters as the field-based overload, but reads the filters
		/// from request, so request must not be null. Status comes from request.Status and has no
		/// Activo default here.
		/// </summary>
		public static Proveedores Obtener(Proveedor request, UInt32 pagina = 0, UInt32 registros = 0, DbConnection conexion = null)
		{
			Zeion.Data.Commands.Command command = Zeion.Data.Commands.CommandsHelper.GetCommand("Proveedores.Obtener");
			command["P_Nombre"] = request.Nombre;
			command["P_Rfc"] = request.RFC;
			command["P_Telefonos"] = request.Telefonos;
			command["P_Emails"] = request.Emails;
			command["P_Contacto"] = request.Contacto;
			command["P_CveStatus"] = StatusHelper.ToString(request.Status);
			command["P_Pagina"] = pagina;
			command["P_Registros"] = registros;

			using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
			using (IDataReader reader = SqlHelper.ExecuteReader(wrapper, command))
			{
				return new Proveedores(reader);
			}
		}

		public static Proveedores ObtenerActivos(Proveedor request, UInt32 pagina = 0, UInt32 registros = 0, DbConnection conexion = null)
		{
			// Uses a separate command, "Proveedores.Obteneractivos", with the same parameter set.
			// P_CveStatus is still bound from request.Status.
			Zeion.Data.Commands.Command command = Zeion.Data.Commands.CommandsHelper.GetCommand("Proveedores.Obteneractivos");
			command["P_Nombre"] = request.Nombre;
			command["P_Rfc"] = request.RFC;
			command["P_Telefonos"] = request.Telefonos;
			command["P_Emails"] = request.Emails;
			command["P_Contacto"] = request.Contacto;
			command["P_CveStatus"] = StatusHelper.ToString(request.Status);
			command["P_Pagina"] = pagina;
			command["P_Registros"] = registros;

			using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
			using (IDataReader reader = SqlHelper.ExecuteReader(wrapper, command))
			{
				return new Proveedores(reader);
			}
		}
	}
}
