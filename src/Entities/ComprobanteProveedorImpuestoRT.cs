/*
 * Tax detail row filled by Entidad.Extract; Tipo is parsed from its text key, and an unknown key
 * makes Enum.Parse throw ArgumentException, which ends the reading of the whole list.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ComprobanteProveedorImpuestoRT : Entidad
    {
        public UInt32 Id { get; set; }

        public UInt32 IdComprobanteProveedorImpuesto { get; set; }

        public TipoImpuesto Tipo { get; set; }

        public String Impuesto { get; set; }

        public String TipoFactor { get; set; }

        public Decimal TasaOCuota { get; set; }

        public Decimal Importe { get; set; }

        public UInt32 ModificadoPor { get; set; }

        public ComprobanteProveedorImpuestoRT()
        {
        }

        public ComprobanteProveedorImpuestoRT(IDataRecord record) : base(record)
        {
        }
    }
}
