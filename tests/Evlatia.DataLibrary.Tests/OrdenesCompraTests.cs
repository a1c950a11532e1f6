/*
 * Runs purchase-order logic in BMCompras and DAOrdenesCompra against the database. When an order
 * is saved with lines, each line's tax and amount are rounded to cents and the header totals only
 * the lines that are not cancelled. The tests also cover reading orders and lines, searching with
 * filters and pages, cancelling, the supplier-article links that saved lines create, and the
 * permission check on a line cost that differs from the last purchase cost. Orden and Linea build
 * unsaved entities with branch 3, policy 5, a tax rate of 0.16 and delivery seven days after Dia.
 * Failure tests check that no order with the test's description can be found afterwards.
 */
using System;
using System.Linq;
using Evlatia.DataLibrary.Data;
using Evlatia.Entities;
using Xunit;
using Zeion.Exceptions;

namespace Evlatia.DataLibrary.Tests
{
    public class OrdenesCompraTests : BaseDatos
    {
        static readonly Random azar = new Random();
        /// <summary>
        /// All orders are dated Dia and due at Dia plus seven days, values that the search tests
        /// pass back as filters.
        /// </summary>
        static readonly DateTime Dia = new DateTime(2026, 3, 10);

        /// <summary>An article or supplier id no other test uses.</summary>
        static UInt32 IdUnico()
        {
            // The lock serializes use of the shared Random. The range is non-negative and below
            // Int32.MaxValue, so the cast to UInt32 keeps the value.
            lock (azar)
                return (UInt32)azar.Next(100000000, Int32.MaxValue);
        }

        /// <summary>
        /// Status defaults to Alta. A line built as Cancelado is saved but kept out of the header
        /// totals.
        /// </summary>
        static DetalleOrdenCompra Linea(UInt32 idArticulo, UInt32 cantidad, Decimal unitario, StatusOrdenCompra status = StatusOrdenCompra.Alta)
        {
            return new DetalleOrdenCompra { IdArticulo = idArticulo, Cantidad = cantidad, Unitario = unitario, Status = status };
        }

        static OrdenCompra Orden(String descripcion, UInt32 idProveedor, params DetalleOrdenCompra[] lineas)
        {
            OrdenCompra orden = new OrdenCompra
            {
                IdSucursal = 3, IdProveedor = idProveedor, IdPolitica = 5, Fecha = Dia, Descripcion = descripcion,
                PorcentajeImpuesto = 0.16m, Tipo = TipoOrdenCompra.Sucursal, FechaEntrega = Dia.AddDays(7), Status = StatusOrdenCompra.Alta
            };
            // Detalles is set only when lines are given. Otherwise the entity's own default
            // stands, which reads as empty after a save.
            if (lineas.Length > 0)
            {
                orden.Detalles = new DetallesOrdenCompra();
                orden.Detalles.AddRange(lineas);
            }
            return orden;
        }

        static OrdenesCompra Buscar(String descripcion, StatusOrdenCompra status = StatusOrdenCompra.Alta)
        {
            // Only description and status are set. Zeros, MinValue and Ninguno leave the other
            // filters off.
            return BMCompras.ObtenerOrdenes(0, 0, 0, 0, 0, DateTime.MinValue, DateTime.MinValue, descripcion, 0, TipoOrdenCompra.Ninguno, DateTime.MinValue, DateTime.MinValue, status);
        }

        [Fact]
        public void GuardarOrdenRedondeaYDejaFueraLasCanceladas()
        {
            UInt32 proveedor = IdUnico(), a = IdUnico(), b = IdUnico();
            OrdenCompra orden = Orden(Unico("Redondeo"), proveedor, Linea(a, 3, 10.333m), Linea(b, 2, 5.555m));

            Assert.True(BMCompras.GuardarOrden(orden));
            // 3 x 10.333 = 30.999: tax 4.95984 -> 4.96, amount 35.95884 -> 35.96; 2 x 5.555 = 11.11: tax 1.78, amount 12.89.
            OrdenCompra leida = BMCompras.ObtenerOrden(orden.Id);
            Assert.Equal(new[] { 4.96m, 1.78m }, leida.Detalles.Select(d => d.Impuesto));
            Assert.Equal(new[] { 35.96m, 12.89m }, leida.Detalles.Select(d => d.Importe));
            // The header sums the rounded line values: 4.96 + 1.78 = 6.74 and 35.96 + 12.89 =
            // 48.85.
            Assert.Equal(6.74m, leida.Impuesto);
            Assert.Equal(48.85m, leida.Importe);
            Assert.Equal(Empleado, leida.ModificadoPor);
            Assert.All(leida.Detalles, d => Assert.Equal(orden.Id, d.IdOrden));
            // The save writes the new line ids back into the objects that were passed in.
            Assert.All(orden.Detalles, d => Assert.NotEqual(0u, d.Id));

            // A cancelled stored line and a new line marked cancelled stay out of the totals.
            Assert.True(BMCompras.CancelarDetalleOrden(leida.Detalles[0].Id));
            Assert.False(BMCompras.CancelarDetalleOrden(999999999));
            leida = BMCompras.ObtenerOrden(orden.Id);
            // Resaving with the first line cancelled and a new cancelled line recomputes the
            // header from the second line alone. This shows both on the object in memory and in
            // the stored row.
            leida.Detalles.Add(Linea(IdUnico(), 1, 100m, StatusOrdenCompra.Cancelado));
            Assert.True(BMCompras.GuardarOrden(leida));
            Assert.Equal(1.78m, leida.Impuesto);
            Assert.Equal(12.89m, leida.Importe);
            Assert.Equal(12.89m, BMCompras.ObtenerOrden(orden.Id).Importe);
            Assert.Equal(StatusOrdenCompra.Cancelado, BMCompras.ObtenerDetalleOrden(orden.Detalles[0].Id).Status);
        }

        [Fact]
        public void GuardarOrdenSinLineasLaGuardaComoViene()
        {
            OrdenCompra orden = Orden(Unico("SinLineas"), IdUnico());
            // With no lines, the header's Impuesto and Importe are stored as given and not
            // recomputed, and Detalles comes back empty.
            orden.Impuesto = 1.5m;
            orden.Importe = 10.25m;

            Assert.True(BMCompras.GuardarOrden(orden));
            Assert.NotEqual(0u, orden.Id);
            Assert.Empty(orden.Detalles);
            Assert.Equal(10.25m, BMCompras.ObtenerOrden(orden.Id).Importe);
            Assert.Equal(TipoOrdenCompra.Sucursal, orden.Tipo);
        }

        [Fact]
        public void GuardarOrdenSinPermisoNoGuardaNada()
        {
            String descripcion = Unico("Denegada");
            // A session holding only these two privileges is refused all three saves, with or
            // without lines, and none of them leaves an order behind.
            BMPersonal.AbrirSesion(Empleado, Privilegios.PERMISO_GENERAR_COMPRA, Privilegios.PERMISO_CAMBIO_COSTO);

            Assert.Throws<ZeionException>(() => BMCompras.GuardarOrden(Orden(descripcion, IdUnico(), Linea(IdUnico(), 1, 1m))));
            Assert.Throws<ZeionException>(() => BMCompras.GuardarOrden(Orden(descripcion, IdUnico())));
            Assert.Throws<ZeionException>(() => BMCompras.GuardarDetalleOrden(Orden(descripcion, IdUnico()), Linea(IdUnico(), 1, 1m)));
            Assert.Empty(Buscar(descripcion));
        }

        [Fact]
        public void GuardarOrdenRevierteCabeceraLineasYVinculosSiFallaUnaLinea()
        {
            String descripcion = Unico("Revierte");
            UInt32 proveedor = IdUnico(), articulo = IdUnico();
            // The two huge lines cancel out in the header's totals, so the header saves; the first of them
            // is out of range for its line and fails after the header and the first line were written.
            OrdenCompra orden = Orden(descripcion, proveedor, Linea(articulo, 1, 2m), Linea(IdUnico(), 1, 1000000000000000m), Linea(IdUnico(), 1, -1000000000000000m));

            Assert.ThrowsAny<Exception>(() => BMCompras.GuardarOrden(orden));
            Assert.Empty(Buscar(descripcion));
            // The supplier link for the first article, written before the failing line, is gone
            // too, so there is nothing to delete.
            Assert.False(BMCompras.EliminarArticuloDelProveedor(proveedor, articulo));
        }

        [Fact]
        public void ObtenerOrdenYSusLineas()
        {
            UInt32 a = IdUnico(), b = IdUnico();
            OrdenCompra orden = Orden(Unico("Leer"), IdUnico(), Linea(a, 1, 2m), Linea(b, 4, 3m));
            Assert.True(BMCompras.GuardarOrden(orden));
            // The second line is 4 x 3 = 12, with tax 1.92 and amount 13.92, which is checked
            // below.
            DetalleOrdenCompra segunda = orden.Detalles[1];

            OrdenCompra registro = new OrdenCompra { Id = orden.Id };
            Assert.True(BMCompras.ObtenerOrden(registro));
            Assert.Equal(orden.Descripcion, registro.Descripcion);
            Assert.Equal(new[] { a, b }, registro.Detalles.Select(d => d.IdArticulo));
            // The entity-filling overloads return false for an unknown id, where the id overloads
            // return null.
            Assert.Null(BMCompras.ObtenerOrden(999999999));
            Assert.False(BMCompras.ObtenerOrden(new OrdenCompra { Id = 999999999 }));

            Assert.Equal(b, BMCompras.ObtenerDetalleOrden(segunda.Id).IdArticulo);
            DetalleOrdenCompra linea = new DetalleOrdenCompra { Id = segunda.Id };
            Assert.True(BMCompras.ObtenerDetalleOrden(linea));
            Assert.Equal(13.92m, linea.Importe);
            Assert.Null(BMCompras.ObtenerDetalleOrden(999999999));
            Assert.False(BMCompras.ObtenerDetalleOrden(new DetalleOrdenCompra { Id = 999999999 }));
            // A line can be found by order and article. An article that is not on the order yields
            // null.
            Assert.Equal(segunda.Id, BMCompras.ObtenerDetalleOrdenPorArticulo(orden.Id, b).Id);
            Assert.Null(BMCompras.ObtenerDetalleOrdenPorArticulo(orden.Id, IdUnico()));
            Assert.Equal(orden.Detalles.Select(d => d.Id), BMCompras.ObtenerDetallesPorOrden(orden.Id).Select(d => d.Id));
        }

        [Fact]
        public void BuscarOrdenesConFiltrosYPaginas()
        {
            String texto = Unico("Buscar");
            UInt32 proveedor = IdUnico();
            OrdenCompra uno = Orden(texto + "-1", proveedor);
            OrdenCompra dos = Orden(texto + "-2", proveedor);
            // dos differs from uno in every filterable field, so each search below can pick one of
            // them.
            dos.IdSucursal = 4; dos.IdPolitica = 6; dos.PorcentajeImpuesto = 0.08m; dos.Tipo = TipoOrdenCompra.Almacen;
            dos.Fecha = Dia.AddDays(1); dos.FechaEntrega = Dia.AddDays(20);
            OrdenCompra tres = Orden(texto + "-3", IdUnico());
            foreach (OrdenCompra o in new[] { uno, dos, tres })
                Assert.True(BMCompras.GuardarOrden(o));
            // tres is cancelled, so the default Alta search lists only uno and dos.
            Assert.True(BMCompras.CancelarOrden(tres.Id));

            DateTime min = DateTime.MinValue;
            Func<OrdenesCompra, UInt32[]> ids = l => l.Select(o => o.Id).ToArray();
            Assert.Equal(new[] { uno.Id, dos.Id }, ids(Buscar(texto)));
            Assert.Equal(new[] { tres.Id }, ids(Buscar(texto, StatusOrdenCompra.Cancelado)));
            Assert.Equal(new[] { dos.Id }, ids(BMCompras.ObtenerOrdenes(dos.Id, dos.Id, 0, 0, 0, min, min, null, 0, TipoOrdenCompra.Ninguno, min, min)));
            // The first pair is an id range. Here only its lower end is set, just past uno, and
            // every other filter matches dos exactly.
            Assert.Equal(new[] { dos.Id }, ids(BMCompras.ObtenerOrdenes(uno.Id + 1, 0, 4, proveedor, 6, Dia.AddDays(1), Dia.AddDays(1), texto, 0.08m, TipoOrdenCompra.Almacen, Dia.AddDays(20), Dia.AddDays(20))));
            // Here only the upper id bound is set, below dos, and FechaEntrega has only an upper
            // bound of Dia plus seven.
            Assert.Equal(new[] { uno.Id }, ids(BMCompras.ObtenerOrdenes(0, dos.Id - 1, 3, proveedor, 5, Dia, Dia, texto, 0.16m, TipoOrdenCompra.Sucursal, min, Dia.AddDays(7))));
            // A from-date two days after Dia excludes both orders.
            Assert.Empty(BMCompras.ObtenerOrdenes(0, 0, 0, proveedor, 0, Dia.AddDays(2), min, texto, 0, TipoOrdenCompra.Ninguno, min, min));
            // The trailing 2 and 1 ask for page 2 of size 1, which is the second order.
            Assert.Equal(new[] { dos.Id }, ids(BMCompras.ObtenerOrdenes(0, 0, 0, 0, 0, min, min, texto, 0, TipoOrdenCompra.Ninguno, min, min, StatusOrdenCompra.Alta, 2, 1)));
        }

        [Fact]
        public void VersionesFinalYParaImprimir()
        {
            UInt32 proveedor = IdUnico();
            OrdenCompra uno = Orden(Unico("Version"), proveedor);
            OrdenCompra dos = Orden(Unico("Version"), proveedor);
            Assert.True(BMCompras.GuardarOrden(uno));
            Assert.True(BMCompras.GuardarOrden(dos));

            // With an order id, the DOS variant returns just that order. With 0 it returns all of
            // the supplier's orders, and a different supplier gets nothing.
            Assert.Equal(new[] { uno.Id }, BMCompras.ObtenerOrdenesDOS(uno.Id, proveedor).Select(o => o.Id));
            Assert.Equal(new[] { uno.Id, dos.Id }, BMCompras.ObtenerOrdenesDOS(0, proveedor).Select(o => o.Id));
            Assert.Empty(BMCompras.ObtenerOrdenesDOS(uno.Id, IdUnico()));
            // With the flag "SI" and dos's id, the query returns that single order. With "NO", id
            // 0 and page 2 of size 1, it returns dos as the second row.
            OrdenCompra impresa = Assert.Single(BMCompras.ObtenerOrdenesTRES(dos.Id, proveedor, "SI"));
            Assert.Equal(dos.Descripcion, impresa.Descripcion);
            Assert.Equal(new[] { dos.Id }, BMCompras.ObtenerOrdenesTRES(0, proveedor, "NO", 2, 1).Select(o => o.Id));
        }

        [Fact]
        public void CancelarOrden()
        {
            OrdenCompra orden = Orden(Unico("Cancelar"), IdUnico());
            Assert.True(BMCompras.GuardarOrden(orden));

            // Cancelling sets the status to Cancelado and stamps the session employee. An unknown
            // id returns false.
            Assert.True(BMCompras.CancelarOrden(orden.Id));
            OrdenCompra leida = BMCompras.ObtenerOrden(orden.Id);
            Assert.Equal(StatusOrdenCompra.Cancelado, leida.Status);
            Assert.Equal(Empleado, leida.ModificadoPor);
            Assert.False(BMCompras.CancelarOrden(999999999));
        }

        [Fact]
        public void BuscarLineasConLosFiltrosDeLaOrden()
        {
            String texto = Unico("Lineas");
            UInt32 proveedor = IdUnico();
            OrdenCompra uno = Orden(texto, proveedor, Linea(IdUnico(), 1, 1m), Linea(IdUnico(), 2, 2m));
            OrdenCompra dos = Orden(texto, proveedor, Linea(IdUnico(), 3, 3m));
            dos.Tipo = TipoOrdenCompra.Almacen;
            Assert.True(BMCompras.GuardarOrden(uno));
            Assert.True(BMCompras.GuardarOrden(dos));

            DateTime min = DateTime.MinValue;
            // Lines are searched by their orders' fields and come back in save order across both
            // orders, each with its IdOrden filled.
            DetallesOrdenCompra lineas = BMCompras.ObtenerDetallesOrden(0, proveedor, 0, min, min, texto, 0, TipoOrdenCompra.Ninguno, min, min);
            Assert.Equal(uno.Detalles.Concat(dos.Detalles).Select(d => d.Id), lineas.Select(d => d.Id));
            Assert.Equal(new[] { uno.Id, uno.Id, dos.Id }, lineas.Select(d => d.IdOrden));
            // Branch 3, policy 5, Dia, a tax rate of 0.16, Almacen and delivery up to Dia plus
            // seven select dos's single line.
            Assert.Equal(dos.Detalles.Select(d => d.Id), BMCompras.ObtenerDetallesOrden(3, proveedor, 5, Dia, Dia, texto, 0.16m, TipoOrdenCompra.Almacen, Dia, Dia.AddDays(7)).Select(d => d.Id));
            // Page 2 of size 1 is uno's second line, and asking for Cancelado finds none.
            Assert.Equal(new[] { uno.Detalles[1].Id }, BMCompras.ObtenerDetallesOrden(0, proveedor, 0, min, min, texto, 0, TipoOrdenCompra.Ninguno, min, min, StatusOrdenCompra.Alta, 2, 1).Select(d => d.Id));
            Assert.Empty(BMCompras.ObtenerDetallesOrden(0, proveedor, 0, min, min, texto, 0, TipoOrdenCompra.Ninguno, min, min, StatusOrdenCompra.Cancelado));
        }

        [Fact]
        public void GuardarDetalleOrdenGuardaAntesLaOrden()
        {
            // The article was never bought, so no last cost: the cost-change permission is not needed.
            BMPersonal.AbrirSesion(Empleado, Privilegios.PERMISO_GENERAR_ORDEN_COMPRA);
            UInt32 proveedor = IdUnico(), articulo = IdUnico();
            OrdenCompra orden = Orden(Unico("Detalle"), proveedor);
            DetalleOrdenCompra linea = Linea(articulo, 3, 10.333m);

            // The order is unsaved, so this call saves it first and then fills orden.Id,
            // linea.IdOrden and linea.Id. It also creates the supplier-article link that is
            // deleted below.
            Assert.True(BMCompras.GuardarDetalleOrden(orden, linea));
            Assert.NotEqual(0u, orden.Id);
            Assert.Equal(orden.Id, linea.IdOrden);
            Assert.NotEqual(0u, linea.Id);
            Assert.Equal(linea.Id, BMCompras.ObtenerDetalleOrdenPorArticulo(orden.Id, articulo).Id);
            Assert.True(BMCompras.EliminarArticuloDelProveedor(proveedor, articulo));

            // A line that fails takes the order saved before it back with it.
            String descripcion = Unico("DetalleFalla");
            Assert.ThrowsAny<Exception>(() => BMCompras.GuardarDetalleOrden(Orden(descripcion, proveedor), Linea(IdUnico(), 1, 1000000000000000m)));
            Assert.Empty(Buscar(descripcion));
        }

        /// <summary>
        /// Writes a one-line purchase straight through DACompras with the given unit cost, and
        /// cancels it afterwards when asked.
        /// </summary>
        static void Comprar(UInt32 articulo, DateTime fecha, Decimal unitario, Boolean cancelar = false)
        {
            Compra compra = DACompras.GuardarCompra(0, 0, 3, IdUnico(), 5, fecha, Unico("Costo"), "F-1", fecha, 0.16m, 0, 0, Empleado);
            Assert.NotNull(DACompras.GuardarDetalle(0, compra.Id, articulo, 1, unitario, 0, unitario, Empleado));
            if (cancelar)
                Assert.True(DACompras.CancelarCompra(compra.Id, Empleado));
        }

        [Fact]
        public void UltimoCostoDeLaCompraMasRecienteYPermisoDeCambioDeCosto()
        {
            UInt32 articulo = IdUnico(), nuevo = IdUnico();
            // Inserted in the order Dia+1 at 9.5, Dia at 8, Dia+2 at 20 (cancelled). The last cost
            // is 9.5, from the most recent purchase that is not cancelled, and not 8, the last one
            // inserted.
            Comprar(articulo, Dia.AddDays(1), 9.5m);
            Comprar(articulo, Dia, 8m);
            Comprar(articulo, Dia.AddDays(2), 20m, true);

            Assert.Equal(9.5m, BMCompras.ObtenerUltimoCostoCompra(articulo).Costo);
            // One entry per id asked, in order; an empty one where the article was never bought.
            Assert.Null(BMCompras.ObtenerUltimoCostoCompra(nuevo));
            ArticulosCompra costos = BMCompras.ObtenerUltimosCostoCompra(new[] { nuevo, articulo, nuevo });
            Assert.Equal(new[] { nuevo, articulo, nuevo }, costos.Select(c => c.IdArticulo));
            // An article never bought gets a zero cost in the batch result, while the single
            // lookup returns null for it.
            Assert.Equal(new[] { 0m, 9.5m, 0m }, costos.Select(c => c.Costo));

            // Another cost than the last one needs the cost-change permission; a denied one saves nothing.
            String descripcion = Unico("CambioCosto");
            BMPersonal.AbrirSesion(Empleado, Privilegios.PERMISO_GENERAR_ORDEN_COMPRA);
            // A price of 10 differs from the last cost of 9.5, so the save is refused with the
            // resource message SinPermisoCambioCosto.
            ZeionException e = Assert.Throws<ZeionException>(() => BMCompras.GuardarDetalleOrden(Orden(descripcion, IdUnico()), Linea(articulo, 1, 10m)));
            Assert.Equal(Properties.Resources.SinPermisoCambioCosto, e.Message);
            Assert.Empty(Buscar(descripcion));
            // The same order-generation session may save a line at exactly the last cost.
            Assert.True(BMCompras.GuardarDetalleOrden(Orden(descripcion, IdUnico()), Linea(articulo, 1, 9.5m)));
            SesionCompleta();
            // After SesionCompleta, the different cost of 10 is accepted, leaving two orders with
            // this description.
            Assert.True(BMCompras.GuardarDetalleOrden(Orden(descripcion, IdUnico()), Linea(articulo, 1, 10m)));
            Assert.Equal(2, Buscar(descripcion).Count);
        }

        [Fact]
        public void EliminarArticulosDelProveedorRevierteSiUnoFalla()
        {
            UInt32 proveedor = IdUnico(), a = IdUnico(), b = IdUnico();
            // Saving the order links both articles to the supplier.
            Assert.True(BMCompras.GuardarOrden(Orden(Unico("Vinculos"), proveedor, Linea(a, 1, 1m), Linea(b, 1, 1m))));

            // A batch that includes an unlinked article returns false and deletes nothing, since
            // article a can still be deleted alone right after.
            Assert.False(BMCompras.EliminarArticulosDelProveedor(proveedor, new[] { a, IdUnico() }));
            Assert.True(BMCompras.EliminarArticuloDelProveedor(proveedor, a));
            Assert.False(BMCompras.EliminarArticuloDelProveedor(proveedor, a));
            Assert.True(BMCompras.EliminarArticulosDelProveedor(proveedor, new[] { b }));
            Assert.False(BMCompras.EliminarArticuloDelProveedor(proveedor, b));
        }

        [Fact]
        public void GuardarPorValorEnDA()
        {
            String descripcion = Unico("PorValor");
            // Passing id 0 inserts. StatusProcesado.Alta comes back as StatusOrdenCompra.Alta, and
            // the new order has no lines.
            OrdenCompra orden = DAOrdenesCompra.GuardarOrden(0, 3, IdUnico(), 5, Dia, descripcion, 0.16m, 0.32m, 2.32m, TipoOrdenCompra.Almacen, Dia, StatusProcesado.Alta, Empleado);
            Assert.NotEqual(0u, orden.Id);
            Assert.Equal(descripcion, orden.Descripcion);
            Assert.Equal(StatusOrdenCompra.Alta, orden.Status);
            Assert.Empty(orden.Detalles);

            UInt32 articulo = IdUnico();
            DetalleOrdenCompra linea = DAOrdenesCompra.GuardarDetalle(0, orden.Id, articulo, 2, 1m, 0.32m, 2.32m, Empleado);
            Assert.NotEqual(0u, linea.Id);
            Assert.Equal(2.32m, linea.Importe);
            // Passing the line's id updates it in place, changing the quantity from 2 to 3.
            DetalleOrdenCompra cambiada = DAOrdenesCompra.GuardarDetalle(linea.Id, orden.Id, articulo, 3, 1m, 0.48m, 3.48m, Empleado);
            Assert.Equal(linea.Id, cambiada.Id);
            Assert.Equal(3u, cambiada.Cantidad);
            // Saving the header by value keeps the totals it is given (2.32) even though the line
            // now reads 3.48, because nothing is recomputed at this layer.
            Assert.Equal(2.32m, DAOrdenesCompra.GuardarOrden(orden.Id, 3, orden.IdProveedor, 5, Dia, descripcion, 0.16m, 0.32m, 2.32m, TipoOrdenCompra.Almacen, Dia, StatusProcesado.Alta, Empleado).Importe);
            // The line update left one line on the order instead of adding a second.
            Assert.Single(DAOrdenesCompra.ObtenerOrden(orden.Id).Detalles);
        }
    }
}
