/*
 * Enums stored as text keys in status and type columns, each with a helper that turns a member
 * into its key through Claves.ToString: the member name in capitals, e.g.
 * StatusPagoProveedor.Programado gives "PROGRAMADO". Claves.Parse reads keys back ignoring case,
 * so keys round-trip; renaming a member changes its key, while reordering members changes only
 * their numeric values and which member is the default. A NULL column or a new entity takes the
 * zero member, the first one listed.
 */
using System;

namespace Evlatia.Entities
{
    public enum Status
    {
        Activo,
        Cancelado
    }

    /// <summary>
    /// Gives the same key as Claves.ToString, e.g. "CANCELADO" for Status.Cancelado.
    /// </summary>
    public static class StatusHelper
    {
        public static String ToString(Status valor)
        {
            return Claves.ToString(valor);
        }
    }

    public enum StatusProcesado
    {
        Alta,
        Finalizado,
        Cancelado
    }

    public static class StatusProcesadoHelper
    {
        public static String ToString(StatusProcesado valor)
        {
            return Claves.ToString(valor);
        }
    }

    public enum StatusOrdenCompra
    {
        Alta,
        Cancelado
    }

    public static class StatusOrdenCompraHelper
    {
        public static String ToString(StatusOrdenCompra valor)
        {
            return Claves.ToString(valor);
        }
    }

    /// <summary>
    /// Desconocido comes first, so a payment read with a NULL status shows as Desconocido rather
    /// than as any other state.
    /// </summary>
    public enum StatusPagoProveedor
    {
        Desconocido,
        Programado,
        Autorizado,
        Pagado,
        Cancelado
    }

    public static class StatusPagoProveedorHelper
    {
        public static String ToString(StatusPagoProveedor valor)
        {
            return Claves.ToString(valor);
        }
    }

    public enum StatusComprobanteProveedor
    {
        Pendiente,
        Pagado,
        Cancelado
    }

    public static class StatusComprobanteProveedorHelper
    {
        public static String ToString(StatusComprobanteProveedor valor)
        {
            return Claves.ToString(valor);
        }
    }

    /// <summary>
    /// Claves.Parse also accepts digits, so a column holding "2" reads as Aplicada, by position.
    /// </summary>
    public enum SolicitudNCStatus
    {
        Todas,
        Procesamiento,
        Aplicada,
        Cancelada
    }

    public static class SolicitudNCStatusHelper
    {
        public static String ToString(SolicitudNCStatus valor)
        {
            return Claves.ToString(valor);
        }
    }

    /// <summary>
    /// The key of CompraNormal is COMPRANORMAL, with no separator between the two words.
    /// </summary>
    public enum SolicitudNCOrigen
    {
        Proveedores,
        Compras,
        CompraNormal,
        Servicio
    }

    public static class SolicitudNCOrigenHelper
    {
        public static String ToString(SolicitudNCOrigen valor)
        {
            return Claves.ToString(valor);
        }
    }

    public enum TipoOrdenCompra
    {
        Ninguno,
        Sucursal,
        Almacen
    }

    public static class TipoOrdenCompraHelper
    {
        public static String ToString(TipoOrdenCompra valor)
        {
            return Claves.ToString(valor);
        }
    }

    public enum TipoPagoProveedor
    {
        Ninguno,
        Contado,
        Credito
    }

    public static class TipoPagoProveedorHelper
    {
        public static String ToString(TipoPagoProveedor valor)
        {
            return Claves.ToString(valor);
        }
    }

    public enum TipoComprobanteProveedor
    {
        Ninguno,
        Ingreso,
        Egreso
    }

    public static class TipoComprobanteProveedorHelper
    {
        public static String ToString(TipoComprobanteProveedor valor)
        {
            return Claves.ToString(valor);
        }
    }

    /// <summary>
    /// Has no neutral first member, so a NULL tax type reads as Retencion.
    /// </summary>
    public enum TipoImpuesto
    {
        Retencion,
        Traslado
    }

    public static class TipoImpuestoHelper
    {
        public static String ToString(TipoImpuesto valor)
        {
            return Claves.ToString(valor);
        }
    }
}
