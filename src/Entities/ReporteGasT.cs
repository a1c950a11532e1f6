/*
 * Flat row tying a payment (IdPago) to a purchase, its Factura text, supplier id and name,
 * scheduled and paid dates, Importe, IdMetodoPago and a StatusPagoProveedor; properties carry no
 * checks and the record constructor only hands the record to Entidad.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ReporteGasT : Entidad
    {
        public UInt32 IdPago { get; set; }

        public UInt32 IdCompra { get; set; }

        public String Factura { get; set; }

        public UInt32 IdProveedor { get; set; }

        public String Proveedor { get; set; }

        public DateTime FechaProgramada { get; set; }

        public DateTime FechaPago { get; set; }

        public Decimal Importe { get; set; }

        public UInt32 IdMetodoPago { get; set; }

        public StatusPagoProveedor Status { get; set; }

        public ReporteGasT()
        {
        }

        public ReporteGasT(IDataRecord record) : base(record)
        {
        }
    }
}
