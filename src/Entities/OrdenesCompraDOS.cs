/*
 * Second list class over OrdenCompra, built the same way as OrdenesCompra but a separate type.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class OrdenesCompraDOS : Entidades<OrdenCompra>
    {
        public OrdenesCompraDOS()
        {
        }

        public OrdenesCompraDOS(Int32 capacity) : base(capacity)
        {
        }

        public OrdenesCompraDOS(IDataReader reader) : base(reader)
        {
        }
    }
}
