using System;
using Evlatia.DataLibrary;
using Evlatia.DataLibrary.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evlatia.DataLibrary.Tests
{
    /// <summary>
    /// Points the library at the MariaDB that db/start loaded (EVLATIA_DB names the database) and opens
    /// a session with every permission; a test that needs fewer opens its own.
    /// </summary>
    public abstract class BaseDatos
    {
        public const UInt32 Empleado = 7;

        protected BaseDatos()
        {
            Globales.ConnectionString = String.Format(
                "Server=127.0.0.1;Port=3306;Database={0};User ID=evlatia;Password=evlatia",
                Environment.GetEnvironmentVariable("EVLATIA_DB") ?? "evlatia");
            SesionCompleta();
        }

        protected static void SesionCompleta()
        {
            BMPersonal.AbrirSesion(Empleado,
                Privilegios.PERMISO_GENERAR_ORDEN_COMPRA,
                Privilegios.PERMISO_GENERAR_COMPRA,
                Privilegios.PERMISO_CAMBIO_COSTO,
                Privilegios.PERMISO_CAJA_APLICAR_PAGOS);
        }

        /// <summary>A text no other test uses, to find its own rows.</summary>
        protected static String Unico(String prefijo)
        {
            return prefijo + Guid.NewGuid().ToString("N").Substring(0, 10);
        }
    }
}
