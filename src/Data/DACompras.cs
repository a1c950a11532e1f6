/*
 * Reads and writes purchases, their line items, supplier payments, supplier cheques, payment
 * orders and purchase balances. Each method looks up a named command through CommandsHelper, fills
 * its P_ parameters and runs it through SqlHelper. Every public method accepts an optional
 * existing connection, and every write method also accepts an optional transaction; both are
 * handed to a wrapper, so a caller can chain several calls on one connection. The save methods
 * that call GetUInt write first, take the stored id back from the command, and on a nonzero id
 * read the row again through the wrapper's connection. Most entities have two overloads: one
 * builds a new object from the reader, and the other fills a caller's object through Extract and
 * returns whether a row was found.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Zeion.Data;
using Zeion.Data.Commands;
using Zeion.Data.Wrappers;


using Evlatia.Entities;


using DAGlobal = Evlatia.DataLibrary.Configuration.Globales;

namespace Evlatia.DataLibrary.Data
{
    /// <summary>
    /// Static class with no fields, so nothing is shared between calls except the connection a
    /// caller chooses to pass in. Each call builds a fresh Command, so parameters set in one call
    /// never carry into another.
    /// </summary>
    public class DACompras
    {
        #region Compras

        /// <summary>
        /// Loads one purchase by id. When a row is found, it attaches the purchase's lines and
        /// supplier voucher, and also its balances if saldos is true. It returns null when no row
        /// matches, and then none of the follow-up queries run. Example: ObtenerCompra(42, null,
        /// true) with purchase 42 present runs four commands on one wrapper connection: header,
        /// lines, voucher and balances.
        /// </summary>
        public static Compra ObtenerCompra(UInt32 id, DbConnection conexion = null, bool saldos = false)
        {
            // Stays null unless the header query returns a row; that null check gates every
            // follow-up load below.
            Compra item = null;
            // The command is looked up by name, and the P_ keys set below must match the parameter
            // names its definition declares. A mistyped key is a string and is not caught at
            // compile time.
            Command c = CommandsHelper.GetCommand("Compras.ObtenerPorId");
            c["P_Id"] = id;

            // The optional caller connection is passed to the wrapper, and cnn.Connection is then
            // reused by every nested load below, so all of them share this one connection.
            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
            {
                // Only the first row is read; any further rows the command returns are ignored.
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                {
                    // The Compra constructor reads the columns of the current row, so it has to
                    // run while the reader is positioned on that row and before the reader is
                    // disposed.
                    if (reader.Read()) item = new Compra(reader);
                }

                // The reader's using block has already closed it at this point, so the nested
                // queries below never run while a reader is still open on cnn.Connection.
                if (item != null)
                {
                    // The nested loaders are given cnn.Connection rather than null, so they run on
                    // the same connection as the header query.
                    item.Detalles = ObtenerDetallesPorCompra(id, cnn.Connection);
                    item.Comprobante = DAComprobanteProveedor.ObtenerComprobantePorCompra(id, cnn.Connection);
                }

                // Balances are an extra query. They are skipped unless the caller sets saldos to
                // true, and they are never loaded for a purchase that was not found.
                if (saldos && item != null)
                    item.Saldos = ObtenerSaldoPorCompra(id, cnn.Connection);


            }
            return item;
        }

        /// <summary>
        /// Follows the same loading path as the id overload, but fills the caller's registro
        /// through Extract and returns whether it succeeded. registro.Id must be set beforehand
        /// because it is the lookup key. On a miss, the object is not extracted into, and false is
        /// returned.
        /// </summary>
        public static Boolean ObtenerCompra(Compra registro, DbConnection conexion = null, bool saldos = false)
        {
            Boolean result = false;

            Command c = CommandsHelper.GetCommand("Compras.ObtenerPorId");
            c["P_Id"] = registro.Id;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                {
                    // A missing purchase leaves result false, which also skips loading lines,
                    // voucher and balances.
                    if (reader.Read())
                    {
                        registro.Extract(reader);
                        result = true;
                    }
                }

                if (result)
                {
                    registro.Detalles = ObtenerDetallesPorCompra(registro.Id, cnn.Connection);
                    registro.Comprobante = DAComprobanteProveedor.ObtenerComprobantePorCompra(registro.Id, cnn.Connection);
                }

                if (saldos && result)
                    registro.Saldos = ObtenerSaldoPorCompra(registro.Id, cnn.Connection);
            }
            return result;
        }

        /// <summary>
        /// Runs the per-id payments command with the id in P_Id and hands the whole result set to
        /// the PagosProveedor constructor. There is no Read call here, so an empty result does not
        /// give null: the caller gets whatever the collection builds from zero rows.
        /// </summary>
        public static PagosProveedor Obtenerfacturasapagarporproveedor(UInt32 id, DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("PagosProveedor.ObtenerPoridproveedor");
            c["P_Id"] = id;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                {


                    // The return value is built before the using blocks dispose the reader. The
                    // collection therefore has to consume every row inside its constructor; it
                    // cannot read lazily later.
                    return new PagosProveedor(reader);

                }
            }
        }

        /// <summary>
        /// Sets no parameters at all. The command takes its whole input from its named definition,
        /// and the result set is turned into a PagosPrioridad collection in the same way as the
        /// method above.
        /// </summary>
        public static PagosPrioridad ObtenerAutorizadospriorizar(DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("Pagosprioridad.Obtener");
            

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                {


                    return new PagosPrioridad(reader);

                }
            }
        }

        /// <summary>
        /// Filtered, paged purchase search. Every argument goes straight into a command parameter
        /// with no defaulting in C#, so the command itself decides how zero ids, empty strings or
        /// unset dates are treated. Date filters come in pairs: purchase date, invoice date and
        /// delivery date each have an initial and a final bound.
        /// </summary>
        public static Evlatia.Entities.Compras ObtenerCompras(
            UInt32 idOrden,
            UInt32 idSucursal,
            UInt32 idProveedor,
            UInt32 idPolitica,
            DateTime fechaInicial,
            DateTime fechaFinal,
            String descripcion,
            String factura,
            Decimal porcentajeImpuesto,
            DateTime fechaFacturaInicial,
            DateTime fechaFacturaFinal,
            DateTime fechaEntregaInicial,
            DateTime fechaEntregaFinal,
            StatusProcesado status = StatusProcesado.Alta,
            UInt32 pagina = 0,
            UInt32 registros = 0,
            DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("Compras.Obtener");
            c["P_IdOrden"] = idOrden;
            c["P_FechaInicial"] = fechaInicial;
            c["P_FechaFinal"] = fechaFinal;
            c["P_Descripcion"] = descripcion;
            c["P_IdSucursal"] = idSucursal;
            c["P_IdProveedor"] = idProveedor;
            c["P_IdPolitica"] = idPolitica;
            c["P_Factura"] = factura;
            c["P_FechaFacturaInicial"] = fechaFacturaInicial;
            c["P_FechaFacturaFinal"] = fechaFacturaFinal;
            c["P_FechaEntregaInicial"] = fechaEntregaInicial;
            c["P_FechaEntregaFinal"] = fechaEntregaFinal;
            c["P_PctImpuesto"] = porcentajeImpuesto;
            // The status enum is sent as the string key StatusProcesadoHelper gives it, not as its
            // numeric value. The default argument is Alta.
            c["P_CveStatus"] = StatusProcesadoHelper.ToString(status);
            // pagina and registros default to 0 and are passed through unchanged; any paging is
            // applied by the command.
            c["P_Pagina"] = pagina;
            c["P_Registros"] = registros;

            // The nested usings have no braces, so the wrapper and reader stay open only for the
            // return expression and are disposed right after the collection is built.
            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new Evlatia.Entities.Compras(reader);
        }

        /// <summary>
        /// Uses the same filter set as ObtenerCompras plus a leading folio range, run through a
        /// different named command. Keep these assignments in step with that command's definition,
        /// because the two searches are maintained separately.
        /// </summary>
        public static Evlatia.Entities.Compras RecuperarCompras(
            UInt32 folioInicial,
            UInt32 folioFinal,
            UInt32 idOrden,
            UInt32 idSucursal,
            UInt32 idProveedor,
            UInt32 idPolitica,
            DateTime fechaInicial,
            DateTime fechaFinal,
            String descripcion,
            String factura,
            Decimal porcentajeImpuesto,
            DateTime fechaFacturaInicial,
            DateTime fechaFacturaFinal,
            DateTime fechaEntregaInicial,
            DateTime fechaEntregaFinal,
            StatusProcesado status = StatusProcesado.Alta,
            UInt32 pagina = 0,
            UInt32 registros = 0,
            DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("Compras.Recuperar");
            c["P_FolioInicial"] = folioInicial;
            c["P_FolioFinal"] = folioFinal;
            c["P_IdOrden"] = idOrden;
            c["P_FechaInicial"] = fechaInicial;
            c["P_FechaFinal"] = fechaFinal;
            c["P_Descripcion"] = descripcion;
            c["P_IdSucursal"] = idSucursal;
            c["P_IdProveedor"] = idProveedor;
            c["P_IdPolitica"] = idPolitica;
            c["P_Factura"] = factura;
            c["P_FechaFacturaInicial"] = fechaFacturaInicial;
            c["P_FechaFacturaFinal"] = fechaFacturaFinal;
            c["P_FechaEntregaInicial"] = fechaEntregaInicial;
            c["P_FechaEntregaFinal"] = fechaEntregaFinal;
            c["P_PctImpuesto"] = porcentajeImpuesto;
            c["P_CveStatus"] = StatusProcesadoHelper.ToString(status);
            c["P_Pagina"] = pagina;
            c["P_Registros"] = registros;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new Evlatia.Entities.Compras(reader);
        }

        /// <summary>
        /// Purchase search filtered by payment status instead of purchase status. It has no branch
        /// or tax-percentage filter, and StatusPagoProveedorHelper supplies the status key, with
        /// Autorizado as the default.
        /// </summary>
        public static Evlatia.Entities.Compras ObtenerComprasConPagosAutorizados(
            UInt32 folioInicial,
            UInt32 folioFinal,
            UInt32 idOrden,
            UInt32 idProveedor,
            UInt32 idPolitica,
            DateTime fechaInicial,
            DateTime fechaFinal,
            String descripcion,
            String factura,
            DateTime fechaFacturaInicial,
            DateTime fechaFacturaFinal,
            DateTime fechaEntregaInicial,
            DateTime fechaEntregaFinal,
            StatusPagoProveedor statusPago = StatusPagoProveedor.Autorizado,
            UInt32 pagina = 0,
            UInt32 registros = 0,
            DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("Compras.ObtenerConPagosAutorizados");
            c["P_FolioInicial"] = folioInicial;
            c["P_FolioFinal"] = folioFinal;
            c["P_IdOrden"] = idOrden;
            c["P_FechaInicial"] = fechaInicial;
            c["P_FechaFinal"] = fechaFinal;
            c["P_Descripcion"] = descripcion;
            c["P_IdProveedor"] = idProveedor;
            c["P_IdPolitica"] = idPolitica;
            c["P_Factura"] = factura;
            c["P_FechaFacturaInicial"] = fechaFacturaInicial;
            c["P_FechaFacturaFinal"] = fechaFacturaFinal;
            c["P_FechaEntregaInicial"] = fechaEntregaInicial;
            c["P_FechaEntregaFinal"] = fechaEntregaFinal;
            c["P_CveStatus"] = StatusPagoProveedorHelper.ToString(statusPago);
            c["P_Pagina"] = pagina;
            c["P_Registros"] = registros;
            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new Evlatia.Entities.Compras(reader);
        }


        public static Evlatia.Entities.Compras ObtenerComprasConPagosAutorizadosTODOS(
            UInt32 folioInicial,
            UInt32 folioFinal,
            UInt32 idOrden,
            UInt32 idProveedor,
            UInt32 idPolitica,
            DateTime fechaInicialTODOS,
            DateTime fechaFinalTODOS,
            String descripcion,
            String factura,
            DateTime fechaFacturaInicial,
            DateTime fechaFacturaFinal,
            DateTime fechaEntregaInicial,
            DateTime fechaEntregaFinal,
            StatusPagoProveedor statusPago = StatusPagoProveedor.Autorizado,
            UInt32 pagina = 0,
            UInt32 registros = 0,
            DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("Compras.ObtenerConPagosAutorizadosTODOS");
            c["P_FolioInicial"] = folioInicial;
            c["P_FolioFinal"] = folioFinal;
            c["P_IdOrden"] = idOrden;
            c["P_FechaInicialTODOS"] = fechaInicialTODOS;
            c["P_FechaFinalTODOS"] = fechaFinalTODOS;
            c["P_Descripcion"] = descripcion;
            c["P_IdProveedor"] = idProveedor;
            c["P_IdPolitica"] = idPolitica;
            c["P_Factura"] = factura;
            c["P_FechaFacturaInicial"] = fechaFacturaInicial;
            c["P_FechaFacturaFinal"] = fechaFacturaFinal;
            c["P_FechaEntregaInicial"] = fechaEntregaInicial;
            c["P_FechaEntregaFinal"] = fechaEntregaFinal;
            c["P_CveStatus"] = StatusPagoProveedorHelper.ToString(statusPago);
            c["P_Pagina"] = pagina;
            c["P_Registros"] = registros;
            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new Evlatia.Entities.Compras(reader);
        }



        /// <summary>
        /// Saves a purchase header and returns it reloaded, with lines and voucher attached by
        /// ObtenerCompra. Balances are not loaded, because the reload is called without saldos. It
        /// returns null when the command reports id 0.
        /// </summary>
        public static Compra GuardarCompra(UInt32 id,
            UInt32 idOrden,
            UInt32 idSucursal,
            UInt32 idProveedor,
            UInt32 idPolitica,
            DateTime fecha,
            String descripcion,
            String factura,
            DateTime fechaFactura,
            Decimal porcentajeImpuesto,
            Decimal impuesto,
            Decimal importe,
            UInt32 usuario,
            DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("Compras.Guardar");
            c["P_Id"] = id;
            // A zero order id means the purchase has no order, so it is sent as DBNull and the
            // column gets SQL NULL. The (object) cast is needed because uint and DBNull have no
            // common type for the conditional. Example: idOrden 0 sends NULL; idOrden 15 sends 15.
            c["P_IdOrden"] = idOrden > 0 ? (object)idOrden : DBNull.Value;
            c["P_Fecha"] = fecha;
            c["P_Descripcion"] = descripcion;
            c["P_IdSucursal"] = idSucursal;
            c["P_IdProveedor"] = idProveedor;
            c["P_IdPolitica"] = idPolitica;
            c["P_Factura"] = factura;
            c["P_FechaFactura"] = fechaFactura;
            c["P_PctImpuesto"] = porcentajeImpuesto;
            c["P_Impuesto"] = impuesto;
            c["P_Importe"] = importe;
            c["P_Usuario"] = usuario;

            // The auto-commit wrapper takes the optional outer connection and transaction. The
            // reload below uses cnn.Connection, so it runs inside this same wrapper before the
            // wrapper is disposed.
            using (AutoCommitTransactionWrapper cnn = new AutoCommitTransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                // GetUInt runs the command and returns P_Id as an unsigned int. It overwrites the
                // id argument, so the reload uses the id the command reported rather than the one
                // passed in.
                id = c.GetUInt(cnn, "P_Id");

                // Zero is the failure signal. No reload is attempted, and the method falls through
                // to return null.
                if (id != 0)
                    return ObtenerCompra(id, cnn.Connection);
            }

            return null;
        }

        /// <summary>
        /// Entity form of the save. Fields come from registro, ModificadoPor is sent as the user,
        /// and on success registro is refreshed in place through the fill overload of
        /// ObtenerCompra. It returns false if the returned id is zero or the reload finds no row.
        /// </summary>
        public static bool GuardarCompra(Compra registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("Compras.Guardar");
            c["P_Id"] = registro.Id;
            c["P_IdOrden"] = registro.IdOrden > 0 ? (object)registro.IdOrden : DBNull.Value;
            c["P_Fecha"] = registro.Fecha;
            c["P_Descripcion"] = registro.Descripcion;
            c["P_IdSucursal"] = registro.IdSucursal;
            c["P_IdProveedor"] = registro.IdProveedor;
            c["P_IdPolitica"] = registro.IdPolitica;
            c["P_Factura"] = registro.Factura;
            c["P_FechaFactura"] = registro.FechaFactura;
            c["P_PctImpuesto"] = registro.PorcentajeImpuesto;
            c["P_Impuesto"] = registro.Impuesto;
            c["P_Importe"] = registro.Importe;
            c["P_Usuario"] = registro.ModificadoPor;

            using (AutoCommitTransactionWrapper cnn = new AutoCommitTransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                // registro.Id is overwritten with the returned id even when that id is zero, so
                // after a failed save the caller's object carries Id 0.
                registro.Id = c.GetUInt(cnn, "P_Id");

                if (registro.Id != 0)
                    return ObtenerCompra(registro, cnn.Connection);
            }

            return false;
        }

        /// <summary>
        /// Runs the cancel command through a reader only to read RecordsAffected, which in ADO.NET
        /// counts rows inserted, updated or deleted. The method returns true when at least one row
        /// changed. Example: cancelling an id with no matching row changes nothing and returns
        /// false.
        /// </summary>
        public static Boolean CancelarCompra(UInt32 id, UInt32 idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("Compras.Cancelar");
            c["P_Id"] = id;
            c["P_Usuario"] = idUsuario;

            using (AutoCommitTransactionWrapper cnn = new AutoCommitTransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                using (IDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return (reader.RecordsAffected > 0);
            }
        }

        /// <summary>
        /// Reports success through the P_RowCount parameter rather than through RecordsAffected.
        /// The purchase id goes in P_IdCompra here, not in P_Id as in the other purchase commands.
        /// </summary>
        public static Boolean ProcesarCompra(UInt32 id, UInt32 idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("Compras.Procesar");
            c["P_IdCompra"] = id;
            c["P_Usuario"] = idUsuario;
            // P_RowCount is given a starting value of 0 before the call. GetUInt reads it back
            // afterwards: any nonzero value maps to true, and zero maps to false.
            c["P_RowCount"] = 0;

            using (AutoCommitTransactionWrapper cnn = new AutoCommitTransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
                return c.GetUInt(cnn, "P_RowCount") != 0;
        }

        #endregion

        #region DetalleCompra

        /// <summary>
        /// Fetches a single purchase line by its own id. It returns a new DetalleCompra built from
        /// the first row, or null when there is none.
        /// </summary>
        public static DetalleCompra ObtenerDetalle(UInt32 id, DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("ComprasDeta.ObtenerPorId");
            c["P_Id"] = id;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    if (reader.Read()) return new DetalleCompra(reader);

            return null;
        }

        /// <summary>
        /// Fill form of the line lookup. registro.Id is the key, Extract copies the row into the
        /// caller's object, and false means no row came back.
        /// </summary>
        public static Boolean ObtenerDetalle(DetalleCompra registro, DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("ComprasDeta.ObtenerPorId");
            c["P_Id"] = registro.Id;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    if (reader.Read())
                    {
                        registro.Extract(reader);
                        return true;
                    }

            return false;
        }

        /// <summary>
        /// Finds the line of a given purchase that holds a given article. If more than one row
        /// comes back, only the first is used.
        /// </summary>
        public static DetalleCompra ObtenerDetallePorArticulo(UInt32 idCompra, UInt32 idArticulo, DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("ComprasDeta.ObtenerPorArticulo");
            c["P_IdCompra"] = idCompra;
            c["P_IdArticulo"] = idArticulo;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    if (reader.Read()) return new DetalleCompra(reader);

            return null;
        }

        /// <summary>
        /// Returns every line of one purchase as a DetallesCompra collection. ObtenerCompra calls
        /// it with its own connection to fill Detalles.
        /// </summary>
        public static DetallesCompra ObtenerDetallesPorCompra(UInt32 idCompra, DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("ComprasDeta.ObtenerPorCompra");
            c["P_IdCompra"] = idCompra;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new DetallesCompra(reader);
        }


        /// <summary>
        /// Saves a purchase line and returns the row the command hands back in its result set.
        /// Unlike the other saves, it does not call GetUInt and reload by id. It returns null when
        /// the command yields no row.
        /// </summary>
        public static DetalleCompra GuardarDetalle(
            UInt32 id,
            UInt32 idCompra,
            UInt32 idArticulo,
            UInt32 cantidad,
            Decimal unitario,
            Decimal impuesto,
            Decimal importe,
            UInt32 idusuario,
            DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("ComprasDeta.Guardar");
            c["P_Id"] = id;
            c["P_IdCompra"] = idCompra;
            c["P_IdArticulo"] = idArticulo;
            c["P_Cantidad"] = cantidad;
            c["P_Unitario"] = unitario;
            c["P_Impuesto"] = impuesto;
            c["P_Importe"] = importe;
            c["P_Usuario"] = idusuario;
            // P_Id is made InputOutput so the command both receives the id and can write one back.
            // The value this method returns still comes from the reader, not from the parameter.
            c.Parameters["P_Id"].Direction = ParameterDirection.InputOutput;

            using (AutoCommitTransactionWrapper cnn = new AutoCommitTransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    if (reader.Read()) return new DetalleCompra(reader);

            return null;
        }

        /// <summary>
        /// Entity form of the line save. It takes the id from GetUInt and refreshes registro
        /// through ObtenerDetalle on the wrapper's connection. A zero id, or no row on reload,
        /// gives false.
        /// </summary>
        public static bool GuardarDetalle(DetalleCompra registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("ComprasDeta.Guardar");
            c["P_Id"] = registro.Id;
            c["P_IdCompra"] = registro.IdCompra;
            c["P_IdArticulo"] = registro.IdArticulo;
            c["P_Cantidad"] = registro.Cantidad;
            c["P_Unitario"] = registro.Unitario;
            c["P_Impuesto"] = registro.Impuesto;
            c["P_Importe"] = registro.Importe;
            c["P_Usuario"] = registro.ModificadoPor;

            using (AutoCommitTransactionWrapper cnn = new AutoCommitTransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                registro.Id = c.GetUInt(cnn, "P_Id");

                if (registro.Id != 0)
                    return ObtenerDetalle(registro, cnn.Connection);
            }

            return false;
        }

        /// <summary>
        /// Applies the same RecordsAffected test as CancelarCompra to a single line: true only when
        /// at least one row changed.
        /// </summary>
        public static Boolean CancelarDetalle(UInt32 id, UInt32 idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("ComprasDeta.Cancelar");
            c["P_Id"] = id;
            c["P_Usuario"] = idUsuario;

            using (AutoCommitTransactionWrapper cnn = new AutoCommitTransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            using (IDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                return (reader.RecordsAffected > 0);
        }

        /// <summary>
        /// Looks up the latest purchase cost recorded for an article. It returns the first row as
        /// an ArticuloCompra, or null when the article has none.
        /// </summary>
        public static ArticuloCompra ObtenerUltimoCostoCompra(UInt32 idArticulo, DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("ArticulosCosto.ObtenerUltimoCostoCompra");
            c["P_IdArticulo"] = idArticulo;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    if (reader.Read()) return new ArticuloCompra(reader);

            return null;
        }

        #endregion

        #region PagoProveedor

        /// <summary>
        /// Fetches one supplier payment by id. It returns null on a miss; later rows, if any, are
        /// ignored.
        /// </summary>
        public static PagoProveedor ObtenerPagoProveedorPorId(UInt32 id, DbConnection conexion = null)
        {
            PagoProveedor item = null;
            Command c = CommandsHelper.GetCommand("PagosProveedor.ObtenerPorId");
            c["P_Id"] = id;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                {
                    if (reader.Read())
                    {
                        item = new PagoProveedor(reader);
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Fill form used by every payment save and authorise method below to refresh the caller's
        /// object. Its boolean result becomes their return value.
        /// </summary>
        public static Boolean ObtenerPagoProveedorPorId(PagoProveedor registro, DbConnection conexion = null)
        {
            Boolean result = false;

            Command c = CommandsHelper.GetCommand("PagosProveedor.ObtenerPorId");
            c["P_Id"] = registro.Id;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                {
                    if (reader.Read())
                    {
                        registro.Extract(reader);
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Filtered, paged supplier payment search. Type and status enums go through their helpers
        /// as string keys. The folio range and paging default to 0 and, like the other filters, are
        /// passed to the command unchanged.
        /// </summary>
        public static PagosProveedor ObtenerPagosProveedor(
            DateTime fechaInicial,
            DateTime fechaFinal,
            UInt32 idCompra,
            UInt32 idProveedor,
            DateTime fechaProgramada,
            DateTime fechaPago,
            DateTime fechaCancelacion,
            UInt32 idMetodoPago,
            String observaciones,
            TipoPagoProveedor tipo,
            StatusPagoProveedor status,
            UInt32 folioInicial = 0,
            UInt32 folioFinal = 0,
            UInt32 pagina = 0,
            UInt32 registros = 0,
            DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("PagosProveedor.Obtener");
            c["P_FechaInicial"] = fechaInicial;
            c["P_FechaFinal"] = fechaFinal;
            c["P_IdCompra"] = idCompra;
            c["P_IdProveedor"] = idProveedor;
            c["P_FechaProgramada"] = fechaProgramada;
            c["P_FechaPago"] = fechaPago;
            c["P_FechaCancelacion"] = fechaCancelacion;
            c["P_IdMetodoPago"] = idMetodoPago;
            c["P_Observaciones"] = observaciones;
            c["P_CveTipo"] = TipoPagoProveedorHelper.ToString(tipo);
            c["P_CveStatus"] = StatusPagoProveedorHelper.ToString(status);
            c["P_FolioInicial"] = folioInicial;
            c["P_FolioFinal"] = folioFinal;
            c["P_Pagina"] = pagina;
            c["P_Registros"] = registros;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new PagosProveedor(reader);
        }

        public static PagosProveedor ObtenerPagosProveedorTODOS(
           DateTime fechaInicialTODOS,
           DateTime fechaFinalTODOS,
           UInt32 idCompra,
           UInt32 idProveedor,
           DateTime fechaProgramada,
           DateTime fechaPago,
           DateTime fechaCancelacion,
           UInt32 idMetodoPago,
           String observaciones,
           TipoPagoProveedor tipo,
           StatusPagoProveedor status,
           UInt32 folioInicial = 0,
           UInt32 folioFinal = 0,
           UInt32 pagina = 0,
           UInt32 registros = 0,
           DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("PagosProveedor.ObtenerTODOS");
            c["P_FechaInicialTODOS"] = fechaInicialTODOS;
            c["P_FechaFinalTODOS"] = fechaFinalTODOS;
            c["P_IdCompra"] = idCompra;
            c["P_IdProveedor"] = idProveedor;
            c["P_FechaProgramada"] = fechaProgramada;
            c["P_FechaPago"] = fechaPago;
            c["P_FechaCancelacion"] = fechaCancelacion;
            c["P_IdMetodoPago"] = idMetodoPago;
            c["P_Observaciones"] = observaciones;
            c["P_CveTipo"] = TipoPagoProveedorHelper.ToString(tipo);
            c["P_CveStatus"] = StatusPagoProveedorHelper.ToString(status);
            c["P_FolioInicial"] = folioInicial;
            c["P_FolioFinal"] = folioFinal;
            c["P_Pagina"] = pagina;
            c["P_Registros"] = registros;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new PagosProveedor(reader);
        }

        public static PagosProveedor ObtenerPagosProveedorTODOSMES(
          DateTime fechaInicialTODOSMES,
          DateTime fechaFinalTODOSMES,
          UInt32 idCompra,
          UInt32 idProveedor,
          DateTime fechaProgramada,
          DateTime fechaPago,
          DateTime fechaCancelacion,
          UInt32 idMetodoPago,
          String observaciones,
          TipoPagoProveedor tipo,
          StatusPagoProveedor status,
          UInt32 folioInicial = 0,
          UInt32 folioFinal = 0,
          UInt32 pagina = 0,
          UInt32 registros = 0,
          DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("PagosProveedor.ObtenerTODOSMES");
            c["P_FechaInicialTODOSMES"] = fechaInicialTODOSMES;
            c["P_FechaFinalTODOSMES"] = fechaFinalTODOSMES;
            c["P_IdCompra"] = idCompra;
            c["P_IdProveedor"] = idProveedor;
            c["P_FechaProgramada"] = fechaProgramada;
            c["P_FechaPago"] = fechaPago;
            c["P_FechaCancelacion"] = fechaCancelacion;
            c["P_IdMetodoPago"] = idMetodoPago;
            c["P_Observaciones"] = observaciones;
            c["P_CveTipo"] = TipoPagoProveedorHelper.ToString(tipo);
            c["P_CveStatus"] = StatusPagoProveedorHelper.ToString(status);
            c["P_FolioInicial"] = folioInicial;
            c["P_FolioFinal"] = folioFinal;
            c["P_Pagina"] = pagina;
            c["P_Registros"] = registros;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new PagosProveedor(reader);
        }

        /// <summary>
        /// Returns the payments of one purchase. Status defaults to Desconocido, whose key is sent
        /// like any other, so the command decides how that value filters.
        /// </summary>
        public static PagosProveedor ObtenerPagosProveedorPorCompra(UInt32 idCompra, StatusPagoProveedor status = StatusPagoProveedor.Desconocido, DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("PagosProveedor.ObtenerPorCompra");
            c["P_IdCompra"] = idCompra;
            c["P_CveStatus"] = StatusPagoProveedorHelper.ToString(status);

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new PagosProveedor(reader);
        }

        /// <summary>
        /// The idsolicitudNc argument is sent in the P_IdCompra parameter of its own command, so
        /// that parameter name carries a different kind of id here than in
        /// ObtenerPagosProveedorPorCompra.
        /// </summary>
        public static PagosProveedor ObtenerPagosProveedorPorvariasCompra(UInt32 idsolicitudNc , StatusPagoProveedor status = StatusPagoProveedor.Desconocido, DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("PagosProveedor.ObtenerPorvariasCompra");
            c["P_IdCompra"] = idsolicitudNc;
            c["P_CveStatus"] = StatusPagoProveedorHelper.ToString(status);

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new PagosProveedor(reader);
        }


        /// <summary>
        /// Saves a supplier payment and returns it reloaded by id through ObtenerPagoProveedorPorId
        /// on the wrapper's connection. It returns null when the command reports id 0.
        /// </summary>
        public static PagoProveedor GuardarPagoProveedor(
            UInt32 id,
            UInt32 idCompra,
            UInt32 idReferencia,
            UInt32 idComprobante,
            DateTime fechaProgramada,
            DateTime fechaPago,
            DateTime fechaCancelacion,
            Decimal importe,
            UInt32 idMetodoPago,
            String observaciones,
            TipoPagoProveedor tipo,
            StatusPagoProveedor status,
            UInt32 idUsuario,
            DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("PagosProveedor.Guardar");
            c["P_Id"] = id;
            c["P_IdCompra"] = idCompra;
            // Follows the same zero-to-NULL rule as the order id in GuardarCompra: 0 means no
            // reference, and the next line applies the same rule to the voucher id.
            c["P_IdReferencia"] = idReferencia > 0 ? (object)idReferencia : DBNull.Value;
            c["P_IdComprobante"] = idComprobante > 0 ? (object)idComprobante : DBNull.Value;
            c["P_FechaProgramada"] = fechaProgramada;
            c["P_Importe"] = importe;
            c["P_IdMetodoPago"] = idMetodoPago;
            c["P_Observaciones"] = observaciones;
            c["P_CveTipo"] = TipoPagoProveedorHelper.ToString(tipo);
            c["P_CveStatus"] = StatusPagoProveedorHelper.ToString(status);
            c["P_IdUsuario"] = idUsuario;

            using (AutoCommitTransactionWrapper cnn = new AutoCommitTransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                id = c.GetUInt(cnn, "P_Id");

                if (id != 0)
                    return ObtenerPagoProveedorPorId(id, cnn.Connection);
            }

            return null;
        }

        /// <summary>
        /// Entity form of the payment save. It also sends the due date from Vencimiento, and it
        /// refreshes registro in place when the returned id is nonzero.
        /// </summary>
        public static bool GuardarPagoProveedor(PagoProveedor registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("PagosProveedor.Guardar");

            c["P_Id"] = registro.Id;
            c["P_IdCompra"] = registro.IdCompra;
            c["P_IdReferencia"] = registro.IdReferencia > 0 ? (object)registro.IdReferencia : DBNull.Value;
            c["P_IdComprobante"] = registro.IdComprobante > 0 ? (object)registro.IdComprobante : DBNull.Value;
            c["P_Vencimiento"] = registro.Vencimiento;
            c["P_FechaProgramada"] = registro.FechaProgramada;
            c["P_Importe"] = registro.Importe;
            c["P_IdMetodoPago"] = registro.IdMetodoPago;
            c["P_Observaciones"] = registro.Observaciones;
            c["P_CveTipo"] = TipoPagoProveedorHelper.ToString(registro.Tipo);
            c["P_CveStatus"] = StatusPagoProveedorHelper.ToString(registro.Status);
            c["P_IdUsuario"] = registro.ModificadoPor;

            using (AutoCommitTransactionWrapper cnn = new AutoCommitTransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                registro.Id = c.GetUInt(cnn, "P_Id");

                if (registro.Id != 0)
                    return ObtenerPagoProveedorPorId(registro, cnn.Connection);
            }

            return false;
        }

        /// <summary>
        /// Always inserts: P_Id is set to 0 whatever registro.Id holds, and only the purchase,
        /// scheduled date, amount, method, type, status and user are sent. The id the command
        /// returns is written into registro.Id, and the record is then reloaded.
        /// </summary>
        public static bool InsertarPagoProveedor(PagoProveedor registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("PagosProveedor.Insertar");
            c["P_Id"] = 0;
            c["P_IdCompra"] = registro.IdCompra;
            c["P_FechaProgramada"] = registro.FechaProgramada;
            c["P_Importe"] = registro.Importe;
            c["P_IdMetodoPago"] = registro.IdMetodoPago;
            c["P_CveTipo"] = TipoPagoProveedorHelper.ToString(registro.Tipo);
            c["P_CveStatus"] = StatusPagoProveedorHelper.ToString(registro.Status);
            c["P_IdUsuario"] = registro.ModificadoPor;

            using (AutoCommitTransactionWrapper cnn = new AutoCommitTransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                registro.Id = c.GetUInt(cnn, "P_Id");

                if (registro.Id != 0)
                    return ObtenerPagoProveedorPorId(registro, cnn.Connection);
            }

            return false;
        }

        /// <summary>
        /// Stores a priority for a supplier. The method returns true whenever no exception is
        /// thrown, so callers cannot tell from the result whether a row changed.
        /// </summary>
        public static Boolean aplicarprioridad(uint idproveedor, uint prioridad, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("pagosprioridad.guardar");
            c["P_Idproveedor"] = idproveedor;
            c["P_prioridad"] = prioridad;
            using (AutoCommitTransactionWrapper cnn = new AutoCommitTransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                  SqlHelper.ExecuteNonQuery(cnn, c);
                cnn.Commit();
            }

            return true;
        }

        /// <summary>
        /// Authorises a payment inside an explicit TransactionWrapper. The command runs, registro
        /// is reloaded on the same connection, and only then is Commit called; if the command or
        /// the reload throws, Commit is not reached.
        /// </summary>
        public static Boolean AutorizarPagoProveedor(PagoProveedor registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("PagosProveedor.Autorizar");
            c["P_Id"] = registro.Id;
            c["P_FechaProgramada"] = "1969-01-01";
            c["P_Importe"] = registro.Importe;
            c["P_IdUsuario"] = registro.ModificadoPor;

            bool result = false;

            // This is a TransactionWrapper, not the auto-commit wrapper the save methods use, so
            // the commit happens only through the explicit Commit call after the reload.
            using (TransactionWrapper cnn = new TransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                SqlHelper.ExecuteNonQuery(cnn, c);
                // result is the outcome of the reload, not of the authorise command. If the reload
                // finds no row, the method returns false even though the command ran.
                result = ObtenerPagoProveedorPorId(registro, cnn.Connection);
                cnn.Commit();
            }


            return result;
        }


        /// <summary>
        /// Authorises a payment using the caller's scheduled date and ImporteAutorizado rather than
        /// Importe. It then reloads and commits in the same order as AutorizarPagoProveedor.
        /// </summary>
        public static Boolean AutorizarConCambioFecha(PagoProveedor registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("PagosProveedor.AutorizarConFecha");
            c["P_Id"] = registro.Id;
            c["P_FechaProgramada"] = registro.FechaProgramada;
            c["P_Importe"] = registro.ImporteAutorizado;
            // Falls back to the creator when no modifier is set. Example: ModificadoPor 0 and
            // CreadoPor 7 sends 7; ModificadoPor 12 sends 12.
            c["P_IdUsuario"] = (registro.ModificadoPor  > 0 ? registro.ModificadoPor : registro.CreadoPor);

            bool result = false;

            using (TransactionWrapper cnn = new TransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                SqlHelper.ExecuteNonQuery(cnn, c);
                result = ObtenerPagoProveedorPorId(registro, cnn.Connection);
                cnn.Commit();
            }

            return result;
        }

        /// <summary>
        /// Records the payment of an existing supplier payment and returns it reloaded by id inside
        /// the same transaction. An idNota of 0 means no credit note and is sent as SQL NULL. The
        /// payment date goes in P_fecha.
        /// </summary>
        public static PagoProveedor AplicarPagoProveedor(UInt32 id, UInt32 idMetodoPago, Decimal importe, UInt32 idUsuario, UInt32 idNota, DateTime fecha, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("PagosProveedor.Pagar");
            c["P_IdPago"] = id;
            c["P_IdMetodoPago"] = idMetodoPago;
            c["P_Importe"] = importe;
            c["P_IdUsuario"] = idUsuario;
            c["P_IdReferencia"] = idNota > 0 ? (object)idNota : DBNull.Value;
            c["P_fecha"] = fecha;

            PagoProveedor resultado = null;

            using (TransactionWrapper cnn = new TransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                SqlHelper.ExecuteNonQuery(cnn, c);
                // The reload happens before Commit; if it throws, Commit is not reached and the
                // returned value is never produced.
                resultado = ObtenerPagoProveedorPorId(id, cnn.Connection);
                cnn.Commit();
            }

            return resultado;
        }

        /// <summary>
        /// Entity form of applying a payment. Method, amount and user come from registro, and the
        /// reference comes from the optional credit note.
        /// </summary>
        public static bool AplicarPagoProveedor(PagoProveedor registro, ComprobanteProveedor notaCredito, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("PagosProveedor.Pagar");
            c["P_IdPago"] = registro.Id;
            c["P_IdMetodoPago"] = registro.IdMetodoPago;
            c["P_Importe"] = registro.Importe;
            c["P_IdUsuario"] = registro.ModificadoPor;
            // With no credit note, the reference is sent as 0.
            c["P_IdReferencia"] = notaCredito != null ? notaCredito.Id : 0;

            bool result = false;

            using (TransactionWrapper cnn = new TransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                SqlHelper.ExecuteNonQuery(cnn, c);
                result = ObtenerPagoProveedorPorId(registro, cnn.Connection);
                cnn.Commit();
            }

            return result;
        }

        #endregion

        #region ChequeProveedor

        /// <summary>
        /// Fetches one supplier cheque by id. It returns null when no row matches.
        /// </summary>
        public static ChequeProveedor ObtenerChequeProveedorPorId(UInt32 id, DbConnection conexion = null)
        {
            ChequeProveedor item = null;
            Command c = CommandsHelper.GetCommand("ChequesProveedor.ObtenerPorId");
            c["P_Id"] = id;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                {
                    if (reader.Read())
                    {
                        item = new ChequeProveedor(reader);
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Fill form used by GuardarChequeProveedor(registro) to refresh the caller's object after
        /// saving.
        /// </summary>
        public static Boolean ObtenerChequeProveedorPorId(ChequeProveedor registro, DbConnection conexion = null)
        {
            Boolean result = false;

            Command c = CommandsHelper.GetCommand("ChequesProveedor.ObtenerPorId");
            c["P_Id"] = registro.Id;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                {
                    if (reader.Read())
                    {
                        registro.Extract(reader);
                        result = true;
                    }
                }
            }
            return result;
        }

        public static ChequesProveedor ObtenerChequesProveedor(String parameter_list, DbConnection conexion = null)
        {


            Command c = CommandsHelper.GetCommand("ChequesProveedor.Obtener");
            c["P_List"] = "List";
            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new ChequesProveedor(reader);
        }

        public static ChequesProveedor ObtenerChequesProveedor(ChequeProveedor options_parameter, DbConnection conexion = null)
        {

            Command c = CommandsHelper.GetCommand("ChequesProveedor.Obtener");
            c["P_List"] = "List";
            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new ChequesProveedor(reader);
        }

        /// <summary>
        /// Looks up a cheque for a date range and payment status, with Autorizado as the default.
        /// It returns the first row as a ChequeProveedorPresentt, or null when there is none.
        /// </summary>
        public static ChequeProveedorPresentt ObtenerChequeProveedorPorIdPagoprov(DateTime FechaIni, DateTime FechaFin, String cuenta, String folio, StatusPagoProveedor statusPago = StatusPagoProveedor.Autorizado, DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("ChequesProveedor.ObtenerPorIdPagoProve");
            c["P_FechaIni"] = FechaIni;
            c["P_FechaFin"] = FechaFin;
            c["P_CveStatus"] = StatusPagoProveedorHelper.ToString(statusPago);

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                {
                    if (reader.Read())
                    {
                        return new ChequeProveedorPresentt(reader);
                    }
                    else return null;
                }
            }
        }

        /// <summary>
        /// Single-date variant that also sends account and folio. It returns the first match or
        /// null.
        /// </summary>
        public static ChequeProveedorPresentt ObtenerChequeProveedorPorIdPago(DateTime fecha, String cuenta, String folio, StatusPagoProveedor statusPago = StatusPagoProveedor.Autorizado, DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("ChequesProveedor.ObtenerPorIdPagoo");
            c["P_Fecha"] = fecha;
            c["P_Cuenta"] = cuenta;
            c["P_Folio"] = folio;
            c["P_CveStatus"] = StatusPagoProveedorHelper.ToString(statusPago);

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                {
                    if (reader.Read())
                    {
                        return new ChequeProveedorPresentt(reader);
                    }
                    else return null;
                }
            }
        }


        /// <summary>
        /// Saves a cheque or transfer record, including the SPEI flag and certificate fields. The
        /// status is keyed through the general StatusHelper, not a payment-status helper. It
        /// returns the record reloaded by id, or null when GetUInt gives 0.
        /// </summary>
        public static ChequeProveedor GuardarChequeProveedor(
            UInt32 id,
            UInt32 idPago,
            UInt32 idBanco,
            DateTime fecha,
            String cuenta,
            String folio,
            Boolean spei,
            System.String sello,
            System.String numeroCertificado,
            System.String cadenaCDA,
            Status status,
            DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("ChequesProveedor.Guardar");
            c["P_Id"] = id;
            c["P_IdPago"] = idPago;
            c["P_IdBanco"] = idBanco;
            c["P_Fecha"] = fecha;
            c["P_Cuenta"] = cuenta;
            c["P_Folio"] = folio;
            c["P_Spei"] = spei;
            c["P_Sello"] = sello;
            c["P_NumeroCertificado"] = numeroCertificado;
            c["P_CadenaCDA"] = cadenaCDA;
            c["P_CveStatus"] = StatusHelper.ToString(status);

            using (AutoCommitTransactionWrapper cnn = new AutoCommitTransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                id = c.GetUInt(cnn, "P_id");

                if (id != 0)
                    return ObtenerChequeProveedorPorId(id, cnn.Connection);
            }

            return null;
        }

        /// <summary>
        /// Entity form of the cheque save. It also sends the destination bank and account and the
        /// modifying user, and it refreshes registro in place when the returned id is nonzero.
        /// </summary>
        public static bool GuardarChequeProveedor(ChequeProveedor registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command c = CommandsHelper.GetCommand("ChequesProveedor.Guardar");

            c["P_Id"] = registro.Id;
            c["P_IdPago"] = registro.IdPago;
            c["P_IdBanco"] = registro.IdBanco;
            c["P_Fecha"] = registro.Fecha;
            c["P_Folio"] = registro.Folio;
            c["P_Spei"] = registro.Spei;
            c["P_Cuenta"] = registro.Cuenta;
            c["P_IdBancoDestino"] = registro.IdBancoDestino;
            c["P_CuentaDestino"] = registro.CuentaDestino;
            c["P_Sello"] = registro.Sello;
            c["P_NumeroCertificado"] = registro.NumeroCertificado;
            c["P_CadenaCDA"] = registro.CadenaCDA;
            c["P_Usuario"] = registro.ModificadoPor;

            using (AutoCommitTransactionWrapper cnn = new AutoCommitTransactionWrapper(DAGlobal.ConnectionString, conexion, transaccion))
            {
                // The returned id replaces registro.Id before the reload, so the fill reads the
                // row with the id the command reported.
                registro.Id = c.GetUInt(cnn, "P_Id");

                if (registro.Id != 0)
                    return ObtenerChequeProveedorPorId(registro, cnn.Connection);
            }

            return false;
        }

        #endregion

        #region ProveedorOrdenPago

        //Ordenes de Pago

        public static OrdenPagoProveedor ObtenerOrdenPagoPorId(UInt32 id, DbConnection conexion = null)
        {
            // Single payment-order lookup: the first row becomes a new OrdenPagoProveedor, and a
            // miss falls through to return null.
            Command c = CommandsHelper.GetCommand("OrdenesPagoProveedor.ObtenerPorId");
            c["P_Id"] = id;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                {
                    if (reader.Read()) return new OrdenPagoProveedor(reader);
                }
            }

            return null;
        }

        /// <summary>
        /// Fill form of the order lookup. It returns true as soon as Extract has copied the first
        /// row into registro.
        /// </summary>
        public static Boolean ObtenerOrdenPagoPorId(OrdenPagoProveedor registro, DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("OrdenesPagoProveedor.ObtenerPorId");
            c["P_Id"] = registro.Id;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                {
                    if (reader.Read())
                    {
                        registro.Extract(reader);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Payment order search. Status is a raw string passed unchanged here, unlike the
        /// enum-keyed searches above, so callers must supply the key the command expects.
        /// </summary>
        public static OrdenesPagoProveedor ObtenerOrdenesPagoProveedor(
            DateTime fechaInicial,
            DateTime fechaFinal,
            UInt32 idPago,
            UInt32 idProveedor,
            UInt32 idBanco,
            String status,
            UInt32 folioInicial = 0,
            UInt32 folioFinal = 0,
            UInt32 pagina = 0,
            UInt32 registros = 0,
            DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("OrdenesPagoProveedor.Obtener");
            c["P_FechaInicial"] = fechaInicial;
            c["P_FechaFinal"] = fechaFinal;
            c["P_IdPago"] = idPago;
            c["P_IdProveedor"] = idProveedor;
            c["P_IdBanco"] = idBanco;
            c["P_CveStatus"] = status;
            c["P_FolioInicial"] = folioInicial;
            c["P_FolioFinal"] = folioFinal;
            c["P_Pagina"] = pagina;
            c["P_Registros"] = registros;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new OrdenesPagoProveedor(reader);
        }


        public static OrdenesPagoProveedor ObtenerOrdenesPagoProveedor(OrdenPagoProveedor opciones, DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("OrdenesPagoProveedor.Obtener");

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    return new OrdenesPagoProveedor(reader);
        }
        #endregion

        #region SaldosCompra

        /// <summary>
        /// Balance summary for one purchase. ObtenerCompra calls it only when saldos is true. It
        /// returns the first row as SaldosCompra, or null when no row comes back.
        /// </summary>
        public static SaldosCompra ObtenerSaldoPorCompra(UInt32 idCompra, DbConnection conexion = null)
        {
            Command c = CommandsHelper.GetCommand("Compras.ObtenerSaldosPorCompra");
            c["P_IdCompra"] = idCompra;

            using (ConnectionWrapper cnn = new ConnectionWrapper(DAGlobal.ConnectionString, conexion))
                using (DbDataReader reader = SqlHelper.ExecuteReader(cnn, c))
                    if (reader.Read()) return new SaldosCompra(reader);

            return null;
        }
        #endregion
    }
}
