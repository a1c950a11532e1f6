/*
 * Row relating IdSolicitud to IdComprobante and IdProveedor, with a decimal Monto, the UUID text
 * and a decimal Saldo; plain settable properties, and the record constructor defers to Entidad.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudCFDI : Entidad
    {
        public UInt32 IdSolicitud { get; set; }

        public UInt32 IdComprobante { get; set; }

        public UInt32 IdProveedor { get; set; }

        public Decimal Monto { get; set; }

        public String UUID { get; set; }

        public Decimal Saldo { get; set; }

        public SolicitudCFDI()
        {
        }

        public SolicitudCFDI(IDataRecord record) : base(record)
        {
        }
    }
}
