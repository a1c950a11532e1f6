/*
 * Builds the connection string with the database name from EVLATIA_DB, or "evlatia" when that
 * variable is unset, and opens the session of employee 1 with no permissions, so
 * BMPersonal.TienePermiso returns false for every name. The time suffix in marca goes into both
 * supplier names and is the first argument of both searches.
 */
using System;
using Evlatia.DataLibrary;
using Evlatia.DataLibrary.Configuration;
using Evlatia.Entities;

// Opens a session, saves two suppliers, searches them, cancels one and prints what each call returned.
Globales.ConnectionString = "Server=127.0.0.1;Port=3306;Database=" + (Environment.GetEnvironmentVariable("EVLATIA_DB") ?? "evlatia") + ";User ID=evlatia;Password=evlatia";
BMPersonal.AbrirSesion(1);

// At 14:05:09 this gives "140509".
String marca = DateTime.Now.ToString("HHmmss");
Proveedor norte = new Proveedor { Nombre = "Aceros del Norte " + marca, RFC = "ANO010101AB1", Telefonos = "81 5555 0101", Emails = "ventas@acerosnorte.mx", Contacto = "Ana Ruiz" };
Proveedor sur = new Proveedor { Nombre = "Papelera del Sur " + marca, RFC = "PSU020202CD2", Telefonos = "55 5555 0202", Emails = "pedidos@papsur.mx", Contacto = "Luis Mora" };
Console.WriteLine("Guardado:   {0}", BMCompras.GuardarProveedor(ref norte) ? Describir(norte) : "no guardado");
Console.WriteLine("Guardado:   {0}", BMCompras.GuardarProveedor(ref sur) ? Describir(sur) : "no guardado");

foreach (Proveedor encontrado in BMCompras.ObtenerProveedores(marca, null, null, null, null))
    Console.WriteLine("Encontrado: {0}", Describir(encontrado));

Console.WriteLine("Cancelado:  {0}", Describir(BMCompras.CancelarProveedor(sur.Id)));
Console.WriteLine("Activos:    {0}", BMCompras.ObtenerProveedores(marca, null, null, null, null).Count);

// Status prints through StatusHelper as its capitalised name, e.g. CANCELADO for Status.Cancelado.
static String Describir(Proveedor p) => String.Format("#{0} {1} ({2}) {3}, modificado por {4}", p.Id, p.Nombre, p.RFC, StatusHelper.ToString(p.Status), p.ModificadoPor);
