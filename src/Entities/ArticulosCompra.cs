/*
 * List of ArticuloCompra; the reader constructor reads to the end but does not close the reader,
 * so the caller still owns it.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ArticulosCompra : Entidades<ArticuloCompra>
    {
        public ArticulosCompra()
        {
        }

        public ArticulosCompra(Int32 capacity) : base(capacity)
        {
        }

        public ArticulosCompra(IDataReader reader) : base(reader)
        {
        }
    }
}
