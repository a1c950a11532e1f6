/*
 * Collection of Proveedor on Entidades<Proveedor>; the three constructors forward capacity or
 * reader to the base unchanged.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class Proveedores : Entidades<Proveedor>
    {
        public Proveedores()
        {
        }

        public Proveedores(Int32 capacity) : base(capacity)
        {
        }

        public Proveedores(IDataReader reader) : base(reader)
        {
        }
    }
}
