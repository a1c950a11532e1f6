/*
 * List type of ComprobanteProveedor.Conceptos; the capacity constructor only preallocates, so the
 * list still starts with Count 0.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ComprobanteProveedorConceptos : Entidades<ComprobanteProveedorConcepto>
    {
        public ComprobanteProveedorConceptos()
        {
        }

        public ComprobanteProveedorConceptos(Int32 capacity) : base(capacity)
        {
        }

        public ComprobanteProveedorConceptos(IDataReader reader) : base(reader)
        {
        }
    }
}
