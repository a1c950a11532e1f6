/*
 * Voucher tax totals row; ImpuestosRT is not filled from the row and stays null until assigned,
 * while the two Decimal totals become 0 when their columns are NULL.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ComprobanteProveedorImpuesto : Entidad
    {
        public UInt32 Id { get; set; }

        public UInt32 IdComprobanteProveedor { get; set; }

        public Decimal TotalImpuestosRetenidos { get; set; }

        public Decimal TotalImpuestosTrasladados { get; set; }

        public UInt32 CreadoPor { get; set; }

        public UInt32 ModificadoPor { get; set; }

        public ComprobanteProveedorImpuestosRT ImpuestosRT { get; set; }

        public ComprobanteProveedorImpuesto()
        {
        }

        public ComprobanteProveedorImpuesto(IDataRecord record) : base(record)
        {
        }
    }
}
