using System;
using System.Data;
using System.Data.Common;
using Zeion.Data;
using Zeion.Data.Wrappers;
using Zeion.Data.Commands;
using Evlatia.Entities;
using Evlatia.DataLibrary.Configuration;

namespace Evlatia.DataLibrary.Data
{
    /// <summary>
    /// Clase para el acceso a datos del catalogo de ordenes de compra.
    /// </summary>
    public class DAOrdenesCompra
    {
        #region Métodos Públicos para ordenes de compra

        /// <summary>
        /// Método para obtener el detalle de una orden.
        /// </summary>
        /// <param name="id">Identificador de la orden.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <returns>La orden si se encontró, o null de lo contrario.</returns>
        public static OrdenCompra ObtenerOrden(UInt32 id, DbConnection conexion = null)
        {
            OrdenCompra registro = null;
            // Each call fetches its own Command instance and sets parameters by name. The names
            // must match those the stored command declares.
            Command comando = CommandsHelper.GetCommand("OrdenesCompra.ObtenerPorId");

            comando["P_Id"] = id;

            // With conexion null, the wrapper opens a connection from Globales.ConnectionString.
            // Otherwise it uses the caller's connection.
            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    if (reader.Read())
                        registro = new OrdenCompra(reader);
                }

                // Line items are loaded only after the header reader is disposed. Both reads use
                // the same connection, and the header reader must be closed before the second
                // command runs. Detalles stays unset when no order row came back.
                if (registro != null)
                    registro.Detalles = DAOrdenesCompra.ObtenerDetallesPorOrden(id, wrapper.Connection);
            }

            return registro;
        }

        /// <summary>
        /// Método para obtener el detalle de una orden.
        /// </summary>
        /// <param name="registro">Registro que contiene información de la busqueda y que luego se extraerán los datos.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <returns>true si se encontró, o false de lo contrario.</returns>
        public static Boolean ObtenerOrden(OrdenCompra registro, DbConnection conexion = null)
        {
            Boolean resultado = false;
            Command comando = CommandsHelper.GetCommand("OrdenesCompra.ObtenerPorId");

            comando["P_Id"] = registro.Id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    if (reader.Read())
                    {
                        // Extract fills the caller's instance in place instead of creating a new
                        // OrdenCompra. References the caller holds to registro see the loaded
                        // values.
                        registro.Extract(reader);
                        resultado = true;
                    }
                }

                // The line items are loaded only when a header row was found. With no row,
                // registro keeps its previous field values and Detalles, and the method returns
                // false.
                if (resultado)
                    registro.Detalles = DAOrdenesCompra.ObtenerDetallesPorOrden(registro.Id, wrapper.Connection);
            }

            return resultado;
        }

        /// <summary>
        /// Método para obtener las ordenes a partir de los parámetros especificados.
        /// </summary>
        /// <param name="folioInicial">Identificador de la orden inicial a filtrar, null para no utilizar filtro.</param>
        /// <param name="folioFinal">Identificador de la orden final a filtrar, null para no utilizar filtro.</param>
        /// <param name="idSucursal">Identificador de la sucursal, null para no utilizar filtro.</param>
        /// <param name="idProveedor">Identificador del proveedor, null para no utilizar filtro.</param>
        /// <param name="idPolitica">Identificador de la política de compras, null para no utilizar filtro.</param>
        /// <param name="fechaInicial">LA fecha inicial del registro, null para no utilizar filtro.</param>
        /// <param name="fechaFinal">LA fecha final del registro, null para no utilizar filtro.</param>
        /// <param name="descripcion">Descripción de la orden.</param>
        /// <param name="porcentajeImpuesto">Porcentaje del impuesto de la orden, null para no utilizar filtro.</param>
        /// <param name="tipo">Tipo de entrega de la orden.</param>
        /// <param name="fechaEntregaInicial">Fecha inicial de entrega.</param>
        /// <param name="fechaEntregaFinal">Fecha final de entrega.</param>
        /// <param name="status">Status del registro de la orden.</param>
        /// <param name="pagina">Número de página a devolver.</param>
        /// <param name="registros">Número máximo de registros por página.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <returns>Las ordenes si se encontraron, o null de lo contrario.</returns>
        public static OrdenesCompra ObtenerOrdenes(UInt32 folioInicial, UInt32 folioFinal, UInt32 idSucursal, UInt32 idProveedor, UInt32 idPolitica, DateTime fechaInicial, DateTime fechaFinal, String descripcion, decimal porcentajeImpuesto, TipoOrdenCompra tipo, DateTime fechaEntregaInicial, DateTime fechaEntregaFinal, StatusOrdenCompra status = StatusOrdenCompra.Alta, UInt32 pagina = 0, UInt32 registros = 0, DbConnection conexion = null)
        {
            Command comando = CommandsHelper.GetCommand("OrdenesCompra.Obtener");

            comando["P_FolioInicial"] = folioInicial;
            comando["P_FolioFinal"] = folioFinal;
            comando["P_FechaInicial"] = fechaInicial;
            comando["P_FechaFinal"] = fechaFinal;
            comando["P_Descripcion"] = descripcion;
            comando["P_IdSucursal"] = idSucursal;
            comando["P_IdProveedor"] = idProveedor;
            comando["P_IdPolitica"] = idPolitica;
            comando["P_PctImpuesto"] = porcentajeImpuesto;
            // Enum values are sent as their key strings from the helpers, not as numbers. The
            // command compares text keys.
            comando["P_CveTipoEntrega"] = TipoOrdenCompraHelper.ToString(tipo);
            comando["P_FechaEntregaInicial"] = fechaEntregaInicial;
            comando["P_FechaEntregaFinal"] = fechaEntregaFinal;
            // status defaults to Alta, so searches that leave it out filter on that status
            // rather than on all statuses.
            comando["P_CveStatus"] = StatusOrdenCompraHelper.ToString(status);
            // pagina and registros default to 0. How 0 is treated, whether as no paging or as the
            // first page, is decided by the stored command.
            comando["P_Pagina"] = pagina;
            comando["P_Registros"] = registros;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    // The collection is built while the reader is still open, because the reader
                    // is disposed when the using block ends. A search with no matches still
                    // returns a collection, built from an empty reader.
                    return new OrdenesCompra(reader);
                }
            }
        }
        
        

        /// <summary>
        /// Paged search by order id and provider using the command
        /// OrdenesCompra.ObtenerVersionfinal. The result is read into OrdenesCompraDOS while the
        /// reader is open.
        /// </summary>
        public static OrdenesCompraDOS ObtenerOrdenesDOS(UInt32 IdFolio, UInt32 IdProveedorEnviar, 
            UInt32 pagina = 0, UInt32 registros = 0,
             DbConnection conexion = null)
        {
            Command comando = CommandsHelper.GetCommand("OrdenesCompra.ObtenerVersionfinal");

            comando["P_Id"] = IdFolio;
            comando["P_IdProveedor"] = IdProveedorEnviar;
            
            comando["P_Pagina"] = pagina;
            comando["P_Registros"] = registros;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    return new OrdenesCompraDOS(reader);
                }
            }
        }



        /// <summary>
        /// Same as ObtenerOrdenesDOS, but runs OrdenesCompra.ObtenerVersionPDF and also passes
        /// recibirfactura as P_Factura.
        /// </summary>
        public static OrdenesCompraDOS ObtenerOrdenesTRES(UInt32 IdFolio, UInt32 IdProveedorEnviar, string recibirfactura,
            UInt32 pagina = 0, UInt32 registros = 0,
             DbConnection conexion = null)
        {
            Command comando = CommandsHelper.GetCommand("OrdenesCompra.ObtenerVersionPDF");

            comando["P_Id"] = IdFolio;
            comando["P_IdProveedor"] = IdProveedorEnviar;
            comando["P_Factura"] = recibirfactura;
            comando["P_Pagina"] = pagina;
            comando["P_Registros"] = registros;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    return new OrdenesCompraDOS(reader);
                }
            }
        }
        /// <summary>
        /// Método para guardar una orden.
        /// </summary>
        /// <param name="id">Identificador de la orden, 0 si es una orden nueva que se guardará.</param>
        /// <param name="idSucursal">Id. de la sucursal de la orden.</param>
        /// <param name="idProveedor">Id. del proveedor de la orden.</param>
        /// <param name="idPolitica">Id. de la politica de compra de la orden.</param>
        /// <param name="fecha">Fecha de la orden.</param>
        /// <param name="descripcion">Descripción de la orden.</param>
        /// <param name="porcentajeImpuesto">Porcentaje de impuesto aplicado a la orden.</param>
        /// <param name="impuesto">Impuesto calculado de la orden.</param>
        /// <param name="importe">Importe de la orden.</param>
        /// <param name="tipo">El tipo de entrega de la orden.</param>
        /// <param name="fechaEntrega">Fecha de entrega pactada de la orden.</param>
        /// <param name="status">Status procesado que indica si el registro es nuevo o existente.</param>
        /// <param name="usuario">Usuario que guarda los datos.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <param name="transaccion">Transacción.</param>
        /// <returns>La orden si se actualizó correctamente, o null de lo contrario.</returns>
        public static OrdenCompra GuardarOrden(UInt32 id, UInt32 idSucursal, UInt32 idProveedor, UInt32 idPolitica, DateTime fecha, string descripcion, decimal porcentajeImpuesto, decimal impuesto, decimal importe, TipoOrdenCompra tipo, DateTime fechaEntrega, StatusProcesado status, UInt32 usuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command comando = CommandsHelper.GetCommand("OrdenesCompra.Guardar");
            
            comando["P_Id"] = id;
            comando["P_Fecha"] = fecha;
            comando["P_Descripcion"] = descripcion;
            comando["P_IdSucursal"] = idSucursal;
            comando["P_IdProveedor"] = idProveedor;
            comando["P_IdPolitica"] = idPolitica;
            comando["P_PctImpuesto"] = porcentajeImpuesto;
            comando["P_Impuesto"] = impuesto;
            comando["P_Importe"] = importe;
            comando["P_CveTipoEntrega"] = TipoOrdenCompraHelper.ToString(tipo);
            comando["P_FechaEntrega"] = fechaEntrega;
            // This overload sends the StatusProcesado key. The overload that takes an OrdenCompra
            // sends the StatusOrdenCompra key to the same parameter.
            comando["P_CveStatus"] = StatusProcesadoHelper.ToString(status);
            comando["P_Usuario"] = usuario;
            // The stored command returns the order id through P_Id, so the parameter must be
            // InputOutput. Without it, GetUInt would read back only the value sent in: 0 for a new
            // order, and a new order would then be reported as unsaved.
            comando.Parameters["P_Id"].Direction = ParameterDirection.InputOutput;
            
            // With a transaction passed in, the save joins it. Without one, the wrapper commits on
            // its own when it is disposed.
            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                // GetUInt runs the command inside the auto-commit wrapper and reads P_Id back
                // afterwards. A returned 0 means no order was saved, and the method then returns
                // null without reloading anything.
                id = comando.GetUInt(wrapper, "P_Id");
                
                if (id != 0)
                    return DAOrdenesCompra.ObtenerOrden(id, wrapper.Connection);
            }

            return null;
        }

        /// <summary>
        /// Método para guardar o actualizar una orden.
        /// </summary>
        /// <param name="registro">Registro que contiene información de la orden a guardar.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <param name="transaccion">Transacción.</param>
        /// <returns>true si se logró guardar o actualizar, o false de lo contrario.</returns>
        public static Boolean GuardarOrden(OrdenCompra registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command comando = CommandsHelper.GetCommand("OrdenesCompra.Guardar");

            comando["P_Id"] = registro.Id;
            comando["P_Fecha"] = registro.Fecha;
            comando["P_Descripcion"] = registro.Descripcion;
            comando["P_IdSucursal"] = registro.IdSucursal;
            comando["P_IdProveedor"] = registro.IdProveedor;
            comando["P_IdPolitica"] = registro.IdPolitica;
            comando["P_PctImpuesto"] = registro.PorcentajeImpuesto;
            comando["P_Impuesto"] = registro.Impuesto;
            comando["P_Importe"] = registro.Importe;
            comando["P_CveTipoEntrega"] = TipoOrdenCompraHelper.ToString(registro.Tipo);
            comando["P_FechaEntrega"] = registro.FechaEntrega;
            comando["P_CveStatus"] = StatusOrdenCompraHelper.ToString(registro.Status);
            // ModificadoPor is recorded as the user who saves the order.
            comando["P_Usuario"] = registro.ModificadoPor;
            // P_Id is InputOutput because the command returns the order id. With registro.Id at 0,
            // the new id only reaches registro.Id through this parameter.
            comando.Parameters["P_Id"].Direction = ParameterDirection.InputOutput;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                UInt32 id;

                // The id is written back only when it is not 0. With a 0 the record keeps its
                // previous Id, and the method returns false without reloading.
                if ((id = comando.GetUInt(wrapper, "P_Id")) != 0)
                {
                    registro.Id = id;

                    // ObtenerOrden(registro, ...) overwrites every field of registro from the
                    // stored row and reloads Detalles. Any value the command derived or changed on
                    // save therefore replaces what the caller sent.
                    return ObtenerOrden(registro, wrapper.Connection);
                }
            }

            return false;
        }

        /// <summary>
        /// Método para cancelar una orden.
        /// </summary>
        /// <param name="id">Identificador de la orden.</param>
        /// <param name="idUsuario">Identificador del usuario.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <param name="transaccion">Transacción.</param>
        /// <returns>true si la operación se realizó correctamente, o false de lo contrario.</returns>
        public static Boolean CancelarOrden(UInt32 id, UInt32 idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command comando = CommandsHelper.GetCommand("OrdenesCompra.Cancelar");

            comando["P_Id"] = id;
            comando["P_Usuario"] = idUsuario;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                // ExecuteReader is used so RecordsAffected can be read. No rows are expected from
                // the command.
                using (IDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    // Success means at least one row was affected by the cancel command. An id
                    // with no matching order, or a command that changes nothing, yields false
                    // rather than an exception.
                    return reader.RecordsAffected > 0;
                }
            }
        }
        #endregion

        #region Métodos Públicos para el detalle de las ordenes

        /// <summary>
        /// Método para obtener el detalle de una orden.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <returns>El registro si se encontró, o null de lo contrario.</returns>
        public static DetalleOrdenCompra ObtenerDetalle(UInt32 id, DbConnection conexion = null)
        {
            // Reads a single line item by its own id. The ObtenerPorId command is the line-item
            // command, not the order command.
            Command comando = CommandsHelper.GetCommand("OrdenesCompraDeta.ObtenerPorId");
            
            comando["P_Id"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    // Only the first row is read. With no row the method falls through and returns
                    // null.
                    if (reader.Read())
                        return new DetalleOrdenCompra(reader);
                }
            }

            return null;
        }

        /// <summary>
        /// Método para obtener el detalle de una orden.
        /// </summary>
        /// <param name="registro">Registro que contiene información de la busqueda y que luego se extraerán los datos.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <returns>true si se encontró, o false de lo contrario.</returns>
        public static Boolean ObtenerDetalle(DetalleOrdenCompra registro, DbConnection conexion = null)
        {
            Command comando = CommandsHelper.GetCommand("OrdenesCompraDeta.ObtenerPorId");

            comando["P_Id"] = registro.Id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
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
        /// Método para obtener el primer detalle que coincida con los parámetros especificados.
        /// </summary>
        /// <param name="idOrden">Identificador de la orden.</param>
        /// <param name="idArticulo">Identificador del artículo.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <returns>El detalle de la orden si se logró localizar, o null de lo contrario.</returns>
        public static DetalleOrdenCompra ObtenerDetallePorArticulo(UInt32 idOrden, UInt32 idArticulo, DbConnection conexion = null)
        {
            Command comando = CommandsHelper.GetCommand("OrdenesCompraDeta.ObtenerPorArticulo");

            comando["P_IdOrden"] = idOrden;
            comando["P_IdArticulo"] = idArticulo;
            
            using(ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    // When several lines of the order share the article, only the first returned
                    // row is used.
                    if (reader.Read())
                        return new DetalleOrdenCompra(reader);
                }
            }

            return null;
        }

        /// <summary>
        /// Método para obtener los detalles que están ligados a una orden.
        /// </summary>
        /// <param name="idOrden">Identificador de la orden.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <returns>Los registros si se localizaron.</returns>
        public static DetallesOrdenCompra ObtenerDetallesPorOrden(UInt32 idOrden, DbConnection conexion = null)
        {
            Command comando = CommandsHelper.GetCommand("OrdenesCompraDeta.ObtenerPorOrden");

            comando["P_IdOrden"] = idOrden;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    // Always returns a collection built from the reader, even when the order has
                    // no line items.
                    return new DetallesOrdenCompra(reader);
                }
            }
        }

        /// <summary>
        /// Método para obtener los detalles a partir de los parámetros especificados.
        /// </summary>
        /// <param name="idSucursal">Identificador de la sucursal.</param>
        /// <param name="idProveedor">Identificador del proveedor.</param>
        /// <param name="idPolitica">Identificador de la política de compras.</param>
        /// <param name="fechaInicial">La fecha inicial del registro.</param>
        /// <param name="fechaFinal">La fecha final del registro.</param>
        /// <param name="descripcion">Descripción de la orden.</param>
        /// <param name="porcentajeImpuesto">Porcentaje del impuesto de la orden.</param>
        /// <param name="tipo">Tipo de entrega de la orden.</param>
        /// <param name="fechaEntregaInicial">Fecha inicial de entrega.</param>
        /// <param name="fechaEntregaFinal">Fecha final de entrega.</param>
        /// <param name="status">Status del registro de la orden.</param>
        /// <param name="pagina">Número de página a devolver.</param>
        /// <param name="registros">Número máximo de registros por página.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <returns>Los registros si se encontraron, o null de lo contrario.</returns>
        public static DetallesOrdenCompra ObtenerDetalles(UInt32 idSucursal, UInt32 idProveedor, UInt32 idPolitica, DateTime fechaInicial, DateTime fechaFinal, String descripcion, decimal porcentajeImpuesto, TipoOrdenCompra tipo, DateTime fechaEntregaInicial, DateTime fechaEntregaFinal, StatusOrdenCompra status = StatusOrdenCompra.Alta, UInt32 pagina = 0, UInt32 registros = 0, DbConnection conexion = null)
        {
            // Runs the line search with the order filters of ObtenerOrdenes (without folio filters),
            // and reads the line rows into DetallesOrdenCompra.
            Command comando = CommandsHelper.GetCommand("OrdenesCompraDeta.Obtener");
            
            comando["P_FechaInicial"] = fechaInicial;
            comando["P_FechaFinal"] = fechaFinal;
            comando["P_Descripcion"] = descripcion;
            comando["P_IdSucursal"] = idSucursal;
            comando["P_IdProveedor"] = idProveedor;
            comando["P_IdPolitica"] = idPolitica;
            comando["P_PctImpuesto"] = porcentajeImpuesto;
            comando["P_CveTipoEntrega"] = TipoOrdenCompraHelper.ToString(tipo);
            comando["P_FechaEntregaInicial"] = fechaEntregaInicial;
            comando["P_FechaEntregaFinal"] = fechaEntregaFinal;
            comando["P_CveStatus"] = StatusOrdenCompraHelper.ToString(status);
            comando["P_Pagina"] = pagina;
            comando["P_Registros"] = registros;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    // The collection must be built before the reader is disposed when the using
                    // block ends.
                    return new DetallesOrdenCompra(reader);
                }
            }
        }

        #region Acciones CRUD para detalles
        /// <summary>
        /// Método para guardar un detalle.
        /// </summary>
        /// <param name="id">Identificador del registro, 0 si es un registro nuevo que se guardará.</param>
        /// <param name="idOrden">Id. de la la orden del detalle.</param>
        /// <param name="idArticulo">Id. del artículo del detalle.</param>
        /// <param name="cantidad">La cantidad de artículos.</param>
        /// <param name="unitario">El costo unitario del artículo.</param>
        /// <param name="impuesto">El impuesto calculado por la línea.</param>
        /// <param name="importe">El importe total de la línea.</param>
        /// <param name="idusuario"> el id de usuario para dejar constancia de quien hizo la operacion.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <param name="transaccion">Transacción.</param>
        /// <returns>El registro si se actualizó correctamente, o null de lo contrario.</returns>
        public static DetalleOrdenCompra GuardarDetalle(UInt32 id, UInt32 idOrden, UInt32 idArticulo, UInt32 cantidad, decimal unitario, decimal impuesto, decimal importe, UInt32 idusuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command comando = CommandsHelper.GetCommand("OrdenesCompraDeta.Guardar");

            comando["P_Id"] = id;
            comando["P_IdOrden"] = idOrden;
            comando["P_IdArticulo"] = idArticulo;
            comando["P_Cantidad"] = cantidad;
            comando["P_Unitario"] = unitario;
            comando["P_Impuesto"] = impuesto;
            comando["P_Importe"] = importe;
            comando["P_Usuario"] = idusuario;
            // P_Id is InputOutput as in GuardarOrden, but here the saved line is read from the
            // result set, not from the returned id.
            comando.Parameters["P_Id"].Direction = ParameterDirection.InputOutput;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    // Only the first row of the result is used. An empty result gives null, even
                    // though the command may have run.
                    if (reader.Read())
                        return new DetalleOrdenCompra(reader);
                }
            }

            return null;
        }

        /// <summary>
        /// Método para guardar o actualizar un detalle.
        /// </summary>
        /// <param name="registro">Registro que contiene información del detalle a guardar.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <param name="transaccion">Transacción.</param>
        /// <returns>true si se logró guardar o actualizar, o false de lo contrario.</returns>
        public static Boolean GuardarDetalle(DetalleOrdenCompra registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command comando = CommandsHelper.GetCommand("OrdenesCompraDeta.Guardar");

            comando["P_Id"] = registro.Id;
            comando["P_IdOrden"] = registro.IdOrden;
            comando["P_IdArticulo"] = registro.IdArticulo;
            comando["P_Cantidad"] = registro.Cantidad;
            comando["P_Unitario"] = registro.Unitario;
            comando["P_Impuesto"] = registro.Impuesto;
            comando["P_Importe"] = registro.Importe;
            comando["P_Usuario"] = registro.ModificadoPor;
            // P_Id is declared InputOutput to match the command's signature. The saved values come
            // back through the reader below.
            comando.Parameters["P_Id"].Direction = ParameterDirection.InputOutput;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                using (DbDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    // Extract overwrites registro from the first returned row. An empty result
                    // leaves registro unchanged and returns false.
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
        /// Método para cancelar un detalle de orden.
        /// </summary>
        /// <param name="id">Identificador de la orden.</param>
        /// <param name="idUsuario">Identificador del usuario.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <param name="transaccion">Transacción.</param>
        /// <returns>true si la operación se realizó correctamente, o false de lo contrario.</returns>
        public static Boolean CancelarDetalle(UInt32 id, UInt32 idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command comando = CommandsHelper.GetCommand("OrdenesCompraDeta.Cancelar");

            comando["P_Id"] = id;
            comando["P_Usuario"] = idUsuario;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                using (IDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    // A line item counts as cancelled only when the command affected at least one
                    // row. An unknown id returns false.
                    return reader.RecordsAffected > 0;
                }
            }
        }
        #endregion

        #endregion

        #region Métodos relacionados con los proveedores y sus artículos
        /// <summary>
        /// Método para asociar un artículo a un proveedor.
        /// </summary>
        /// <param name="idProveedor">Identificador del proveedor.</param>
        /// <param name="idArticulo">Identificador del artículo.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <param name="transaccion">Transacción.</param>
        public static Boolean AsociarArticuloConProveedor(UInt32 idProveedor, UInt32 idArticulo, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Links an article to a provider and returns whether any row was affected.
            Command comando = CommandsHelper.GetCommand("ArticulosProveedor.Guardar");

            comando["P_IdProveedor"] = idProveedor;
            comando["P_IdArticulo"] = idArticulo;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                using (IDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    // true only when the command affected at least one row. Whether an existing
                    // provider–article pair affects rows depends on the stored command.
                    return reader.RecordsAffected > 0;
                }
            }
        }

        /// <summary>
        /// Método para eliminar un artículo de un proveedor (desasociar)
        /// </summary>
        /// <param name="idProveedor">Identificador del proveedor.</param>
        /// <param name="idArticulo">Identificador del artículo.</param>
        /// <param name="conexion">Conexión con la base de datos.</param>
        /// <param name="transaccion">Transacción.</param>
        public static Boolean EliminarArticuloDelProveedor(UInt32 idProveedor, UInt32 idArticulo, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Unlinks an article from a provider and returns whether any row was affected.
            Command comando = CommandsHelper.GetCommand("ArticulosProveedor.Eliminar");

            comando["P_IdProveedor"] = idProveedor;
            comando["P_IdArticulo"] = idArticulo;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                using (IDataReader reader = SqlHelper.ExecuteReader(wrapper, comando))
                {
                    // false when no row was affected, for example when the pair was not linked.
                    return reader.RecordsAffected > 0;
                }
            }
        }
        #endregion
    }
}
