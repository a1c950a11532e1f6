/*
 * Collection of PagoProveedor built on Entidades<PagoProveedor>; its three constructors only
 * forward to the base and add nothing.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class PagosProveedor : Entidades<PagoProveedor>
    {
        public PagosProveedor()
        {
        }

        public PagosProveedor(Int32 capacity) : base(capacity)
        {
        }

        public PagosProveedor(IDataReader reader) : base(reader)
        {
        }
    }
}
