/*
 * Exercises credit-note requests end to end through BMComprobanteProveedor and
 * DAComprobanteProveedor. It covers saving with lines and invoice links, search, cancelling,
 * linking supplier vouchers and returning their balances, the line price rule, and processing that
 * pays a purchase's scheduled payments. Small builders supply the data: Nueva makes an unsaved
 * request, Guardada saves one, Comprobante saves a voucher and CompraCon makes a purchase with
 * payments. Saldos and Montos then reread voucher balances and link amounts from storage. Each
 * test filters its searches by the text it got from Unico, and SinPermisos and Rechaza wrap the
 * permission and message checks.
 */
using System;
using System.Linq;
using Evlatia.DataLibrary.Data;
using Evlatia.DataLibrary.Properties;
using Evlatia.Entities;
using Xunit;
using Zeion.Exceptions;

namespace Evlatia.DataLibrary.Tests
{
    public class SolicitudesNotasCreditoTests : BaseDatos
    {
        /// <summary>
        /// Short names for the two payment states that the processing tests compare.
        /// </summary>
        const StatusPagoProveedor Programado = StatusPagoProveedor.Programado, Pagado = StatusPagoProveedor.Pagado;
        /// <summary>
        /// One generator is shared by every test in the class. The lock in IdNuevo keeps parallel
        /// tests from calling System.Random at the same time, because it is not thread-safe.
        /// </summary>
        static readonly Random azar = new Random();

        /// <summary>
        /// Returns a value from 100000000 up to 1999999999, since the upper bound of Next is
        /// exclusive. It is used wherever a supplier, reference or article id is needed without
        /// first creating that row.
        /// </summary>
        static UInt32 IdNuevo()
        {
            lock (azar)
                return (UInt32)azar.Next(100000000, 2000000000);
        }

        /// <summary>
        /// The tax is taken out of a tax-included amount: for 116, 116 / 1.16 = 100, so Impuesto is
        /// 16. BuscarConFiltrosYPaginas filters on the fixed date set here, and the
        /// PorcentajeImpuesto of 0.16 must match the search's tax filter.
        /// </summary>
        static SolicitudNotaCredito Nueva(String observaciones, Decimal importe = 116m)
        {
            return new SolicitudNotaCredito
            {
                Fecha = new DateTime(2026, 3, 15, 16, 20, 0), IdProveedor = IdNuevo(), Referencia = IdNuevo(),
                TotalArticulos = 2, Observaciones = observaciones, PorcentajeImpuesto = 0.16m, Impuesto = importe - importe / 1.16m,
                Importe = importe, Origen = SolicitudNCOrigen.Proveedores, Status = SolicitudNCStatus.Procesamiento
            };
        }

        /// <summary>
        /// The defaults give 2 × 50. Callers change the quantity or price only where the total or
        /// the price rule matters.
        /// </summary>
        static SolicitudNCDetalle Linea(UInt32 idArticulo, UInt32 cantidad = 2, Decimal unitario = 50m)
        {
            return new SolicitudNCDetalle { IdArticulo = idArticulo, Cantidad = cantidad, Unitario = unitario, Status = Status.Activo };
        }

        /// <summary>
        /// Only Factura is set. The processing test builds its own link with IdCompra instead.
        /// </summary>
        static PagosProveedor Facturas(params String[] facturas)
        {
            PagosProveedor pagos = new PagosProveedor();
            pagos.AddRange(facturas.Select(f => new PagoProveedor { Factura = f }));
            return pagos;
        }

        /// <summary>
        /// With no invoices, facapagar is null rather than empty, and the request is saved without
        /// lines.
        /// </summary>
        static SolicitudNotaCredito Guardada(String observaciones, Decimal importe = 116m, params String[] facturas)
        {
            SolicitudNotaCredito solicitud = Nueva(observaciones, importe);
            solicitud.facapagar = facturas.Length > 0 ? Facturas(facturas) : null;
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCredito(solicitud, detalles: null));
            return solicitud;
        }

        /// <summary>
        /// A fresh UUID and folio keep each voucher apart. The tests expect its Saldo to start at
        /// the total, so 500 falls to 384 once a request takes 116.
        /// </summary>
        static ComprobanteProveedor Comprobante(Decimal total)
        {
            ComprobanteProveedor comprobante = new ComprobanteProveedor
            {
                Tipo = TipoComprobanteProveedor.Egreso, Emisor = "XAXX010101000", Fecha = new DateTime(2026, 3, 10), Serie = "NC",
                Folio = Unico("f"), UUID = Guid.NewGuid().ToString(), Relacionado = "", Moneda = "MXN", Subtotal = total, Total = total, Version = "4.0"
            };
            Assert.True(BMComprobanteProveedor.GuardarComprobanteProveedor(comprobante));
            return comprobante;
        }

        /// <summary>
        /// Reads each voucher again, so the balance comes from storage and not from the object the
        /// test holds.
        /// </summary>
        static Decimal[] Saldos(params ComprobanteProveedor[] comprobantes)
        {
            return comprobantes.Select(c => BMComprobanteProveedor.ObtenerComprobanteProveedor(c.Id).Saldo).ToArray();
        }

        /// <summary>
        /// Passing 0 as the supplier reads every link of the request. A voucher with no link sums
        /// to 0, so "not linked" and "linked for 0" look the same here.
        /// </summary>
        static Decimal[] Montos(SolicitudNotaCredito solicitud, params ComprobanteProveedor[] comprobantes)
        {
            SolicitudCFDIS ligas = BMComprobanteProveedor.consultasolocitudquetienevariasCFDI(solicitud.Id, 0);
            return comprobantes.Select(c => ligas.Where(l => l.IdComprobante == c.Id).Sum(l => l.Monto)).ToArray();
        }

        /// <summary>
        /// An idArticulo of 0 means a purchase with no lines. Each payment is scheduled one day
        /// after the one before, and the tests read them back in that order.
        /// </summary>
        static Compra CompraCon(UInt32 idArticulo = 0, Decimal unitario = 0m, params Decimal[] pagos)
        {
            Compra compra = new Compra { IdProveedor = IdNuevo(), Fecha = DateTime.Today, Descripcion = Unico("c"), Factura = Unico("F"), FechaFactura = DateTime.Today };
            if (idArticulo != 0)
                compra.Detalles = new DetallesCompra { new DetalleCompra { IdArticulo = idArticulo, Cantidad = 1, Unitario = unitario } };
            Assert.True(BMCompras.ProcesarCompra(compra));
            for (Int32 i = 0; i < pagos.Length; i++)
                BMCompras.GuardarPagoProveedor(0, compra.Id, 0, 0, new DateTime(2093, 3, 10 + i), DateTime.MinValue, DateTime.MinValue,
                    pagos[i], 1, "", TipoPagoProveedor.Credito, StatusPagoProveedor.Programado);
            return compra;
        }

        /// <summary>
        /// Status and amount pairs, in the order the purchase's payments come back. A payment of 80
        /// that is paid 50 reads back as (Pagado, 50) and (Programado, 30).
        /// </summary>
        static (StatusPagoProveedor, Decimal)[] Pagos(Compra compra)
        {
            return BMCompras.ObtenerPagosProveedorPorCompra(compra.Id).Select(p => (p.Status, p.Importe)).ToArray();
        }

        /// <summary>
        /// Runs the action in a session opened for Empleado. The finally calls SesionCompleta even
        /// when the action throws, so the next step starts from that session again.
        /// </summary>
        static void SinPermisos(Action accion)
        {
            BMPersonal.AbrirSesion(Empleado);
            try
            {
                accion();
            }
            finally
            {
                SesionCompleta();
            }
        }

        /// <summary>
        /// Checks both the exception type and the exact message text from Resources.
        /// </summary>
        static void Rechaza(String mensaje, Action accion)
        {
            Assert.Equal(mensaje, Assert.Throws<ZeionException>(accion).Message);
        }

        /// <summary>
        /// MinValue dates and zero ids or amounts leave those filters off, so only the text, origin
        /// and status narrow the result. Page 0 returns every row whatever registros says; other
        /// pages count from 1.
        /// </summary>
        static SolicitudesNotasCreditokeepPDF Buscar(String observaciones, SolicitudNCStatus status = SolicitudNCStatus.Todas,
            SolicitudNCOrigen origen = SolicitudNCOrigen.Proveedores, UInt32 pagina = 0, UInt32 registros = 0)
        {
            return BMComprobanteProveedor.ObtenerSolicitudesNC(DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue,
                0, 0, null, null, null, 0, 0, observaciones, 0m, origen, status, 0, 0, pagina, registros);
        }

        [Fact]
        public void GuardarConLineasYFacturasYLuegoCambiarlas()
        {
            String texto = Unico("snc");
            SolicitudNotaCredito solicitud = Nueva(texto);
            solicitud.facapagar = Facturas("F-" + texto + "-A", "F-" + texto + "-B");
            SolicitudNCDetalles lineas = new SolicitudNCDetalles { Linea(11), Linea(12, 1, 20m) };

            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCredito(solicitud, lineas));

            // The save writes the new request Id into each line it was given and fills
            // ModificadoPor. Lines and invoice links read back in the order they were saved.
            Assert.All(lineas, l => Assert.Equal(solicitud.Id, l.IdSolicitud));
            SolicitudNotaCredito leida = BMComprobanteProveedor.ObtenerSolicitudNCPorId(solicitud.Id);
            Assert.Equal((16m, Empleado), (leida.Impuesto, leida.ModificadoPor));
            Assert.Equal(new UInt32[] { 11, 12 }, leida.Detalle.Select(l => l.IdArticulo));
            Assert.Equal(new[] { "F-" + texto + "-A", "F-" + texto + "-B" }, leida.facaplicadas.Select(f => f.Factura));

            // A later save: the links become the invoices given, and a line with its own request keeps it.
            solicitud.facapagar = Facturas("F-" + texto + "-B", "F-" + texto + "-C");
            solicitud.Observaciones = texto + "-2";
            SolicitudNCDetalle ajena = Linea(13);
            ajena.IdSolicitud = Guardada(Unico("otra")).Id;
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCredito(solicitud, new SolicitudNCDetalles { ajena }));

            // This overload fills the object it is given, matched by Id, and returns whether the
            // request exists.
            SolicitudNotaCredito recargada = new SolicitudNotaCredito { Id = solicitud.Id };
            Assert.True(BMComprobanteProveedor.ObtenerSolicitudNCPorId(recargada));
            Assert.Equal(texto + "-2", recargada.Observaciones);
            Assert.Equal(new[] { "F-" + texto + "-B", "F-" + texto + "-C" }, recargada.facaplicadas.Select(f => f.Factura));
            // Still 2 lines: the line owned by the other request was not moved over.
            Assert.Equal(2, recargada.Detalle.Count);
            Assert.Equal(ajena.IdSolicitud, DAComprobanteProveedor.ObtenerSolicitudNCDetallePorId(ajena.Id).IdSolicitud);
            // An Id that no request has gives null from the Id overload.
            Assert.Null(BMComprobanteProveedor.ObtenerSolicitudNCPorId(999999999));
        }

        [Fact]
        public void GuardarDesdeLaCapaDeDatosConElImpuesto()
        {
            // Saved directly through the data layer. The stored request keeps the tax of 16 and
            // the Importe of 116 that were passed, and a reference of 0.
            SolicitudNotaCredito guardada = DAComprobanteProveedor.GuardarSolicitudNC(0, 0, 0, new DateTime(2026, 3, 1), 5, 0, 3, Unico("da"),
                0.16m, 116m, 16m, SolicitudNCOrigen.Servicio, SolicitudNCStatus.Procesamiento, Empleado);

            Assert.Equal((16m, 116m, 0u, SolicitudNCOrigen.Servicio), (guardada.Impuesto, guardada.Importe, guardada.Referencia, guardada.Origen));
        }

        [Fact]
        public void GuardarRechazaCanceladaYAplicadaSinGuardarNada()
        {
            String texto = Unico("rech");
            SolicitudNotaCredito cancelada = Nueva(texto), aplicada = Nueva(texto);
            (cancelada.Status, aplicada.Status) = (SolicitudNCStatus.Cancelada, SolicitudNCStatus.Aplicada);

            // Both statuses are refused before anything is written, which the empty search
            // afterwards confirms.
            Rechaza(Resources.SolicitudNCCanceladaNoEdicion, () => BMComprobanteProveedor.GuardarSolicitudNotaCredito(cancelada, detalles: null));
            Rechaza(Resources.SolicitudNCAplicadaNoEdicion, () => BMComprobanteProveedor.GuardarSolicitudNotaCredito(aplicada, detalles: null));
            Rechaza(Resources.SolicitudNCCanceladaNoEdicion, () => BMComprobanteProveedor.GuardarSolicitudNotaCreditoSOLCFDI(cancelada));
            Assert.Empty(Buscar(texto));

            // The save with CFDI amounts refuses only cancelled requests.
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCreditoSOLCFDI(aplicada));
            Assert.Equal(SolicitudNCStatus.Aplicada, Assert.Single(Buscar(texto)).Status);
        }

        [Fact]
        public void GuardarRevierteTodoSiUnaFacturaFalla()
        {
            String texto = Unico("rev");
            SolicitudNotaCredito solicitud = Nueva(texto);
            // An invoice text of 101 characters makes the save throw. The empty search shows the
            // request was not kept, although its line and first invoice were passed in with it.
            solicitud.facapagar = Facturas("F-" + texto, new String('x', 101));

            Assert.ThrowsAny<Exception>(() => BMComprobanteProveedor.GuardarSolicitudNotaCredito(solicitud, new SolicitudNCDetalles { Linea(21) }));

            Assert.Empty(Buscar(texto));
        }

        [Fact]
        public void BuscarConFiltrosYPaginas()
        {
            String texto = Unico("busca");
            SolicitudNotaCredito uno = Guardada(texto + "-1", 116m, "FB-" + texto);
            SolicitudNotaCredito dos = Guardada(texto + "-2");
            SolicitudNotaCredito tres = Guardada(texto + "-3");
            BMComprobanteProveedor.CancelarSolicitud(tres.Id);

            // With no status filter, all three come back in creation order, the cancelled one
            // included. Filtering on Procesamiento drops it, and page 2 of size 1 is the second
            // row.
            Assert.Equal(new[] { uno.Id, dos.Id, tres.Id }, Buscar(texto).Select(s => s.Id));
            Assert.Equal(new[] { uno.Id, dos.Id }, Buscar(texto, SolicitudNCStatus.Procesamiento).Select(s => s.Id));
            Assert.Equal(new[] { dos.Id }, Buscar(texto, SolicitudNCStatus.Todas, SolicitudNCOrigen.Proveedores, 2, 1).Select(s => s.Id));
            Assert.Equal(3, Buscar(texto, SolicitudNCStatus.Todas, SolicitudNCOrigen.Proveedores, 0, 1).Count);
            Assert.Empty(Buscar(texto, SolicitudNCStatus.Todas, SolicitudNCOrigen.Servicio));
            // Every filter set at once still finds uno: the day of the request, its invoice text,
            // supplier, reference, text, tax rate of 0.16 and an id range of just uno.Id.
            Assert.Equal(new[] { uno.Id }, BMComprobanteProveedor.ObtenerSolicitudesNC(new DateTime(2026, 3, 15), new DateTime(2026, 3, 15),
                DateTime.MinValue, DateTime.MinValue, 0, 0, "FB-" + texto, null, null, uno.IdProveedor, uno.Referencia, texto, 0.16m,
                SolicitudNCOrigen.Proveedores, SolicitudNCStatus.Procesamiento, uno.Id, uno.Id).Select(s => s.Id));
            // A start date after the request's date excludes it.
            Assert.Empty(BMComprobanteProveedor.ObtenerSolicitudesNC(new DateTime(2026, 4, 1), DateTime.MinValue, DateTime.MinValue,
                DateTime.MinValue, 0, 0, null, null, null, 0, 0, texto, 0m, SolicitudNCOrigen.Proveedores, SolicitudNCStatus.Todas));
        }

        [Fact]
        public void CancelarSolicitudYLinea()
        {
            SolicitudNotaCredito solicitud = Nueva(Unico("canc"));
            SolicitudNCDetalles lineas = new SolicitudNCDetalles { Linea(31) };
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCredito(solicitud, lineas));

            // Cancelling a line changes its status instead of deleting it. An unknown line Id
            // returns false instead of throwing.
            Assert.True(BMComprobanteProveedor.CancelarDetalleSolicitud(lineas[0].Id));
            Assert.Equal(Status.Cancelado, DAComprobanteProveedor.ObtenerSolicitudNCDetallePorId(lineas[0].Id).Status);
            Assert.False(BMComprobanteProveedor.CancelarDetalleSolicitud(999999999));

            Assert.True(BMComprobanteProveedor.CancelarSolicitud(solicitud.Id));
            Assert.Equal(SolicitudNCStatus.Cancelada, BMComprobanteProveedor.ObtenerSolicitudNCPorId(solicitud.Id).Status);
            // Cancelling a request that is already cancelled succeeds again, while an unknown Id
            // throws SolicitudNCNoExiste.
            Assert.True(BMComprobanteProveedor.CancelarSolicitud(solicitud.Id));
            Rechaza(Resources.SolicitudNCNoExiste, () => BMComprobanteProveedor.CancelarSolicitud(999999999));

            SolicitudNotaCredito aplicada = Nueva(Unico("canc"));
            aplicada.Status = SolicitudNCStatus.Aplicada;
            // The SOLCFDI save accepts Aplicada, which gives a stored applied request to try to
            // cancel. The refusal leaves its status unchanged.
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCreditoSOLCFDI(aplicada));
            Rechaza(Resources.SolicitudNCAplicadaNoEdicion, () => BMComprobanteProveedor.CancelarSolicitud(aplicada.Id));
            Assert.Equal(SolicitudNCStatus.Aplicada, BMComprobanteProveedor.ObtenerSolicitudNCPorId(aplicada.Id).Status);
        }

        [Fact]
        public void ConsultasDeLaCapaDeDatos()
        {
            String texto = Unico("dac");
            SolicitudNotaCredito solicitud = Nueva(texto);
            solicitud.Origen = SolicitudNCOrigen.Compras;
            solicitud.facapagar = Facturas("FD-" + texto);
            SolicitudNCDetalles lineas = new SolicitudNCDetalles { Linea(41), Linea(42), Linea(43) };
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCredito(solicitud, lineas));

            SolicitudNotaCredito porReferencia = new SolicitudNotaCredito { Referencia = solicitud.Referencia, Origen = SolicitudNCOrigen.Compras };
            // The lookup fills Id only when both Referencia and Origen match. With Origen left at
            // its default, it finds nothing.
            Assert.True(DAComprobanteProveedor.ObtenerPorReferenciaOrigen(porReferencia));
            Assert.Equal(solicitud.Id, porReferencia.Id);
            Assert.False(DAComprobanteProveedor.ObtenerPorReferenciaOrigen(new SolicitudNotaCredito { Referencia = solicitud.Referencia }));

            // The id list is Base64 of each UInt32's BitConverter bytes, 4 per id, placed end to
            // end. The lines come back as lines[0] then lines[2], not in the order passed, and an
            // empty string gives none.
            String lista = Convert.ToBase64String(new[] { lineas[2].Id, lineas[0].Id }.SelectMany(BitConverter.GetBytes).ToArray());
            Assert.Equal(new[] { lineas[0].Id, lineas[2].Id }, DAComprobanteProveedor.ObtenerSolicitudesNCDetalles(lista).Select(l => l.Id));
            Assert.Empty(DAComprobanteProveedor.ObtenerSolicitudesNCDetalles(""));

            // The single invoice link is found by request, then read again by its own Id into an
            // existing object. An unknown link Id returns false.
            SolicitudNotaCredito_facturas liga = Assert.Single(DAComprobanteProveedor.ObtenerfacturasnotasdecreditoPoridSolicitud(solicitud.Id));
            SolicitudNotaCredito_facturas una = new SolicitudNotaCredito_facturas();
            Assert.True(DAComprobanteProveedor.ObtenerSolicitudNCfacturasPorId(liga.Id, una));
            Assert.Equal(("FD-" + texto, solicitud.Id), (una.Factura, una.IdSolicitud));
            Assert.False(DAComprobanteProveedor.ObtenerSolicitudNCfacturasPorId(999999999, una));
        }

        [Fact]
        public void GuardarAsignaElComprobanteUnaVez()
        {
            ComprobanteProveedor comprobante = Comprobante(500m);
            SolicitudNotaCredito solicitud = Nueva(Unico("asig"));
            solicitud.Comprobante = comprobante;

            // Saving twice with the same voucher links it only once. The link holds 116 and the
            // balance is 500 − 116 = 384, not 268.
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCredito(solicitud, detalles: null));
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCredito(solicitud, detalles: null));

            Assert.Equal(comprobante.Id, BMComprobanteProveedor.ObtenerSolicitudNCPorId(solicitud.Id).Comprobante.Id);
            Assert.Equal(new[] { 116m }, Montos(solicitud, comprobante));
            Assert.Equal(new[] { 384m }, Saldos(comprobante));
        }

        [Fact]
        public void GuardarConMontosDelCfdi()
        {
            ComprobanteProveedor comprobante = Comprobante(500m);
            SolicitudNotaCredito solicitud = Nueva(Unico("cfdi"));
            (solicitud.Comprobante, solicitud.SaldoADescontarSol, solicitud.SoportedeCFDI) = (comprobante, 116m, 80m);
            solicitud.facapagar = Facturas("FC-" + solicitud.Observaciones);

            // With SOLCFDI the voucher gives up SoportedeCFDI, not the request's Importe: 500 − 80
            // = 420.
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCreditoSOLCFDI(solicitud, new SolicitudNCDetalles { Linea(51) }));
            Assert.Equal(new[] { 420m }, Saldos(comprobante));

            // A later save gives the link the new amount: the old one goes back to the voucher first.
            (solicitud.Comprobante, solicitud.SaldoADescontarSol, solicitud.SoportedeCFDI) = (comprobante, 116m, 100m);
            // Passing null lines keeps the line and invoice link from the first save, as the
            // counts of 1 show. The balance ends at 500 − 100 = 400, not 500 − 80 − 100 = 320.
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCreditoSOLCFDI(solicitud, detalles: null));

            SolicitudNotaCredito leida = BMComprobanteProveedor.ObtenerSolicitudNCPorId(solicitud.Id);
            Assert.Equal((116m, 100m, comprobante.Id), (leida.SaldoADescontarSol, leida.SoportedeCFDI, leida.Comprobante.Id));
            Assert.Equal((1, 1), (leida.Detalle.Count, leida.facaplicadas.Count));
            Assert.Equal(new[] { 100m }, Montos(solicitud, comprobante));
            Assert.Equal(new[] { 400m }, Saldos(comprobante));
        }

        [Fact]
        public void AsignarCadaComprobanteACadaSolicitud()
        {
            SolicitudNotaCredito uno = Guardada(Unico("dos"));
            SolicitudNotaCredito dos = Guardada(Unico("dos"));
            ComprobanteProveedor chico = Comprobante(100m);
            ComprobanteProveedor grande = Comprobante(300m);

            // Without amounts each link takes what the request still lacks, up to the voucher's balance.
            Assert.Null(BMComprobanteProveedor.GuardarSolicitudNotaCreditoDOS(new[] { chico.Id, grande.Id }, new[] { uno.Id, dos.Id }));

            Assert.Equal(new[] { 100m, 16m }, Montos(uno, chico, grande));
            Assert.Equal(new[] { 0m, 116m }, Montos(dos, chico, grande));
            Assert.Equal(new[] { 0m }, Saldos(chico));
            Assert.Equal(new[] { 168m }, Saldos(grande));
            // Lists grande's links by request; each row's Total is the number of links, 2.
            SolicitudLammarrowsTotal2 deGrande = BMComprobanteProveedor.consultadeltotalrowsCFDI(grande.Id);
            Assert.Equal(new[] { uno.Id, dos.Id }, deGrande.Select(l => l.IdSolicitud));
            Assert.All(deGrande, l => Assert.Equal(2u, l.Total));

            // With amounts: the last voucher gets montoaenviardecfdi, the others montodeotrosidscfdi.
            SolicitudNotaCredito tres = Guardada(Unico("dos"));
            ComprobanteProveedor a = Comprobante(100m), b = Comprobante(100m), c = Comprobante(100m);
            Assert.Null(BMComprobanteProveedor.GuardarSolicitudNotaCreditoDOS(new[] { a.Id, b.Id, c.Id }, new[] { tres.Id }, 40m, 36m, 116m, c.Id));

            // The split is 40 to a, 40 to b and 36 to c, which adds up to 116. The balances fall
            // to 60, 60 and 64, and 116 is stored as SaldoADescontarSol.
            Assert.Equal(new[] { 40m, 40m, 36m }, Montos(tres, a, b, c));
            Assert.Equal(new[] { 60m, 60m, 64m }, Saldos(a, b, c));
            Assert.Equal(116m, BMComprobanteProveedor.ObtenerSolicitudNCPorId(tres.Id).SaldoADescontarSol);
            // Page 2 of size 1 is b, the second link. Total counts all 3 links, and page 0 returns
            // every one.
            SolicitudLammarrowsTotal segunda = Assert.Single(BMComprobanteProveedor.consultadesolicitud(tres.Id, 2, 1));
            Assert.Equal((b.Id, 3u), (segunda.IdComprobante, segunda.Total));
            Assert.Equal(3, BMComprobanteProveedor.consultadesolicitud(tres.Id, 0, 1).Count);
            Assert.Equal(2, BMComprobanteProveedor.consultadeltotalrowsCFDI(grande.Id, 0, 1).Count);
        }

        [Fact]
        public void ConsultarLosCfdiDeLasSolicitudes()
        {
            SolicitudNotaCredito solicitud = Guardada(Unico("cons"));
            ComprobanteProveedor a = Comprobante(50m), b = Comprobante(500m);
            // The request of 116 takes all 50 of a and 66 of b, which leaves b at 500 − 66 = 434.
            BMComprobanteProveedor.GuardarSolicitudNotaCreditoDOS(new[] { a.Id, b.Id }, new[] { solicitud.Id });

            SolicitudCFDIS todas = BMComprobanteProveedor.consultasolocitudquetienevariasCFDI(solicitud.Id, solicitud.IdProveedor);
            Assert.Equal(new[] { a.Id, b.Id }, todas.Select(l => l.IdComprobante));
            Assert.Equal(new[] { 0m, 434m }, todas.Select(l => l.Saldo));
            // Page 2 of size 1 is b; page 0 returns both links.
            Assert.Equal(new[] { b.Id }, BMComprobanteProveedor.consultasolocitudquetienevariasCFDI(solicitud.Id, 0, 2, 1).Select(l => l.IdComprobante));
            Assert.Equal(2, BMComprobanteProveedor.consultasolocitudquetienevariasCFDI(solicitud.Id, 0, 0, 1).Count);
            // The query runs across all vouchers, so only a lower bound can be checked.
            Assert.True(DAComprobanteProveedor.CFDIbus(0, 0, 1).Count >= 2);
            // The request's own supplier matches, while the next supplier Id does not.
            Assert.Empty(BMComprobanteProveedor.consultasolocitudquetienevariasCFDI(solicitud.Id, solicitud.IdProveedor + 1));
            // Narrowed to b, consultaCFDI gives the single link, carrying the 66 taken and b's
            // UUID.
            SolicitudCFDI deB = Assert.Single(BMComprobanteProveedor.consultaCFDI(solicitud.Id, 0, b.Id));
            Assert.Equal((66m, b.UUID), (deB.Monto, deB.UUID));
            Assert.Equal(b.UUID, Assert.Single(BMComprobanteProveedor.CFDIbus(b.Id)).UUID);
        }

        [Fact]
        public void BajaDeUnCfdiDevuelveSuSaldo()
        {
            ComprobanteProveedor comprobante = Comprobante(300m);
            SolicitudNotaCredito uno = Guardada(Unico("baja"), 116m, "FX-1");
            SolicitudNotaCredito dos = Guardada(Unico("baja"), 116m, "FX-2");
            BMComprobanteProveedor.GuardarSolicitudNotaCreditoDOS(new[] { comprobante.Id }, new[] { uno.Id, dos.Id });
            // Each request of 116 took from the same 300: 300 − 116 − 116 = 68.
            Assert.Equal(new[] { 68m }, Saldos(comprobante));

            // An unknown status key detaches nothing.
            BMComprobanteProveedor.BajaCfdiDeSolicitud(new[] { uno.Id }, "3", 116m, comprobante.Id);
            Assert.Equal(new[] { 68m }, Saldos(comprobante));

            // Key "2" detaches uno. Its links go, the voucher gets 116 back to reach 184, and the
            // request reads Aplicada while keeping its invoice link.
            BMComprobanteProveedor.BajaCfdiDeSolicitud(new[] { uno.Id }, "2", 116m, comprobante.Id);
            Assert.Empty(BMComprobanteProveedor.consultasolocitudquetienevariasCFDI(uno.Id, 0));
            Assert.Equal(new[] { 184m }, Saldos(comprobante));
            SolicitudNotaCredito leida = BMComprobanteProveedor.ObtenerSolicitudNCPorId(uno.Id);
            Assert.Equal((SolicitudNCStatus.Aplicada, 1), (leida.Status, leida.facaplicadas.Count));

            // The DESUNIRFACTURAS one also removes the request's invoice links; a second baja gives nothing back.
            BMComprobanteProveedor.BajaCfdiDeSolicitudDESUNIRFACTURAS(new[] { dos.Id, uno.Id }, "1", 116m, comprobante.Id);
            leida = BMComprobanteProveedor.ObtenerSolicitudNCPorId(dos.Id);
            Assert.Equal((SolicitudNCStatus.Procesamiento, null, 0), (leida.Status, leida.Comprobante, leida.facaplicadas.Count));
            // dos's 116 brings the voucher back to 300. uno, already detached, adds nothing.
            Assert.Equal(new[] { 300m }, Saldos(comprobante));
        }

        [Fact]
        public void BajaDeVariosCfdiConSusSaldos()
        {
            ComprobanteProveedor a = Comprobante(100m), b = Comprobante(100m);
            SolicitudNotaCredito uno = Guardada(Unico("bajas"), 116m, "FY-1");
            SolicitudNotaCredito dos = Guardada(Unico("bajas"), 116m, "FY-2");
            // Each call splits its request: uno takes 60 from a and 56 from b, and dos takes 40
            // from a and 44 from b, which empties both vouchers.
            BMComprobanteProveedor.GuardarSolicitudNotaCreditoDOS(new[] { a.Id, b.Id }, new[] { uno.Id }, 60m, 56m, 116m, b.Id);
            BMComprobanteProveedor.GuardarSolicitudNotaCreditoDOS(new[] { a.Id, b.Id }, new[] { dos.Id }, 40m, 44m, 84m, b.Id);
            Assert.Equal(new[] { 0m, 0m }, Saldos(a, b));

            // The chosen voucher gets saldooperacion back, every other one saldodecerocfdi; the request is applied.
            BMComprobanteProveedor.BajaCfdiDeSolicitudnormal(new[] { uno.Id }, new[] { a.Id, b.Id }, b.Id, 56m, 60m, "1");
            // a gets 60 back and b gets 56, so the balances read 60 and 56. uno's voucher links
            // are gone, but its invoice link stays.
            Assert.Equal(new[] { 60m, 56m }, Saldos(a, b));
            Assert.Empty(BMComprobanteProveedor.consultadesolicitud(uno.Id));
            SolicitudNotaCredito leida = BMComprobanteProveedor.ObtenerSolicitudNCPorId(uno.Id);
            Assert.Equal((SolicitudNCStatus.Aplicada, 1), (leida.Status, leida.facaplicadas.Count));

            // With a chosen, a gets 40 back and b gets 44, so both return to 100. dos also loses
            // its invoice links.
            BMComprobanteProveedor.BajaCfdiDeSolicitudnormalDESUNIRFACTURAS(new[] { dos.Id }, new[] { a.Id, b.Id }, a.Id, 40m, 44m, "1");
            Assert.Equal(new[] { 100m, 100m }, Saldos(a, b));
            Assert.Empty(BMComprobanteProveedor.ObtenerSolicitudNCPorId(dos.Id).facaplicadas);
        }

        [Fact]
        public void BajaDeLaSolicitudEnteraDesdeLaCapaDeDatos()
        {
            ComprobanteProveedor a = Comprobante(100m), b = Comprobante(100m);
            SolicitudNotaCredito uno = Guardada(Unico("bajada"), 116m, "FZ-1");
            SolicitudNotaCredito dos = Guardada(Unico("bajada"), 116m, "FZ-2");
            // uno takes 100 from a and 16 from b; dos then takes the remaining 84 of b.
            BMComprobanteProveedor.GuardarSolicitudNotaCreditoDOS(new[] { a.Id, b.Id }, new[] { uno.Id });
            BMComprobanteProveedor.GuardarSolicitudNotaCreditoDOS(new[] { b.Id }, new[] { dos.Id });
            Assert.Equal(new[] { 0m, 0m }, Saldos(a, b));

            // This baja goes by request alone and returns the requests it changed. a and b get
            // back exactly what uno took: 100 and 0 + 16.
            SolicitudNotaCredito baja = Assert.Single(DAComprobanteProveedor.BajaCfdiDeSolicitudnormal(uno.Id, SolicitudNCStatus.Procesamiento));
            Assert.Equal(uno.Id, baja.Id);
            Assert.Equal(new[] { 100m, 16m }, Saldos(a, b));
            SolicitudNotaCredito leida = BMComprobanteProveedor.ObtenerSolicitudNCPorId(uno.Id);
            Assert.Equal((null, 1), (leida.Comprobante, leida.facaplicadas.Count));

            // b regains dos's 84 to reach 100. The request takes the status passed in, and its
            // invoice links go.
            DAComprobanteProveedor.BajaCfdiDeSolicitudnormalDESUNIRFACTURAS(dos.Id, SolicitudNCStatus.Aplicada);
            leida = BMComprobanteProveedor.ObtenerSolicitudNCPorId(dos.Id);
            Assert.Equal((100m, SolicitudNCStatus.Aplicada, 0), (Saldos(b)[0], leida.Status, leida.facaplicadas.Count));
        }

        [Fact]
        public void GuardarLineaConImpuestoMotivoYProveedor()
        {
            SolicitudNotaCredito solicitud = Nueva(Unico("linea"));
            solicitud.Origen = SolicitudNCOrigen.Compras;
            UInt32 articulo = IdNuevo();
            SolicitudNCDetalle linea = Linea(articulo, 2, 100m);

            // Saving a line on an unsaved request saves the request too. 2 × 100 = 200 gives a tax
            // of 32 at 0.16 and an Importe of 232. With origin Compras and no motive given, the
            // stored motive is 4.
            Assert.True(BMComprobanteProveedor.GuardarDetalleSolicitud(solicitud, linea));

            SolicitudNCDetalle leida = DAComprobanteProveedor.ObtenerSolicitudNCDetallePorId(linea.Id);
            Assert.Equal((solicitud.Id, 32m, 232m, 4u), (leida.IdSolicitud, leida.Impuesto, leida.Importe, leida.IdMotivoCambio));
            // The removal succeeding shows that the line save tied the article to the request's
            // supplier.
            Assert.True(BMCompras.EliminarArticuloDelProveedor(solicitud.IdProveedor, articulo));
            // A motive of 0 is filled in by origin: 5 for Servicio and 1 for Proveedores. A motive
            // that is given, such as 9, is kept. Each pass adds one line to the same request.
            foreach ((SolicitudNCOrigen origen, UInt32 dado, UInt32 motivo) in new[] { (SolicitudNCOrigen.Servicio, 0u, 5u),
                (SolicitudNCOrigen.Proveedores, 0u, 1u), (SolicitudNCOrigen.Servicio, 9u, 9u) })
            {
                solicitud.Origen = origen;
                SolicitudNCDetalle otra = Linea(IdNuevo());
                otra.IdMotivoCambio = dado;
                Assert.True(BMComprobanteProveedor.GuardarDetalleSolicitud(solicitud, otra));
                Assert.Equal(motivo, DAComprobanteProveedor.ObtenerSolicitudNCDetallePorId(otra.Id).IdMotivoCambio);
            }
            // The first line plus one per pass gives 4.
            Assert.Equal(4, BMComprobanteProveedor.ObtenerSolicitudNCPorId(solicitud.Id).Detalle.Count);
        }

        [Fact]
        public void OtroCostoQueElUltimoPideElPermiso()
        {
            UInt32 articulo = IdNuevo();
            // This purchase sets the article's last cost at 10.
            CompraCon(articulo, 10m);
            String texto = Unico("costo");
            SolicitudNotaCredito solicitud = Nueva(texto);

            // Without permission, a price of 12 against the last cost of 10 is refused, and the
            // request itself is not saved either.
            SinPermisos(() => Rechaza(Resources.SinPermisoCambioCosto, () => BMComprobanteProveedor.GuardarDetalleSolicitud(solicitud, Linea(articulo, 1, 12m))));
            Assert.Empty(Buscar(texto));
            // A price equal to the last purchase cost needs no permission.
            SinPermisos(() => Assert.True(BMComprobanteProveedor.GuardarDetalleSolicitud(Nueva(texto), Linea(articulo, 1, 10m))));

            // A price saved in the request within 0.01 of the new one needs no permission.
            Assert.True(BMComprobanteProveedor.GuardarDetalleSolicitud(solicitud, Linea(articulo, 1, 10.495m)));
            SinPermisos(() =>
            {
                // Compared with the saved 10.495: 10.50 differs by 0.005 and passes, while 10.52
                // differs by 0.025 and is refused.
                Assert.True(BMComprobanteProveedor.GuardarDetalleSolicitud(solicitud, Linea(articulo, 1, 10.50m)));
                Assert.Throws<ZeionException>(() => BMComprobanteProveedor.GuardarDetalleSolicitud(solicitud, Linea(articulo, 1, 10.52m)));
            });
            // Only the 10.495 and 10.50 lines went to this request; the line priced at 10 went to
            // a different Nueva request.
            Assert.Equal(2, BMComprobanteProveedor.ObtenerSolicitudNCPorId(solicitud.Id).Detalle.Count);
        }

        [Fact]
        public void ProcesarAplicaLosPagosDeSusFacturasYDesaplicarLosRegresa()
        {
            Compra compra = CompraCon(0, 0m, 100m, 80m);
            ComprobanteProveedor nota = Comprobante(500m);
            SolicitudNotaCredito solicitud = Nueva(Unico("proc"), 150m);
            // The only invoice link carries the purchase's IdCompra, which ties processing to the
            // payments of 100 and 80.
            solicitud.facapagar = new PagosProveedor { new PagoProveedor { Factura = compra.Factura, IdCompra = compra.Id } };
            (solicitud.Comprobante, solicitud.SaldoADescontarSol, solicitud.SoportedeCFDI) = (nota, 150m, 150m);

            Assert.True(BMComprobanteProveedor.ProcesarSolicitudNC(solicitud, 4));

            Assert.Equal((SolicitudNCStatus.Aplicada, 150m), (solicitud.Status, solicitud.SoportedeCFDI));
            // The 150 pays the first payment's 100 and 50 of the second. The remaining 30 of the
            // second stays scheduled as a separate payment.
            Assert.Equal(new[] { (Pagado, 100m), (Pagado, 50m), (Programado, 30m) }, Pagos(compra));
            // 500 − 150 = 350.
            Assert.Equal(new[] { 350m }, Saldos(nota));
            // One cheque record per paid payment, each with the request Id as Cuenta and the
            // voucher's Serie plus Folio as folio.
            Assert.Equal(2, BMCompras.ObtenerChequesProveedor("List").Count(c => c.Cuenta == solicitud.Id.ToString() && c.Folio == nota.Serie + nota.Folio));

            // Null means success. Every payment is back to Programado, and the cheque records
            // carrying the request's Id are gone.
            Assert.Null(BMComprobanteProveedor.DesaplicarPagosChequess(new[] { solicitud.Id }));
            Assert.All(Pagos(compra), p => Assert.Equal(Programado, p.Item1));
            Assert.DoesNotContain(BMCompras.ObtenerChequesProveedor("List"), c => c.Cuenta == solicitud.Id.ToString());
        }

        [Fact]
        public void ProcesarLosPagosDeUnaCompraOSoloGuardar()
        {
            Compra compra = CompraCon(0, 0m, 100m);
            SolicitudNotaCredito solicitud = Nueva(Unico("procc"), 60m);
            solicitud.Origen = SolicitudNCOrigen.Compras;
            solicitud.Referencia = compra.Id;

            // With 0 the request is only saved: it stays in Procesamiento and the payment is
            // untouched.
            Assert.True(BMComprobanteProveedor.ProcesarSolicitudNC(solicitud, 0));
            Assert.Equal(SolicitudNCStatus.Procesamiento, BMComprobanteProveedor.ObtenerSolicitudNCPorId(solicitud.Id).Status);
            Assert.Equal(new[] { (Programado, 100m) }, Pagos(compra));

            // The default call applies the request: 60 is paid off the 100, and 40 stays
            // scheduled.
            Assert.True(BMComprobanteProveedor.ProcesarSolicitudNC(solicitud));
            Assert.Equal(SolicitudNCStatus.Aplicada, BMComprobanteProveedor.ObtenerSolicitudNCPorId(solicitud.Id).Status);
            Assert.Equal(new[] { (Pagado, 60m), (Programado, 40m) }, Pagos(compra));
        }

        [Fact]
        public void ProcesarSinPagosOSinPermisoNoGuardaNada()
        {
            String texto = Unico("procx");
            Compra compra = CompraCon(0, 0m, 100m);
            // sinPagos refers to a purchase with no payments; solicitud refers to one with a
            // single payment of 100.
            SolicitudNotaCredito sinPagos = Nueva(texto, 50m), solicitud = Nueva(texto, 50m);
            (sinPagos.Origen, sinPagos.Referencia, solicitud.Origen, solicitud.Referencia) = (SolicitudNCOrigen.Compras, CompraCon().Id, SolicitudNCOrigen.Compras, compra.Id);

            // Processing with nothing to pay throws, and so does processing without permission.
            Assert.Throws<ZeionException>(() => BMComprobanteProveedor.ProcesarSolicitudNC(sinPagos));
            SinPermisos(() => Assert.Throws<ZeionException>(() => BMComprobanteProveedor.ProcesarSolicitudNC(solicitud)));

            // Neither request was stored, and the payment of 100 is still fully scheduled.
            Assert.Empty(Buscar(texto, SolicitudNCStatus.Todas, SolicitudNCOrigen.Compras));
            Assert.Equal(new[] { (Programado, 100m) }, Pagos(compra));
        }
    }
}
