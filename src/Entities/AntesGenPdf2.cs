/*
 * Row entity: the record constructor lets Entidad.Extract copy each column into the property of
 * the same name, ignoring case, and a NULL column gives 0 or null.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class AntesGenPdf2 : Entidad
    {
        public UInt32 IdSolicitud { get; set; }

        public UInt32 IdProveedor { get; set; }

        public String Proveedor { get; set; }

        public Decimal Importe { get; set; }

        public UInt32 Comprobantes { get; set; }

        public Decimal MontoComprobantes { get; set; }

        public Decimal Saldo { get; set; }

        public AntesGenPdf2()
        {
        }

        public AntesGenPdf2(IDataRecord record) : base(record)
        {
        }
    }
}
