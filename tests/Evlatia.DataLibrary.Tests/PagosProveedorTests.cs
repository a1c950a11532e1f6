using System;
using System.Collections.Generic;
using System.Linq;
using Evlatia.DataLibrary.Data;
using Evlatia.Entities;
using Xunit;
using Zeion.Exceptions;

namespace Evlatia.DataLibrary.Tests
{
    public class PagosProveedorTests : BaseDatos
    {
        static readonly DateTime Marzo = new DateTime(2093, 3, 10);
        static readonly DateTime Nunca = DateTime.MinValue;
        const StatusPagoProveedor Programado = StatusPagoProveedor.Programado, Autorizado = StatusPagoProveedor.Autorizado,
            Pagado = StatusPagoProveedor.Pagado, Cancelado = StatusPagoProveedor.Cancelado;

        static Compra NuevaCompra(Boolean finalizar = true)
        {
            Proveedor proveedor = new Proveedor { Nombre = Unico("Pagos"), RFC = "PAG010101AAA", Status = Status.Activo };
            Assert.True(BMCompras.GuardarProveedor(ref proveedor));
            Compra compra = new Compra { IdProveedor = proveedor.Id, Fecha = DateTime.Today, Descripcion = Unico("Compra"), Factura = Unico("F"), FechaFactura = DateTime.Today };
            Assert.True(finalizar ? BMCompras.ProcesarCompra(compra) : BMCompras.GuardarCompra(compra));
            return compra;
        }

        static PagoProveedor NuevoPago(UInt32 idCompra, Decimal importe, DateTime fecha, StatusPagoProveedor status = Programado, String observaciones = "")
        {
            return BMCompras.GuardarPagoProveedor(0, idCompra, 0, 0, fecha, Nunca, Nunca, importe, 1, observaciones, TipoPagoProveedor.Credito, status);
        }

        static PagoProveedor Leer(UInt32 id) => BMCompras.ObtenerPagoProveedorPorId(id);

        static UInt32[] Ids(IEnumerable<PagoProveedor> pagos) => pagos.Select(p => p.Id).ToArray();

        [Fact]
        public void GuardarObtenerEInsertarPago()
        {
            PagoProveedor pago = NuevoPago(0, 150.5m, Marzo, StatusPagoProveedor.Desconocido, "nota");
            Assert.NotEqual(0u, pago.Id);
            Assert.Equal((Programado, 150.5m, Empleado, Marzo), (pago.Status, pago.Importe, pago.CreadoPor, pago.Vencimiento));

            pago.Observaciones = "cambiada";
            pago.Vencimiento = Marzo.AddDays(5);
            Assert.True(BMCompras.GuardarPagoProveedor(pago));
            PagoProveedor leido = new PagoProveedor { Id = pago.Id };
            Assert.True(BMCompras.ObtenerPagoProveedorPorId(leido));
            Assert.Equal(("cambiada", Marzo.AddDays(5), 150.5m), (leido.Observaciones, leido.Vencimiento, leido.Importe));
            Assert.Null(Leer(999999999));
            Assert.False(BMCompras.ObtenerPagoProveedorPorId(new PagoProveedor { Id = 999999999 }));

            // DA InsertarPagoProveedor always adds a new payment, keeping the status given.
            PagoProveedor copia = new PagoProveedor { Id = pago.Id, FechaProgramada = Marzo, Importe = 30, Tipo = TipoPagoProveedor.Contado, Status = Autorizado, ModificadoPor = Empleado };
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

            PagosProveedor autorizados = BMCompras.AutorizarPagosProveedor(new[] { a.Id, b.Id });
            Assert.Equal(new[] { Autorizado, Autorizado }, autorizados.Select(p => p.Status));
            Assert.Equal((Autorizado, 20m, Marzo, Empleado), (Leer(b.Id).Status, Leer(b.Id).ImporteAutorizado, Leer(b.Id).FechaProgramada, Leer(b.Id).ModificadoPor));

            // An unknown id throws before any is authorized; a payment that cannot be authorized rolls back the others.
            Assert.Throws<ZeionException>(() => BMCompras.AutorizarPagosProveedor(new[] { c.Id, 999999999u }));
            Assert.ThrowsAny<Exception>(() => BMCompras.AutorizarPagosProveedor(new[] { c.Id, cancelado.Id }));
            Assert.Equal(Programado, Leer(c.Id).Status);
            Assert.Equal(Cancelado, Leer(cancelado.Id).Status);

            c.FechaProgramada = Marzo.AddDays(3);
            c.ImporteAutorizado = 25;
            Assert.True(BMCompras.AutorizarConCambioFecha(c));
            Assert.Equal((Autorizado, Marzo.AddDays(3), 25m, 30m), (Leer(c.Id).Status, Leer(c.Id).FechaProgramada, Leer(c.Id).ImporteAutorizado, Leer(c.Id).Importe));
        }

        [Fact]
        public void GuardarYBuscarCheques()
        {
            PagoProveedor pago = NuevoPago(0, 75, Marzo, Autorizado);
            DateTime fecha = new DateTime(2095, 1, 1).AddDays(new Random().Next(3000));
            String folio = Unico("F");

            ChequeProveedor cheque = BMCompras.GuardarChequeProveedor(0, pago.Id, 4, fecha, "CTA-9", folio, true, "sello", "0001", "cda", Status.Activo);
            Assert.Equal((pago.Id, 4u, fecha, true, "sello", Status.Activo), (cheque.IdPago, cheque.IdBanco, cheque.Fecha, cheque.Spei, cheque.Sello, cheque.Status));
            ChequeProveedor leido = new ChequeProveedor { Id = cheque.Id };
            Assert.True(BMCompras.ObtenerChequeProveedorPorId(leido));
            leido.CuentaDestino = "DEST";
            leido.IdBancoDestino = 8;
            leido.ModificadoPor = Empleado;
            Assert.True(BMCompras.GuardarChequeProveedor(leido));
            ChequeProveedor cambiado = BMCompras.ObtenerChequeProveedorPorId(cheque.Id);
            Assert.Equal(("DEST", 8u, Empleado, folio), (cambiado.CuentaDestino, cambiado.IdBancoDestino, cambiado.ModificadoPor, cambiado.Folio));
            Assert.Null(BMCompras.ObtenerChequeProveedorPorId(999999999));
            Assert.False(BMCompras.ObtenerChequeProveedorPorId(new ChequeProveedor { Id = 999999999 }));

            Assert.Contains(BMCompras.ObtenerChequesProveedor("List"), c => c.Id == cheque.Id);
            Assert.Contains(BMCompras.ObtenerChequesProveedor(new ChequeProveedor()), c => c.Id == cheque.Id);
            Assert.NotNull(BMCompras.ObtenerChequeProveedorPorIdPago(fecha, "CTA-9", folio));
            Assert.Null(BMCompras.ObtenerChequeProveedorPorIdPago(fecha, "CTA-9", folio, Pagado));
            Assert.Null(BMCompras.ObtenerChequeProveedorPorIdPago(fecha.AddDays(1), "CTA-9", folio));
            Assert.NotNull(BMCompras.ObtenerChequeProveedorPorIdPagoprov(fecha.AddDays(-1), fecha, null, null));
            Assert.Null(BMCompras.ObtenerChequeProveedorPorIdPagoprov(fecha.AddDays(1), fecha.AddDays(2), null, null, Cancelado));
        }
    }
}
