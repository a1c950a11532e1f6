using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudLammarrowsTotal : Entidad
    {
        public SolicitudLammarrowsTotal()
        {
        }

        public SolicitudLammarrowsTotal(IDataRecord record) : base(record)
        {
        }
    }
}
