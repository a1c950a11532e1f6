using System;
using System.Data;

namespace Evlatia.Entities
{
    /// <summary>
    /// A payment order: the cheque or transfer issued for a supplier payment, with what it pays.
    /// </summary>
    public class OrdenPagoProveedor : ChequeProveedor
    {
        public UInt32 IdCompra { get; set; }

        public UInt32 IdProveedor { get; set; }

        public Decimal Importe { get; set; }

        public OrdenPagoProveedor()
        {
        }

        public OrdenPagoProveedor(IDataRecord record) : base(record)
        {
        }
    }
}
