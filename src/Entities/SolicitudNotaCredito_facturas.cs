/*
 * Row with its own Id linking IdSolicitud to a Factura text and an IdCompra;
 * SolicitudNotaCredito.facaplicadas holds a list of these.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudNotaCredito_facturas : Entidad
    {
        public UInt32 Id { get; set; }

        public UInt32 IdSolicitud { get; set; }

        public String Factura { get; set; }

        public UInt32 IdCompra { get; set; }

        public SolicitudNotaCredito_facturas()
        {
        }

        public SolicitudNotaCredito_facturas(IDataRecord record) : base(record)
        {
        }
    }
}
