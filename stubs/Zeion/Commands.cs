// Stand-in replacement of the maker's data framework (Zeion): named commands run as stored procedures.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using MySqlConnector;
using Zeion.Data.Wrappers;

namespace Zeion.Data.Commands
{
    public static class CommandsHelper
    {
        /// <summary>The command for the stored procedure of that name, its dot turned into an underscore.</summary>
        public static Command GetCommand(String name)
        {
            return new Command(name.Replace('.', '_'));
        }
    }

    public class Command
    {
        readonly String procedimiento;

        internal Command(String procedimiento)
        {
            this.procedimiento = procedimiento;
        }

        /// <summary>Parameters set so far, by name without regard to case.</summary>
        public Dictionary<String, DbParameter> Parameters { get; } = new Dictionary<String, DbParameter>(StringComparer.OrdinalIgnoreCase);

        public Object this[String name]
        {
            get { return Parameters.TryGetValue(name, out DbParameter p) ? p.Value : null; }
            set
            {
                if (!Parameters.TryGetValue(name, out DbParameter p))
                    Parameters[name] = p = new MySqlParameter(name, null);
                p.Value = value ?? DBNull.Value;
            }
        }

        /// <summary>Builds the call with every parameter the procedure declares; one the caller did not set goes as NULL.</summary>
        internal MySqlCommand Crear(DbConnection conexion, DbTransaction transaccion)
        {
            MySqlCommand comando = new MySqlCommand(procedimiento, (MySqlConnection)conexion, (MySqlTransaction)(transaccion ?? ConnectionWrapper.Abierta(conexion)))
            {
                CommandType = CommandType.StoredProcedure
            };
            MySqlCommandBuilder.DeriveParameters(comando);
            foreach (MySqlParameter p in comando.Parameters)
            {
                p.Value = Parameters.TryGetValue(p.ParameterName.TrimStart('@'), out DbParameter dado) ? dado.Value : DBNull.Value;
                if (dado != null)
                    dado.Direction = p.Direction;
            }
            return comando;
        }

        Object Salida(MySqlCommand comando, String outName)
        {
            foreach (MySqlParameter p in comando.Parameters)
            {
                if (String.Equals(p.ParameterName.TrimStart('@'), outName, StringComparison.OrdinalIgnoreCase))
                    return p.Value;
            }
            throw new ArgumentException("El comando " + procedimiento + " no tiene el parámetro " + outName);
        }

        /// <summary>Runs the command in the wrapper's connection and transaction and reads an output parameter.</summary>
        public UInt32 GetUInt(ConnectionWrapper wrapper, String outName)
        {
            MySqlCommand comando = Crear(wrapper.Connection, wrapper.Transaction);
            comando.ExecuteNonQuery();
            Object valor = Salida(comando, outName);
            return valor == null || valor is DBNull ? 0 : Convert.ToUInt32(valor);
        }

        /// <summary>Runs the command in the caller's connection and transaction, or in its own committed one.</summary>
        public UInt32 GetUInt(String connectionString, String outName, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(connectionString, conexion, transaccion))
                return GetUInt(wrapper, outName);
        }

        public UInt32 GetUIntWithCommit(String connectionString, String outName, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            return GetUInt(connectionString, outName, conexion, transaccion);
        }

        /// <summary>Runs the command and commits it (unless it joins the caller's transaction); false when the database refuses it.</summary>
        public Boolean TryCommit(String connectionString, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            try
            {
                using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(connectionString, conexion, transaccion))
                    SqlHelper.ExecuteNonQuery(wrapper, this);
                return true;
            }
            catch (MySqlException)
            {
                return false;
            }
        }
    }
}
