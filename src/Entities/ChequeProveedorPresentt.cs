using System;
using System.Data;

namespace Evlatia.Entities
{
    /// <summary>
    /// A cheque as it is presented with its payment.
    /// </summary>
    public class ChequeProveedorPresentt : ChequeProveedor
    {
        public ChequeProveedorPresentt()
        {
        }

        public ChequeProveedorPresentt(IDataRecord record) : base(record)
        {
        }
    }
}
