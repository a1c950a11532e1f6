using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ReporteGasT : Entidad
    {
        public ReporteGasT()
        {
        }

        public ReporteGasT(IDataRecord record) : base(record)
        {
        }
    }
}
