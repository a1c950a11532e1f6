/*
 * Another list of ComprobanteProveedor, a class distinct from ComprobantesProveedor, so one cannot
 * be assigned to the other without copying the items.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ComprobanteProveedorCopySol2 : Entidades<ComprobanteProveedor>
    {
        public ComprobanteProveedorCopySol2()
        {
        }

        public ComprobanteProveedorCopySol2(Int32 capacity) : base(capacity)
        {
        }

        public ComprobanteProveedorCopySol2(IDataReader reader) : base(reader)
        {
        }
    }
}
