/*
 * List type of OrdenCompra.Detalles; the reader constructor calls Read itself, so the reader must
 * be positioned before the first wanted row.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class DetallesOrdenCompra : Entidades<DetalleOrdenCompra>
    {
        public DetallesOrdenCompra()
        {
        }

        public DetallesOrdenCompra(Int32 capacity) : base(capacity)
        {
        }

        public DetallesOrdenCompra(IDataReader reader) : base(reader)
        {
        }
    }
}
