/*
 * One line of a SolicitudNotaCredito's Detalle: IdSolicitud, IdArticulo, unsigned Cantidad,
 * decimal Unitario, Impuesto and Importe, IdMotivoCambio, Status and ModificadoPor. The class does
 * not relate Importe to Cantidad or Unitario; each is set on its own.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudNCDetalle : Entidad
    {
        public UInt32 Id { get; set; }

        public UInt32 IdSolicitud { get; set; }

        public UInt32 IdArticulo { get; set; }

        public UInt32 Cantidad { get; set; }

        public Decimal Unitario { get; set; }

        public Decimal Impuesto { get; set; }

        public Decimal Importe { get; set; }

        public UInt32 IdMotivoCambio { get; set; }

        public Status Status { get; set; }

        public UInt32 ModificadoPor { get; set; }

        public SolicitudNCDetalle()
        {
        }

        public SolicitudNCDetalle(IDataRecord record) : base(record)
        {
        }
    }
}
