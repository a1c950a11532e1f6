/*
 * List of AntesGenPdf2 built from every remaining row of a reader, one entity per row, in reader
 * order.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class AntesGenPdf2s : Entidades<AntesGenPdf2>
    {
        public AntesGenPdf2s()
        {
        }

        public AntesGenPdf2s(Int32 capacity) : base(capacity)
        {
        }

        public AntesGenPdf2s(IDataReader reader) : base(reader)
        {
        }
    }
}
