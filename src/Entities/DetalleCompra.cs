/*
 * Purchase line row; Cantidad is UInt32, so Convert.ChangeType rounds a fractional quantity column
 * to even, turning 2.5 into 2, and throws OverflowException on a negative one.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class DetalleCompra : Entidad
    {
        public UInt32 Id { get; set; }

        public UInt32 IdCompra { get; set; }

        public UInt32 IdArticulo { get; set; }

        public UInt32 Cantidad { get; set; }

        public Decimal Unitario { get; set; }

        public Decimal Impuesto { get; set; }

        public Decimal Importe { get; set; }

        public UInt32 ModificadoPor { get; set; }

        public DetalleCompra()
        {
        }

        public DetalleCompra(IDataRecord record) : base(record)
        {
        }
    }
}
