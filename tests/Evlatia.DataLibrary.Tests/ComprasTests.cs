/*
 * Integration tests that save, read, filter, cancel and process purchases through BMCompras, plus
 * one test calling DACompras directly, against the database BaseDatos points to. Each test tags
 * its rows with an Unico description and random ids from IdNuevo, so it finds only its own rows
 * among those other tests or runs leave. Tests that narrow the session's permissions restore every
 * permission in a finally block before their last checks. The asserts pin down tax and total
 * arithmetic without rounding, rollback when linking a voucher fails, the cost-change permission
 * rule and the meaning of each positional filter of ObtenerCompras.
 */
using System;
using System.Linq;
using Evlatia.DataLibrary.Data;
using Evlatia.Entities;
using Xunit;
using Zeion.Exceptions;

namespace Evlatia.DataLibrary.Tests
{
    public class ComprasTests : BaseDatos
    {
        /// <summary>
        /// Stands for a date argument that is not meant to filter: calls passing M for every date
        /// still find purchases with different dates.
        /// </summary>
        static readonly DateTime M = DateTime.MinValue;

        /// <summary>An id (article, supplier, branch...) no other test uses.</summary>
        static UInt32 IdNuevo()
        {
            // Next excludes its upper bound, so values run from 1,000,000 to Int32.MaxValue − 1;
            // the cast never sees a negative number, and ids stay above small fixed ones such as
            // branch 3 or policy 2.
            return (UInt32)Random.Shared.Next(1000000, Int32.MaxValue);
        }

        /// <summary>
        /// Fixed branch 3, policy 2, dates and 0.16 tax rate, but a fresh random supplier each
        /// time, so the article links a purchase creates belong to it alone.
        /// </summary>
        static Compra Nueva(String descripcion, params DetalleCompra[] detalles)
        {
            Compra compra = new Compra
            {
                IdSucursal = 3, IdProveedor = IdNuevo(), IdPolitica = 2, Fecha = new DateTime(2026, 3, 10),
                Descripcion = descripcion, Factura = "F-" + descripcion, FechaFactura = new DateTime(2026, 3, 11),
                PorcentajeImpuesto = 0.16m
            };
            // With no lines Detalles is left as Compra's constructor sets it, the case
            // GuardarSinDetallesTalCualYCancelar uses to save the given Impuesto and Importe.
            if (detalles.Length > 0)
            {
                compra.Detalles = new DetallesCompra();
                compra.Detalles.AddRange(detalles);
            }
            return compra;
        }

        /// <summary>
        /// Impuesto, Importe, Id and IdCompra stay unset; the asserts in the tests show that saving
        /// fills them.
        /// </summary>
        static DetalleCompra Linea(UInt32 idArticulo, UInt32 cantidad, Decimal unitario)
        {
            return new DetalleCompra { IdArticulo = idArticulo, Cantidad = cantidad, Unitario = unitario };
        }

        /// <summary>
        /// Filters on description alone: zeros and M switch the other filters off, and status
        /// defaults to Alta, so cancelled purchases drop out unless Cancelado is passed.
        /// </summary>
        static Compras PorDescripcion(String descripcion, StatusProcesado status = StatusProcesado.Alta)
        {
            return BMCompras.ObtenerCompras(0, 0, 0, 0, M, M, descripcion, null, 0, M, M, M, M, status);
        }

        [Fact]
        public void GuardarConDetallesSumaSinRedondearYObtiene()
        {
            UInt32 a = IdNuevo(), b = IdNuevo();
            Compra compra = Nueva(Unico("Compra"), Linea(a, 3, 10.1234m), Linea(b, 1, 0.015m));

            Assert.True(BMCompras.GuardarCompra(compra));

            Assert.NotEqual(0u, compra.Id);
            Assert.Equal(Empleado, compra.ModificadoPor);
            // Line a: 3 × 10.1234 = 30.3702, tax 30.3702 × 0.16 = 4.859232, total 35.229432; line
            // b: 0.015, tax 0.0024, total 0.0174. No step rounds to cents.
            Assert.Equal(new[] { 4.859232m, 0.0024m }, compra.Detalles.Select(d => d.Impuesto));
            Assert.Equal(new[] { 35.229432m, 0.0174m }, compra.Detalles.Select(d => d.Importe));
            Assert.All(compra.Detalles, d => Assert.NotEqual(0u, d.Id));

            Compra leida = BMCompras.ObtenerCompra(compra.Id);
            // Header sums of the lines: 4.859232 + 0.0024 = 4.861632 tax and 35.229432 + 0.0174 =
            // 35.246832 total.
            Assert.Equal(4.861632m, leida.Impuesto);
            Assert.Equal(35.246832m, leida.Importe);
            Assert.Equal(StatusProcesado.Alta, leida.Status);
            Assert.Equal(new[] { a, b }, leida.Detalles.Select(d => d.IdArticulo));
            // Saldos is only loaded when the second argument is true, as the next line does.
            Assert.Null(leida.Saldos);
            SaldosCompra saldos = BMCompras.ObtenerCompra(compra.Id, true).Saldos;
            // A purchase with nothing paid has Saldo equal to Importe and Pagado 0.
            Assert.Equal((compra.Id, 35.246832m, 0m, 35.246832m), (saldos.IdCompra, saldos.Importe, saldos.Pagado, saldos.Saldo));
            Assert.Equal(35.246832m, BMCompras.ObtenerSaldoPorCompra(compra.Id).Saldo);
            Assert.Null(BMCompras.ObtenerCompra(999999999));

            // This overload fills the given object by its Id and returns whether the row exists;
            // true as second argument again loads Saldos.
            Compra registro = new Compra { Id = compra.Id };
            Assert.True(BMCompras.ObtenerCompra(registro, true));
            Assert.Equal(compra.Descripcion, registro.Descripcion);
            Assert.Equal(2, registro.Detalles.Count);
            Assert.NotNull(registro.Saldos);
            Assert.False(BMCompras.ObtenerCompra(new Compra { Id = 999999999 }));

            // The lines linked their articles to the supplier.
            Assert.True(BMCompras.EliminarArticuloDelProveedor(compra.IdProveedor, a));
        }

        [Fact]
        public void GuardarSinDetallesTalCualYCancelar()
        {
            Compra compra = Nueva(Unico("Sola"));
            // With no lines these values are saved as given rather than summed.
            compra.Impuesto = 1.5m;
            compra.Importe = 9.99m;

            Assert.True(BMCompras.GuardarCompra(compra));
            Compra leida = BMCompras.ObtenerCompra(compra.Id);
            Assert.Equal(9.99m, leida.Importe);
            Assert.Empty(leida.Detalles);

            Assert.True(BMCompras.CancelarCompra(compra.Id));
            Assert.Equal(StatusProcesado.Cancelado, BMCompras.ObtenerCompra(compra.Id).Status);
            // Cancelling an unknown id returns false rather than throwing.
            Assert.False(BMCompras.CancelarCompra(999999999));
        }

        [Fact]
        public void GuardarSinPermisoNoGuardaNada()
        {
            Compra compra = Nueva(Unico("SinPermiso"), Linea(IdNuevo(), 1, 5m));
            // The session lacks PERMISO_GENERAR_COMPRA and PERMISO_CAJA_APLICAR_PAGOS;
            // SesionCompleta in the finally restores all four so the checks after the block run
            // with every permission.
            BMPersonal.AbrirSesion(Empleado, Privilegios.PERMISO_GENERAR_ORDEN_COMPRA, Privilegios.PERMISO_CAMBIO_COSTO);
            try
            {
                Assert.Throws<ZeionException>(() => BMCompras.GuardarCompra(compra));
            }
            finally
            {
                SesionCompleta();
            }
            // The refusal leaves Id unassigned and no row under the description.
            Assert.Equal(0u, compra.Id);
            Assert.Empty(PorDescripcion(compra.Descripcion));
        }

        [Fact]
        public void EnlaceFallidoDeshaceCompraDetallesYArticulos()
        {
            UInt32 articulo = IdNuevo();
            Compra compra = Nueva(Unico("SinEnlace"), Linea(articulo, 2, 4m));
            // 999999999 is an id no saved voucher has, so the link step cannot succeed.
            compra.Comprobante = new ComprobanteProveedor { Id = 999999999 };

            // The failed link is reported by returning false, not by throwing.
            Assert.False(BMCompras.GuardarCompra(compra));

            // Whether or not compra.Id was set before the failure, nothing is found under it, and
            // the description, lines and article-supplier link are all gone as well.
            Assert.Null(BMCompras.ObtenerCompra(compra.Id));
            Assert.Empty(PorDescripcion(compra.Descripcion));
            Assert.Empty(BMCompras.ObtenerDetallesPorCompra(compra.Id));
            Assert.False(BMCompras.EliminarArticuloDelProveedor(compra.IdProveedor, articulo));
        }

        [Fact]
        public void GuardarConComprobanteLoEnlazaUnaVez()
        {
            // Total 116 equals the single 100 line below plus 0.16 tax; UUID comes from Unico so
            // it is unique to this test.
            ComprobanteProveedor comprobante = new ComprobanteProveedor { Tipo = TipoComprobanteProveedor.Ingreso, Emisor = "AAA010101AAA", Fecha = new DateTime(2026, 3, 11), UUID = Unico("U"), Total = 116m };
            Assert.True(BMComprobanteProveedor.GuardarComprobanteProveedor(comprobante));
            Compra compra = Nueva(Unico("ConComprobante"), Linea(IdNuevo(), 1, 100m));
            compra.Comprobante = comprobante;

            Assert.True(BMCompras.GuardarCompra(compra));
            // Saving sets the voucher's IdCompra to the new purchase, seen both in the reread
            // purchase and through DAComprobanteProveedor.
            Assert.Equal(compra.Id, BMCompras.ObtenerCompra(compra.Id).Comprobante.IdCompra);
            Assert.Contains(comprobante.Id, DAComprobanteProveedor.ObtenerComprobantesPorCompra(compra.Id).Select(c => c.Id));
            // Saving again (processing saves first) links the same voucher again.
            Assert.True(BMCompras.ProcesarCompra(compra));
            Assert.Equal(compra.Id, compra.Comprobante.IdCompra);

            // A voucher linked to another purchase fails the link and nothing is saved.
            Compra otra = Nueva(Unico("Otra"), Linea(IdNuevo(), 1, 5m));
            otra.Comprobante = comprobante;
            // The voucher already carries compra's Id as IdCompra, so linking it to otra fails and
            // the whole save is undone.
            Assert.False(BMCompras.GuardarCompra(otra));
            Assert.Null(BMCompras.ObtenerCompra(otra.Id));
        }

        [Fact]
        public void ProcesarFinalizaYRecarga()
        {
            Compra compra = Nueva(Unico("Procesar"), Linea(IdNuevo(), 1, 8m));
            Assert.True(BMCompras.GuardarCompra(compra));

            // ProcesarCompra updates the passed object: Status becomes Finalizado and Detalles is
            // reloaded with the one saved line.
            Assert.True(BMCompras.ProcesarCompra(compra));
            Assert.Equal(StatusProcesado.Finalizado, compra.Status);
            Assert.Single(compra.Detalles);
            Assert.Equal(StatusProcesado.Finalizado, BMCompras.ObtenerCompra(compra.Id).Status);

            // A finalized purchase is not processed again.
            Assert.False(BMCompras.ProcesarCompra(compra));
        }

        [Fact]
        public void BuscarConFiltrosPaginasYFolios()
        {
            String d = Unico("Buscar");
            Compra uno = Nueva(d + "-1", Linea(IdNuevo(), 1, 1m));
            Compra dos = Nueva(d + "-2");
            // dos differs from uno in every filterable field: branch 4, policy 5, rate 0.08, a
            // 15:30 purchase time and a later invoice date; it has no lines and no order.
            dos.IdSucursal = 4; dos.IdPolitica = 5; dos.PorcentajeImpuesto = 0.08m;
            dos.Fecha = new DateTime(2026, 4, 1, 15, 30, 0); dos.FechaFactura = new DateTime(2026, 4, 2);
            Compra tres = Nueva(d + "-3");
            // Only uno gets this order, so the order-id and delivery-date filters can pick uno
            // alone; delivery is at 18:00.
            OrdenCompra orden = new OrdenCompra { IdProveedor = uno.IdProveedor, Fecha = uno.Fecha, Descripcion = d, FechaEntrega = new DateTime(2026, 3, 9, 18, 0, 0) };
            Assert.True(BMCompras.GuardarOrden(orden));
            uno.IdOrden = orden.Id;
            foreach (Compra c in new[] { uno, dos, tres })
                Assert.True(BMCompras.GuardarCompra(c));
            // Only tres is cancelled, so the default Alta status separates it from uno and dos.
            BMCompras.CancelarCompra(tres.Id);

            Func<Compras, UInt32[]> ids = l => l.Select(c => c.Id).ToArray();
            Assert.Equal(new[] { uno.Id, dos.Id }, ids(PorDescripcion(d)));
            Assert.Equal(new[] { tres.Id }, ids(PorDescripcion(d, StatusProcesado.Cancelado)));
            // Arguments 2, 4 and 9 are branch, policy and tax rate: 4, 5 and 0.08 match dos only.
            Assert.Equal(new[] { dos.Id }, ids(BMCompras.ObtenerCompras(0, 4, 0, 5, M, M, d, null, 0.08m, M, M, M, M)));
            // Argument 3 is the supplier, and uno's own branch 3, policy 2 and rate 0.16 keep it
            // while excluding dos.
            Assert.Equal(new[] { uno.Id }, ids(BMCompras.ObtenerCompras(0, 3, uno.IdProveedor, 2, M, M, d, null, 0.16m, M, M, M, M)));
            // Arguments 5 and 6 bound the purchase date; a one-day range still includes dos at
            // 15:30, so the end covers the whole day.
            Assert.Equal(new[] { dos.Id }, ids(BMCompras.ObtenerCompras(0, 0, 0, 0, new DateTime(2026, 4, 1), new DateTime(2026, 4, 1), d, null, 0, M, M, M, M)));
            // Arguments 10 and 11 bound the invoice date, and only dos's invoice date falls in
            // this range.
            Assert.Equal(new[] { dos.Id }, ids(BMCompras.ObtenerCompras(0, 0, 0, 0, M, M, d, null, 0, new DateTime(2026, 4, 2), new DateTime(2026, 4, 30), M, M)));
            // Argument 8 matches the invoice text, here with the description filter off.
            Assert.Equal(new[] { uno.Id }, ids(BMCompras.ObtenerCompras(0, 0, 0, 0, M, M, null, uno.Factura, 0, M, M, M, M)));
            // Argument 1 is the order id; only uno carries it.
            Assert.Equal(new[] { uno.Id }, ids(BMCompras.ObtenerCompras(orden.Id, 0, 0, 0, M, M, null, null, 0, M, M, M, M)));
            // Arguments 12 and 13 bound the linked order's delivery date; its 18:00 time falls
            // inside the one-day range.
            Assert.Equal(new[] { uno.Id }, ids(BMCompras.ObtenerCompras(0, 0, 0, 0, M, M, d, null, 0, M, M, new DateTime(2026, 3, 9), new DateTime(2026, 3, 9))));
            // Trailing 2 and 1 return dos alone out of [uno, dos], consistent with the second page
            // of one row each.
            Assert.Equal(new[] { dos.Id }, ids(BMCompras.ObtenerCompras(0, 0, 0, 0, M, M, d, null, 0, M, M, M, M, StatusProcesado.Alta, 2, 1)));

            // uno falls below the dos.Id starting point and tres is cancelled, leaving dos.
            Assert.Equal(new[] { dos.Id }, ids(BMCompras.RecuperarCompras(dos.Id, tres.Id, 0, 0, 0, 0, M, M, d, null, 0, M, M, M, M)));
            // From uno.Id with Cancelado only tres qualifies; the 0 in second place does not keep
            // it out.
            Assert.Equal(new[] { tres.Id }, ids(BMCompras.RecuperarCompras(uno.Id, 0, 0, 0, 0, 0, M, M, d, null, 0, M, M, M, M, StatusProcesado.Cancelado)));
        }

        [Fact]
        public void DetallesPorIdArticuloCompraYCancelar()
        {
            UInt32 a = IdNuevo(), b = IdNuevo();
            Compra compra = Nueva(Unico("Detalles"), Linea(a, 3, 2m), Linea(b, 1, 7m));
            Assert.True(BMCompras.GuardarCompra(compra));
            DetalleCompra primera = compra.Detalles[0];

            DetalleCompra leida = BMCompras.ObtenerDetalleCompra(primera.Id);
            Assert.Equal(compra.Id, leida.IdCompra);
            Assert.Equal(3u, leida.Cantidad);
            // First line: 3 × 2 = 6, and 6 × 0.16 = 0.96 tax.
            Assert.Equal(0.96m, leida.Impuesto);
            Assert.Null(BMCompras.ObtenerDetalleCompra(999999999));
            DetalleCompra registro = new DetalleCompra { Id = primera.Id };
            Assert.True(BMCompras.ObtenerDetalleCompra(registro));
            Assert.Equal(a, registro.IdArticulo);
            Assert.False(BMCompras.ObtenerDetalleCompra(new DetalleCompra { Id = 999999999 }));

            Assert.Equal(7m, BMCompras.ObtenerDetalleCompraPorArticulo(compra.Id, b).Unitario);
            // An article not in the purchase gives null.
            Assert.Null(BMCompras.ObtenerDetalleCompraPorArticulo(compra.Id, IdNuevo()));
            // Lines come back in the order they were added.
            Assert.Equal(new[] { a, b }, BMCompras.ObtenerDetallesPorCompra(compra.Id).Select(x => x.IdArticulo));

            // Cancelling a line returns true for an existing id and false for an unknown one.
            Assert.True(BMCompras.CancelarDetalleCompra(primera.Id));
            Assert.False(BMCompras.CancelarDetalleCompra(999999999));
        }

        [Fact]
        public void GuardarDetalleEnCompra()
        {
            Compra compra = Nueva(Unico("ConDetalle"), Linea(IdNuevo(), 1, 3m));
            Assert.True(BMCompras.GuardarCompra(compra));
            DetalleCompra nueva = Linea(IdNuevo(), 2, 5m);

            Assert.True(BMCompras.GuardarDetalleCompra(compra, nueva));

            Assert.NotEqual(0u, nueva.Id);
            Assert.Equal(compra.Id, nueva.IdCompra);
            // 2 × 5 = 10 at the purchase's 0.16 rate gives 1.6 tax and 11.6 total; the line also
            // takes the purchase's Id and the session employee.
            Assert.Equal(1.6m, nueva.Impuesto);
            Assert.Equal(11.6m, nueva.Importe);
            Assert.Equal(Empleado, nueva.ModificadoPor);
            Assert.Equal(2, BMCompras.ObtenerDetallesPorCompra(compra.Id).Count);
        }

        [Fact]
        public void CambioDeCostoPideElPermisoSalvoCercaDeLaOrden()
        {
            UInt32 articulo = IdNuevo();
            Compra previa = Nueva(Unico("Previa"), Linea(articulo, 1, 10m));
            // previa makes 10 the article's last cost.
            Assert.True(BMCompras.GuardarCompra(previa));
            // The order prices the same article at 12.005, the reference for conOrden.
            OrdenCompra orden = new OrdenCompra { IdProveedor = previa.IdProveedor, Fecha = previa.Fecha, Descripcion = Unico("Orden"), PorcentajeImpuesto = 0.16m, Detalles = new DetallesOrdenCompra { new DetalleOrdenCompra { IdArticulo = articulo, Cantidad = 1, Unitario = 12.005m } } };
            Assert.True(BMCompras.GuardarOrden(orden));
            Compra sinOrden = Nueva(Unico("Costo"));
            Compra conOrden = Nueva(Unico("Costo"));
            conOrden.IdOrden = orden.Id;
            Assert.True(BMCompras.GuardarCompra(sinOrden));
            Assert.True(BMCompras.GuardarCompra(conOrden));

            // Only PERMISO_GENERAR_COMPRA: enough to add lines, not to change a cost.
            BMPersonal.AbrirSesion(Empleado, Privilegios.PERMISO_GENERAR_COMPRA);
            try
            {
                // sinOrden has no order, so 12 is compared with the last cost 10 and needs the
                // permission.
                Assert.Throws<ZeionException>(() => BMCompras.GuardarDetalleCompra(sinOrden, Linea(articulo, 1, 12m)));
                // 12.02 is 0.015 away from 12.005, beyond the tolerance.
                Assert.Throws<ZeionException>(() => BMCompras.GuardarDetalleCompra(conOrden, Linea(articulo, 1, 12.02m)));
                // A refused line is not saved.
                Assert.Null(BMCompras.ObtenerDetalleCompraPorArticulo(sinOrden.Id, articulo));
                Assert.Null(BMCompras.ObtenerDetalleCompraPorArticulo(conOrden.Id, articulo));
                // Within 0.01 of the order's unit cost (12.005) needs no permission.
                Assert.True(BMCompras.GuardarDetalleCompra(conOrden, Linea(articulo, 1, 12m)));
                // The last cost is now 12, so 12 needs no permission either.
                Assert.True(BMCompras.GuardarDetalleCompra(sinOrden, Linea(articulo, 1, 12m)));
            }
            finally
            {
                SesionCompleta();
            }
            // Back with PERMISO_CAMBIO_COSTO, 15 is accepted though it is far from both 12.005 and
            // 12, and becomes the last cost.
            Assert.True(BMCompras.GuardarDetalleCompra(conOrden, Linea(articulo, 1, 15m)));
            Assert.Equal(15m, BMCompras.ObtenerUltimoCostoCompra(articulo).Costo);
        }

        [Fact]
        public void GuardarPorValorEnDA()
        {
            String d = Unico("PorValor");
            // Positional values: Id 0 for a new row, order 0, branch 3, supplier, policy 2, dates,
            // description, invoice, rate 0.16, Impuesto 1, Importe 7.25 and employee; Importe is
            // stored as given and the saved Compra is returned.
            Compra compra = DACompras.GuardarCompra(0, 0, 3, IdNuevo(), 2, new DateTime(2026, 5, 1), d, "F-" + d, new DateTime(2026, 5, 2), 0.16m, 1m, 7.25m, Empleado);

            Assert.NotEqual(0u, compra.Id);
            Assert.Equal(0u, compra.IdOrden);
            Assert.Equal(7.25m, compra.Importe);
            Assert.Empty(compra.Detalles);
            // Passing the existing Id updates that row instead of adding one.
            Compra cambiada = DACompras.GuardarCompra(compra.Id, 0, 3, compra.IdProveedor, 2, compra.Fecha, d + "-b", compra.Factura, compra.FechaFactura, 0.16m, 1m, 8m, Empleado);
            Assert.Equal(compra.Id, cambiada.Id);
            Assert.Equal(8m, cambiada.Importe);

            UInt32 articulo = IdNuevo();
            // At this level the caller supplies Impuesto and Importe already worked out: 2 × 5 =
            // 10, 1.6 tax, 11.6 total.
            DetalleCompra detalle = DACompras.GuardarDetalle(0, compra.Id, articulo, 2, 5m, 1.6m, 11.6m, Empleado);
            Assert.NotEqual(0u, detalle.Id);
            Assert.Equal(articulo, detalle.IdArticulo);
            // The same Id again updates the line to 3 units (15, 2.4 tax, 17.4 total).
            DetalleCompra otra = DACompras.GuardarDetalle(detalle.Id, compra.Id, articulo, 3, 5m, 2.4m, 17.4m, Empleado);
            Assert.Equal(detalle.Id, otra.Id);
            Assert.Equal(3u, BMCompras.ObtenerDetalleCompra(detalle.Id).Cantidad);
        }
    }
}
