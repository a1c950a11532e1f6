/*
 * Tax row of a voucher line; Tipo is read from its text key, so "TRASLADO" gives
 * TipoImpuesto.Traslado, and a NULL gives Retencion, the zero member, which afterwards cannot be
 * told apart from a stored RETENCION.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ComprobanteProveedorConceptoImpuesto : Entidad
    {
        public UInt32 Id { get; set; }

        public UInt32 IdComprobanteProveedorConcepto { get; set; }

        public TipoImpuesto Tipo { get; set; }

        public Decimal Base { get; set; }

        public String Impuesto { get; set; }

        public String TipoFactor { get; set; }

        public Decimal TasaOCuota { get; set; }

        public Decimal Importe { get; set; }

        public UInt32 ModificadoPor { get; set; }

        public ComprobanteProveedorConceptoImpuesto()
        {
        }

        public ComprobanteProveedorConceptoImpuesto(IDataRecord record) : base(record)
        {
        }
    }
}
