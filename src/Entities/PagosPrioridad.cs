/*
 * List of PagoPrioridad, one per row; a reader with no rows gives an empty list.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class PagosPrioridad : Entidades<PagoPrioridad>
    {
        public PagosPrioridad()
        {
        }

        public PagosPrioridad(Int32 capacity) : base(capacity)
        {
        }

        public PagosPrioridad(IDataReader reader) : base(reader)
        {
        }
    }
}
