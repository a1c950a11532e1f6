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
        static readonly Random azar = new Random();

        static UInt32 IdNuevo()
        {
            lock (azar)
                return (UInt32)azar.Next(100000000, 2000000000);
        }

        static SolicitudNotaCredito Nueva(String observaciones, Decimal importe = 116m, UInt32 idProveedor = 0)
        {
            return new SolicitudNotaCredito
            {
                Fecha = new DateTime(2026, 3, 15), IdProveedor = idProveedor == 0 ? IdNuevo() : idProveedor, Referencia = IdNuevo(),
                TotalArticulos = 2, Observaciones = observaciones, PorcentajeImpuesto = 0.16m, Impuesto = importe - importe / 1.16m,
                Importe = importe, Origen = SolicitudNCOrigen.Proveedores, Status = SolicitudNCStatus.Procesamiento
            };
        }

        static SolicitudNCDetalle Linea(UInt32 idArticulo, UInt32 cantidad = 2, Decimal unitario = 50m)
        {
            return new SolicitudNCDetalle { IdArticulo = idArticulo, Cantidad = cantidad, Unitario = unitario, Status = Status.Activo };
        }

        static PagosProveedor Facturas(params String[] facturas)
        {
            PagosProveedor pagos = new PagosProveedor();
            foreach (String factura in facturas)
                pagos.Add(new PagoProveedor { Factura = factura, IdCompra = 0 });
            return pagos;
        }

        static SolicitudNotaCredito Guardada(String observaciones, Decimal importe = 116m, params String[] facturas)
        {
            SolicitudNotaCredito solicitud = Nueva(observaciones, importe);
            solicitud.facapagar = facturas.Length > 0 ? Facturas(facturas) : null;
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCredito(solicitud, detalles: null));
            return solicitud;
        }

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

            Assert.NotEqual(0u, solicitud.Id);
            Assert.All(lineas, l => Assert.Equal(solicitud.Id, l.IdSolicitud));
            Assert.All(lineas, l => Assert.NotEqual(0u, l.Id));
            SolicitudNotaCredito leida = BMComprobanteProveedor.ObtenerSolicitudNCPorId(solicitud.Id);
            Assert.Equal(16m, leida.Impuesto);
            Assert.Equal(Empleado, leida.ModificadoPor);
            Assert.Equal(new UInt32[] { 11, 12 }, leida.Detalle.Select(l => l.IdArticulo));
            Assert.Equal(new[] { "F-" + texto + "-A", "F-" + texto + "-B" }, leida.facaplicadas.Select(f => f.Factura));

            // A later save: the links become the invoices given, and a line with its own request keeps it.
            solicitud.facapagar = Facturas("F-" + texto + "-B", "F-" + texto + "-C");
            solicitud.Observaciones = texto + "-2";
            SolicitudNCDetalle ajena = Linea(13);
            ajena.IdSolicitud = Guardada(Unico("otra")).Id;
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCredito(solicitud, new SolicitudNCDetalles { ajena }));

            SolicitudNotaCredito recargada = new SolicitudNotaCredito { Id = solicitud.Id };
            Assert.True(BMComprobanteProveedor.ObtenerSolicitudNCPorId(recargada));
            Assert.Equal(texto + "-2", recargada.Observaciones);
            Assert.Equal(new[] { "F-" + texto + "-B", "F-" + texto + "-C" }, recargada.facaplicadas.Select(f => f.Factura));
            Assert.Equal(2, recargada.Detalle.Count);
            Assert.Equal(ajena.IdSolicitud, DAComprobanteProveedor.ObtenerSolicitudNCDetallePorId(ajena.Id).IdSolicitud);
            Assert.Null(BMComprobanteProveedor.ObtenerSolicitudNCPorId(999999999));
        }

        [Fact]
        public void GuardarDesdeLaCapaDeDatosConElImpuesto()
        {
            String texto = Unico("da");
            SolicitudNotaCredito guardada = DAComprobanteProveedor.GuardarSolicitudNC(0, 0, 0, new DateTime(2026, 3, 1), 5, 0, 3, texto,
                0.16m, 116m, 16m, SolicitudNCOrigen.Servicio, SolicitudNCStatus.Procesamiento, Empleado);

            Assert.Equal(16m, guardada.Impuesto);
            Assert.Equal(116m, guardada.Importe);
            Assert.Equal(0u, guardada.Referencia);
            Assert.Equal(SolicitudNCOrigen.Servicio, guardada.Origen);
        }

        [Fact]
        public void GuardarRechazaCanceladaYAplicadaSinGuardarNada()
        {
            String texto = Unico("rech");
            SolicitudNotaCredito cancelada = Nueva(texto);
            cancelada.Status = SolicitudNCStatus.Cancelada;
            SolicitudNotaCredito aplicada = Nueva(texto);
            aplicada.Status = SolicitudNCStatus.Aplicada;

            Assert.Equal(Resources.SolicitudNCCanceladaNoEdicion,
                Assert.Throws<ZeionException>(() => BMComprobanteProveedor.GuardarSolicitudNotaCredito(cancelada, detalles: null)).Message);
            Assert.Equal(Resources.SolicitudNCAplicadaNoEdicion,
                Assert.Throws<ZeionException>(() => BMComprobanteProveedor.GuardarSolicitudNotaCredito(aplicada, detalles: null)).Message);
            Assert.Equal(Resources.SolicitudNCCanceladaNoEdicion,
                Assert.Throws<ZeionException>(() => BMComprobanteProveedor.GuardarSolicitudNotaCreditoSOLCFDI(cancelada)).Message);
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

            Assert.Equal(new[] { uno.Id, dos.Id, tres.Id }, Buscar(texto).Select(s => s.Id));
            Assert.Equal(new[] { uno.Id, dos.Id }, Buscar(texto, SolicitudNCStatus.Procesamiento).Select(s => s.Id));
            Assert.Equal(new[] { dos.Id }, Buscar(texto, SolicitudNCStatus.Todas, SolicitudNCOrigen.Proveedores, 2, 1).Select(s => s.Id));
            Assert.Empty(Buscar(texto, SolicitudNCStatus.Todas, SolicitudNCOrigen.Servicio));
            Assert.Equal(new[] { uno.Id }, BMComprobanteProveedor.ObtenerSolicitudesNC(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31),
                DateTime.MinValue, DateTime.MinValue, 0, 0, "FB-" + texto, null, null, uno.IdProveedor, uno.Referencia, texto, 0.16m,
                SolicitudNCOrigen.Proveedores, SolicitudNCStatus.Procesamiento, uno.Id, uno.Id).Select(s => s.Id));
            Assert.Empty(BMComprobanteProveedor.ObtenerSolicitudesNC(new DateTime(2026, 4, 1), DateTime.MinValue, DateTime.MinValue,
                DateTime.MinValue, 0, 0, null, null, null, 0, 0, texto, 0m, SolicitudNCOrigen.Proveedores, SolicitudNCStatus.Todas));
        }

        [Fact]
        public void CancelarSolicitudYLinea()
        {
            SolicitudNotaCredito solicitud = Nueva(Unico("canc"));
            SolicitudNCDetalles lineas = new SolicitudNCDetalles { Linea(31) };
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCredito(solicitud, lineas));

            Assert.True(BMComprobanteProveedor.CancelarDetalleSolicitud(lineas[0].Id));
            Assert.Equal(Status.Cancelado, DAComprobanteProveedor.ObtenerSolicitudNCDetallePorId(lineas[0].Id).Status);
            Assert.False(BMComprobanteProveedor.CancelarDetalleSolicitud(999999999));

            Assert.True(BMComprobanteProveedor.CancelarSolicitud(solicitud.Id));
            Assert.Equal(SolicitudNCStatus.Cancelada, BMComprobanteProveedor.ObtenerSolicitudNCPorId(solicitud.Id).Status);
            Assert.True(BMComprobanteProveedor.CancelarSolicitud(solicitud.Id));
            Assert.Equal(Resources.SolicitudNCNoExiste,
                Assert.Throws<ZeionException>(() => BMComprobanteProveedor.CancelarSolicitud(999999999)).Message);

            SolicitudNotaCredito aplicada = Nueva(Unico("canc"));
            aplicada.Status = SolicitudNCStatus.Aplicada;
            Assert.True(BMComprobanteProveedor.GuardarSolicitudNotaCreditoSOLCFDI(aplicada));
            Assert.Equal(Resources.SolicitudNCAplicadaNoEdicion,
                Assert.Throws<ZeionException>(() => BMComprobanteProveedor.CancelarSolicitud(aplicada.Id)).Message);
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
            Assert.True(DAComprobanteProveedor.ObtenerPorReferenciaOrigen(porReferencia));
            Assert.Equal(solicitud.Id, porReferencia.Id);
            Assert.False(DAComprobanteProveedor.ObtenerPorReferenciaOrigen(new SolicitudNotaCredito { Referencia = solicitud.Referencia }));

            String lista = Convert.ToBase64String(new[] { lineas[2].Id, lineas[0].Id }.SelectMany(BitConverter.GetBytes).ToArray());
            Assert.Equal(new[] { lineas[0].Id, lineas[2].Id }, DAComprobanteProveedor.ObtenerSolicitudesNCDetalles(lista).Select(l => l.Id));
            Assert.Empty(DAComprobanteProveedor.ObtenerSolicitudesNCDetalles(""));

            SolicitudNotaCredito_facturas liga = Assert.Single(DAComprobanteProveedor.ObtenerfacturasnotasdecreditoPoridSolicitud(solicitud.Id));
            SolicitudNotaCredito_facturas una = new SolicitudNotaCredito_facturas();
            Assert.True(DAComprobanteProveedor.ObtenerSolicitudNCfacturasPorId(liga.Id, una));
            Assert.Equal("FD-" + texto, una.Factura);
            Assert.Equal(solicitud.Id, una.IdSolicitud);
            Assert.False(DAComprobanteProveedor.ObtenerSolicitudNCfacturasPorId(999999999, una));
        }
    }
}
