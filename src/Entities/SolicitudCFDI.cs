using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudCFDI : Entidad
    {
        public SolicitudCFDI()
        {
        }

        public SolicitudCFDI(IDataRecord record) : base(record)
        {
        }
    }
}
