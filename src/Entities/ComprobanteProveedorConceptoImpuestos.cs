/*
 * List type assigned to ComprobanteProveedorConcepto.Impuestos; its reader constructor yields one
 * ComprobanteProveedorConceptoImpuesto per row, in the order the reader returns them.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ComprobanteProveedorConceptoImpuestos : Entidades<ComprobanteProveedorConceptoImpuesto>
    {
        public ComprobanteProveedorConceptoImpuestos()
        {
        }

        public ComprobanteProveedorConceptoImpuestos(Int32 capacity) : base(capacity)
        {
        }

        public ComprobanteProveedorConceptoImpuestos(IDataReader reader) : base(reader)
        {
        }
    }
}
