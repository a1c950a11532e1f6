/*
 * Purchase-order line row filled by Entidad.Extract; a NULL Status reads as
 * StatusOrdenCompra.Alta, the zero member, and a quantity column of 3.5 is rounded to even, giving
 * 4, on conversion to UInt32.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class DetalleOrdenCompra : Entidad
    {
        public UInt32 Id { get; set; }

        public UInt32 IdOrden { get; set; }

        public UInt32 IdArticulo { get; set; }

        public UInt32 Cantidad { get; set; }

        public Decimal Unitario { get; set; }

        public Decimal Impuesto { get; set; }

        public Decimal Importe { get; set; }

        public StatusOrdenCompra Status { get; set; }

        public UInt32 ModificadoPor { get; set; }

        public DetalleOrdenCompra()
        {
        }

        public DetalleOrdenCompra(IDataRecord record) : base(record)
        {
        }
    }
}
