/*
 * Collection of SolicitudCFDI on Entidades<SolicitudCFDI>; its constructors forward capacity or
 * reader to the base.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class SolicitudCFDIS : Entidades<SolicitudCFDI>
    {
        public SolicitudCFDIS()
        {
        }

        public SolicitudCFDIS(Int32 capacity) : base(capacity)
        {
        }

        public SolicitudCFDIS(IDataReader reader) : base(reader)
        {
        }
    }
}
