/*
 * Exercises the supplier operations of BMCompras against the database that BaseDatos provides:
 * saving, reading by Id, filtered and paged search, and cancelling one or many suppliers. Each
 * test builds its suppliers through Nuevo with names from Unico, and filters its searches by those
 * names.
 */
using System;
using System.Linq;
using Evlatia.Entities;
using Xunit;

namespace Evlatia.DataLibrary.Tests
{
    public class ProveedoresTests : BaseDatos
    {
        static Proveedor Nuevo(String nombre, String rfc = "XAXX010101000")
        {
            Proveedor proveedor = new Proveedor { Nombre = nombre, RFC = rfc, Telefonos = "555-0101", Emails = "ventas@" + nombre + ".mx", Contacto = "Ana " + nombre, Status = Status.Activo };
            Assert.True(BMCompras.GuardarProveedor(ref proveedor));
            return proveedor;
        }

        [Fact]
        public void GuardarYObtenerPorId()
        {
            Proveedor proveedor = Nuevo(Unico("Acme"));

            // The save must assign a nonzero Id and set ModificadoPor to BaseDatos's Empleado. An
            // Id that no supplier has gives null, not an exception.
            Assert.NotEqual(0u, proveedor.Id);
            Assert.Equal(Empleado, proveedor.ModificadoPor);
            Proveedor leido = BMCompras.ObtenerProveedor(proveedor.Id);
            Assert.Equal(proveedor.Nombre, leido.Nombre);
            Assert.Equal(Status.Activo, leido.Status);
            Assert.Null(BMCompras.ObtenerProveedor(999999999));
        }

        [Fact]
        public void GuardarCambiaElExistente()
        {
            Proveedor proveedor = Nuevo(Unico("Beta"));
            proveedor.Contacto = "Luis";
            // Saving the same object again updates it in place. The long overload with an existing
            // Id returns the stored row, and the reread shows that the last save wins: "Eva" over
            // "Luis".
            Assert.True(BMCompras.GuardarProveedor(ref proveedor));

            Proveedor cambiado = BMCompras.GuardarProveedor(proveedor.Id, proveedor.Nombre, "BBB010101AAA", "1", "b@b.mx", "Eva", Status.Activo);
            Assert.Equal(proveedor.Id, cambiado.Id);
            Assert.Equal("BBB010101AAA", cambiado.RFC);
            Assert.Equal("Eva", BMCompras.ObtenerProveedor(proveedor.Id).Contacto);
        }

        [Fact]
        public void BuscarConFiltrosYPaginas()
        {
            String nombre = Unico("Gamma");
            Proveedor uno = Nuevo(nombre + "-1", "GAM010101AAA");
            Proveedor dos = Nuevo(nombre + "-2");
            Proveedor tres = Nuevo(nombre + "-3");
            BMCompras.CancelarProveedor(tres.Id);

            // With no status given, only active suppliers come back, in the order uno, dos. The
            // full filter set matches only uno, the only one whose RFC starts with "GAM". Page 2
            // of size 1 gives the second row, so pages count from 1.
            Proveedores activos = BMCompras.ObtenerProveedores(nombre, null, null, null, null);
            Assert.Equal(new[] { uno.Id, dos.Id }, activos.Select(p => p.Id));
            Assert.Single(BMCompras.ObtenerProveedores(nombre, "GAM", "555", "@", "Ana", Status.Activo));
            Assert.Equal(new[] { tres.Id }, BMCompras.ObtenerProveedores(nombre, null, null, null, null, Status.Cancelado).Select(p => p.Id));
            Assert.Equal(new[] { dos.Id }, BMCompras.ObtenerProveedores(new Proveedor { Nombre = nombre }, 2, 1).Select(p => p.Id));
            // The template's Status is ignored: asking with Cancelado still returns the two active
            // suppliers.
            Assert.Equal(new[] { uno.Id, dos.Id }, BMCompras.ObtenerProveedoresactivos(new Proveedor { Nombre = nombre, Status = Status.Cancelado }).Select(p => p.Id));
        }

        [Fact]
        public void CancelarUnoYVarios()
        {
            Proveedor uno = Nuevo(Unico("Delta"));
            Proveedor dos = Nuevo(Unico("Delta"));

            Assert.Equal(Status.Cancelado, BMCompras.CancelarProveedor(uno.Id).Status);
            // An Id with no supplier is skipped rather than raising an error, so only the existing
            // supplier comes back, cancelled.
            Proveedores cancelados = BMCompras.CancelarProveedores(new[] { dos.Id, 999999999u });
            Assert.Equal(new[] { dos.Id }, cancelados.Select(p => p.Id));
            Assert.Equal(Status.Cancelado, BMCompras.ObtenerProveedor(dos.Id).Status);
        }
    }
}
