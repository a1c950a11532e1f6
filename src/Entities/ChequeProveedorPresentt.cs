using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ChequeProveedorPresentt : Entidad
    {
        public ChequeProveedorPresentt()
        {
        }

        public ChequeProveedorPresentt(IDataRecord record) : base(record)
        {
        }
    }
}
