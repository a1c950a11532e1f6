// Stand-in replacement of the maker's data framework (Zeion): runs commands.
using System;
using System.Data.Common;
using Zeion.Data.Commands;
using Zeion.Data.Wrappers;

namespace Zeion.Data
{
    public static class SqlHelper
    {
        public static DbDataReader ExecuteReader(ConnectionWrapper wrapper, Command command)
        {
            return command.Crear(wrapper.Connection, wrapper.Transaction).ExecuteReader();
        }

        public static DbDataReader ExecuteReader(DbConnection conexion, Command command)
        {
            return command.Crear(conexion, null).ExecuteReader();
        }

        public static Int32 ExecuteNonQuery(ConnectionWrapper wrapper, Command command)
        {
            return command.Crear(wrapper.Connection, wrapper.Transaction).ExecuteNonQuery();
        }
    }
}

namespace Zeion.Exceptions
{
    public class ZeionException : Exception
    {
        public ZeionException(String message) : base(message)
        {
        }
    }
}
