/*
 * List type of ComprobanteProveedorImpuesto.ImpuestosRT, filled with one
 * ComprobanteProveedorImpuestoRT per row left in the reader.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ComprobanteProveedorImpuestosRT : Entidades<ComprobanteProveedorImpuestoRT>
    {
        public ComprobanteProveedorImpuestosRT()
        {
        }

        public ComprobanteProveedorImpuestosRT(Int32 capacity) : base(capacity)
        {
        }

        public ComprobanteProveedorImpuestosRT(IDataReader reader) : base(reader)
        {
        }
    }
}
