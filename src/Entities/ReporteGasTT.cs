using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ReporteGasTT : Entidad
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

        public UInt32 IdSolicitud { get; set; }

        public Decimal ImporteSolicitud { get; set; }

        public String FolioCheque { get; set; }

        public ReporteGasTT()
        {
        }

        public ReporteGasTT(IDataRecord record) : base(record)
        {
        }
    }
}
