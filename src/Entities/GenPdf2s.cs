/*
 * List of GenPdf2, one entity per reader row; rows are not grouped or merged.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class GenPdf2s : Entidades<GenPdf2>
    {
        public GenPdf2s()
        {
        }

        public GenPdf2s(Int32 capacity) : base(capacity)
        {
        }

        public GenPdf2s(IDataReader reader) : base(reader)
        {
        }
    }
}
