/*
 * Each row becomes an OrdenPagoProveedor, so IdCompra, IdProveedor and Importe fill along with the
 * inherited ChequeProveedor columns.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class OrdenesPagoProveedor : Entidades<OrdenPagoProveedor>
    {
        public OrdenesPagoProveedor()
        {
        }

        public OrdenesPagoProveedor(Int32 capacity) : base(capacity)
        {
        }

        public OrdenesPagoProveedor(IDataReader reader) : base(reader)
        {
        }
    }
}
