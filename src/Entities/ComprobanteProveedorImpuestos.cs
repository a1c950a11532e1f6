/*
 * List of ComprobanteProveedorImpuesto read from a reader; each row becomes a separate entity even
 * when two rows carry the same Id, since nothing here removes duplicates.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ComprobanteProveedorImpuestos : Entidades<ComprobanteProveedorImpuesto>
    {
        public ComprobanteProveedorImpuestos()
        {
        }

        public ComprobanteProveedorImpuestos(Int32 capacity) : base(capacity)
        {
        }

        public ComprobanteProveedorImpuestos(IDataReader reader) : base(reader)
        {
        }
    }
}
