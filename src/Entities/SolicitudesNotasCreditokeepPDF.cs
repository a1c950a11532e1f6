/*
 * Same shape as SolicitudesNotasCreditokeep: a collection of SolicitudNotaCredito whose
 * constructors forward to Entidades<SolicitudNotaCredito>.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudesNotasCreditokeepPDF : Entidades<SolicitudNotaCredito>
    {
        public SolicitudesNotasCreditokeepPDF()
        {
        }

        public SolicitudesNotasCreditokeepPDF(Int32 capacity) : base(capacity)
        {
        }

        public SolicitudesNotasCreditokeepPDF(IDataReader reader) : base(reader)
        {
        }
    }
}
