/*
 * List of ComprobanteProveedor; the reader constructor starts from the reader's current position,
 * so rows already consumed by earlier Read calls are not included.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ComprobanteProveedorrelacionados : Entidades<ComprobanteProveedor>
    {
        public ComprobanteProveedorrelacionados()
        {
        }

        public ComprobanteProveedorrelacionados(Int32 capacity) : base(capacity)
        {
        }

        public ComprobanteProveedorrelacionados(IDataReader reader) : base(reader)
        {
        }
    }
}
