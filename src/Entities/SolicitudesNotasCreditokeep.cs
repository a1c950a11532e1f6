/*
 * Collection of SolicitudNotaCredito on Entidades<SolicitudNotaCredito>, built exactly like
 * SolicitudesNotasCreditokeepPDF; constructors forward to the base.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudesNotasCreditokeep : Entidades<SolicitudNotaCredito>
    {
        public SolicitudesNotasCreditokeep()
        {
        }

        public SolicitudesNotasCreditokeep(Int32 capacity) : base(capacity)
        {
        }

        public SolicitudesNotasCreditokeep(IDataReader reader) : base(reader)
        {
        }
    }
}
