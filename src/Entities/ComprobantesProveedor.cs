/*
 * List of ComprobanteProveedor whose items come back with Impuestos and Conceptos null unless a
 * column shares their name.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ComprobantesProveedor : Entidades<ComprobanteProveedor>
    {
        public ComprobantesProveedor()
        {
        }

        public ComprobantesProveedor(Int32 capacity) : base(capacity)
        {
        }

        public ComprobantesProveedor(IDataReader reader) : base(reader)
        {
        }
    }
}
