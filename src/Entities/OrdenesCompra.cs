/*
 * List of OrdenCompra read row by row; the Detalles of each order is still null after reading.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class OrdenesCompra : Entidades<OrdenCompra>
    {
        public OrdenesCompra()
        {
        }

        public OrdenesCompra(Int32 capacity) : base(capacity)
        {
        }

        public OrdenesCompra(IDataReader reader) : base(reader)
        {
        }
    }
}
