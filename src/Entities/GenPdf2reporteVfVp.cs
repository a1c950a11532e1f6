using System;
using System.Data;

namespace Evlatia.Entities
{
    public class GenPdf2reporteVfVp : Entidad
    {
        public GenPdf2reporteVfVp()
        {
        }

        public GenPdf2reporteVfVp(IDataRecord record) : base(record)
        {
        }
    }
}
