/*
 * Cheque or transfer row filled by Entidad.Extract, which maps properties by the runtime type, so
 * a subclass such as OrdenPagoProveedor also gets its own extra columns from the same row. A NULL
 * Fecha becomes DateTime.MinValue and a NULL Status becomes Status.Activo, the zero member.
 */
using System;
using System.Data;

namespace Evlatia.Entities
{
    public class ChequeProveedor : Entidad
    {
        public UInt32 Id { get; set; }

        public UInt32 IdPago { get; set; }

        public UInt32 IdBanco { get; set; }

        public DateTime Fecha { get; set; }

        public String Cuenta { get; set; }

        public String Folio { get; set; }

        public Boolean Spei { get; set; }

        public String Sello { get; set; }

        public String NumeroCertificado { get; set; }

        public String CadenaCDA { get; set; }

        public UInt32 IdBancoDestino { get; set; }

        public String CuentaDestino { get; set; }

        public Status Status { get; set; }

        public UInt32 ModificadoPor { get; set; }

        public ChequeProveedor()
        {
        }

        public ChequeProveedor(IDataRecord record) : base(record)
        {
        }
    }
}
