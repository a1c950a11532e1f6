/*
 * Runs the "Proveedores.Guardar" and "Proveedores.Cancelar" commands, binds their P_ parameters,
 * and reads back the first row each one returns. Every call runs through an
 * AutoCommitTransactionWrapper built from Globales.ConnectionString and the optional connection
 * and transaction the caller passes in. Both Guardar overloads bind the same command and parameter
 * set. One builds a new Proveedor from the row, while the other refills the caller's instance.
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
		public static Proveedor Guardar(UInt32 id, String nombre, String rfc, String telefonos, String emails, String contacto, Status status, UInt32 usuario, DbConnection conexion = null, DbTransaction transaccion = null)
		{
			Zeion.Data.Commands.Command command = Zeion.Data.Commands.CommandsHelper.GetCommand("Proveedores.Guardar");
			command["P_Id"] = id;
			command["P_Nombre"] = nombre;
			command["P_Rfc"] = rfc;
			command["P_Telefonos"] = telefonos;
			command["P_Emails"] = emails;
			command["P_Contacto"] = contacto;
			// StatusHelper.ToString turns the Status enum into text before binding, so P_CveStatus
			// gets that text and not the enum value.
			command["P_CveStatus"] = StatusHelper.ToString(status);
			command["P_Usuario"] = usuario;

			using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
			using (IDataReader reader = SqlHelper.ExecuteReader(wrapper, command))
			{
				// Only the first row is read. If the command returns no rows, control falls
				// through and the method returns null.
				if (reader.Read())
					return new Proveedor(reader);
			}

			return null;
		}

		public static Boolean Guardar(ref Proveedor registro, DbConnection conexion = null, DbTransaction transaccion = null)
		{
			Zeion.Data.Commands.Command command = Zeion.Data.Commands.CommandsHelper.GetCommand("Proveedores.Guardar");
			command["P_Id"] = registro.Id;
			command["P_Nombre"] = registro.Nombre;
			command["P_Rfc"] = registro.RFC;
			command["P_Telefonos"] = registro.Telefonos;
			command["P_Emails"] = registro.Emails;
			command["P_Contacto"] = registro.Contacto;
			command["P_CveStatus"] = StatusHelper.ToString(registro.Status);
			// ModificadoPor fills P_Usuario, which the other overload takes from its usuario
			// argument.
			command["P_Usuario"] = registro.ModificadoPor;

			using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
			using (IDataReader reader = SqlHelper.ExecuteReader(wrapper, command))
			{
				if (reader.Read())
				{
					// Extract overwrites the passed instance with the returned row, so the caller
					// sees those values through the ref argument. If no row comes back, the
					// instance is left unchanged and the method returns false.
					registro.Extract(reader);
					return true;
				}
			}

			return false;
		}

		public static Proveedor Cancelar(UInt32 id, UInt32 idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
		{
			Zeion.Data.Commands.Command command = Zeion.Data.Commands.CommandsHelper.GetCommand("Proveedores.Cancelar");
			command["P_Id"] = id;
			command["P_Usuario"] = idUsuario;

			using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
			using (IDataReader reader = SqlHelper.ExecuteReader(wrapper, command))
			{
				// Returns the row the cancel command produces, or null when it returns nothing.
				if (reader.Read())
					return new Proveedor(reader);
			}

			return null;
		}
	}
}
