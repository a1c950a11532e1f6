/*
 * One wide row holding columns grouped by prefix for a solicitud, an article line, a voucher, a
 * purchase and a payment, filled by Entidad.Extract. A group whose columns are NULL or absent
 * leaves its ids at 0, its dates at DateTime.MinValue and its texts null, so IdPago 0 appears both
 * for a NULL and for a row without payment columns. Status comes from its text key and reads as
 * Todas when NULL.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class GenPdf2 : Entidad
    {
        public UInt32 IdSolicitud { get; set; }

        public DateTime Fecha { get; set; }

        public UInt32 IdProveedor { get; set; }

        public String Proveedor { get; set; }

        public String Observaciones { get; set; }

        public Decimal PorcentajeImpuesto { get; set; }

        public Decimal Impuesto { get; set; }

        public Decimal Importe { get; set; }

        public SolicitudNCStatus Status { get; set; }

        public UInt32 IdArticulo { get; set; }

        public UInt32 Cantidad { get; set; }

        public Decimal Unitario { get; set; }

        public Decimal ImpuestoArticulo { get; set; }

        public Decimal ImporteArticulo { get; set; }

        public UInt32 IdComprobante { get; set; }

        public String Serie { get; set; }

        public String Folio { get; set; }

        public String UUID { get; set; }

        public Decimal TotalComprobante { get; set; }

        public Decimal Monto { get; set; }

        public UInt32 IdCompra { get; set; }

        public String Factura { get; set; }

        public Decimal ImporteCompra { get; set; }

        public UInt32 IdPago { get; set; }

        public DateTime FechaPago { get; set; }

        public Decimal ImportePago { get; set; }

        public GenPdf2()
        {
        }

        public GenPdf2(IDataRecord record) : base(record)
        {
        }
    }
}
