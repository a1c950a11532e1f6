using System;
using System.Data;

namespace Evlatia.Entities
{
    public class OrdenPagoProveedor : Entidad
    {
        public UInt32 Id { get; set; }

        public OrdenPagoProveedor()
        {
        }

        public OrdenPagoProveedor(IDataRecord record) : base(record)
        {
        }
    }
}
