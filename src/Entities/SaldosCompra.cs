using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SaldosCompra : Entidad
    {
        public SaldosCompra()
        {
        }

        public SaldosCompra(IDataRecord record) : base(record)
        {
        }
    }
}
