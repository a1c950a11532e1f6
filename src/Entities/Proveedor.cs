/*
 * Plain data holder: Id, Nombre, RFC, Telefonos, Emails, Contacto, a Status and ModificadoPor, all
 * settable properties with no checks; the IDataRecord constructor only passes the record on to
 * Entidad.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class Proveedor : Entidad
    {
        public UInt32 Id { get; set; }

        public String Nombre { get; set; }

        public String RFC { get; set; }

        public String Telefonos { get; set; }

        public String Emails { get; set; }

        public String Contacto { get; set; }

        public Status Status { get; set; }

        public UInt32 ModificadoPor { get; set; }

        public Proveedor()
        {
        }

        public Proveedor(IDataRecord record) : base(record)
        {
        }
    }
}
