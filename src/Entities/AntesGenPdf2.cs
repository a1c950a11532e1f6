using System;
using System.Data;

namespace Evlatia.Entities
{
    public class AntesGenPdf2 : Entidad
    {
        public AntesGenPdf2()
        {
        }

        public AntesGenPdf2(IDataRecord record) : base(record)
        {
        }
    }
}
