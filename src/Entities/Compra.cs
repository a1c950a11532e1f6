/*
 * Purchase row filled column by column through Entidad.Extract, with a NULL Status read as
 * StatusProcesado.Alta, the zero member. Detalles, Comprobante and Saldos are filled only if a
 * column shares their name, and otherwise stay null whichever constructor is used.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class Compra : Entidad
    {
        public UInt32 Id { get; set; }

        public UInt32 IdOrden { get; set; }

        public UInt32 IdSucursal { get; set; }

        public UInt32 IdProveedor { get; set; }

        public UInt32 IdPolitica { get; set; }

        public DateTime Fecha { get; set; }

        public String Descripcion { get; set; }

        public String Factura { get; set; }

        public DateTime FechaFactura { get; set; }

        public Decimal PorcentajeImpuesto { get; set; }

        public Decimal Impuesto { get; set; }

        public Decimal Importe { get; set; }

        public StatusProcesado Status { get; set; }

        public UInt32 CreadoPor { get; set; }

        public UInt32 ModificadoPor { get; set; }

        /// <summary>
        /// Still null after both constructors, so code that reads the lines must check for null or
        /// assign it first.
        /// </summary>
        public DetallesCompra Detalles { get; set; }

        public ComprobanteProveedor Comprobante { get; set; }

        public SaldosCompra Saldos { get; set; }

        public Compra()
        {
        }

        public Compra(IDataRecord record) : base(record)
        {
        }
    }
}
