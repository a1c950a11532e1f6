/*
 * Supplier payment row filled by Entidad.Extract. Tipo and Status come from text keys and read as
 * Ninguno and Desconocido when NULL; IdReferencia and IdComprobante become 0 on NULL, and
 * Vencimiento and FechaProgramada become DateTime.MinValue. Importe and ImporteAutorizado are
 * separate columns, and nothing here ties one to the other.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class PagoProveedor : Entidad
    {
        public UInt32 Id { get; set; }

        public UInt32 IdCompra { get; set; }

        public UInt32 IdReferencia { get; set; }

        public UInt32 IdComprobante { get; set; }

        public String Factura { get; set; }

        public DateTime FechaProgramada { get; set; }

        public DateTime Vencimiento { get; set; }

        public Decimal Importe { get; set; }

        public Decimal ImporteAutorizado { get; set; }

        public UInt32 IdMetodoPago { get; set; }

        public String Observaciones { get; set; }

        public TipoPagoProveedor Tipo { get; set; }

        public StatusPagoProveedor Status { get; set; }

        public UInt32 CreadoPor { get; set; }

        public UInt32 ModificadoPor { get; set; }

        public PagoProveedor()
        {
        }

        public PagoProveedor(IDataRecord record) : base(record)
        {
        }
    }
}
