/*
 * Row of IdSolicitud, IdComprobante, a decimal Monto and Total, which unlike Monto is an unsigned
 * integer; data only, record constructor defers to Entidad.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudLammarrowsTotal : Entidad
    {
        public UInt32 IdSolicitud { get; set; }

        public UInt32 IdComprobante { get; set; }

        public Decimal Monto { get; set; }

        public UInt32 Total { get; set; }

        public SolicitudLammarrowsTotal()
        {
        }

        public SolicitudLammarrowsTotal(IDataRecord record) : base(record)
        {
        }
    }
}
