/*
 * List of GenPdf2reporteVfVp rows in reader order; Entidad builds the property-to-column map once
 * per type and reuses it for each row.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class GenPdf2reporteVfVps : Entidades<GenPdf2reporteVfVp>
    {
        public GenPdf2reporteVfVps()
        {
        }

        public GenPdf2reporteVfVps(Int32 capacity) : base(capacity)
        {
        }

        public GenPdf2reporteVfVps(IDataReader reader) : base(reader)
        {
        }
    }
}
