/*
 * Checks the supplier reports read through BMComprobanteProveedor and DAComprobanteProveedor
 * against the scenario that Nuevo builds afresh for every test. Each test looks up report rows by
 * that scenario's own ids and compares fields as tuples, so one assert covers several columns.
 * Reports over a date range take "yyyy-MM-dd" strings: today is the range that should match and
 * tomorrow the one that should come back empty. Unknown or mismatched ids are checked to give no
 * rows rather than errors.
 */
using System;
using System.Linq;
using Evlatia.DataLibrary.Data;
using Evlatia.Entities;
using Xunit;

namespace Evlatia.DataLibrary.Tests
{
    public class ReportesTests : BaseDatos
    {
        /// <summary>
        /// Passed for the two dates after the scheduled one in each GuardarPagoProveedor call.
        /// </summary>
        static readonly DateTime Nunca = DateTime.MinValue;
        /// <summary>
        /// Worked out once when the class loads, in the string form that the report methods take.
        /// </summary>
        static readonly String Hoy = DateTime.Today.ToString("yyyy-MM-dd"), Manana = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");

        /// <summary>
        /// A supplier's processed purchase of 100 with payments of 60 and 40, a credit-note voucher of 70
        /// and a request of 60 on the purchase with one line; processing the request with the voucher
        /// pays the payment of 60.
        /// </summary>
        sealed class Escenario
        {
            public Proveedor Proveedor;
            public Compra Compra;
            public PagoProveedor Pago, Resto;
            public ComprobanteProveedor Nota;
            public SolicitudNotaCredito Solicitud;
        }

        /// <summary>
        /// Each save is asserted, so a failure stops the test before any report is read. The
        /// purchase line gives 10 × 10 = 100. The payments are dated two days back and one day
        /// back, which lets SolicitudAplicadaAUnaCompra show that the paid date of today is not the
        /// scheduled date.
        /// </summary>
        static Escenario Nuevo()
        {
            Escenario e = new Escenario();
            e.Proveedor = new Proveedor { Nombre = Unico("Reportes"), RFC = "REP010101AAA", Status = Status.Activo };
            Assert.True(BMCompras.GuardarProveedor(ref e.Proveedor));
            e.Compra = new Compra { IdProveedor = e.Proveedor.Id, Fecha = DateTime.Today, Descripcion = Unico("Compra"), Factura = Unico("F"), FechaFactura = DateTime.Today,
                Detalles = new DetallesCompra { new DetalleCompra { IdArticulo = 8801, Cantidad = 10, Unitario = 10 } } };
            Assert.True(BMCompras.ProcesarCompra(e.Compra));
            e.Pago = BMCompras.GuardarPagoProveedor(0, e.Compra.Id, 0, 0, DateTime.Today.AddDays(-2), Nunca, Nunca, 60, 1, "", TipoPagoProveedor.Credito, StatusPagoProveedor.Programado);
            e.Resto = BMCompras.GuardarPagoProveedor(0, e.Compra.Id, 0, 0, DateTime.Today.AddDays(-1), Nunca, Nunca, 40, 1, "", TipoPagoProveedor.Credito, StatusPagoProveedor.Programado);
            e.Nota = new ComprobanteProveedor { Tipo = TipoComprobanteProveedor.Egreso, Emisor = e.Proveedor.RFC, Fecha = DateTime.Today, Serie = "NC", Folio = Unico("N"),
                UUID = Unico("u"), Moneda = "MXN", Subtotal = 70, TipoCambio = 1, Total = 70, Version = "4.0" };
            Assert.True(BMComprobanteProveedor.GuardarComprobanteProveedor(e.Nota));
            e.Solicitud = new SolicitudNotaCredito { Fecha = DateTime.Today, IdProveedor = e.Proveedor.Id, Referencia = e.Compra.Id, Origen = SolicitudNCOrigen.Compras,
                Status = SolicitudNCStatus.Procesamiento, Observaciones = Unico("Sol"), Importe = 60 };
            // The request's only line is 6 × 10 = 60, the same as its Importe.
            Assert.True(BMComprobanteProveedor.GuardarDetalleSolicitud(e.Solicitud, new SolicitudNCDetalle { IdArticulo = 8802, Cantidad = 6, Unitario = 10 }));
            // The save reloads the request; processing takes 60 of the voucher.
            (e.Solicitud.Comprobante, e.Solicitud.SaldoADescontarSol, e.Solicitud.SoportedeCFDI) = (e.Nota, 60m, 60m);
            Assert.True(BMComprobanteProveedor.ProcesarSolicitudNC(e.Solicitud));
            return e;
        }

        [Fact]
        public void FormaDeLaSolicitudConSusLineas()
        {
            Escenario e = Nuevo();
            // One row per request line, each repeating the request's header fields. An unknown Id
            // gives no rows.
            GenPdf2 fila = BMComprobanteProveedor.GenReportedos(e.Solicitud.Id).Single();
            Assert.Equal((e.Solicitud.Id, e.Proveedor.Nombre, e.Solicitud.Observaciones, 60m), (fila.IdSolicitud, fila.Proveedor, fila.Observaciones, fila.Importe));
            Assert.Equal((8802u, 6u, 10m, 60m), (fila.IdArticulo, fila.Cantidad, fila.Unitario, fila.ImporteArticulo));
            Assert.Empty(BMComprobanteProveedor.GenReportedos(999999999));
        }

        [Fact]
        public void AntesDeLaFormaCuentaSusComprobantes()
        {
            Escenario e = Nuevo();
            // One voucher link of 60 against a request of 60 leaves the row with Saldo 0.
            AntesGenPdf2 fila = BMComprobanteProveedor.AntesGenReportedosidcom(e.Solicitud.Id).Single();
            Assert.Equal((e.Solicitud.Id, e.Proveedor.Nombre, 60m), (fila.IdSolicitud, fila.Proveedor, fila.Importe));
            Assert.Equal((1u, 60m, 0m), (fila.Comprobantes, fila.MontoComprobantes, fila.Saldo));
        }

        [Fact]
        public void FormaDeLaSolicitudConSusComprobantes()
        {
            Escenario e = Nuevo();
            // One row per linked voucher. TotalComprobante is the voucher's full 70, and Monto is
            // the 60 this request took from it.
            GenPdf2 fila = BMComprobanteProveedor.GenReportedosidcom(e.Solicitud.Id).Single();
            Assert.Equal((e.Solicitud.Id, e.Proveedor.Nombre), (fila.IdSolicitud, fila.Proveedor));
            Assert.Equal((e.Nota.Id, "NC", e.Nota.Folio, 70m, 60m), (fila.IdComprobante, fila.Serie, fila.Folio, fila.TotalComprobante, fila.Monto));
        }

        [Fact]
        public void SolicitudAplicadaAUnaCompra()
        {
            Escenario e = Nuevo();
            // Only the payment of 60 is tied to the request. Its FechaPago is today even though it
            // was scheduled two days back. A purchase Id that is not the request's gives no rows.
            GenPdf2 fila = DAComprobanteProveedor.GenReportedosidcomprassolosolicitudaplicada(e.Solicitud.Id, e.Compra.Id).Single();
            Assert.Equal((e.Solicitud.Id, e.Compra.Id, e.Compra.Factura, 100m), (fila.IdSolicitud, fila.IdCompra, fila.Factura, fila.ImporteCompra));
            Assert.Equal((e.Pago.Id, 60m, DateTime.Today), (fila.IdPago, fila.ImportePago, fila.FechaPago.Date));
            Assert.Empty(DAComprobanteProveedor.GenReportedosidcomprassolosolicitudaplicada(e.Solicitud.Id, 999999999));
        }

        [Fact]
        public void FacturasDelProveedorContraSusSolicitudes()
        {
            Escenario e = Nuevo();
            // Pagado is 60 because processing paid only the first payment. The request reads
            // Aplicada after ProcesarSolicitudNC.
            GenPdf2reporteVfVp fila = DAComprobanteProveedor.GenReporteFacturasVsolicitudesre(e.Proveedor.Id).Single();
            Assert.Equal((e.Compra.Id, e.Compra.Factura, 100m, 60m), (fila.IdCompra, fila.Factura, fila.ImporteCompra, fila.Pagado));
            Assert.Equal((e.Solicitud.Id, 60m, SolicitudNCStatus.Aplicada), (fila.IdSolicitud, fila.ImporteSolicitud, fila.StatusSolicitud));
        }

        [Fact]
        public void FacturaDelProveedorConTodosSusPagos()
        {
            Escenario e = Nuevo();
            // One row per payment, in the order Pago, Resto. The unpaid Resto has IdSolicitud 0,
            // yet every row repeats the purchase-wide Pagado of 60. A supplier Id that does not
            // own the purchase gives nothing.
            GenPdf2reporteVfVp[] filas = DAComprobanteProveedor.GenReporteVariasFacturasdelProveedorre(e.Compra.Id, e.Proveedor.Id).ToArray();
            Assert.Equal(new[] { (e.Pago.Id, 60m, StatusPagoProveedor.Pagado, e.Solicitud.Id), (e.Resto.Id, 40m, StatusPagoProveedor.Programado, 0u) },
                filas.Select(f => (f.IdPago, f.ImportePago, f.StatusPago, f.IdSolicitud)));
            Assert.All(filas, f => Assert.Equal((e.Proveedor.Nombre, e.Compra.Factura, 60m), (f.Proveedor, f.Factura, f.Pagado)));
            Assert.Empty(DAComprobanteProveedor.GenReporteVariasFacturasdelProveedorre(e.Compra.Id, e.Proveedor.Id + 1));
        }

        [Fact]
        public void PagosDelProveedorEntreFechas()
        {
            Escenario e = Nuevo();
            // Only the paid payment appears for today's range. The same query for tomorrow is
            // empty.
            ReporteGasT fila = DAComprobanteProveedor.ReporteGasparUno(e.Proveedor.Id, Hoy, Hoy).Single();
            Assert.Equal((e.Pago.Id, e.Compra.Id, e.Compra.Factura, e.Proveedor.Nombre, 60m, StatusPagoProveedor.Pagado), (fila.IdPago, fila.IdCompra, fila.Factura, fila.Proveedor, fila.Importe, fila.Status));
            Assert.Empty(DAComprobanteProveedor.ReporteGasparUno(e.Proveedor.Id, Manana, Manana));
        }

        [Fact]
        public void PagosDeUnaCompra()
        {
            Escenario e = Nuevo();
            ChequeProveedor cheque = new ChequeProveedor { IdBanco = 1, Folio = Unico("CH"), Fecha = DateTime.Today };
            // Here Resto is paid by cheque, so both payments appear. FolioCheque is the voucher's
            // Serie plus Folio for the credit-note payment, and the cheque's own folio for the
            // other one.
            BMCompras.AplicarPagoProveedor(e.Resto.Id, 2, 0, 40, cheque);
            ReporteGasTT[] filas = DAComprobanteProveedor.ReporteGasparDos(e.Proveedor.Id, e.Compra.Id, Hoy, Hoy).ToArray();
            Assert.Equal((e.Pago.Id, 60m, e.Solicitud.Id, 60m), (filas[0].IdPago, filas[0].Importe, filas[0].IdSolicitud, filas[0].ImporteSolicitud));
            Assert.Equal(new[] { (e.Pago.Id, "NC" + e.Nota.Folio), (e.Resto.Id, cheque.Folio) }, filas.Select(f => (f.IdPago, f.FolioCheque)));
            // Narrowed to a single payment with request 0, the query finds the cheque payment.
            Assert.Equal(cheque.Folio, DAComprobanteProveedor.ReporteGasparTres(e.Proveedor.Id, e.Compra.Id, e.Resto.Id, 0, Hoy, Hoy).Single().FolioCheque);
            Assert.Empty(DAComprobanteProveedor.ReporteGasparDos(e.Proveedor.Id, e.Compra.Id + 1, Hoy, Hoy));
        }

        [Fact]
        public void PagosDeUnPagoYSolicitud()
        {
            Escenario e = Nuevo();
            // Without the cheque from PagosDeUnaCompra, Resto stays unpaid, so asking for it gives
            // nothing. A wrong request Id also empties the match for Pago.
            Assert.Equal(e.Pago.Id, DAComprobanteProveedor.ReporteGasparTres(e.Proveedor.Id, e.Compra.Id, e.Pago.Id, e.Solicitud.Id, Hoy, Hoy).Single().IdPago);
            Assert.Empty(DAComprobanteProveedor.ReporteGasparTres(e.Proveedor.Id, e.Compra.Id, e.Resto.Id, 0, Hoy, Hoy));
            Assert.Empty(DAComprobanteProveedor.ReporteGasparTres(e.Proveedor.Id, e.Compra.Id, e.Pago.Id, e.Solicitud.Id + 1, Hoy, Hoy));
        }
    }
}
