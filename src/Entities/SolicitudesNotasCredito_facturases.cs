/*
 * Collection of SolicitudNotaCredito_facturas, the type of SolicitudNotaCredito.facaplicadas;
 * constructors forward unchanged to Entidades<SolicitudNotaCredito_facturas>.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudesNotasCredito_facturases : Entidades<SolicitudNotaCredito_facturas>
    {
        public SolicitudesNotasCredito_facturases()
        {
        }

        public SolicitudesNotasCredito_facturases(Int32 capacity) : base(capacity)
        {
        }

        public SolicitudesNotasCredito_facturases(IDataReader reader) : base(reader)
        {
        }
    }
}
