/*
 * Separate list class over ComprobanteProveedor, filled the same way as ComprobantesProveedor but
 * not assignable to it.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ComprobantesProveedorC : Entidades<ComprobanteProveedor>
    {
        public ComprobantesProveedorC()
        {
        }

        public ComprobantesProveedorC(Int32 capacity) : base(capacity)
        {
        }

        public ComprobantesProveedorC(IDataReader reader) : base(reader)
        {
        }
    }
}
