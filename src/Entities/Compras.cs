/*
 * List of Compra read from every row of a reader; an empty result gives an empty list, not null.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class Compras : Entidades<Compra>
    {
        public Compras()
        {
        }

        public Compras(Int32 capacity) : base(capacity)
        {
        }

        public Compras(IDataReader reader) : base(reader)
        {
        }
    }
}
