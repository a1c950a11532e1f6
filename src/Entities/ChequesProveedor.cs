/*
 * The reader constructor creates plain ChequeProveedor objects, so columns that only
 * OrdenPagoProveedor declares are skipped.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ChequesProveedor : Entidades<ChequeProveedor>
    {
        public ChequesProveedor()
        {
        }

        public ChequesProveedor(Int32 capacity) : base(capacity)
        {
        }

        public ChequesProveedor(IDataReader reader) : base(reader)
        {
        }
    }
}
