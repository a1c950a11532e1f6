/*
 * Collection of SolicitudNCDetalle, the type of SolicitudNotaCredito.Detalle; constructors forward
 * to Entidades<SolicitudNCDetalle>.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudNCDetalles : Entidades<SolicitudNCDetalle>
    {
        public SolicitudNCDetalles()
        {
        }

        public SolicitudNCDetalles(Int32 capacity) : base(capacity)
        {
        }

        public SolicitudNCDetalles(IDataReader reader) : base(reader)
        {
        }
    }
}
