using System;
using System.Data;

namespace Evlatia.Entities
{
    public class GenPdf2 : Entidad
    {
        public GenPdf2()
        {
        }

        public GenPdf2(IDataRecord record) : base(record)
        {
        }
    }
}
