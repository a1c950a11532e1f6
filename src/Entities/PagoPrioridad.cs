/*
 * Two-value row; the column map ignores case, so a Prioridad column fills the lowercase prioridad
 * property.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class PagoPrioridad : Entidad
    {
        public UInt32 IdProveedor { get; set; }

        public UInt32 prioridad { get; set; }

        public PagoPrioridad()
        {
        }

        public PagoPrioridad(IDataRecord record) : base(record)
        {
        }
    }
}
