using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudNotaCredito_facturas : Entidad
    {
        public SolicitudNotaCredito_facturas()
        {
        }

        public SolicitudNotaCredito_facturas(IDataRecord record) : base(record)
        {
        }
    }
}
