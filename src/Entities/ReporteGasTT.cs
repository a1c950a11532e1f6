using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ReporteGasTT : Entidad
    {
        public ReporteGasTT()
        {
        }

        public ReporteGasTT(IDataRecord record) : base(record)
        {
        }
    }
}
