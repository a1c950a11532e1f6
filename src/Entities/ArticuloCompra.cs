/*
 * Row entity filled by Entidad.Extract; an IdArticulo column holding a negative number throws
 * OverflowException when it is converted to UInt32.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ArticuloCompra : Entidad
    {
        public UInt32 IdArticulo { get; set; }

        public Decimal Costo { get; set; }

        public ArticuloCompra()
        {
        }

        public ArticuloCompra(IDataRecord record) : base(record)
        {
        }
    }
}
