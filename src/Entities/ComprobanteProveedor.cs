/*
 * Supplier voucher row filled by Entidad.Extract. Tipo and Status are enums read from their text
 * keys, ignoring case and surrounding spaces, so "ingreso" and " INGRESO" both give
 * TipoComprobanteProveedor.Ingreso, while a NULL gives Ninguno and Pendiente, the zero members.
 * Impuestos and Conceptos are not filled from the row and stay null until assigned.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ComprobanteProveedor : Entidad
    {
        public UInt32 Id { get; set; }

        /// <summary>
        /// A key that names no member makes Enum.Parse throw ArgumentException.
        /// </summary>
        public TipoComprobanteProveedor Tipo { get; set; }

        public UInt32 IdCompra { get; set; }

        public String Emisor { get; set; }

        public DateTime Fecha { get; set; }

        public String Serie { get; set; }

        public String Folio { get; set; }

        public String UUID { get; set; }

        public String Relacionado { get; set; }

        public Decimal Descuento { get; set; }

        public String Moneda { get; set; }

        public Decimal Subtotal { get; set; }

        public Decimal TipoCambio { get; set; }

        public Decimal Total { get; set; }

        public Decimal Saldo { get; set; }

        public String Version { get; set; }

        public StatusComprobanteProveedor Status { get; set; }

        public UInt32 CreadoPor { get; set; }

        public UInt32 ModificadoPor { get; set; }

        public ComprobanteProveedorImpuesto Impuestos { get; set; }

        public ComprobanteProveedorConceptos Conceptos { get; set; }

        public ComprobanteProveedor()
        {
        }

        public ComprobanteProveedor(IDataRecord record) : base(record)
        {
        }
    }
}
