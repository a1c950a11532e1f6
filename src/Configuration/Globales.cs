using System;

namespace Evlatia.DataLibrary.Configuration
{
    /// <summary>
    /// Settings of the library.
    /// </summary>
    public static class Globales
    {
        /// <summary>
        /// Connection string of the MariaDB database that holds the purchasing schema (src/Sql).
        /// </summary>
        public static String ConnectionString { get; set; }
    }
}
