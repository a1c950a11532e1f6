/*
 * Purchase order row filled by Entidad.Extract; Tipo reads as Ninguno and Status as Alta when
 * their columns are NULL, and FechaEntrega becomes DateTime.MinValue. Detalles is not filled from
 * the row, so it stays null until a DetallesOrdenCompra is assigned.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class OrdenCompra : Entidad
    {
        public UInt32 Id { get; set; }

        public UInt32 IdSucursal { get; set; }

        public UInt32 IdProveedor { get; set; }

        public UInt32 IdPolitica { get; set; }

        public DateTime Fecha { get; set; }

        public String Descripcion { get; set; }

        public Decimal PorcentajeImpuesto { get; set; }

        public Decimal Impuesto { get; set; }

        public Decimal Importe { get; set; }

        public TipoOrdenCompra Tipo { get; set; }

        public DateTime FechaEntrega { get; set; }

        public StatusOrdenCompra Status { get; set; }

        public UInt32 CreadoPor { get; set; }

        public UInt32 ModificadoPor { get; set; }

        public DetallesOrdenCompra Detalles { get; set; }

        public OrdenCompra()
        {
        }

        public OrdenCompra(IDataRecord record) : base(record)
        {
        }
    }
}
