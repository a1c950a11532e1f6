/*
 * List type of Compra.Detalles, one DetalleCompra per reader row; an empty reader gives Count 0.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class DetallesCompra : Entidades<DetalleCompra>
    {
        public DetallesCompra()
        {
        }

        public DetallesCompra(Int32 capacity) : base(capacity)
        {
        }

        public DetallesCompra(IDataReader reader) : base(reader)
        {
        }
    }
}
