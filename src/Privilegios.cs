using System;

namespace Evlatia.DataLibrary
{
    /// <summary>
    /// Permission checks against the session of BMPersonal.
    /// </summary>
    public static class Privilegios
    {
        public const String PERMISO_GENERAR_ORDEN_COMPRA = "GENERAR_ORDEN_COMPRA";
        public const String PERMISO_GENERAR_COMPRA = "GENERAR_COMPRA";
        public const String PERMISO_CAMBIO_COSTO = "CAMBIO_COSTO";
        public const String PERMISO_CAJA_APLICAR_PAGOS = "CAJA_APLICAR_PAGOS";

        /// <summary>
        /// Returns the id of the employee in session when the permission is granted to that employee.
        /// </summary>
        /// <exception cref="Zeion.Exceptions.ZeionException">The permission is not granted.</exception>
        public static UInt32 ValidarPermiso(String permiso, String mensaje = null)
        {
            if (!BMPersonal.TienePermiso(permiso))
                throw new Zeion.Exceptions.ZeionException(mensaje ?? String.Format("El empleado en sesión no tiene el permiso {0}.", permiso));

            return BMPersonal.ObtenerIdEmpleadoEnSesion();
        }
    }
}
