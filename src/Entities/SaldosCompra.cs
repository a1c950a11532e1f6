/*
 * Balance figures of one purchase as decimals; in ComprasTests a purchase with nothing paid reads
 * Saldo equal to Importe and Pagado 0.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SaldosCompra : Entidad
    {
        public UInt32 IdCompra { get; set; }

        public Decimal Importe { get; set; }

        public Decimal Pagado { get; set; }

        public Decimal Autorizado { get; set; }

        public Decimal Saldo { get; set; }

        public SaldosCompra()
        {
        }

        public SaldosCompra(IDataRecord record) : base(record)
        {
        }
    }
}
