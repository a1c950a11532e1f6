/*
 * Collection of ReporteGasTT rows on Entidades<ReporteGasTT>; constructors only forward their
 * argument to the base.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ReporteGasTTs : Entidades<ReporteGasTT>
    {
        public ReporteGasTTs()
        {
        }

        public ReporteGasTTs(Int32 capacity) : base(capacity)
        {
        }

        public ReporteGasTTs(IDataReader reader) : base(reader)
        {
        }
    }
}
