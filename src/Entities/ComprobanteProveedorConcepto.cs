/*
 * Voucher line row filled by Entidad.Extract; its Decimal columns convert with the invariant
 * culture, so text such as "12.5" reads with a period as decimal separator whatever the machine's
 * culture. Impuestos stays null until the caller assigns the line's tax list.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ComprobanteProveedorConcepto : Entidad
    {
        public UInt32 Id { get; set; }

        public UInt32 IdFactura { get; set; }

        public Decimal Cantidad { get; set; }

        public String ClaveProdServ { get; set; }

        public String ClaveUnidad { get; set; }

        public String Descripcion { get; set; }

        public Decimal Descuento { get; set; }

        public Decimal Importe { get; set; }

        public Decimal ValorUnitario { get; set; }

        public UInt32 CreadoPor { get; set; }

        public UInt32 ModificadoPor { get; set; }

        public ComprobanteProveedorConceptoImpuestos Impuestos { get; set; }

        public ComprobanteProveedorConcepto()
        {
        }

        public ComprobanteProveedorConcepto(IDataRecord record) : base(record)
        {
        }
    }
}
