// Stand-in for the host application's sign-in: it keeps the session that the calling application opened.
using System;
using System.Collections.Generic;

namespace Evlatia.DataLibrary
{
    /// <summary>
    /// The employee whose session the calling application opened, with the permissions granted to that employee.
    /// </summary>
    public static class BMPersonal
    {
        static UInt32 idEmpleado;
        static HashSet<String> permisos = new HashSet<String>();

        /// <summary>
        /// Opens the session of an employee with the permissions granted to that employee.
        /// </summary>
        public static void AbrirSesion(UInt32 empleado, params String[] permisosOtorgados)
        {
            idEmpleado = empleado;
            permisos = new HashSet<String>(permisosOtorgados);
        }

        /// <summary>
        /// Id of the employee in session, 0 when none is open.
        /// </summary>
        public static UInt32 ObtenerIdEmpleadoEnSesion()
        {
            return idEmpleado;
        }

        internal static Boolean TienePermiso(String permiso)
        {
            return permisos.Contains(permiso);
        }
    }
}
