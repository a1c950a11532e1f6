/*
 * ReporteGasT plus IdSolicitud, ImporteSolicitud and FolioCheque; its record constructor goes
 * through ReporteGasT down to Entidad.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ReporteGasTT : ReporteGasT
    {
        public UInt32 IdSolicitud { get; set; }

        public Decimal ImporteSolicitud { get; set; }

        public String FolioCheque { get; set; }

        public ReporteGasTT()
        {
        }

        public ReporteGasTT(IDataRecord record) : base(record)
        {
        }
    }
}
