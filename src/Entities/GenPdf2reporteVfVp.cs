/*
 * Report row filled by Entidad.Extract with two enum states from text keys: a NULL StatusSolicitud
 * reads as Todas and a NULL StatusPago as Desconocido. The three DateTime properties become
 * DateTime.MinValue on NULL, so a payment with no FechaPago shows that minimum value.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class GenPdf2reporteVfVp : Entidad
    {
        public UInt32 IdProveedor { get; set; }

        public String Proveedor { get; set; }

        public UInt32 IdCompra { get; set; }

        public String Factura { get; set; }

        public DateTime FechaFactura { get; set; }

        public Decimal ImporteCompra { get; set; }

        public Decimal Pagado { get; set; }

        public UInt32 IdSolicitud { get; set; }

        public Decimal ImporteSolicitud { get; set; }

        public SolicitudNCStatus StatusSolicitud { get; set; }

        public UInt32 IdPago { get; set; }

        public DateTime FechaProgramada { get; set; }

        public DateTime FechaPago { get; set; }

        public Decimal ImportePago { get; set; }

        public StatusPagoProveedor StatusPago { get; set; }

        public GenPdf2reporteVfVp()
        {
        }

        public GenPdf2reporteVfVp(IDataRecord record) : base(record)
        {
        }
    }
}
