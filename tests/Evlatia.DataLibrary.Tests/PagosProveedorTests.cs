/*
 * Exercises the supplier-payment operations of BMCompras and DACompras against the database.
 * Covered operations are saving and reading payments and cheques, authorizing payments, searching
 * by dates and filters, and applying payments by cheque, credit note, amount or batch. Each test
 * builds its own supplier, purchase and payments through the static helpers, then reads the
 * results back through the same business calls. Several tests check that an error part way through
 * leaves payments, cheques and balances exactly as they were.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evlatia.DataLibrary.Configuration;
using Evlatia.DataLibrary.Data;
using Evlatia.Entities;
using Xunit;
using Zeion.Data.Wrappers;
using Zeion.Exceptions;

namespace Evlatia.DataLibrary.Tests
{
    /// <summary>
    /// Relies on Empleado, Unico, SesionCompleta and the Globales connection string coming from
    /// BaseDatos or the referenced libraries.
    /// </summary>
    public class PagosProveedorTests : BaseDatos
    {
        /// <summary>
        /// Shared scheduled date; tests derive neighbouring dates from it with AddDays.
        /// </summary>
        static readonly DateTime Marzo = new DateTime(2093, 3, 10);
        /// <summary>
        /// Passed wherever a date is not set; the searches below treat it as no limit, as
        /// Buscar(Nunca, Nunca, ...) returning all three payments shows.
        /// </summary>
        static readonly DateTime Nunca = DateTime.MinValue;
        /// <summary>
        /// Short aliases so the tuple assertions stay readable.
        /// </summary>
        const StatusPagoProveedor Programado = StatusPagoProveedor.Programado, Autorizado = StatusPagoProveedor.Autorizado,
            Pagado = StatusPagoProveedor.Pagado, Cancelado = StatusPagoProveedor.Cancelado;

        /// <summary>
        /// Passing finalizar false only saves the purchase, leaving it unfinalized; several tests
        /// use that to get a rejection. The caller relies on compra.Id being filled by the save
        /// call.
        /// </summary>
        static Compra NuevaCompra(Boolean finalizar = true)
        {
            // The fixed RFC also serves as the Emisor of the credit note in the note test.
            Proveedor proveedor = new Proveedor { Nombre = Unico("Pagos"), RFC = "PAG010101AAA", Status = Status.Activo };
            Assert.True(BMCompras.GuardarProveedor(ref proveedor));
            Compra compra = new Compra { IdProveedor = proveedor.Id, Fecha = DateTime.Today, Descripcion = Unico("Compra"), Factura = Unico("F"), FechaFactura = DateTime.Today };
            Assert.True(finalizar ? BMCompras.ProcesarCompra(compra) : BMCompras.GuardarCompra(compra));
            return compra;
        }

        /// <summary>
        /// Id 0 makes a new payment, and fecha ends up as both scheduled date and Vencimiento. Tipo
        /// is always Credito, which the Credito and Contado filters in the search test rely on.
        /// </summary>
        static PagoProveedor NuevoPago(UInt32 idCompra, Decimal importe, DateTime fecha, StatusPagoProveedor status = Programado, String observaciones = "")
        {
            return BMCompras.GuardarPagoProveedor(0, idCompra, 0, 0, fecha, Nunca, Nunca, importe, 1, observaciones, TipoPagoProveedor.Credito, status);
        }

        /// <summary>
        /// Returns null for an unknown id, as asserted in the first test.
        /// </summary>
        static PagoProveedor Leer(UInt32 id) => BMCompras.ObtenerPagoProveedorPorId(id);

        /// <summary>
        /// Keeps the order of the collection, so array assertions also check the order the queries
        /// return.
        /// </summary>
        static UInt32[] Ids(IEnumerable<PagoProveedor> pagos) => pagos.Select(p => p.Id).ToArray();

        /// <summary>
        /// Searches the single purchase id range compra.Id..compra.Id; Single throws unless exactly
        /// one purchase with authorized payments comes back.
        /// </summary>
        static Decimal SaldoAutorizado(Compra compra) => BMCompras.ObtenerComprasConPagosAutorizados(compra.Id, compra.Id, 0, 0, 0, Nunca, Nunca, null, null, Nunca, Nunca, Nunca, Nunca).Single().Saldos.Autorizado;

        [Fact]
        public void GuardarObtenerEInsertarPago()
        {
            // Purchase id 0 is accepted, and a Desconocido status is stored as Programado.
            PagoProveedor pago = NuevoPago(0, 150.5m, Marzo, StatusPagoProveedor.Desconocido, "nota");
            Assert.NotEqual(0u, pago.Id);
            Assert.Equal((Programado, 150.5m, Empleado, Marzo), (pago.Status, pago.Importe, pago.CreadoPor, pago.Vencimiento));

            pago.Observaciones = "cambiada";
            pago.Vencimiento = Marzo.AddDays(5);
            // The object overload updates in place; only Observaciones and Vencimiento change, and
            // Importe stays 150.5.
            Assert.True(BMCompras.GuardarPagoProveedor(pago));
            // The bool overload fills the object it is given instead of returning a new one.
            PagoProveedor leido = new PagoProveedor { Id = pago.Id };
            Assert.True(BMCompras.ObtenerPagoProveedorPorId(leido));
            Assert.Equal(("cambiada", Marzo.AddDays(5), 150.5m), (leido.Observaciones, leido.Vencimiento, leido.Importe));
            Assert.Null(Leer(999999999));
            Assert.False(BMCompras.ObtenerPagoProveedorPorId(new PagoProveedor { Id = 999999999 }));

            // DA InsertarPagoProveedor always adds a new payment, keeping the status given.
            PagoProveedor copia = new PagoProveedor { Id = pago.Id, FechaProgramada = Marzo, Importe = 30, Tipo = TipoPagoProveedor.Contado, Status = Autorizado, ModificadoPor = Empleado };
            // Reusing pago.Id does not overwrite: the copy gets a new id and the original keeps
            // 150.5.
            Assert.True(DACompras.InsertarPagoProveedor(copia));
            Assert.NotEqual(pago.Id, copia.Id);
            Assert.Equal((30m, Autorizado, TipoPagoProveedor.Contado), (copia.Importe, copia.Status, copia.Tipo));
            Assert.Equal(150.5m, Leer(pago.Id).Importe);
        }

        [Fact]
        public void AutorizarTodosONinguno()
        {
            PagoProveedor a = NuevoPago(0, 10, Marzo), b = NuevoPago(0, 20, Marzo), c = NuevoPago(0, 30, Marzo);
            PagoProveedor cancelado = NuevoPago(0, 40, Marzo, Cancelado);

            // Only a and b are authorized; c and the cancelled payment are used for the failure
            // cases.
            PagosProveedor autorizados = BMCompras.AutorizarPagosProveedor(new[] { a.Id, b.Id });
            Assert.Equal(new[] { Autorizado, Autorizado }, autorizados.Select(p => p.Status));
            // Authorizing copies Importe into ImporteAutorizado (20) and sets ModificadoPor to
            // Empleado.
            Assert.Equal((Autorizado, 20m, Marzo, Empleado), (Leer(b.Id).Status, Leer(b.Id).ImporteAutorizado, Leer(b.Id).FechaProgramada, Leer(b.Id).ModificadoPor));

            // An unknown id throws before any is authorized; a payment that cannot be authorized rolls back the others.
            Assert.Throws<ZeionException>(() => BMCompras.AutorizarPagosProveedor(new[] { c.Id, 999999999u }));
            Assert.ThrowsAny<Exception>(() => BMCompras.AutorizarPagosProveedor(new[] { c.Id, cancelado.Id }));
            // c was listed first in the failed call, so its Programado status proves the rollback
            // covered already-processed payments.
            Assert.Equal(Programado, Leer(c.Id).Status);
            Assert.Equal(Cancelado, Leer(cancelado.Id).Status);

            // AutorizarConCambioFecha takes the new date and amount from the object: 25 authorized
            // out of an Importe of 30, scheduled three days later.
            c.FechaProgramada = Marzo.AddDays(3);
            c.ImporteAutorizado = 25;
            Assert.True(BMCompras.AutorizarConCambioFecha(c));
            Assert.Equal((Autorizado, Marzo.AddDays(3), 25m, 30m), (Leer(c.Id).Status, Leer(c.Id).FechaProgramada, Leer(c.Id).ImporteAutorizado, Leer(c.Id).Importe));
        }

        [Fact]
        public void GuardarYBuscarCheques()
        {
            PagoProveedor pago = NuevoPago(0, 75, Marzo, Autorizado);
            // Shifts the cheque date by up to 3000 days, and the lookups below match on date,
            // account and folio.
            DateTime fecha = new DateTime(2095, 1, 1).AddDays(new Random().Next(3000));
            String folio = Unico("F");

            // Positional values map to pago.Id, bank 4, date, account CTA-9, folio, spei true and
            // sello, as the next assertion checks.
            ChequeProveedor cheque = BMCompras.GuardarChequeProveedor(0, pago.Id, 4, fecha, "CTA-9", folio, true, "sello", "0001", "cda", Status.Activo);
            Assert.Equal((pago.Id, 4u, fecha, true, "sello", Status.Activo), (cheque.IdPago, cheque.IdBanco, cheque.Fecha, cheque.Spei, cheque.Sello, cheque.Status));
            ChequeProveedor leido = new ChequeProveedor { Id = cheque.Id };
            Assert.True(BMCompras.ObtenerChequeProveedorPorId(leido));
            leido.CuentaDestino = "DEST";
            leido.IdBancoDestino = 8;
            leido.ModificadoPor = Empleado;
            // Changing the destination account, destination bank and modifier keeps the folio.
            Assert.True(BMCompras.GuardarChequeProveedor(leido));
            ChequeProveedor cambiado = BMCompras.ObtenerChequeProveedorPorId(cheque.Id);
            Assert.Equal(("DEST", 8u, Empleado, folio), (cambiado.CuentaDestino, cambiado.IdBancoDestino, cambiado.ModificadoPor, cambiado.Folio));
            Assert.Null(BMCompras.ObtenerChequeProveedorPorId(999999999));
            Assert.False(BMCompras.ObtenerChequeProveedorPorId(new ChequeProveedor { Id = 999999999 }));

            // Both listing overloads, one taking a string and one an empty filter object, include
            // the new cheque.
            Assert.Contains(BMCompras.ObtenerChequesProveedor("List"), c => c.Id == cheque.Id);
            Assert.Contains(BMCompras.ObtenerChequesProveedor(new ChequeProveedor()), c => c.Id == cheque.Id);
            Assert.Equal(cheque.Id, BMCompras.ObtenerChequeProveedorPorIdPago(fecha, "CTA-9", folio).Id);
            // Asking for Pagado status misses this Activo cheque, and a date one day off also
            // misses.
            Assert.Null(BMCompras.ObtenerChequeProveedorPorIdPago(fecha, "CTA-9", folio, Pagado));
            Assert.Null(BMCompras.ObtenerChequeProveedorPorIdPago(fecha.AddDays(1), "CTA-9", folio));
            // A range ending on the cheque date finds a cheque; a later range with Cancelado
            // status finds none.
            Assert.NotNull(BMCompras.ObtenerChequeProveedorPorIdPagoprov(fecha.AddDays(-1), fecha, null, null));
            Assert.Null(BMCompras.ObtenerChequeProveedorPorIdPagoprov(fecha.AddDays(1), fecha.AddDays(2), null, null, Cancelado));
        }

        [Fact]
        public void BuscarPagosPorFechasYFiltros()
        {
            Compra compra = NuevaCompra();
            String obs = Unico("busca");
            // Three payments scheduled March 10, March 25 and May 5 share obs, so every Buscar
            // call is limited to them.
            PagoProveedor uno = NuevoPago(compra.Id, 100, new DateTime(2093, 3, 10), observaciones: obs);
            PagoProveedor dos = NuevoPago(compra.Id, 200, new DateTime(2093, 3, 25), observaciones: obs);
            PagoProveedor tres = NuevoPago(compra.Id, 300, new DateTime(2093, 5, 5), observaciones: obs);
            // Pays dos in full (200) with method 2 and a cheque dated June 1, so no remainder is
            // split off.
            BMCompras.AplicarPagoProveedor(dos.Id, 2, 0, 200, new ChequeProveedor { IdBanco = 1, Folio = Unico("B"), Fecha = new DateTime(2093, 6, 1) });

            // Local search: the obs text is always passed, and the defaults 0, Ninguno,
            // Desconocido and Nunca leave a filter unset.
            UInt32[] Buscar(DateTime ini, DateTime fin, UInt32 proveedor = 0, UInt32 metodo = 0, TipoPagoProveedor tipo = TipoPagoProveedor.Ninguno,
                StatusPagoProveedor status = StatusPagoProveedor.Desconocido, DateTime? programada = null, DateTime? pagada = null,
                UInt32 folioInicial = 0, UInt32 folioFinal = 0, UInt32 pagina = 0, UInt32 registros = 0)
                => Ids(BMCompras.ObtenerPagosProveedor(ini, fin, 0, proveedor, programada ?? Nunca, pagada ?? Nunca, Nunca, metodo, obs, tipo, status, folioInicial, folioFinal, pagina, registros));

            Assert.Equal(new[] { uno.Id, dos.Id, tres.Id }, Buscar(Nunca, Nunca, tipo: TipoPagoProveedor.Credito));
            // A March range matches uno and dos by scheduled date.
            Assert.Equal(new[] { uno.Id, dos.Id }, Buscar(new DateTime(2093, 3, 1), new DateTime(2093, 3, 31)));
            // Supplier, method 2, Pagado status and the June payment date together isolate dos.
            Assert.Equal(new[] { dos.Id }, Buscar(Nunca, Nunca, compra.IdProveedor, 2, status: Pagado, pagada: new DateTime(2093, 6, 1)));
            Assert.Equal(new[] { tres.Id }, Buscar(Nunca, Nunca, programada: new DateTime(2093, 5, 5)));
            Assert.Empty(Buscar(Nunca, Nunca, tipo: TipoPagoProveedor.Contado));
            Assert.Empty(Buscar(Nunca, Nunca, compra.IdProveedor + 1));
            // The folio range runs over payment ids, here from uno.Id to dos.Id.
            Assert.Equal(new[] { uno.Id, dos.Id }, Buscar(Nunca, Nunca, folioInicial: uno.Id, folioFinal: dos.Id));
            // Page 2 with 2 per page: page 1 holds uno and dos, page 2 holds tres.
            Assert.Equal(new[] { tres.Id }, Buscar(Nunca, Nunca, pagina: 2, registros: 2));
            // Filtering by purchase with no obs text, page 1 of size 1 yields the first payment.
            Assert.Equal(new[] { uno.Id }, Ids(BMCompras.ObtenerPagosProveedor(Nunca, Nunca, compra.Id, 0, Nunca, Nunca, Nunca, 0, null, TipoPagoProveedor.Ninguno, StatusPagoProveedor.Desconocido, 0, 0, 1, 1)));

            // TODOS: by payment date when paid, else by scheduled date; TODOSMES: whole months of the scheduled date.
            Assert.Equal(new[] { dos.Id }, Ids(BMCompras.ObtenerPagosProveedorTODOS(new DateTime(2093, 6, 1), new DateTime(2093, 6, 30), compra.Id, 0, Nunca, Nunca, Nunca, 0, null, TipoPagoProveedor.Ninguno, StatusPagoProveedor.Desconocido)));
            Assert.Equal(new[] { uno.Id }, Ids(BMCompras.ObtenerPagosProveedorTODOS(new DateTime(2093, 3, 1), new DateTime(2093, 3, 31), compra.Id, 0, Nunca, Nunca, Nunca, 0, null, TipoPagoProveedor.Ninguno, StatusPagoProveedor.Desconocido)));
            // The plain search still finds dos in March 20 to May 1 by its March 25 scheduled
            // date.
            Assert.Equal(new[] { dos.Id }, Buscar(new DateTime(2093, 3, 20), new DateTime(2093, 5, 1)));
            Assert.Equal(new[] { uno.Id, dos.Id, tres.Id }, Ids(BMCompras.ObtenerPagosProveedorTODOSMES(new DateTime(2093, 3, 20), new DateTime(2093, 5, 1), compra.Id, 0, Nunca, Nunca, Nunca, 0, obs, TipoPagoProveedor.Credito, StatusPagoProveedor.Desconocido)));
            // Open end date with supplier, Programado status and page 1 of 5: uno is before April
            // 20 and dos is Pagado, leaving tres.
            Assert.Equal(new[] { tres.Id }, Ids(BMCompras.ObtenerPagosProveedorTODOSMES(new DateTime(2093, 4, 20), Nunca, 0, compra.IdProveedor, Nunca, Nunca, Nunca, 0, null, TipoPagoProveedor.Ninguno, Programado, 0, 0, 1, 5)));
        }

        [Fact]
        public void PagosPorCompraYPorPagarDelProveedor()
        {
            // An unfinalized purchase still lists its payments.
            Compra compra = NuevaCompra(false);
            PagoProveedor programado = NuevoPago(compra.Id, 10, Marzo);
            PagoProveedor autorizado = NuevoPago(compra.Id, 20, Marzo, Autorizado);
            PagoProveedor cancelado = NuevoPago(compra.Id, 30, Marzo, Cancelado);

            // Without a status every payment comes back, cancelled included, in creation order.
            Assert.Equal(new[] { programado.Id, autorizado.Id, cancelado.Id }, Ids(BMCompras.ObtenerPagosProveedorPorCompra(compra.Id)));
            Assert.Equal(new[] { autorizado.Id }, Ids(BMCompras.ObtenerPagosProveedorPorCompra(compra.Id, Autorizado)));
            // Programado and Autorizado payments count as still to pay; the cancelled one does
            // not.
            Assert.Equal(new[] { programado.Id, autorizado.Id }, Ids(BMCompras.Obtenerfacturasapagarporproveedor(compra.IdProveedor)));
            // Today's date in the third date argument narrows the result to the cancelled payment
            // alone.
            Assert.Equal(new[] { cancelado.Id }, Ids(BMCompras.ObtenerPagosProveedor(Nunca, Nunca, compra.Id, 0, Nunca, Nunca, DateTime.Today, 0, null, TipoPagoProveedor.Ninguno, StatusPagoProveedor.Desconocido)));
        }

        [Fact]
        public void AplicarPagoConChequeDivideElResto()
        {
            Compra compra = NuevaCompra();
            PagoProveedor pago = NuevoPago(compra.Id, 500, Marzo, Autorizado);
            ChequeProveedor cheque = new ChequeProveedor { IdBanco = 3, Folio = Unico("CH"), Cuenta = "0123", Fecha = new DateTime(2093, 4, 1) };

            // Pays 200 of 500 with method 2 and no reference.
            PagoProveedor aplicado = BMCompras.AplicarPagoProveedor(pago.Id, 2, 0, 200, cheque);
            Assert.Equal((pago.Id, Pagado, 200m, 2u, Empleado), (aplicado.Id, aplicado.Status, aplicado.Importe, aplicado.IdMetodoPago, aplicado.ModificadoPor));
            // The cheque object gets its Id filled and is linked to the paid payment.
            Assert.Equal((pago.Id, cheque.Folio), (BMCompras.ObtenerChequeProveedorPorId(cheque.Id).IdPago, BMCompras.ObtenerChequeProveedorPorId(cheque.Id).Folio));
            PagoProveedor resto = BMCompras.ObtenerPagosProveedorPorCompra(compra.Id).Single(p => p.Id != pago.Id);
            // The unpaid 300 (500 - 200) becomes a new payment that keeps the Autorizado status
            // and the scheduled date.
            Assert.Equal((300m, Autorizado, Marzo), (resto.Importe, resto.Status, resto.FechaProgramada));
            // The authorized balance is just the 300 remainder.
            Assert.Equal(300m, SaldoAutorizado(compra));

            // A paid payment comes back unchanged.
            Assert.Equal((Pagado, 200m), (BMCompras.AplicarPagoProveedor(pago.Id, 1, 0, 50).Status, Leer(pago.Id).Importe));
            // Still two payments, so the second call split nothing off.
            Assert.Equal(2, BMCompras.ObtenerPagosProveedorPorCompra(compra.Id).Count);
        }

        [Fact]
        public void AplicarPagoRechazaSinPermisoCanceladoOCompraSinFinalizar()
        {
            Compra compra = NuevaCompra();
            PagoProveedor pago = NuevoPago(compra.Id, 100, Marzo);
            PagoProveedor cancelado = NuevoPago(compra.Id, 100, Marzo, Cancelado);
            PagoProveedor abierto = NuevoPago(NuevaCompra(false).Id, 100, Marzo);

            // A session holding only PERMISO_GENERAR_COMPRA makes both apply calls throw; finally
            // restores it with SesionCompleta even if an assertion throws.
            BMPersonal.AbrirSesion(Empleado, Privilegios.PERMISO_GENERAR_COMPRA);
            try
            {
                Assert.Throws<ZeionException>(() => BMCompras.AplicarPagoProveedor(pago.Id, 1, 0, 40));
                Assert.Throws<ZeionException>(() => BMCompras.AplicarPagoProveedorPorImporte(compra.Id, SolicitudNCOrigen.Compras, 0, 1, 40));
            }
            finally
            {
                SesionCompleta();
            }
            // Rejected in turn: a cancelled payment, one on an unfinalized purchase, a cheque with
            // only a bank, and an unknown id.
            Assert.Throws<ZeionException>(() => BMCompras.AplicarPagoProveedor(cancelado.Id, 1, 0, 100));
            Assert.Throws<ZeionException>(() => BMCompras.AplicarPagoProveedor(abierto.Id, 1, 0, 100));
            Assert.Throws<ZeionException>(() => BMCompras.AplicarPagoProveedor(pago.Id, 1, 0, 40, new ChequeProveedor { IdBanco = 1 }));
            Assert.Throws<ZeionException>(() => BMCompras.AplicarPagoProveedor(999999999, 1, 0, 40));

            // All in one transaction: a failure after the cheque was saved leaves no cheque behind.
            ChequeProveedor cheque = new ChequeProveedor { IdBanco = 1, Folio = Unico("R") };
            Assert.ThrowsAny<Exception>(() => BMCompras.AplicarPagoProveedor(pago.Id, 1, 0, 1e13m, cheque));
            Assert.DoesNotContain(BMCompras.ObtenerChequesProveedor("List"), c => c.Folio == cheque.Folio);
            // The payment keeps Programado and 100, and no remainder payment was added.
            Assert.Equal((Programado, 100m), (Leer(pago.Id).Status, Leer(pago.Id).Importe));
            Assert.Equal(new[] { pago.Id, cancelado.Id }, Ids(BMCompras.ObtenerPagosProveedorPorCompra(compra.Id)));
        }

        [Fact]
        public void AplicarPagoConNotaDeCreditoTopadoASuSaldo()
        {
            Compra compra = NuevaCompra();
            // An Egreso note whose Emisor is the supplier's RFC and whose Total is 120.
            ComprobanteProveedor nota = new ComprobanteProveedor { Tipo = TipoComprobanteProveedor.Egreso, Emisor = "PAG010101AAA", Fecha = DateTime.Today, Serie = "NC", Folio = Unico(""), UUID = Guid.NewGuid().ToString(), Moneda = "MXN", Subtotal = 120, Total = 120, Version = "4.0" };
            Assert.True(BMComprobanteProveedor.GuardarComprobanteProveedor(nota));
            // Saving sets Saldo from the total.
            Assert.Equal(120m, nota.Saldo);
            PagoProveedor pago = NuevoPago(compra.Id, 200, Marzo);

            // Method 3 uses nota.Id as reference; the 200 requested is capped at the note's 120
            // saldo.
            PagoProveedor aplicado = BMCompras.AplicarPagoProveedor(pago.Id, 3, nota.Id, 200);
            Assert.Equal((Pagado, 120m, nota.Id), (aplicado.Status, aplicado.Importe, aplicado.IdReferencia));
            // The note is recorded both as IdReferencia and IdComprobante.
            Assert.Equal(nota.Id, Leer(pago.Id).IdComprobante);
            Assert.Equal(0m, BMComprobanteProveedor.ObtenerComprobanteProveedor(nota.Id).Saldo);
            // The 80 left (200 - 120) becomes a Programado payment, so the remainder keeps the
            // original status.
            Assert.Equal(80m, BMCompras.ObtenerPagosProveedorPorCompra(compra.Id, Programado).Single().Importe);

            // The note must exist and keep at least 0.01.
            PagoProveedor otro = NuevoPago(compra.Id, 10, Marzo);
            // The note's saldo is now 0, so it is rejected, as is a note id that does not exist.
            Assert.Throws<ZeionException>(() => BMCompras.AplicarPagoProveedor(otro.Id, 3, nota.Id, 10));
            Assert.Throws<ZeionException>(() => BMCompras.AplicarPagoProveedor(otro.Id, 3, 999999999, 10));
            Assert.Equal((Programado, 10m), (Leer(otro.Id).Status, Leer(otro.Id).Importe));
        }

        [Fact]
        public void AplicarPorImporteProgramadosPrimeroYCortaElUltimo()
        {
            Compra compra = NuevaCompra();
            // tarde: 80 due March 12; pronto: 100 due March 10; autorizado: 50 due March 9.
            PagoProveedor tarde = NuevoPago(compra.Id, 80, Marzo.AddDays(2));
            PagoProveedor pronto = NuevoPago(compra.Id, 100, Marzo);
            PagoProveedor autorizado = NuevoPago(compra.Id, 50, Marzo.AddDays(-1), Autorizado);
            UInt32 solicitud = (UInt32)new Random().Next(100000, 999999);

            // Only Programado payments are used, earliest first. 150 pays pronto's 100, then cuts
            // tarde to 50 and leaves 30 as a new Programado payment. The earlier authorized
            // payment is skipped.
            PagosProveedor pagos = BMCompras.AplicarPagoProveedorPorImporte(compra.Id, SolicitudNCOrigen.Compras, solicitud, 4, 150);
            Assert.Equal(new[] { pronto.Id, tarde.Id }, Ids(pagos.Take(2)));
            Assert.Equal(new[] { 100m, 50m, 30m }, pagos.Select(p => p.Importe));
            Assert.Equal(new[] { Pagado, Pagado, Programado }, pagos.Select(p => p.Status));
            Assert.Equal(pagos[2].Id, BMCompras.ObtenerPagosProveedorPorCompra(compra.Id, Programado).Single().Id);
            Assert.Equal(Autorizado, Leer(autorizado.Id).Status);
            // Each paid payment gets its own cheque, with Folio set to that text and Cuenta set to
            // the request number.
            ChequeProveedor[] cheques = BMCompras.ObtenerChequesProveedor("List").Where(c => c.IdPago == pronto.Id || c.IdPago == tarde.Id).ToArray();
            Assert.Equal(new[] { pronto.Id, tarde.Id }, cheques.Select(c => c.IdPago));
            Assert.All(cheques, c => Assert.Equal(("Nc pendiente", solicitud.ToString()), (c.Folio, c.Cuenta)));

            // Applied in the caller's transaction, the payments go back with its rollback.
            Compra otra = NuevaCompra();
            PagoProveedor unico = NuevoPago(otra.Id, 120, Marzo);
            // The wrapper is disposed without a commit. Inside it, 100 of the 120 gives two
            // payments, the paid part and the remainder.
            using (TransactionWrapper t = new TransactionWrapper(Globales.ConnectionString))
                Assert.Equal(2, BMCompras.AplicarPagoProveedorPorImporte(otra.Id, SolicitudNCOrigen.Compras, solicitud, 4, 100, conexion: t.Connection, transaccion: t.Transaction).Count);
            Assert.Equal(new[] { unico.Id }, Ids(BMCompras.ObtenerPagosProveedorPorCompra(otra.Id)));
            Assert.Equal((Programado, 120m), (Leer(unico.Id).Status, Leer(unico.Id).Importe));

            // The purchase must exist, be finalized and not be cancelled.
            Compra cancelada = NuevaCompra();
            // Rejected in turn: an unknown id, an unfinalized purchase and a cancelled one.
            Assert.True(BMCompras.CancelarCompra(cancelada.Id));
            foreach (UInt32 id in new[] { 999999999u, NuevaCompra(false).Id, cancelada.Id })
                Assert.Throws<ZeionException>(() => BMCompras.AplicarPagoProveedorPorImporte(id, SolicitudNCOrigen.Compras, 0, 1, 10));
        }

        [Fact]
        public void AplicarLotePagaVencidosAutorizadosEnElOrdenDado()
        {
            Compra a = NuevaCompra(), b = NuevaCompra();
            // a1 is overdue and authorized, futuro is authorized but due in five days, programado
            // is overdue but not authorized, and b1 is due today.
            PagoProveedor a1 = NuevoPago(a.Id, 100, DateTime.Today.AddDays(-3), Autorizado);
            PagoProveedor futuro = NuevoPago(a.Id, 60, DateTime.Today.AddDays(5), Autorizado);
            PagoProveedor programado = NuevoPago(a.Id, 40, DateTime.Today.AddDays(-3));
            PagoProveedor b1 = NuevoPago(b.Id, 100, DateTime.Today, Autorizado);
            ChequeProveedor cheque = new ChequeProveedor { IdBanco = 2, Folio = Unico("L"), Fecha = DateTime.Today };

            // Purchases are paid in the order given, b then a, from 150 with method 5: b1 takes
            // 100 and a1 is cut to the remaining 50.
            Assert.True(BMCompras.AplicarLotePagos(new[] { b.Id, a.Id }, 5, 150, cheque));
            Assert.Equal((Pagado, 100m, 5u), (Leer(b1.Id).Status, Leer(b1.Id).Importe, Leer(b1.Id).IdMetodoPago));
            Assert.Equal((Pagado, 50m), (Leer(a1.Id).Status, Leer(a1.Id).Importe));
            // Not-yet-due and non-authorized payments are left alone.
            Assert.Equal((Autorizado, Programado), (Leer(futuro.Id).Status, Leer(programado.Id).Status));
            // The remainder is the only payment of a created after b1.
            PagoProveedor resto = BMCompras.ObtenerPagosProveedorPorCompra(a.Id).Single(p => p.Id > b1.Id);
            // The split remainder is 50, stays Autorizado, and takes a1's scheduled date as its
            // Vencimiento.
            Assert.Equal((50m, Autorizado, a1.FechaProgramada), (resto.Importe, resto.Status, resto.Vencimiento));
            // 110 = the 50 remainder + futuro's 60.
            Assert.Equal(110m, SaldoAutorizado(a));
            // One cheque row per paid payment shares the batch folio, in payment order.
            Assert.Equal(new[] { b1.Id, a1.Id }, BMCompras.ObtenerChequesProveedor("List").Where(c => c.Folio == cheque.Folio).Select(c => c.IdPago));

            // A failure anywhere rolls the whole batch back.
            Compra c = NuevaCompra();
            PagoProveedor c1 = NuevoPago(c.Id, 70, DateTime.Today, Autorizado);
            // An unfinalized purchase in the list, or a cheque without a bank, aborts the whole
            // batch.
            Assert.Throws<ZeionException>(() => BMCompras.AplicarLotePagos(new[] { c.Id, NuevaCompra(false).Id }, 1, 500, null));
            Assert.Throws<ZeionException>(() => BMCompras.AplicarLotePagos(new[] { c.Id }, 1, 500, new ChequeProveedor { Folio = "sin banco" }));
            Assert.Equal((Autorizado, 70m), (Leer(c1.Id).Status, Leer(c1.Id).Importe));
        }

        [Fact]
        public void ComprasConPagosAutorizadosYSusSaldos()
        {
            Compra compra = NuevaCompra();
            // The authorized payment goes on this purchase; the Programado one goes on another
            // purchase and supplier.
            NuevoPago(compra.Id, 90, new DateTime(2094, 7, 7), Autorizado);
            NuevoPago(NuevaCompra().Id, 90, new DateTime(2094, 7, 7));

            // Searches by supplier and date range, with the payment status defaulting to
            // Autorizado.
            Compras Buscar(UInt32 proveedor, DateTime ini, DateTime fin, StatusPagoProveedor status = Autorizado)
                => BMCompras.ObtenerComprasConPagosAutorizados(0, 0, 0, proveedor, 0, ini, fin, null, null, Nunca, Nunca, Nunca, Nunca, status);
            Compras encontradas = Buscar(compra.IdProveedor, Nunca, Nunca);
            Assert.Equal(new[] { compra.Id }, encontradas.Select(c => c.Id));
            // Saldo still equals the purchase total because nothing has been paid.
            Assert.Equal((compra.Id, compra.Importe), (encontradas[0].Saldos.IdCompra, encontradas[0].Saldos.Saldo));
            // Today's range matches even though the payment is dated years ahead, so these dates
            // filter on the purchase, not the payment.
            Assert.Single(Buscar(compra.IdProveedor, DateTime.Today, DateTime.Today));
            Assert.Empty(Buscar(compra.IdProveedor, Nunca, Nunca, Pagado));
            Assert.Empty(Buscar(compra.IdProveedor + 1, Nunca, Nunca));
            // Purchase id range, description, invoice and today's date together still find just
            // this purchase.
            Assert.Single(BMCompras.ObtenerComprasConPagosAutorizados(compra.Id, compra.Id, 0, 0, 0, Nunca, Nunca, compra.Descripcion, compra.Factura, DateTime.Today, Nunca, Nunca, Nunca));

            // TODOS: the dates are those of the payments.
            Compras todos = BMCompras.ObtenerComprasConPagosAutorizadosTODOS(0, 0, 0, compra.IdProveedor, 0, new DateTime(2094, 7, 1), new DateTime(2094, 7, 31), null, null, Nunca, Nunca, Nunca, Nunca);
            Assert.Equal(new[] { compra.Id }, todos.Select(c => c.Id));
            Assert.NotNull(todos[0].Saldos);
            Assert.Empty(BMCompras.ObtenerComprasConPagosAutorizadosTODOS(0, 0, 0, compra.IdProveedor, 0, DateTime.Today, DateTime.Today, null, null, Nunca, Nunca, Nunca, Nunca));
        }

        [Fact]
        public void PrioridadesDeLosPagosAutorizados()
        {
            Compra compra = NuevaCompra();
            // Two authorized payments and one Programado.
            NuevoPago(compra.Id, 10, Marzo, Autorizado);
            NuevoPago(compra.Id, 20, Marzo, Autorizado);
            NuevoPago(compra.Id, 30, Marzo);
            PagosPrioridad prioridades = new PagosPrioridad { new PagoPrioridad { IdProveedor = compra.IdProveedor, prioridad = 5 } };

            // The priority is set per supplier; only the two authorized payments appear in the
            // list, both at 5.
            Assert.True(BMCompras.aplicarprioridad(prioridades));
            Assert.Equal(new[] { 5u, 5u }, BMCompras.ObtenerAutorizadospriorizar().Where(p => p.IdProveedor == compra.IdProveedor).Select(p => p.prioridad));
            prioridades[0].prioridad = 2;
            // Reapplying overwrites the earlier value, so both now read 2.
            Assert.True(BMCompras.aplicarprioridad(prioridades));
            Assert.Equal(new[] { 2u, 2u }, BMCompras.ObtenerAutorizadospriorizar().Where(p => p.IdProveedor == compra.IdProveedor).Select(p => p.prioridad));
        }

        [Fact]
        public void OrdenesDePago()
        {
            Compra compra = NuevaCompra(false);
            PagoProveedor pago = NuevoPago(compra.Id, 75, Marzo);
            // The cheque row doubles as a payment order.
            ChequeProveedor cheque = BMCompras.GuardarChequeProveedor(0, pago.Id, 6, Marzo, "C", Unico("O"), false, "", "", "", Status.Activo);

            OrdenPagoProveedor orden = DACompras.ObtenerOrdenPagoPorId(cheque.Id);
            // The order has the cheque's id and takes the payment id, purchase, supplier and the
            // payment's 75 through the payment.
            Assert.Equal((cheque.Id, pago.Id, compra.Id, compra.IdProveedor, 75m), (orden.Id, orden.IdPago, orden.IdCompra, orden.IdProveedor, orden.Importe));
            Assert.True(DACompras.ObtenerOrdenPagoPorId(new OrdenPagoProveedor { Id = cheque.Id }));
            Assert.Null(DACompras.ObtenerOrdenPagoPorId(999999999));
            Assert.False(DACompras.ObtenerOrdenPagoPorId(new OrdenPagoProveedor { Id = 999999999 }));
            // Filters by date, payment, supplier, bank 6, status text, an id range and page 1 of
            // size 1.
            Assert.Equal(new[] { cheque.Id }, DACompras.ObtenerOrdenesPagoProveedor(Marzo, Marzo, pago.Id, compra.IdProveedor, 6, "ACTIVO", cheque.Id, cheque.Id, 1, 1).Select(o => o.Id));
            Assert.Equal(new[] { cheque.Id }, DACompras.ObtenerOrdenesPagoProveedor(Nunca, Nunca, 0, compra.IdProveedor, 0, null).Select(o => o.Id));
            // The CANCELADO status text excludes this active order.
            Assert.Empty(DACompras.ObtenerOrdenesPagoProveedor(Nunca, Nunca, pago.Id, 0, 0, "CANCELADO"));
            // An empty filter object lists every order, this one included.
            Assert.Contains(DACompras.ObtenerOrdenesPagoProveedor(new OrdenPagoProveedor()), o => o.Id == cheque.Id);
        }
    }
}
