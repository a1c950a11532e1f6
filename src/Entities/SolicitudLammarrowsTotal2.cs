/*
 * Despite the name, a collection: Entidades<SolicitudLammarrowsTotal>, whose constructors forward
 * capacity or reader to the base unchanged.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudLammarrowsTotal2 : Entidades<SolicitudLammarrowsTotal>
    {
        public SolicitudLammarrowsTotal2()
        {
        }

        public SolicitudLammarrowsTotal2(Int32 capacity) : base(capacity)
        {
        }

        public SolicitudLammarrowsTotal2(IDataReader reader) : base(reader)
        {
        }
    }
}
