/*
 * Runs the supplier-voucher data layer against the database. It saves a header alone or with its
 * tax summary, tax lines, concepts and per-concept taxes, then reads them back by id, by parent or
 * by an encoded id list, and searches them with filters and pages. Nuevo, Guardado and ConHijos
 * build vouchers in memory, and Guardado also saves through BMComprobanteProveedor and asserts
 * success. PorUUID runs the search with only the uuid filter set, and several tests use it to
 * prove that a failing child, a missing permission or an uncommitted outer transaction leaves no
 * header behind. Tests that open a session with BMPersonal.AbrirSesion call SesionCompleta in a
 * finally block.
 */
using System;
using System.Linq;
using System.Text;
using Evlatia.DataLibrary.Data;
using Evlatia.Entities;
using Zeion.Data.Wrappers;
using Zeion.Exceptions;
using Evlatia.DataLibrary.Configuration;
using Xunit;

namespace Evlatia.DataLibrary.Tests
{
    public class ComprobantesProveedorTests : BaseDatos
    {
        /// <summary>
        /// Supplies purchase ids and timestamps for the search tests, so that the exact-match
        /// asserts on the IdCompra and Fecha filters see only the rows this test made.
        /// </summary>
        static readonly Random azar = new Random();

        /// <summary>
        /// Builds an unsaved voucher and derives Subtotal as total / 1.16, so the default 116 gives
        /// 100. Folio is "F" plus the uuid, which lets the folio filter "F" in
        /// BuscarConFiltrosYPaginas match. After a save the tests expect Saldo to equal Total.
        /// </summary>
        static ComprobanteProveedor Nuevo(String uuid, TipoComprobanteProveedor tipo = TipoComprobanteProveedor.Ingreso, uint idCompra = 0, String emisor = "EMI010101AAA", decimal total = 116m)
        {
            return new ComprobanteProveedor { Tipo = tipo, IdCompra = idCompra, Emisor = emisor, Fecha = new DateTime(2026, 3, 4, 5, 6, 7), Serie = "A", Folio = "F" + uuid, UUID = uuid, Moneda = "MXN", Subtotal = total / 1.16m, TipoCambio = 1m, Total = total, Version = "4.0" };
        }

        /// <summary>
        /// Saves the voucher and fails the test on a false result. Callers then read c.Id, so the
        /// save must fill the Id in place.
        /// </summary>
        static ComprobanteProveedor Guardado(String uuid, TipoComprobanteProveedor tipo = TipoComprobanteProveedor.Ingreso, uint idCompra = 0, String emisor = "EMI010101AAA", decimal total = 116m)
        {
            ComprobanteProveedor c = Nuevo(uuid, tipo, idCompra, emisor, total);
            Assert.True(BMComprobanteProveedor.GuardarComprobanteProveedor(c));
            return c;
        }

        /// <summary>
        /// Adds a tax summary with one retention of 4 and one transfer of 16. It also adds two
        /// concepts: quantity 1 with Importe 50, and quantity 2 with Importe 100. Each concept has
        /// a single transfer tax whose Base equals its Importe and whose Importe is 8 or 16.
        /// Nothing is saved here.
        /// </summary>
        static ComprobanteProveedor ConHijos(String uuid)
        {
            ComprobanteProveedor c = Nuevo(uuid);
            c.Impuestos = new ComprobanteProveedorImpuesto { TotalImpuestosRetenidos = 4m, TotalImpuestosTrasladados = 16m, ImpuestosRT = new ComprobanteProveedorImpuestosRT {
                new ComprobanteProveedorImpuestoRT { Tipo = TipoImpuesto.Retencion, Impuesto = "001", TipoFactor = "Tasa", TasaOCuota = 0.04m, Importe = 4m },
                new ComprobanteProveedorImpuestoRT { Tipo = TipoImpuesto.Traslado, Impuesto = "002", TipoFactor = "Tasa", TasaOCuota = 0.16m, Importe = 16m } } };
            c.Conceptos = new ComprobanteProveedorConceptos();
            // The index runs over 1 and 2 and yields "Pieza 1"/"Pieza 2", ClaveProdServ
            // "43211501"/"43211502" and the doubled amounts for the second concept.
            for (int i = 1; i <= 2; i++)
                c.Conceptos.Add(new ComprobanteProveedorConcepto { Cantidad = i, ClaveProdServ = "4321150" + i, ClaveUnidad = "H87", Descripcion = "Pieza " + i, ValorUnitario = 50m, Importe = 50m * i,
                    Impuestos = new ComprobanteProveedorConceptoImpuestos { new ComprobanteProveedorConceptoImpuesto { Tipo = TipoImpuesto.Traslado, Base = 50m * i, Impuesto = "002", TipoFactor = "Tasa", TasaOCuota = 0.16m, Importe = 8m * i } } });
            return c;
        }

        /// <summary>
        /// Zeros, nulls and DateTime.MinValue leave the other filters off. Pendiente matches
        /// freshly saved vouchers, and Ninguno returns both Ingreso and Egreso, as
        /// BuscarConFiltrosYPaginas shows.
        /// </summary>
        static ComprobantesProveedor PorUUID(String uuid)
        {
            return BMComprobanteProveedor.ObtenerComprobantesProveedor(0, null, DateTime.MinValue, DateTime.MinValue, null, null, uuid, null, null, null, StatusComprobanteProveedor.Pendiente, TipoComprobanteProveedor.Ninguno);
        }

        /// <summary>
        /// Encodes ids in the form the DA list queries take: comma-joined text, UTF-8 bytes, then
        /// Base64. For example, ids 5 and 7 become the Base64 form of "5,7".
        /// </summary>
        static String Lista(params uint[] ids)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(String.Join(",", ids)));
        }

        [Fact]
        public void GuardarSinHijosYObtener()
        {
            // A first save must assign the Id, stamp ModificadoPor with the session's Empleado and
            // start Saldo at the Total of 116.
            ComprobanteProveedor c = Guardado(Unico("u"));

            Assert.NotEqual(0u, c.Id);
            Assert.Equal(Empleado, c.ModificadoPor);
            Assert.Equal(116m, c.Saldo);
            ComprobanteProveedor leido = BMComprobanteProveedor.ObtenerComprobanteProveedor(c.Id);
            Assert.Equal(c.UUID, leido.UUID);
            Assert.Equal(StatusComprobanteProveedor.Pendiente, leido.Status);
            Assert.Equal(TipoComprobanteProveedor.Ingreso, leido.Tipo);
            // With no children, Impuestos reads back as null but Conceptos reads back as an empty
            // collection, so code reading either must handle a different empty form.
            Assert.Null(leido.Impuestos);
            Assert.Empty(leido.Conceptos);
            // This overload fills the passed entity and returns a bool. For an unknown id it
            // returns false, where the id overload returns null.
            ComprobanteProveedor registro = new ComprobanteProveedor { Id = c.Id };
            Assert.True(BMComprobanteProveedor.ObtenerComprobanteProveedor(registro));
            Assert.Equal(c.Folio, registro.Folio);
            Assert.Null(BMComprobanteProveedor.ObtenerComprobanteProveedor(999999999));
            Assert.False(BMComprobanteProveedor.ObtenerComprobanteProveedor(new ComprobanteProveedor { Id = 999999999 }));
        }

        [Fact]
        public void SaldoSigueAlTotal()
        {
            ComprobanteProveedor c = Guardado(Unico("s"), total: 100m);
            // Resaving an existing voucher with a new Total moves Saldo with it, from 100 to 150.
            c.Total = 150m;
            Assert.True(BMComprobanteProveedor.GuardarComprobanteProveedor(c));
            Assert.Equal(150m, BMComprobanteProveedor.ObtenerComprobanteProveedor(c.Id).Saldo);
        }

        [Fact]
        public void GuardarConHijosEnlazaCadaHijoConSuPadre()
        {
            ComprobanteProveedor c = ConHijos(Unico("h"));
            Assert.True(BMComprobanteProveedor.GuardarComprobanteProveedor(c));

            // The save writes the new child ids back into the in-memory objects.
            Assert.NotEqual(0u, c.Impuestos.Id);
            ComprobanteProveedor leido = BMComprobanteProveedor.ObtenerComprobanteProveedor(c.Id);
            Assert.Equal(c.Impuestos.Id, leido.Impuestos.Id);
            Assert.Equal(c.Id, leido.Impuestos.IdComprobanteProveedor);
            Assert.Equal(Empleado, leido.Impuestos.ModificadoPor);
            // Children read back in the order they were added, and each carries the id of its own
            // parent row.
            Assert.Equal(new[] { TipoImpuesto.Retencion, TipoImpuesto.Traslado }, leido.Impuestos.ImpuestosRT.Select(r => r.Tipo));
            Assert.All(leido.Impuestos.ImpuestosRT, r => Assert.Equal(leido.Impuestos.Id, r.IdComprobanteProveedorImpuesto));
            Assert.Equal(new[] { "Pieza 1", "Pieza 2" }, leido.Conceptos.Select(k => k.Descripcion));
            Assert.All(leido.Conceptos, k => Assert.Equal(c.Id, k.IdFactura));
            foreach (ComprobanteProveedorConcepto k in leido.Conceptos)
            {
                // Concept taxes are fetched per concept id. Each must point back to its concept
                // and have Base equal to the concept's Importe, 50 and then 100.
                ComprobanteProveedorConceptoImpuesto imp = Assert.Single(DAComprobanteProveedor.ObtenerImpuestosPorConcepto(k.Id));
                Assert.Equal(k.Id, imp.IdComprobanteProveedorConcepto);
                Assert.Equal(k.Importe, imp.Base);
                Assert.Equal(Empleado, imp.ModificadoPor);
            }
        }

        [Fact]
        public void ElModificadorCaeEnElCreador()
        {
            ComprobanteProveedor c = Guardado(Unico("m"));
            // The children are built on the same uuid and given c's Id, so this save updates c
            // instead of inserting a second voucher.
            ComprobanteProveedor hijos = ConHijos(c.UUID);
            hijos.Id = c.Id;
            try
            {
                // Employee 0 holding only PERMISO_GENERAR_COMPRA is enough to save.
                BMPersonal.AbrirSesion(0, Privilegios.PERMISO_GENERAR_COMPRA);
                Assert.True(BMComprobanteProveedor.GuardarComprobanteProveedor(hijos));
            }
            finally { SesionCompleta(); }

            ComprobanteProveedor leido = BMComprobanteProveedor.ObtenerComprobanteProveedor(c.Id);
            // The header takes the current session's employee 0. The children created on this save
            // are expected to carry Empleado, the header's earlier ModificadoPor, not the
            // session's employee.
            Assert.Equal(0u, leido.ModificadoPor);
            Assert.Equal(Empleado, leido.Impuestos.ModificadoPor);
            Assert.All(leido.Impuestos.ImpuestosRT, r => Assert.Equal(Empleado, r.ModificadoPor));
            Assert.All(leido.Conceptos, k => Assert.Equal(Empleado, k.ModificadoPor));
            Assert.Equal(Empleado, DAComprobanteProveedor.ObtenerImpuestosPorConcepto(leido.Conceptos[0].Id)[0].ModificadoPor);
        }

        [Fact]
        public void SinPermisoNoGuardaNada()
        {
            String uuid = Unico("p");
            try
            {
                // PERMISO_CAMBIO_COSTO alone does not allow the save. It throws ZeionException
                // before anything is kept, and this is checked after the session is reset.
                BMPersonal.AbrirSesion(Empleado, Privilegios.PERMISO_CAMBIO_COSTO);
                Assert.Throws<ZeionException>(() => BMComprobanteProveedor.GuardarComprobanteProveedor(ConHijos(uuid)));
            }
            finally { SesionCompleta(); }
            Assert.Empty(PorUUID(uuid));
        }

        [Fact]
        public void UnHijoQueFallaNoGuardaNada()
        {
            String uuid = Unico("f");
            ComprobanteProveedor c = ConHijos(uuid);
            // Giving a new concept tax an id that has no row makes the save return false instead
            // of throwing, and the header written before it is not kept either.
            c.Conceptos[1].Impuestos[0].Id = 999999999;
            Assert.False(BMComprobanteProveedor.GuardarComprobanteProveedor(c));
            Assert.Empty(PorUUID(uuid));

            c = ConHijos(uuid);
            // An over-long Impuesto value on the second tax line makes the save throw. Any
            // exception type is accepted, and again no header remains.
            c.Impuestos.ImpuestosRT[1].Impuesto = "DEMASIADO LARGO";
            Assert.ThrowsAny<Exception>(() => BMComprobanteProveedor.GuardarComprobanteProveedor(c));
            Assert.Empty(PorUUID(uuid));
        }

        [Fact]
        public void GuardarSinHijosSeUneALaTransaccionDada()
        {
            String uuid = Unico("t");
            // The wrapper is disposed with no commit in between, and the test expects no row. The
            // save must therefore run inside t.Transaction and not in a transaction of its own.
            using (TransactionWrapper t = new TransactionWrapper(Globales.ConnectionString))
                Assert.True(BMComprobanteProveedor.GuardarComprobanteProveedor(Nuevo(uuid), t.Transaction));
            Assert.Empty(PorUUID(uuid));
        }

        [Fact]
        public void ObtenerHijosPorIdPorPadreYPorLista()
        {
            ComprobanteProveedor c = ConHijos(Unico("d"));
            Assert.True(BMComprobanteProveedor.GuardarComprobanteProveedor(c));
            ComprobanteProveedorImpuesto imp = c.Impuestos;
            // rt is the transfer line of the summary, k1 and k2 are the two concepts, and ki is
            // the tax of the second concept, with Importe 16.
            uint rt = imp.ImpuestosRT[1].Id, k1 = c.Conceptos[0].Id, k2 = c.Conceptos[1].Id, ki = c.Conceptos[1].Impuestos[0].Id;

            // Each child type has two by-id readers: one returns the entity, and one fills a
            // passed entity and returns a bool.
            Assert.Equal(2, DAComprobanteProveedor.ObtenerImpuestoComprobantePorId(imp.Id).ImpuestosRT.Count);
            ComprobanteProveedorImpuesto r1 = new ComprobanteProveedorImpuesto { Id = imp.Id };
            Assert.True(DAComprobanteProveedor.ObtenerImpuestoComprobantePorId(r1));
            Assert.Equal(16m, r1.TotalImpuestosTrasladados);
            Assert.Equal(imp.Id, DAComprobanteProveedor.ObtenerImpuestosPorComprobante(c.Id).Id);
            Assert.Equal("002", DAComprobanteProveedor.ObtenerImpuestoRTPorId(rt).Impuesto);
            Assert.True(DAComprobanteProveedor.ObtenerImpuestoRTPorId(new ComprobanteProveedorImpuestoRT { Id = rt }));
            Assert.Equal(2, DAComprobanteProveedor.ObtenerImpuestosRTPorImpuesto(imp.Id).Count);
            Assert.Single(DAComprobanteProveedor.ObtenerConceptoPorId(k2).Impuestos);
            ComprobanteProveedorConcepto r2 = new ComprobanteProveedorConcepto { Id = k2 };
            Assert.True(DAComprobanteProveedor.ObtenerConceptoPorId(r2));
            Assert.Equal("Pieza 2", r2.Descripcion);
            Assert.Equal(new[] { k1, k2 }, DAComprobanteProveedor.ObtenerConceptosPorComprobante(c.Id).Select(k => k.Id));
            Assert.Equal(16m, DAComprobanteProveedor.ObtenerImpuestoConceptoPorId(ki).Importe);
            Assert.True(DAComprobanteProveedor.ObtenerImpuestoConceptoPorId(new ComprobanteProveedorConceptoImpuesto { Id = ki }));
            Assert.Null(DAComprobanteProveedor.ObtenerConceptoPorId(999999999));

            // List queries skip ids with no row. They return rows in saved order, not in the order
            // the ids were given: rt is listed first but comes back second.
            Assert.Equal(new[] { imp.Id }, DAComprobanteProveedor.ObtenerImpuestosComprobante(Lista(imp.Id, 999999999)).Select(x => x.Id));
            Assert.Equal(new[] { imp.ImpuestosRT[0].Id, rt }, DAComprobanteProveedor.ObtenerImpuestosRT(Lista(rt, imp.ImpuestosRT[0].Id)).Select(x => x.Id));
            Assert.Equal(new[] { k1, k2 }, DAComprobanteProveedor.ObtenerConceptos(Lista(k1, k2)).Select(x => x.Id));
            Assert.Equal(new[] { ki }, DAComprobanteProveedor.ObtenerImpuestosConcepto(Lista(ki)).Select(x => x.Id));
            // The array's raw bytes, four per id, are read too; an empty list finds nothing.
            byte[] bytes = new[] { k2, k1 }.SelectMany(BitConverter.GetBytes).ToArray();
            // The bytes list k2 before k1, yet the rows again come back as k1, k2.
            Assert.Equal(new[] { k1, k2 }, DAComprobanteProveedor.ObtenerConceptos(Convert.ToBase64String(bytes)).Select(x => x.Id));
            Assert.Empty(DAComprobanteProveedor.ObtenerConceptos(""));
        }

        [Fact]
        public void BuscarConFiltrosYPaginas()
        {
            String uuid = Unico("b");
            // The range stays inside both int and uint, so the cast cannot wrap.
            uint compra = (uint)azar.Next(100000000, 2000000000);
            ComprobanteProveedor uno = Guardado(uuid + "-1", idCompra: compra);
            ComprobanteProveedor dos = Guardado(uuid + "-2");
            ComprobanteProveedor tres = Guardado(uuid + "-3", TipoComprobanteProveedor.Egreso);
            DateTime f = uno.Fecha;

            Assert.Equal(new[] { uno.Id, dos.Id, tres.Id }, PorUUID(uuid).Select(c => c.Id));
            // Every filter is set at once, with partial text values ("EMI", "A", "F", "MX", "4")
            // and equal from/to timestamps. Only uno carries this purchase id, so it is the only
            // match.
            Assert.Equal(new[] { uno.Id }, BMComprobanteProveedor.ObtenerComprobantesProveedor(compra, "EMI", f, f, "A", "F", uuid, null, "MX", "4", StatusComprobanteProveedor.Pendiente).Select(c => c.Id));
            Assert.Equal(new[] { tres.Id }, BMComprobanteProveedor.ObtenerComprobantesProveedor(0, null, DateTime.MinValue, DateTime.MinValue, null, null, uuid, null, null, null, StatusComprobanteProveedor.Pendiente, TipoComprobanteProveedor.Egreso).Select(c => c.Id));
            // A lower bound one day after Fecha excludes all three.
            Assert.Empty(BMComprobanteProveedor.ObtenerComprobantesProveedor(0, null, f.AddDays(1), DateTime.MinValue, null, null, uuid, null, null, null, StatusComprobanteProveedor.Pendiente, TipoComprobanteProveedor.Ninguno));
            // Both bounds set to the bare day still match Fecha, which has a time of day, so the
            // upper bound takes in the whole day.
            Assert.Equal(3, BMComprobanteProveedor.ObtenerComprobantesProveedor(0, null, f.Date, f.Date, null, null, uuid, null, null, null, StatusComprobanteProveedor.Pendiente, TipoComprobanteProveedor.Ninguno).Count);
            // With status and type left at their defaults, none of the three Pendiente vouchers is
            // returned.
            Assert.Empty(BMComprobanteProveedor.ObtenerComprobantesProveedor(0, null, DateTime.MinValue, DateTime.MinValue, null, null, uuid, null, null, null));
            // An id range from dos to tres with the last pair at 1 and 1 returns only dos.
            Assert.Equal(new[] { dos.Id }, BMComprobanteProveedor.ObtenerComprobantesProveedor(0, null, DateTime.MinValue, DateTime.MinValue, null, null, uuid, null, null, null, StatusComprobanteProveedor.Pendiente, TipoComprobanteProveedor.Ninguno, dos.Id, tres.Id, 1, 1).Select(c => c.Id));
            // The last pair at 2 and 2 returns only the third row, tres. Pairing 0 with 2 returns
            // all three.
            Assert.Equal(new[] { tres.Id }, BMComprobanteProveedor.ObtenerComprobantesProveedor(0, null, DateTime.MinValue, DateTime.MinValue, null, null, uuid, null, null, null, StatusComprobanteProveedor.Pendiente, TipoComprobanteProveedor.Ninguno, 0, 0, 2, 2).Select(c => c.Id));
            Assert.Equal(3, BMComprobanteProveedor.ObtenerComprobantesProveedor(0, null, DateTime.MinValue, DateTime.MinValue, null, null, uuid, null, null, null, StatusComprobanteProveedor.Pendiente, TipoComprobanteProveedor.Ninguno, 0, 0, 0, 2).Count);
        }

        [Fact]
        public void ComprobantesYNotasDeUnaCompra()
        {
            String uuid = Unico("c");
            uint compra = (uint)azar.Next(100000000, 2000000000);
            ComprobanteProveedor factura = Guardado(uuid + "-1", idCompra: compra);
            ComprobanteProveedor nota = Guardado(uuid + "-2", TipoComprobanteProveedor.Egreso, compra);

            // Per purchase, the first two queries split by type (Ingreso versus Egreso credit
            // notes), while ObtenerComprobantesPorGasto returns both in saved order.
            Assert.Equal(new[] { factura.Id }, BMComprobanteProveedor.ObtenerComprobantesProveedorPorCompra(compra).Select(c => c.Id));
            Assert.Equal(factura.Id, DAComprobanteProveedor.ObtenerComprobantePorCompra(compra).Id);
            Assert.Equal(new[] { nota.Id }, BMComprobanteProveedor.ObtenerNotasCreditoPorCompra(compra).Select(c => c.Id));
            Assert.Equal(new[] { factura.Id, nota.Id }, DAComprobanteProveedor.ObtenerComprobantesPorGasto(compra).Select(c => c.Id));
        }

        [Fact]
        public void ParaAsignar()
        {
            // The unique string is used as the supplier's RFC, so the vouchers emitted under it
            // belong to this test alone.
            String rfc = Unico("R");
            Proveedor proveedor = new Proveedor { Nombre = rfc, RFC = rfc, Status = Status.Activo };
            Assert.True(BMCompras.GuardarProveedor(ref proveedor));
            ComprobanteProveedor libre = Guardado(Unico("a"), emisor: rfc);
            ComprobanteProveedor asignado = Guardado(Unico("a"), idCompra: 4000000007, emisor: rfc);
            ComprobanteProveedor nota = Guardado(Unico("a"), TipoComprobanteProveedor.Egreso, emisor: rfc);
            ComprobanteProveedor sinSaldo = Guardado(Unico("a"), TipoComprobanteProveedor.Egreso, emisor: rfc, total: 0m);

            // With the default type, only the Ingreso voucher with no purchase id is offered. The
            // assigned one and both Egreso ones are left out.
            Assert.Equal(new[] { libre.Id }, BMComprobanteProveedor.ObtenerComprobantesParaAsignar(proveedor.Id, rfc).Select(c => c.Id));
            // Filtering by RFC with supplier 0 and Egreso returns both credit notes, including the
            // one with a zero total.
            Assert.Equal(new[] { nota.Id, sinSaldo.Id }, BMComprobanteProveedor.ObtenerComprobantesParaAsignar(0, rfc, TipoComprobanteProveedor.Egreso).Select(c => c.Id));
            // The DOS variant also offers the already assigned voucher and finds the supplier by
            // id with a null RFC.
            Assert.Equal(new[] { libre.Id, asignado.Id }, BMComprobanteProveedor.ObtenerComprobantesParaAsignarDOS(proveedor.Id, null).Select(c => c.Id));
            // With Ninguno, the DOS variant returns every type but drops the zero-total note,
            // whose Saldo is 0.
            Assert.Equal(new[] { libre.Id, asignado.Id, nota.Id }, BMComprobanteProveedor.ObtenerComprobantesParaAsignarDOS(0, rfc, TipoComprobanteProveedor.Ninguno).Select(c => c.Id));
            // This query spans all suppliers, so only membership is checked: the note is present,
            // and the zero-saldo note and the Ingreso voucher are absent.
            ComprobantesProveedor nc = BMComprobanteProveedor.ObtenerComprobantesParaAsignarNc(TipoComprobanteProveedor.Egreso);
            Assert.Contains(nota.Id, nc.Select(c => c.Id));
            Assert.DoesNotContain(sinSaldo.Id, nc.Select(c => c.Id));
            Assert.DoesNotContain(libre.Id, nc.Select(c => c.Id));
        }

        [Fact]
        public void PorTipoYFechaYRelacionados()
        {
            ComprobanteProveedor factura = Nuevo(Unico("r"));
            // Fecha is a fixed far-off base plus random minutes, so the timestamp-range queries
            // below see only these two vouchers.
            factura.Fecha = new DateTime(2090, 1, 1).AddMinutes(azar.Next(1, 5000000));
            Assert.True(BMComprobanteProveedor.GuardarComprobanteProveedor(factura));
            ComprobanteProveedor nota = Nuevo(Unico("r"), TipoComprobanteProveedor.Egreso);
            nota.Fecha = factura.Fecha;
            // Relacionado stores the invoice's UUID, which is what
            // ComprobantesProveedorObtenerrelacionados follows from the invoice id.
            nota.Relacionado = factura.UUID;
            Assert.True(BMComprobanteProveedor.GuardarComprobanteProveedor(nota));

            DateTime f = factura.Fecha;
            Assert.Equal(new[] { factura.Id }, BMComprobanteProveedor.ComprobantesProveedorObtenerportipoyfecha(f, f, TipoComprobanteProveedor.Ingreso).Select(c => c.Id));
            // Whole-day bounds with Ninguno return both types. Exact timestamp bounds with Ingreso
            // return just the invoice.
            Assert.Equal(new[] { factura.Id, nota.Id }, BMComprobanteProveedor.ComprobantesProveedorObtenerportipoyfecha(f.Date, f.Date, TipoComprobanteProveedor.Ninguno).Select(c => c.Id));
            Assert.Equal(new[] { nota.Id }, DAComprobanteProveedor.ComprobantesProveedorObtenerrelacionados((int)factura.Id).Select(c => c.Id));
            // The link runs one way: asking from the note finds nothing. The method takes an int,
            // hence the casts.
            Assert.Empty(DAComprobanteProveedor.ComprobantesProveedorObtenerrelacionados((int)nota.Id));
        }

        [Fact]
        public void GuardarPorValorEnElDA()
        {
            String uuid = Unico("v");
            // Passing id 0 inserts and returns the stored entity, with Saldo set to the total of
            // 116 and the 484m argument stored in Moneda as "484".
            ComprobanteProveedor c = DAComprobanteProveedor.GuardarComprobanteProveedor(0, TipoComprobanteProveedor.Egreso, 0, "VAL010101AAA", new DateTime(2026, 5, 6), "B", "9", uuid, "", 0m, 484m, 100m, 1m, 116m, "4.0", Empleado);
            Assert.Equal(uuid, c.UUID);
            Assert.Equal("484", c.Moneda);
            Assert.Equal(116m, c.Saldo);
            // Passing the existing Id updates the same row, as the changed folio "10" shows.
            Assert.Equal(c.Id, DAComprobanteProveedor.GuardarComprobanteProveedor(c.Id, c.Tipo, 0, c.Emisor, c.Fecha, c.Serie, "10", uuid, "", 0m, 484m, 100m, 1m, 116m, "4.0", Empleado).Id);
            Assert.Equal("10", BMComprobanteProveedor.ObtenerComprobanteProveedor(c.Id).Folio);

            // Each child save takes its parent id explicitly and returns the entity it stored,
            // linked to that parent.
            ComprobanteProveedorImpuesto imp = DAComprobanteProveedor.GuardarImpuestoComprobante(0, c.Id, 0m, 16m, Empleado);
            Assert.Equal(c.Id, imp.IdComprobanteProveedor);
            ComprobanteProveedorImpuestoRT rt = DAComprobanteProveedor.GuardarImpuestoRT(0, imp.Id, TipoImpuesto.Traslado, "002", "Tasa", 0.16m, 16m, Empleado);
            Assert.Equal(imp.Id, rt.IdComprobanteProveedorImpuesto);
            ComprobanteProveedorConcepto k = DAComprobanteProveedor.GuardarComprobanteProveedorConcepto(0, c.Id, 2m, "01010101", "H87", "Tornillo", 0m, 100m, 50m, Empleado);
            Assert.Equal("Tornillo", k.Descripcion);
            ComprobanteProveedorConceptoImpuesto ki = DAComprobanteProveedor.GuardarComprobanteProveedorConceptoImpuesto(0, k.Id, TipoImpuesto.Retencion, 100m, "001", "Tasa", 0.1m, 10m, Empleado);
            Assert.Equal(TipoImpuesto.Retencion, ki.Tipo);

            ComprobanteProveedor leido = BMComprobanteProveedor.ObtenerComprobanteProveedor(c.Id);
            Assert.Equal(rt.Id, Assert.Single(leido.Impuestos.ImpuestosRT).Id);
            Assert.Equal(k.Id, Assert.Single(leido.Conceptos).Id);
            Assert.Equal(ki.Id, Assert.Single(DAComprobanteProveedor.ObtenerImpuestosPorConcepto(k.Id)).Id);
            // An update aimed at a tax-line id with no row returns null instead of throwing.
            Assert.Null(DAComprobanteProveedor.GuardarImpuestoRT(999999999, imp.Id, TipoImpuesto.Traslado, "002", "Tasa", 0.16m, 16m, Empleado));
        }
    }
}
