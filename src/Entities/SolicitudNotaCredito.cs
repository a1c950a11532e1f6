/*
 * Request header with its ids, Fecha, IdProveedor, Referencia, TotalArticulos, Observaciones, tax
 * rate, Impuesto, Importe, two further decimals, SolicitudNCOrigen and SolicitudNCStatus values
 * and ModificadoPor. It also carries related objects as properties, Detalle lines, a
 * ComprobanteProveedor, facapagar and facaplicadas, which nothing in this class fills.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudNotaCredito : Entidad
    {
        public UInt32 Id { get; set; }

        public UInt32 IdOrigen { get; set; }

        public UInt32 IdOrden { get; set; }

        public DateTime Fecha { get; set; }

        public UInt32 IdProveedor { get; set; }

        public UInt32 Referencia { get; set; }

        public UInt32 TotalArticulos { get; set; }

        public String Observaciones { get; set; }

        public Decimal PorcentajeImpuesto { get; set; }

        public Decimal Impuesto { get; set; }

        public Decimal Importe { get; set; }

        public Decimal SaldoADescontarSol { get; set; }

        public Decimal SoportedeCFDI { get; set; }

        public SolicitudNCOrigen Origen { get; set; }

        public SolicitudNCStatus Status { get; set; }

        public UInt32 ModificadoPor { get; set; }

        public String factura { get; set; }

        public SolicitudNCDetalles Detalle { get; set; }

        public ComprobanteProveedor Comprobante { get; set; }

        /// <summary>
        /// Typed as PagosProveedor, so its items are PagoProveedor objects.
        /// </summary>
        public PagosProveedor facapagar { get; set; }

        /// <summary>
        /// Items are SolicitudNotaCredito_facturas, each pairing IdSolicitud with a Factura text
        /// and IdCompra.
        /// </summary>
        public SolicitudesNotasCredito_facturases facaplicadas { get; set; }

        public SolicitudNotaCredito()
        {
        }

        public SolicitudNotaCredito(IDataRecord record) : base(record)
        {
        }
    }
}
