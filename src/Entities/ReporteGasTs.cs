/*
 * Collection of ReporteGasT rows on Entidades<ReporteGasT>; constructors only forward their
 * argument to the base.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ReporteGasTs : Entidades<ReporteGasT>
    {
        public ReporteGasTs()
        {
        }

        public ReporteGasTs(Int32 capacity) : base(capacity)
        {
        }

        public ReporteGasTs(IDataReader reader) : base(reader)
        {
        }
    }
}
