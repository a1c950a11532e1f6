// Stand-in replacement of the maker's data framework (Zeion): connection and transaction wrappers.
using System;
using System.Data.Common;
using System.Runtime.CompilerServices;
using MySqlConnector;

namespace Zeion.Data.Wrappers
{
    /// <summary>Uses the connection given, or opens (and later closes) its own.</summary>
    public class ConnectionWrapper : IDisposable
    {
        // Transactions begun by a wrapper, by connection, so a wrapper handed only the connection joins them.
        static readonly ConditionalWeakTable<DbConnection, DbTransaction> abiertas = new ConditionalWeakTable<DbConnection, DbTransaction>();

        readonly Boolean propia;

        public ConnectionWrapper(String connectionString, DbConnection conexion = null)
        {
            Connection = conexion;
            if (Connection == null)
            {
                MySqlConnectionStringBuilder cs = new MySqlConnectionStringBuilder(connectionString) { IgnoreCommandTransaction = true };
                Connection = new MySqlConnection(cs.ConnectionString);
                Connection.Open();
                propia = true;
            }
        }

        public DbConnection Connection { get; }

        public DbTransaction Transaction { get; protected set; }

        internal static DbTransaction Abierta(DbConnection conexion)
        {
            return conexion != null && abiertas.TryGetValue(conexion, out DbTransaction t) && t.Connection != null ? t : null;
        }

        internal static void Registrar(DbConnection conexion, DbTransaction transaccion)
        {
            abiertas.AddOrUpdate(conexion, transaccion);
        }

        public virtual void Dispose()
        {
            if (propia)
                Connection.Dispose();
        }
    }

    /// <summary>Joins the transaction given (or open on the connection), else begins its own; disposal without Commit rolls its own back.</summary>
    public class TransactionWrapper : ConnectionWrapper
    {
        readonly Boolean propia;
        Boolean terminada;

        public TransactionWrapper(String connectionString, DbConnection conexion = null, DbTransaction transaccion = null)
            : base(connectionString, conexion ?? transaccion?.Connection)
        {
            Transaction = transaccion ?? Abierta(Connection);
            if (Transaction == null)
            {
                Transaction = Connection.BeginTransaction();
                Registrar(Connection, Transaction);
                propia = true;
            }
        }

        public void Commit()
        {
            if (propia && !terminada)
            {
                Transaction.Commit();
                terminada = true;
            }
        }

        public override void Dispose()
        {
            if (propia && !terminada)
            {
                terminada = true;
                if (Transaction.Connection != null)
                    Transaction.Rollback();
            }
            base.Dispose();
        }
    }

    /// <summary>Same as TransactionWrapper, but commits its own transaction on disposal.</summary>
    public class AutoCommitTransactionWrapper : TransactionWrapper
    {
        public AutoCommitTransactionWrapper(String connectionString, DbConnection conexion = null, DbTransaction transaccion = null)
            : base(connectionString, conexion, transaccion)
        {
        }

        public override void Dispose()
        {
            Commit();
            base.Dispose();
        }
    }
}
