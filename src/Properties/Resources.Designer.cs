using System;
using System.Globalization;
using System.Resources;

namespace Evlatia.DataLibrary.Properties
{
    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    public static class Resources
    {
        static readonly ResourceManager manager = new ResourceManager("Evlatia.DataLibrary.Properties.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }

        public static String SinPermisoCambioCosto => manager.GetString("SinPermisoCambioCosto", Culture);
        public static String DetalleOrdenNoGuardada => manager.GetString("DetalleOrdenNoGuardada", Culture);
        public static String DetalleCompraNoGuardada => manager.GetString("DetalleCompraNoGuardada", Culture);
        public static String CompraNoExiste => manager.GetString("CompraNoExiste", Culture);
        public static String SolicitudNCCanceladaNoEdicion => manager.GetString("SolicitudNCCanceladaNoEdicion", Culture);
        public static String SolicitudNCAplicadaNoEdicion => manager.GetString("SolicitudNCAplicadaNoEdicion", Culture);
        public static String SolicitudNCNoComprobanteNoProcesar => manager.GetString("SolicitudNCNoComprobanteNoProcesar", Culture);
        public static String SolicitudNCNoExiste => manager.GetString("SolicitudNCNoExiste", Culture);
    }
}
