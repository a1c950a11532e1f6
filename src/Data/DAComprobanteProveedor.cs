using Zeion.Data;
using Zeion.Data.Commands;
using Zeion.Data.Wrappers;
using Evlatia.DataLibrary.Configuration;
using Evlatia.Entities;
using System;
using System.Data;
using System.Data.Common;

namespace Evlatia.DataLibrary.Data
{
    /// <summary>
    /// Clase de acceso a datos para la entidad Comprobante de Proveedor.
    /// </summary>
    public class DAComprobanteProveedor
    {
        #region Comprobante
        /// <summary>
        /// Consulta la información del registro por el <paramref name="id"/> proporcionado.
        /// </summary>
        /// <param name="id">Identificador del registro</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Objeto de tipo ComprobanteProveedor con la información o null en caso de no existir.</returns>
        public static ComprobanteProveedor ObtenerComprobantePorId(uint id, DbConnection conexion = null)
        {
            // Stays null when no row matches, so the child collections are loaded only for a
            // comprobante that exists.
            ComprobanteProveedor registro = null;

            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.ObtenerPorId");
            command["P_Id"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                    registro = new ComprobanteProveedor(dr);

            // The taxes and line items are read after the reader's using block has closed. A
            // caller's connection may be passed through, and a second command can't run on it
            // while this reader is still open.
            if (registro != null)
            {
                // Only the first tax row of the comprobante is attached (see
                // ObtenerImpuestosPorComprobante), together with its retained and transferred
                // entries.
                registro.Impuestos = ObtenerImpuestosPorComprobante(id, conexion);
                registro.Conceptos = ObtenerConceptosPorComprobante(id, conexion);
            }
            return registro;
        }

        /// <summary>
        /// Consulta la información del registro por el identificador del <paramref name="registro"/> proporcionado.
        /// </summary>
        /// <param name="registro">Registro a consultar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>true si se encontró el registro; de lo contrario false.</returns>
        public static bool ObtenerComprobantePorId(ComprobanteProveedor registro, DbConnection conexion = null)
        {
            // The caller's object is filled in place. On false its fields are left as they were,
            // and Impuestos and Conceptos are not touched.
            bool resultado = false;

            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.ObtenerPorId");
            command["P_Id"] = registro.Id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                {
                    registro.Extract(dr);
                    resultado = true;
                }

            // Children are reloaded only after a successful Extract, so a missing id never
            // replaces the caller's collections with empty ones.
            if (resultado)
            {
                registro.Impuestos = ObtenerImpuestosPorComprobante(registro.Id, conexion);
                registro.Conceptos = ObtenerConceptosPorComprobante(registro.Id, conexion);
            }

            return resultado;
        }

        /// <summary>
        /// Consulta la información los comprobantes por los filtros proporcionados.
        /// </summary>
        /// <param name="idCompra">Identificador de la compra/pedido.</param>
        /// <param name="emisor">RFC del emisor.</param>
        /// <param name="serie">Serie del CFDi</param>
        /// <param name="folio">Folio del CFDi</param>
        /// <param name="uUID">UUID del CFDi</param>
        /// <param name="relacionado">UUID del CFDi relacionado</param>
        /// <param name="moneda">Moneda del CFDi</param>
        /// <param name="version">Versión del CFDi</param>
        /// <param name="fechaInicial">Fecha inicial del CFDi</param>
        /// <param name="fechaFinal">Fecha final del CFDi</param>
        /// <param name="status">Estatus del comprobante</param>
        /// <param name="tipo">Tipo de comprobante</param>
        /// <param name="folioInicial">Número de registro inicial que se desea obtener.</param>
        /// <param name="folioFinal">Número de registro final que se desea obtener.</param>
        /// <param name="pagina">Página de registros que desea obtener. Si no se establece, la consulta traerá la totalidad de registros.</param>
        /// <param name="registros">Número de registros que desea obtener en la página.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Lista de tipo ComprobantesProveedor.</returns>
        public static ComprobantesProveedor ObtenerComprobantes(uint idCompra, string emisor, string serie, string folio, string uUID, string relacionado, string moneda, string version, DateTime fechaInicial, DateTime fechaFinal, StatusComprobanteProveedor status = StatusComprobanteProveedor.Pendiente, TipoComprobanteProveedor tipo = TipoComprobanteProveedor.Ninguno, uint folioInicial = 0, uint folioFinal = 0, uint pagina = 0, uint registros = 0, DbConnection conexion = null)
        {
            // Every filter is always sent. The stored procedure decides which empty or zero values
            // mean "no filter".
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.Obtener");
            command["P_IdCompra"] = idCompra;
            command["P_Emisor"] = emisor;
            command["P_Serie"] = serie;
            command["P_Folio"] = folio;
            command["P_UUID"] = uUID;
            command["P_Relacionado"] = relacionado;
            command["P_Moneda"] = moneda;
            command["P_Version"] = version;
            command["P_FechaInicial"] = fechaInicial;
            command["P_FechaFinal"] = fechaFinal;
            // Status and type travel as their text keys through the helpers, not as enum numbers.
            // Status defaults to Pendiente, so omitting it still filters by that status.
            command["P_CveStatus"] = StatusComprobanteProveedorHelper.ToString(status);
            command["P_CveTipo"] = TipoComprobanteProveedorHelper.ToString(tipo);
            command["P_FolioInicial"] = folioInicial;
            command["P_FolioFinal"] = folioFinal;
            // A pagina of 0 returns the whole result set, as the parameter documentation states.
            // Registros sets the page size.
            command["P_Pagina"] = pagina;
            command["P_Registros"] = registros;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobantesProveedor(dr);
        }

        /// <summary>
        /// Consulta el registro del la entidad Comprobante del Proveedor en Compra.
        /// </summary>
        /// <param name="idCompra">Identificador de la compra.</param>
        /// <param name="conexion">Conexión de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedor"/></returns>
        public static ComprobanteProveedor ObtenerComprobantePorCompra(uint idCompra, DbConnection conexion = null)
        {
            // Returns only the first comprobante of the purchase. ObtenerComprobantesPorCompra
            // runs the same command and returns every row.
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.ObtenerPorCompra");
            command["P_IdCompra"] = idCompra;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                    return new ComprobanteProveedor(dr);

            return null;
        }

        /// <summary>
        /// Consulta los registros de la entidad Comprobantes del Proveedor en Compra.
        /// </summary>
        /// <param name="idCompra">Identificador de la compra.</param>
        /// <param name="conexion">Conexión de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobantesProveedor"/></returns>
        public static ComprobantesProveedor ObtenerComprobantesPorCompra(uint idCompra, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.ObtenerPorCompra");
            command["P_IdCompra"] = idCompra;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobantesProveedor(dr);
        }

        /// <summary>
        /// Consulta el registro del la entidad Comprobantes del Proveedor en Solicitud.
        /// </summary>
        /// <param name="idSolicitud">Identificador de la solicitud.</param>
        /// <param name="conexion">Conexión de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedor"/></returns>
        public static ComprobanteProveedor ObtenerComprobantePorSolicitud(uint idSolicitud, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.ObtenerPorSolicitud");
            command["P_IdSolicitud"] = idSolicitud;

            // Only the first row is taken. No taxes or line items are loaded here, unlike
            // ObtenerComprobantePorId.
            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                    return new ComprobanteProveedor(dr);

            return null;
        }

        /// <summary>
        /// Consulta los registros de la entidad SolicitudesNotasCredito_facturases
        /// </summary>
        /// <param name="idSolicitud">Identificador de la solicitud.</param>
        /// <param name="conexion">Conexión de datos opcional.</param>
        /// <returns>Retorna <see cref="SolicitudesNotasCredito_facturases"/></returns>
        public static SolicitudesNotasCredito_facturases ObtenerfacturasnotasdecreditoPoridSolicitud(uint idSolicitud, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCreditofacturas.ObtenerPorIdsolicitud");
            command["P_Id"] = idSolicitud;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudesNotasCredito_facturases(dr);


        }

        /// <summary>
        /// Consulta los registros de la entidad Compras del Proveedor en Gastos.
        /// </summary>
        /// <param name="idGasto">Identificador del gasto.</param>
        /// <param name="conexion">Conexión de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobantesProveedor"/></returns>
        public static ComprobantesProveedor ObtenerComprobantesPorGasto(uint idGasto, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.ObtenerPorGasto");
            command["P_IdGasto"] = idGasto;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobantesProveedor(dr);
        }

        #endregion Comprobante

        #region Impuesto
        /// <summary>
        /// Consulta la información del registro por el <paramref name="id"/> proporcionado.
        /// </summary>
        /// <param name="id">Identificador del registro</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Objeto de tipo ComprobanteProveedorImpuesto con la información o null en caso de no existir.</returns>
        public static ComprobanteProveedorImpuesto ObtenerImpuestoComprobantePorId(uint id, DbConnection conexion = null)
        {
            ComprobanteProveedorImpuesto registro = null;

            Command command = CommandsHelper.GetCommand("ComprobanteProveedorImpuestos.ObtenerPorId");
            command["P_Id"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                    registro = new ComprobanteProveedorImpuesto(dr);

            if (registro != null)
            {
                // The retained and transferred entries are loaded after the reader has closed, for
                // the same one-open-reader reason as the comprobante.
                registro.ImpuestosRT = ObtenerImpuestosRTPorImpuesto(id, conexion);
            }

            return registro;
        }

        /// <summary>
        /// Consulta la información del registro por el identificador del <paramref name="registro"/> proporcionado.
        /// </summary>
        /// <param name="registro">Registro a consultar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>true si se encontró el registro; de lo contrario false.</returns>
        public static bool ObtenerImpuestoComprobantePorId(ComprobanteProveedorImpuesto registro, DbConnection conexion = null)
        {
            bool resultado = false;

            Command command = CommandsHelper.GetCommand("ComprobanteProveedorImpuestos.ObtenerPorId");
            command["P_Id"] = registro.Id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                {
                    registro.Extract(dr);
                    resultado = true;
                }

            if (resultado)
            {
                registro.ImpuestosRT = ObtenerImpuestosRTPorImpuesto(registro.Id, conexion);
            }

            return resultado;
        }

        /// <summary>
        /// Consulta la información los impuestos por los filtros proporcionados.
        /// </summary>
        /// <param name="lista_de_parametros_para_coleccion">One-dimensional array in base 64 for registers to be queried.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedorImpuestos"/>.</returns>
        public static ComprobanteProveedorImpuestos ObtenerImpuestosComprobante(string lista_de_parametros_para_coleccion, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorImpuestos.Obtener");
            command["lista_parametros"] = lista_de_parametros_para_coleccion;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobanteProveedorImpuestos(dr);
        }

        /// <summary>
        /// Consulta la información los impuestos los comprobante del proveedor por el identificador del comprobante.
        /// </summary>
        /// <param name="idComprobante">Identificador del comprobante.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedorImpuesto"/>.</returns>
        public static ComprobanteProveedorImpuesto ObtenerImpuestosPorComprobante(uint idComprobante, DbConnection conexion = null)
        {
            // Despite the plural name, this yields a single tax header: the first row for the
            // comprobante, or null.
            ComprobanteProveedorImpuesto registro = null;

            Command command = CommandsHelper.GetCommand("ComprobanteProveedorImpuestos.ObtenerPorComprobante");
            command["P_IdComprobante"] = idComprobante;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                    registro = new ComprobanteProveedorImpuesto(dr);

            if (registro != null)
            {
                // Uses the tax row's own Id, not the comprobante id, to fetch its RT entries.
                registro.ImpuestosRT = ObtenerImpuestosRTPorImpuesto(registro.Id, conexion);
            }

            return registro;
        }
        #endregion Impuesto

        #region ImpuestoRT
        /// <summary>
        /// Consulta la información del registro por el <paramref name="id"/> proporcionado.
        /// </summary>
        /// <param name="id">Identificador del registro</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Objeto de tipo ComprobanteProveedorImpuestoRT con la información o null en caso de no existir.</returns>
        public static ComprobanteProveedorImpuestoRT ObtenerImpuestoRTPorId(uint id, DbConnection conexion = null)
        {
            ComprobanteProveedorImpuestoRT registro = null;

            Command command = CommandsHelper.GetCommand("ComprobanteProveedorImpuestosRT.ObtenerPorId");
            command["P_Id"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                    registro = new ComprobanteProveedorImpuestoRT(dr);

            return registro;
        }

        /// <summary>
        /// Consulta la información del registro por el identificador del <paramref name="registro"/> proporcionado.
        /// </summary>
        /// <param name="registro">Registro a consultar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>true si se encontró el registro; de lo contrario false.</returns>
        public static bool ObtenerImpuestoRTPorId(ComprobanteProveedorImpuestoRT registro, DbConnection conexion = null)
        {
            bool resultado = false;

            Command command = CommandsHelper.GetCommand("ComprobanteProveedorImpuestosRT.ObtenerPorId");
            command["P_Id"] = registro.Id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                {
                    registro.Extract(dr);
                    resultado = true;
                }

            return resultado;
        }

        /// <summary>
        /// Consulta la información los impuestos por los filtros proporcionados.
        /// </summary>
        /// <param name="lista_de_parametros_para_coleccion">One-dimensional array in base 64 for registers to be queried.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedorImpuestosRT"/>.</returns>
        public static ComprobanteProveedorImpuestosRT ObtenerImpuestosRT(string lista_de_parametros_para_coleccion, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorImpuestosRT.Obtener");
            command["lista_parametros"] = lista_de_parametros_para_coleccion;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobanteProveedorImpuestosRT(dr);
        }

        /// <summary>
        /// Consulta la información los impuestos RT por el identificador del impuesto del comprobante del proveedor.
        /// </summary>
        /// <param name="idImpuesto">Identificador del Impuesto del comprobante del proveedor.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedorImpuestosRT"/>.</returns>
        public static ComprobanteProveedorImpuestosRT ObtenerImpuestosRTPorImpuesto(uint idImpuesto, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorImpuestosRT.ObtenerPorImpuesto");
            command["P_IdImpuesto"] = idImpuesto;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobanteProveedorImpuestosRT(dr);
        }
        #endregion ImpuestoRT

        #region Concepto
        /// <summary>
        /// Consulta la información del registro por el <paramref name="id"/> proporcionado.
        /// </summary>
        /// <param name="id">Identificador del registro</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Objeto de tipo ComprobanteProveedorConcepto con la información o null en caso de no existir.</returns>
        public static ComprobanteProveedorConcepto ObtenerConceptoPorId(uint id, DbConnection conexion = null)
        {
            ComprobanteProveedorConcepto registro = null;

            Command command = CommandsHelper.GetCommand("ComprobanteProveedorConceptos.ObtenerPorId");
            command["P_Id"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                    registro = new ComprobanteProveedorConcepto(dr);

            if (registro != null)
            {
                // The line item's taxes are read only after its own row was found and its reader
                // closed.
                registro.Impuestos = ObtenerImpuestosPorConcepto(id, conexion);
            }

            return registro;
        }

        /// <summary>
        /// Consulta la información del registro por el identificador del <paramref name="registro"/> proporcionado.
        /// </summary>
        /// <param name="registro">Registro a consultar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>true si se encontró el registro; de lo contrario false.</returns>
        public static bool ObtenerConceptoPorId(ComprobanteProveedorConcepto registro, DbConnection conexion = null)
        {
            bool resultado = false;

            Command command = CommandsHelper.GetCommand("ComprobanteProveedorConceptos.ObtenerPorId");
            command["P_Id"] = registro.Id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                {
                    registro.Extract(dr);
                    resultado = true;
                }

            if (resultado)
            {
                registro.Impuestos = ObtenerImpuestosPorConcepto(registro.Id, conexion);
            }

            return resultado;
        }

        /// <summary>
        /// Consulta la información los conceptos por los filtros proporcionados.
        /// </summary>
        /// <param name="lista_de_parametros_para_coleccion">One-dimensional array in base 64 for registers to be queried.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedorConceptos"/>.</returns>
        public static ComprobanteProveedorConceptos ObtenerConceptos(string lista_de_parametros_para_coleccion, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorConceptos.Obtener");
            command["lista_parametros"] = lista_de_parametros_para_coleccion;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobanteProveedorConceptos(dr);
        }

        /// <summary>
        /// Consulta la información los conceptos por los filtros proporcionados.
        /// </summary>
        /// <param name="idComprobante">Identificador del comprobante.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedorConceptos"/>.</returns>
        public static ComprobanteProveedorConceptos ObtenerConceptosPorComprobante(uint idComprobante, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorConceptos.ObtenerPorComprobante");
            command["P_IdComprobante"] = idComprobante;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobanteProveedorConceptos(dr);
        }

        #endregion Concepto

        #region Impuesto a Concepto
        /// <summary>
        /// Consulta la información del registro por el <paramref name="id"/> proporcionado.
        /// </summary>
        /// <param name="id">Identificador del registro</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Objeto de tipo ComprobanteProveedorConceptoImpuesto con la información o null en caso de no existir.</returns>
        public static ComprobanteProveedorConceptoImpuesto ObtenerImpuestoConceptoPorId(uint id, DbConnection conexion = null)
        {
            ComprobanteProveedorConceptoImpuesto registro = null;

            Command command = CommandsHelper.GetCommand("ComprobanteProveedorConceptoImpuestos.ObtenerPorId");
            command["P_Id"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                    registro = new ComprobanteProveedorConceptoImpuesto(dr);

            return registro;
        }

        /// <summary>
        /// Consulta la información del registro por el identificador del <paramref name="registro"/> proporcionado.
        /// </summary>
        /// <param name="registro">Registro a consultar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>true si se encontró el registro; de lo contrario false.</returns>
        public static bool ObtenerImpuestoConceptoPorId(ComprobanteProveedorConceptoImpuesto registro, DbConnection conexion = null)
        {
            bool resultado = false;

            Command command = CommandsHelper.GetCommand("ComprobanteProveedorConceptoImpuestos.ObtenerPorId");
            command["P_Id"] = registro.Id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                {
                    registro.Extract(dr);
                    resultado = true;
                }

            return resultado;
        }

        /// <summary>
        /// Consulta la información los impuestos por los filtros proporcionados.
        /// </summary>
        /// <param name="lista_de_parametros_para_coleccion">One-dimensional array in base 64 for registers to be queried.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedorConceptoImpuestos"/>.</returns>
        public static ComprobanteProveedorConceptoImpuestos ObtenerImpuestosConcepto(string lista_de_parametros_para_coleccion, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorConceptoImpuestos.Obtener");
            command["lista_parametros"] = lista_de_parametros_para_coleccion;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobanteProveedorConceptoImpuestos(dr);
        }

        /// <summary>
        /// Consulta la información los impuestos por los filtros proporcionados.
        /// </summary>
        /// <param name="idConcepto">Identificador del concepto.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedorConceptoImpuestos"/>.</returns>
        public static ComprobanteProveedorConceptoImpuestos ObtenerImpuestosPorConcepto(uint idConcepto, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorConceptoImpuestos.ObtenerPorConcepto");
            command["P_IdConcepto"] = idConcepto;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobanteProveedorConceptoImpuestos(dr);
        }
        #endregion Impuesto a Concepto

        #region SolicitudNC

        /// <summary>
        /// Consulta la información del registro por el <paramref name="id"/> proporcionado.
        /// </summary>
        /// <param name="id">Identificador del registro</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Objeto de tipo SolicitudNotaCredito con la información o null en caso de no existir.</returns>
        public static SolicitudNotaCredito ObtenerSolicitudNCPorId(uint id, DbConnection conexion = null)
        {
            SolicitudNotaCredito registro = null;

            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.ObtenerPorId");
            command["P_Id"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                    registro = new SolicitudNotaCredito(dr);

            if (registro != null)
            {
                // The children are read over the caller's connection, so a save in an open
                // transaction sees its own uncommitted rows.
                registro.Detalle = ObtenerSolicitudesNCDetallesPorSolicitud(registro.Id, conexion);
                registro.Comprobante = ObtenerComprobantePorSolicitud(registro.Id, conexion);
                registro.facaplicadas = ObtenerfacturasnotasdecreditoPoridSolicitud(registro.Id, conexion);
            }

            return registro;
        }

        /// <summary>
        /// Consulta la información del registro por el identificador del <paramref name="registro"/> proporcionado.
        /// </summary>
        /// <param name="registro">Registro a consultar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>true si se encontró el registro; de lo contrario false.</returns>
        public static bool ObtenerSolicitudNCPorId(SolicitudNotaCredito registro, DbConnection conexion = null)
        {
            bool resultado = false;

            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.ObtenerPorId");
            command["P_Id"] = registro.Id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                if (dr.Read())
                {
                    registro.Extract(dr);
                    resultado = true;
                }

            if (resultado)
            {
                registro.Detalle = ObtenerSolicitudesNCDetallesPorSolicitud(registro.Id, conexion);
                registro.Comprobante = ObtenerComprobantePorSolicitud(registro.Id, conexion);
                registro.facaplicadas = ObtenerfacturasnotasdecreditoPoridSolicitud(registro.Id, conexion);
            }

            return resultado;
        }

        /// <summary>
        /// Consulta la información las solicitudes por los filtros proporcionados.
        /// </summary>
        /// <param name="fechaInicial">Fecha inicial de la solicitud.</param>
        /// <param name="fechaFinal">Fecha final de la solicitud.</param>
        /// <param name="fechaEntregaInicial">Fecha inicial de la entrega.</param>
        /// <param name="fechaEntregaFinal">Fecha final de la entrega.</param>
        /// <param name="idOrigen">Identificador del origen de la solicitud.</param>
        /// <param name="idOrden">Identificador de la orden de compra para la solicitud.</param>
        /// <param name="factura">Factura para la solicitud.</param>
        /// <param name="serie">Serie de la factura.</param>
        /// <param name="folio">Folio de la factura</param>
        /// <param name="idProveedor">Identificador del proveedor para la solicitud.</param>
        /// <param name="referencia">Referencia de la solicitud.</param>
        /// <param name="observaciones">Observaciones de la solicitud.</param>
        /// <param name="porcentajeImpuesto">Valor del porcentaje del impuesto.</param>
        /// <param name="origen">Origen de la solicitud.</param>
        /// <param name="status">Status de la solicitud.</param>
        /// <param name="folioInicial">Folio inicial de la solicitud.</param>
        /// <param name="folioFinal">Folio final de la solicitud.</param>
        /// <param name="pagina">Página de registros que desea obtener. Si no se establece, la consulta traerá la totalidad de registros.</param>
        /// <param name="registros">Número de registros que desea obtener en la página.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="SolicitudesNotasCreditokeepPDF"/>.</returns>
        public static SolicitudesNotasCreditokeepPDF ObtenerSolicitudesNC(DateTime fechaInicial, DateTime fechaFinal, DateTime fechaEntregaInicial, DateTime fechaEntregaFinal, uint idOrigen, uint idOrden, string factura, string serie, string folio, uint idProveedor, uint referencia, string observaciones, decimal porcentajeImpuesto, SolicitudNCOrigen origen = SolicitudNCOrigen.Proveedores, SolicitudNCStatus status = SolicitudNCStatus.Todas, uint folioInicial = 0, uint folioFinal = 0, uint pagina = 0, uint registros = 0, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.ObtenerUltimate");
            command["P_FechaInicial"] = fechaInicial;
            command["P_FechaFinal"] = fechaFinal;
            command["P_FechaEntregaInicial"] = fechaEntregaInicial;
            command["P_FechaEntregaFinal"] = fechaEntregaFinal;
            command["P_IdOrigen"] = idOrigen;
            command["P_IdOrden"] = idOrden;
            command["P_Factura"] = factura;
            command["P_Serie"] = serie;
            command["P_Folio"] = folio;
            command["P_IdProveedor"] = idProveedor;
            command["P_Referencia"] = referencia;
            command["P_Observaciones"] = observaciones;
            command["P_PctImpuesto"] = porcentajeImpuesto;
            command["P_CveOrigen"] = SolicitudNCOrigenHelper.ToString(origen);
            command["P_CveStatus"] = SolicitudNCStatusHelper.ToString(status);
            command["P_FolioInicial"] = folioInicial;
            command["P_FolioFinal"] = folioFinal;
            command["P_Pagina"] = pagina;
            command["P_Registros"] = registros;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudesNotasCreditokeepPDF(dr);
        }

        /// <summary>
        /// Consulta la información de la solicitud por su referencia y origen.
        /// </summary>
        /// <param name="registro">Registro a consultar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>true si se encontró el registro; de lo contrario false.</returns>
        public static bool ObtenerPorReferenciaOrigen(SolicitudNotaCredito registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            bool resultado = false;

            // The lookup key is the pair Referencia plus origin key. The transaccion argument is
            // not passed to the command.
            Command command = CommandsHelper.GetCommand("SolicitudNotaCredito.ObtenerPorReferenciaOrigen");
            command["P_Referencia"] = registro.Referencia;
            command["P_CveOrigen"] = SolicitudNCOrigenHelper.ToString(registro.Origen);

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
            {
                if (dr.Read())
                {
                    registro.Extract(dr);
                    resultado = true;
                }
            }
            return resultado;
        }

        /// <summary>
        /// Consulta la información para el reporte de la solicitud proporcionada.
        /// </summary>
        /// <param name="id">Identificador del registro a obtener.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="Evlatia.Entities.GenPdf2s"/>.</returns>
        public static Evlatia.Entities.GenPdf2s GenReportedos(uint id, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ProveedoresDa.ObtenerNameUltimaterespnewsolosol");
            command["P_IdSolicitud"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new Evlatia.Entities.GenPdf2s(dr);
        }

        public static Evlatia.Entities.AntesGenPdf2s AntesGenReportedosidcom(uint id, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ProveedoresDa.AntesObtenerNameUltimateidc");
            command["P_IdSolicitud"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new Evlatia.Entities.AntesGenPdf2s(dr);
        }



        /// <summary>
        /// Consulta la información para el reporte de la solicitud proporcionada.
        /// </summary>
        /// <param name="id">Identificador del registro a obtener.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="Evlatia.Entities.GenPdf2s"/>.</returns>
        public static Evlatia.Entities.GenPdf2s GenReportedosidcom(uint id, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ProveedoresDa.ObtenerNameUltimateidc");
            command["P_IdSolicitud"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new Evlatia.Entities.GenPdf2s(dr);
        }

        public static Evlatia.Entities.ReporteGasTs ReporteGasparUno(uint idproveedor, string fecha1, string fecha2, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("Reportes.PagosGasUno");
            command["P_IdProveedor"] = idproveedor;
            command["P_Fecha1"] = fecha1;
            command["P_Fecha2"] = fecha2;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new Evlatia.Entities.ReporteGasTs(dr);
        }

        public static Evlatia.Entities.ReporteGasTTs ReporteGasparDos(uint idproveedor, uint IdCompras, string fecha1, string fecha2, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("Reportes.PagosGasDos");
            command["P_IdProveedor"] = idproveedor;
            command["P_IdCompras"] = IdCompras;
            command["P_Fecha1"] = fecha1;
            command["P_Fecha2"] = fecha2;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new Evlatia.Entities.ReporteGasTTs(dr);
        }

        public static Evlatia.Entities.ReporteGasTTs ReporteGasparTres(uint idproveedor, uint IdCompras, uint IdProveedor, uint IdSol, string fecha1, string fecha2, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("Reportes.PagosGasTres");
            command["P_IdProveedor"] = idproveedor;
            command["P_IdCompras"] = IdCompras;
            command["P_IdPagoProveedor"] = IdProveedor;
            command["P_IdSSol"] = IdSol;
            command["P_Fecha1"] = fecha1;
            command["P_Fecha2"] = fecha2;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new Evlatia.Entities.ReporteGasTTs(dr);
        }


        /// <summary>
        /// Consulta la información para el reporte de la solicitud aplicada a la compra proporcionada.
        /// </summary>
        /// <param name="id">Identificador de la solicitud.</param>
        /// <param name="idcompras">Identificador de la compra.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="Evlatia.Entities.GenPdf2s"/>.</returns>
        public static Evlatia.Entities.GenPdf2s GenReportedosidcomprassolosolicitudaplicada(uint id,uint idcompras, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ProveedoresDa.ObtenerNameUltimaterespsol");
            command["P_IdSolicitud"] = id;
            command["P_IdCompras"] = idcompras;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new Evlatia.Entities.GenPdf2s(dr);
        }
        /// <summary>
        /// Consulta todas las facturas del proveedor proporcionado.
        /// </summary>
        /// <param name="id">Identificador del proveedor.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="Evlatia.Entities.GenPdf2reporteVfVps"/>.</returns>
        public static Evlatia.Entities.GenPdf2reporteVfVps GenReporteFacturasVsolicitudesre(uint id, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ProveedoresDa.TenerTodasFacturasPorProveedor");
            command["P_IdProveedor"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new Evlatia.Entities.GenPdf2reporteVfVps(dr);
        }

        /// <summary>
        /// Consulta los pagos de la factura de la compra y el proveedor proporcionados.
        /// </summary>
        /// <param name="idcompras">Identificador de la compra.</param>
        /// <param name="id">Identificador del proveedor.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="Evlatia.Entities.GenPdf2reporteVfVps"/>.</returns>
        public static Evlatia.Entities.GenPdf2reporteVfVps GenReporteVariasFacturasdelProveedorre(uint idcompras, uint id, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ProveedoresDa.PorproveedorFacturaTodosPagos");
            command["P_IdCompras"] = idcompras;
            command["P_Idproveedor"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new Evlatia.Entities.GenPdf2reporteVfVps(dr);
        }

        #endregion SolicitudNC

        #region DetalleSolicitudNC
        /// <summary>
        /// Consulta la información del registro por el <paramref name="id"/> proporcionado.
        /// </summary>
        /// <param name="id">Identificador del registro</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Objeto de tipo SolicitudNCDetalle con la información o null en caso de no existir.</returns>
        public static SolicitudNCDetalle ObtenerSolicitudNCDetallePorId(uint id, DbConnection conexion = null)
        {
            // This region hands wrapper.Connection to ExecuteReader instead of the wrapper itself,
            // as the rest of the file does.
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCreditoDeta.ObtenerPorId");
            command["P_Id"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper.Connection, command))
                if (dr.Read())
                    return new SolicitudNCDetalle(dr);

            return null;
        }

        /// <summary>
        /// Consulta la información del registro por el identificador del <paramref name="registro"/> proporcionado.
        /// </summary>
        /// <param name="registro">Registro a consultar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>true si se encontró el registro; de lo contrario false.</returns>
        public static bool ObtenerSolicitudNCDetallePorId(SolicitudNCDetalle registro, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCreditoDeta.ObtenerPorId");
            command["P_Id"] = registro.Id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper.Connection, command))
                if (dr.Read())
                {
                    registro.Extract(dr);
                    return true;
                }

            return false;
        }

        public static bool ObtenerSolicitudNCfacturasPorId(uint id, SolicitudNotaCredito_facturas registro, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCreditofacturas.ObtenerPorId");
            command["P_Id"] = id;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper.Connection, command))
                if (dr.Read())
                {
                    registro.Extract(dr);
                    return true;
                }

            return false;
        }

        /// <summary>
        /// Consulta la información los detalles de las solicitudes por los filtros proporcionados.
        /// </summary>
        /// <param name="lista">One-dimensional array in base 64 for registers to be queried.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="SolicitudNCDetalles"/>.</returns>
        public static SolicitudNCDetalles ObtenerSolicitudesNCDetalles(string lista, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCreditoDeta.Obtener");
            command["P_Lista"] = lista;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper.Connection, command))
                return new SolicitudNCDetalles(dr);
        }

        /// <summary>
        /// Consulta la información los detalles de las solicitudes por los filtros proporcionados.
        /// </summary>
        /// <param name="idSolicitud">Identificador de la solicitud.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="SolicitudNCDetalles"/>.</returns>
        public static SolicitudNCDetalles ObtenerSolicitudesNCDetallesPorSolicitud(uint idSolicitud, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCreditoDeta.ObtenerPorSolicitud");
            command["P_IdSolicitud"] = idSolicitud;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper.Connection, command))
                return new SolicitudNCDetalles(dr);
        }

        /// <summary>
        /// Consulta la información los detalles de las solicitudes por el artículo proporcionado.
        /// </summary>
        /// <param name="idSolicitud">Identificador de la solicitud.</param>
        /// <param name="idArticulo">Identificador del artículo.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="SolicitudNCDetalle"/>.</returns>
        public static SolicitudNCDetalle ObtenerSolicitudNCDetallePorArticulo(uint idSolicitud, uint idArticulo, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCreditoDeta.ObtenerPorArticulo");
            command["P_IdSolicitud"] = idSolicitud;
            command["P_IdArticulo"] = idArticulo;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper.Connection, command))
                if (dr.Read())
                    return new SolicitudNCDetalle(dr);

            return null;
        }
        #endregion DetalleSolicitudNC

        #region Notas de Crédito

        /// <summary>
        /// Consulta los registros de las notas crédito del la entidad Comprobantes del Proveedor en Compras.
        /// </summary>
        /// <param name="idCompra">Identificador de la compra.</param>
        /// <param name="conexion">Conexión de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobantesProveedor"/></returns>
        public static ComprobantesProveedor ObtenerNotasCreditoPorCompra(uint idCompra, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.ObtenerNotasCreditoPorCompra");
            command["P_IdCompra"] = idCompra;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobantesProveedor(dr);
        }

        /// <summary>
        /// Aplica las notas de crédito a un comprobante determinado y por un monto aplicado registrando un pago de recurso.
        /// </summary>
        /// <param name="idNota">Identificador de la nota de crédito.</param>
        /// <param name="idPago">Identificador del pago.</param>
        /// <param name="idUsuario">Identificador del usuario.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/></returns>
        public static bool AplicarNotaCredito(uint idNota, uint idPago, uint idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.AplicarNotaCredito");
            command["P_IdNota"] = idNota;
            command["P_IdPago"] = idPago;
            command["P_IdUsuario"] = idUsuario;

            // TryCommit runs the command and commits through the given connection or transaction.
            // Its bool is the only result reported.
            return command.TryCommit(Globales.ConnectionString, conexion, transaccion);
        }

        #endregion Notas de Crédito

        /// <summary>
        /// Guarda la información de los comprobantes del proveedor por los conceptos proporcionados.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="tipo">Tipo de Comprobante.</param>
        /// <param name="idCompra">Identificador de la compra.</param>
        /// <param name="emisor">RFC del emisor del CFDI.</param>
        /// <param name="fecha">Fecha del CFDI.</param>
        /// <param name="serie">Serie del CFDI.</param>
        /// <param name="folio">Folio del CFDI.</param>
        /// <param name="uUID">UUID del CFDI.</param>
        /// <param name="relacionado">UUID del<paramref name="relacionado"/> relacionado al CFDI</param>
        /// <param name="descuento">Decuento del CFDI.</param>
        /// <param name="moneda">Moneda utilizado en el CFDI.</param>
        /// <param name="subtotal">Subtotal del CFDI.</param>
        /// <param name="tipoCambio">Tipo de cambio utilizado en el CFDI.</param>
        /// <param name="total">Total del CFDI.</param>
        /// <param name="version">Versión del CFDI.</param>
        /// <param name="idUsuario">Identificador del usuario.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedor"/>.</returns>
        public static ComprobanteProveedor GuardarComprobanteProveedor(uint id, TipoComprobanteProveedor tipo, uint idCompra, string emisor, DateTime fecha, string serie, string folio, string uUID, string relacionado, decimal descuento, decimal moneda, decimal subtotal, decimal tipoCambio, decimal total, string version, uint idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.Guardar");
            command["P_Id"] = id;
            command["P_CveTipo"] = TipoComprobanteProveedorHelper.ToString(tipo);
            // A purchase id of 0 is stored as NULL, so an unassigned comprobante has no purchase
            // reference rather than a reference to id 0.
            command["P_IdCompra"] = (idCompra > 0) ? idCompra : Convert.DBNull;
            command["P_Emisor"] = emisor;
            command["P_Fecha"] = fecha;
            command["P_Serie"] = serie;
            command["P_Folio"] = folio;
            command["P_UUID"] = uUID;
            command["P_Relacionado"] = relacionado;
            command["P_Descuento"] = descuento;
            command["P_Moneda"] = moneda;
            command["P_Subtotal"] = subtotal;
            command["P_TipoCambio"] = tipoCambio;
            command["P_Total"] = total;
            command["P_Version"] = version;
            command["P_IdUsuario"] = idUsuario;

            // The wrapper either joins the caller's transaction or opens its own. The re-read
            // below runs inside the using block on the same connection, so it sees the row just
            // written.
            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                // P_Id is sent as 0 for a new record or as the existing id for an update. The
                // procedure returns the resulting id through it, and 0 means nothing was saved.
                id = command.GetUInt(wrapper, "P_Id");

                // The saved record is read back so that values set by the database, and the child
                // collections, come back with it.
                if (id != 0)
                    return ObtenerComprobantePorId(id, wrapper.Connection);
            }
            return null;
        }

        /// <summary>
        /// Guarda la información de los comprobantes del proveedor por los conceptos proporcionados.
        /// </summary>
        /// <param name="registro">Registro a guardar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/>.</returns>
        public static bool GuardarComprobanteProveedor(ComprobanteProveedor registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.Guardar");
            command["P_Id"] = registro.Id;
            command["P_CveTipo"] = TipoComprobanteProveedorHelper.ToString(registro.Tipo);
            command["P_IdCompra"] = (registro.IdCompra > 0) ? registro.IdCompra : Convert.DBNull;
            command["P_Emisor"] = registro.Emisor;
            command["P_Fecha"] = registro.Fecha;
            command["P_Serie"] = registro.Serie;
            command["P_Folio"] = registro.Folio;
            command["P_UUID"] = registro.UUID;
            command["P_Relacionado"] = registro.Relacionado;
            command["P_Descuento"] = registro.Descuento;
            command["P_Moneda"] = registro.Moneda;
            command["P_Subtotal"] = registro.Subtotal;
            command["P_TipoCambio"] = registro.TipoCambio;
            command["P_Total"] = registro.Total;
            command["P_Version"] = registro.Version;
            command["P_IdUsuario"] = registro.ModificadoPor;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                // The caller's Id is overwritten with the returned id before the re-read. A failed
                // save therefore leaves Id at 0.
                registro.Id = command.GetUInt(wrapper, "P_Id");

                if (registro.Id != 0)
                    return ObtenerComprobantePorId(registro, wrapper.Connection);
            }
            return false;
        }

        /// <summary>
        /// Guarda la información del comprobante del proveedor por los impuestos proporcionados.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="idFactura">Identificador de la factura del comprobante del proveedor.</param>
        /// <param name="totalImpuestosRetenidos">Total de impuestos retenidos del CFDI.</param>
        /// <param name="totalImpuestosTrasladados">Total de impuestos trasladados del CFDI.</param>
        /// <param name="idUsuario">Identificador del usuario.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedorImpuesto"/></returns>
        public static ComprobanteProveedorImpuesto GuardarImpuestoComprobante(uint id, uint idFactura, decimal totalImpuestosRetenidos, decimal totalImpuestosTrasladados, uint idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorImpuestos.Guardar");
            command["P_Id"] = id;
            command["P_IdFactura"] = idFactura;
            command["P_TotalImpuestosRetenidos"] = totalImpuestosRetenidos;
            command["P_TotalImpuestosTrasladados"] = totalImpuestosTrasladados;
            command["P_IdUsuario"] = idUsuario;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                id = command.GetUInt(wrapper, "P_Id");

                if (id != 0)
                    return ObtenerImpuestoComprobantePorId(id, wrapper.Connection);
            }
            return null;
        }

        /// <summary>
        /// Guarda la información del comprobante del proveedor por los impuestos proporcionados.
        /// </summary>
        /// <param name="registro">Registro a guardar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/></returns>
        public static bool GuardarImpuestoComprobante(ComprobanteProveedorImpuesto registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorImpuestos.Guardar");
            command["P_Id"] = registro.Id;
            command["P_IdFactura"] = registro.IdComprobanteProveedor;
            command["P_TotalImpuestosRetenidos"] = registro.TotalImpuestosRetenidos;
            command["P_TotalImpuestosTrasladados"] = registro.TotalImpuestosTrasladados;
            command["P_IdUsuario"] = registro.ModificadoPor;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                // Same pattern as the comprobante save: 0 means not saved, otherwise the tax and
                // its RT entries are reloaded into the caller's object.
                registro.Id = command.GetUInt(wrapper, "P_Id");

                if (registro.Id != 0)
                    return ObtenerImpuestoComprobantePorId(registro, wrapper.Connection);
            }
            return false;
        }

        /// <summary>
        /// Guarda la información los impuestos de los comprobantes del proveedor por los conceptos del CFDI proporcionado.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="idFacturaImpuestos">Identificador de la factura de impuestos del comprobante del proveedor.</param>
        /// <param name="tipo">Tipo de Impuesto.</param>
        /// <param name="impuesto">Impuesto del CFDI.</param>
        /// <param name="tipoFactor">Tipo de factor del CFDI.</param>
        /// <param name="tasaOCuota">Tasa o cuota del CFDI.</param>
        /// <param name="importe">Importe del CFDI.</param>
        /// <param name="idUsuario">Identificador del usuario.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedorImpuestoRT"/>.</returns>
        public static ComprobanteProveedorImpuestoRT GuardarImpuestoRT(uint id, uint idFacturaImpuestos, TipoImpuesto tipo, string impuesto, string tipoFactor, decimal tasaOCuota, decimal importe, uint idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorImpuestosRT.Guardar");
            command["P_Id"] = id;
            command["P_IdFacturaImpuestos"] = idFacturaImpuestos;
            command["P_CveTipo"] = TipoImpuestoHelper.ToString(tipo);
            command["P_Impuesto"] = impuesto;
            command["P_TipoFactor"] = tipoFactor;
            command["P_TasaOCuota"] = tasaOCuota;
            command["P_Importe"] = importe;
            command["P_IdUsuario"] = idUsuario;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                id = command.GetUInt(wrapper, "P_Id");

                if (id != 0)
                    return ObtenerImpuestoRTPorId(id, wrapper.Connection);
            }
            return null;
        }

        /// <summary>
        /// Guarda la información los impuestos de los comprobantes del proveedor por los conceptos del CFDI proporcionado.
        /// </summary>
        /// <param name="registro">Registro a guardar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/>.</returns>
        public static bool GuardarImpuestoRT(ComprobanteProveedorImpuestoRT registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorImpuestosRT.Guardar");
            command["P_Id"] = registro.Id;
            command["P_IdFacturaImpuestos"] = registro.IdComprobanteProveedorImpuesto;
            command["P_CveTipo"] = TipoImpuestoHelper.ToString(registro.Tipo);
            command["P_Impuesto"] = registro.Impuesto;
            command["P_TipoFactor"] = registro.TipoFactor;
            command["P_TasaOCuota"] = registro.TasaOCuota;
            command["P_Importe"] = registro.Importe;
            command["P_IdUsuario"] = registro.ModificadoPor;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                // Only the RT row itself is re-read. The RT object has no children to load.
                registro.Id = command.GetUInt(wrapper, "P_Id");

                if (registro.Id != 0)
                    return ObtenerImpuestoRTPorId(registro, wrapper.Connection);
            }
            return false;
        }

        /// <summary>
        /// Guarda la información de los comprobantes del proveedor por los conceptos del CFDI proporcionado.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="idFactura">Identificador de la factura del comprobante del proveedor.</param>
        /// <param name="cantidad">Cantidad del CFDI.</param>
        /// <param name="claveProdServ">Clave del producto del CFDI.</param>
        /// <param name="claveUnidad">Clave de unidad del CFDI.</param>
        /// <param name="descripcion">Descripción del CFDI.</param>
        /// <param name="descuento">Descuento del CFDI.</param>
        /// <param name="importe">Importe del CFDI.</param>
        /// <param name="valorUnitario">Valor unitario del CFDI.</param>
        /// <param name="idUsuario">Identificador del usuario.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedorConcepto"/>.</returns>
        public static ComprobanteProveedorConcepto GuardarComprobanteProveedorConcepto(uint id, uint idFactura, decimal cantidad, string claveProdServ, string claveUnidad, string descripcion, decimal descuento, decimal importe, decimal valorUnitario, uint idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorConceptos.Guardar");
            command["P_Id"] = id;
            command["P_IdFactura"] = idFactura;
            command["P_Cantidad"] = cantidad;
            command["P_ClaveProdServ"] = claveProdServ;
            command["P_ClaveUnidad"] = claveUnidad;
            command["P_Descripcion"] = descripcion;
            command["P_Descuento"] = descuento;
            command["P_Importe"] = importe;
            command["P_ValorUnitario"] = valorUnitario;
            command["P_IdUsuario"] = idUsuario;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                id = command.GetUInt(wrapper, "P_Id");

                if (id != 0)
                    return ObtenerConceptoPorId(id, wrapper.Connection);
            }
            return null;
        }

        /// <summary>
        /// Guarda la información del comprobante del proveedor por el concepto proporcionado.
        /// </summary>
        /// <param name="registro">Registro a guardar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/>.</returns>
        public static bool GuardarComprobanteProveedorConcepto(ComprobanteProveedorConcepto registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorConceptos.Guardar");
            command["P_Id"] = registro.Id;
            command["P_IdFactura"] = registro.IdFactura;
            command["P_Cantidad"] = registro.Cantidad;
            command["P_ClaveProdServ"] = registro.ClaveProdServ;
            command["P_ClaveUnidad"] = registro.ClaveUnidad;
            command["P_Descripcion"] = registro.Descripcion;
            command["P_Descuento"] = registro.Descuento;
            command["P_Importe"] = registro.Importe;
            command["P_ValorUnitario"] = registro.ValorUnitario;
            command["P_IdUsuario"] = registro.ModificadoPor;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                // A successful save reloads the line item together with its taxes.
                registro.Id = command.GetUInt(wrapper, "P_Id");

                if (registro.Id != 0)
                    return ObtenerConceptoPorId(registro, wrapper.Connection);
            }
            return false;
        }

        /// <summary>
        /// Guarda la información del impuesto al concepto del CFDI proporcionado.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="idConcepto">Identificador del concepto del comprobante del proveedor.</param>
        /// <param name="tipo">Tipo del Impuesto.</param>
        /// <param name="baseImpuesto">Base del impuesto del CFDI.</param>
        /// <param name="impuesto">Impuesto del CFDI.</param>
        /// <param name="tipoFactor">Tipo de factor del CFDI.</param>
        /// <param name="tasaOCuota">Tasa o cuota del CFDI.</param>
        /// <param name="importe">Importe del CFDI.</param>
        /// <param name="idUsuario">Identificador del usuario.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedorConceptoImpuesto"/>.</returns>
        public static ComprobanteProveedorConceptoImpuesto GuardarComprobanteProveedorConceptoImpuesto(uint id, uint idConcepto, TipoImpuesto tipo, decimal baseImpuesto, string impuesto, string tipoFactor, decimal tasaOCuota, decimal importe, uint idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorConceptoImpuestos.Guardar");
            command["P_Id"] = id;
            command["P_IdConcepto"] = idConcepto;
            command["P_CveTipo"] = TipoImpuestoHelper.ToString(tipo);
            command["P_Base"] = baseImpuesto;
            command["P_Impuesto"] = impuesto;
            command["P_TipoFactor"] = tipoFactor;
            command["P_TasaOCuota"] = tasaOCuota;
            command["P_Importe"] = importe;
            command["P_IdUsuario"] = idUsuario;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                id = command.GetUInt(wrapper, "P_Id");

                if (id != 0)
                    return ObtenerImpuestoConceptoPorId(id, wrapper.Connection);
            }
            return null;
        }

        /// <summary>
        /// Guarda la información del impuesto al concepto del CFDI proporcionado.
        /// </summary>
        /// <param name="registro">Registro a guardar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/>.</returns>
        public static bool GuardarComprobanteProveedorConceptoImpuesto(ComprobanteProveedorConceptoImpuesto registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedorConceptoImpuestos.Guardar");
            command["P_Id"] = registro.Id;
            command["P_IdConcepto"] = registro.IdComprobanteProveedorConcepto;
            command["P_CveTipo"] = TipoImpuestoHelper.ToString(registro.Tipo);
            command["P_Base"] = registro.Base;
            command["P_Impuesto"] = registro.Impuesto;
            command["P_TipoFactor"] = registro.TipoFactor;
            command["P_TasaOCuota"] = registro.TasaOCuota;
            command["P_Importe"] = registro.Importe;
            command["P_IdUsuario"] = registro.ModificadoPor;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                registro.Id = command.GetUInt(wrapper, "P_Id");

                if (registro.Id != 0)
                    return ObtenerImpuestoConceptoPorId(registro, wrapper.Connection);
            }
            return false;
        }

        /// <summary>
        /// Guarda la información de la solicitud de nota de crédito por los datos proporcionados.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="idOrigen">Identificador del origen de la solicitud.</param>
        /// <param name="idOrden">Identificador de la orden de compra de la solicitud.</param>
        /// <param name="fecha">Fecha de la solicitud.</param>
        /// <param name="idProveedor">Identificador del proveedor de la solicitud.</param>
        /// <param name="referencia">Referencia de la solicitud.</param>
        /// <param name="totalArticulos">Total de los artículos de la solicitud.</param>
        /// <param name="observaciones">Observaciones de la solicitud.</param>
        /// <param name="pctImpuesto">Valor del porcentaje del impuesto.</param>
        /// <param name="importe">Importe de la solicitud.</param>
        /// <param name="impuesto">Impuesto  de la solicitud.</param>
        /// <param name="cveOrigen">Origen de la solicitud.</param>
        /// <param name="cveStatus">Status de la solicitud.</param>
        /// <param name="idUsuario">Identificador del usuario.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="SolicitudNotaCredito"/>.</returns>
        public static SolicitudNotaCredito GuardarSolicitudNC(uint id, uint idOrigen, uint idOrden, DateTime fecha, uint idProveedor, int referencia, int totalArticulos, string observaciones, decimal pctImpuesto, decimal importe, decimal impuesto, SolicitudNCOrigen cveOrigen, SolicitudNCStatus cveStatus, uint idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.Guardar");
            command["P_Id"] = id;
            // Optional foreign keys (origin, order, supplier, reference) are written as NULL when
            // 0 or less. For example, referencia = 0 is stored as NULL, not 0.
            command["P_IdOrigen"] = (idOrigen > 0) ? idOrigen : Convert.DBNull;
            command["P_IdOrden"] = (idOrden > 0) ? idOrden : Convert.DBNull;
            command["P_Fecha"] = fecha;
            command["P_IdProveedor"] = (idProveedor > 0) ? idProveedor : Convert.DBNull;
            // Referencia is an int here, so any negative value is also stored as NULL.
            command["P_Referencia"] = (referencia > 0) ? referencia : Convert.DBNull;
            command["P_TotalArticulos"] = totalArticulos;
            command["P_Observaciones"] = observaciones;
            command["P_PctImpuesto"] = pctImpuesto;
            command["P_Impuesto"] = impuesto;
            command["P_Importe"] = importe;
            command["P_CveOrigen"] = SolicitudNCOrigenHelper.ToString(cveOrigen);
            command["P_CveStatus"] = SolicitudNCStatusHelper.ToString(cveStatus);
            command["P_IdUsuario"] = idUsuario;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                id = command.GetUInt(wrapper, "P_Id");

                if (id != 0)
                    return ObtenerSolicitudNCPorId(id, wrapper.Connection);
            }
            return null;
        }

        /// <summary>
        /// Guarda la información de la solicitud de nota de crédito por los datos proporcionados.
        /// </summary>
        /// <param name="registro">Registro a guardar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/>.</returns>
        public static bool GuardarSolicitudNC(SolicitudNotaCredito registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.Guardar");
            command["P_Id"] = registro.Id;
            // In this overload IdOrigen is sent as given, so 0 reaches the procedure as 0 rather
            // than NULL.
            command["P_IdOrigen"] = registro.IdOrigen;
            command["P_IdOrden"] = (registro.IdOrden > 0) ? registro.IdOrden : Convert.DBNull;
            command["P_Fecha"] = registro.Fecha;
            command["P_IdProveedor"] = (registro.IdProveedor > 0) ? registro.IdProveedor : Convert.DBNull;
            command["P_Referencia"] = (registro.Referencia > 0) ? registro.Referencia : Convert.DBNull;
            command["P_TotalArticulos"] = registro.TotalArticulos;
            command["P_Observaciones"] = registro.Observaciones;
            command["P_PctImpuesto"] = registro.PorcentajeImpuesto;
            command["P_Impuesto"] = registro.Impuesto;
            command["P_Importe"] = registro.Importe;
            command["P_CveOrigen"] = SolicitudNCOrigenHelper.ToString(registro.Origen);
            command["P_CveStatus"] = SolicitudNCStatusHelper.ToString(registro.Status);
            command["P_IdUsuario"] = registro.ModificadoPor;
            

            // A successful save re-reads through the object overload, which refreshes Detalle,
            // Comprobante and facaplicadas.
            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                registro.Id = command.GetUInt(wrapper, "P_Id");

                if (registro.Id != 0)
                    return ObtenerSolicitudNCPorId(registro, wrapper.Connection);
            }
            return false;
        }

        /// <summary>
        /// Guarda la información del detalle de la solicitud de nota de crédito por los datos proporcionados.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="idSolicitud">Identificador de la solicitud</param>
        /// <param name="idArticulo">Identificador del artículo</param>
        /// <param name="cantidad">Cantidad de artículos</param>
        /// <param name="unitario">Precio unitario del artículo</param>
        /// <param name="impuesto">Impuesto total</param>
        /// <param name="importe">Importe total</param>
        /// <param name="idMotivoCambio">Identificador del motivo de cambio</param>
        /// <param name="status">Status del registro</param>
        /// <param name="idUsuario">Identificador del usuario.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="SolicitudNCDetalle"/>.</returns>
        public static SolicitudNCDetalle GuardarSolicitudNCDetalle(uint id, uint idSolicitud, uint idArticulo, uint cantidad, decimal unitario, decimal impuesto, decimal importe, uint idMotivoCambio, Status status, uint idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCreditoDeta.Guardar");
            command["P_Id"] = id;
            command["P_IdSolicitud"] = idSolicitud;
            command["P_IdArticulo"] = idArticulo;
            command["P_Cantidad"] = cantidad;
            command["P_Unitario"] = unitario;
            command["P_Impuesto"] = impuesto;
            command["P_Importe"] = importe;
            // A change-reason id of 0 becomes NULL, so a detail without a reason carries no
            // reference.
            command["P_IdMotivoCambio"] = (idMotivoCambio > 0) ? idMotivoCambio : Convert.DBNull;
            command["P_CveStatus"] = StatusHelper.ToString(status);
            command["P_IdUsuario"] = idUsuario;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                id = command.GetUInt(wrapper, "P_Id");

                if (id != 0)
                    return ObtenerSolicitudNCDetallePorId(id, wrapper.Connection);
            }
            return null;
        }

        /// <summary>
        /// Guarda la información del detalle de la solicitud de nota de crédito por los datos proporcionados.
        /// </summary>
        /// <param name="registro">Registro a guardar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/>.</returns>
        public static bool GuardarSolicitudNCDetalle(SolicitudNCDetalle registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCreditoDeta.Guardar");
            command["P_Id"] = registro.Id;
            command["P_IdSolicitud"] = registro.IdSolicitud;
            command["P_IdArticulo"] = registro.IdArticulo;
            command["P_Cantidad"] = registro.Cantidad;
            command["P_Unitario"] = registro.Unitario;
            command["P_Impuesto"] = registro.Impuesto;
            command["P_Importe"] = registro.Importe;
            command["P_IdMotivoCambio"] = (registro.IdMotivoCambio > 0) ? registro.IdMotivoCambio : Convert.DBNull;
            command["P_CveStatus"] = StatusHelper.ToString(registro.Status);
            command["P_IdUsuario"] = registro.ModificadoPor;



            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                registro.Id = command.GetUInt(wrapper, "P_Id");

                if (registro.Id != 0)
                    return ObtenerSolicitudNCDetallePorId(registro, wrapper.Connection);
            }
            return false;
        }

        public static bool GuardarSolicitudNCfactura(PagoProveedor registro, uint idsolicitud, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCreditofacturas.Guardar");
            // P_Id is fixed at 0, so every call asks for a new link row between the request and
            // the invoice.
            command["P_Id"] = 0;
            command["P_IdSolicitud"] = idsolicitud;
            command["P_Factura"] = registro.Factura;
            command["P_Idcompra"] = registro.IdCompra;
            command["P_IdUsuario"] = registro.ModificadoPor;
            
            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                var registro2 = new SolicitudNotaCredito_facturas();
                // The returned id of the new link row is written into the PagoProveedor's Id,
                // replacing the value it held.
                registro.Id = command.GetUInt(wrapper, "P_Id");

                // The result is true only when the link row could be read back by its new id.
                if (registro.Id != 0)
                    return ObtenerSolicitudNCfacturasPorId(registro.Id, registro2, wrapper.Connection);
            }
            return false;
        }


        public static bool eliminarSolicitudNCfactura(uint id,string factura, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("Solicitudncfacturasapagar.EliminarPorIdsolicitudfactura");
            command["P_Idsolicitud"] = id;
            command["P_factura"] = factura;
            // P_RowCount starts at 0 and is filled by the procedure. A nonzero value means at
            // least one link row was removed.
            command["P_RowCount"] = 0;

            // GetUIntWithCommit commits its own work unless a transaction is passed in.
            return command.GetUIntWithCommit(Globales.ConnectionString, "P_RowCount", conexion, transaccion) != 0;
        }

        /// <summary>
        /// Consulta la información los comprobantes por los filtros proporcionados.
        /// </summary>
        /// <param name="idProveedor">Identificador del proveedor al que están asignados los comprobantes.</param>
        /// <param name="rfc">RFC del proveedor.</param>
        /// <param name="tipo">Tipo de comprobante del proveedor.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobantesProveedor"/>.</returns>
        public static ComprobantesProveedor ObtenerComprobantesParaAsignar(uint idProveedor, string rfc, TipoComprobanteProveedor tipo = TipoComprobanteProveedor.Ingreso, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.ObtenerParaAsignar");
            command["P_IdProveedor"] = idProveedor;
            command["P_RFC"] = rfc;
            command["P_CveTipo"] = TipoComprobanteProveedorHelper.ToString(tipo);

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobantesProveedor(dr);
        }

        /// <summary>
        /// Consulta la información los comprobantes por los filtros proporcionados.
        /// </summary>
        /// <param name="FechaInicial">Fecha de inicio para filtrar los comprobantes.</param>
        /// <param name="Fechafinal">Fecha de fin para filtrar los comprobantes.</param>
        /// <param name="tipo">Tipo de comprobante del proveedor.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobantesProveedorC"/>.</returns>
        public static ComprobantesProveedorC ComprobantesProveedorObtenerportipoyfecha(DateTime FechaInicial, DateTime Fechafinal, TipoComprobanteProveedor tipo, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.Obtenerportipoyfecha");
            command["P_fechaini"] = FechaInicial;
            command["P_fechafin"] = Fechafinal;
            command["P_CveTipo"] = TipoComprobanteProveedorHelper.ToString(tipo);

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobantesProveedorC(dr);
        }

        /// <summary>
        /// Consulta los comprobantes relacionados a la factura proporcionada.
        /// </summary>
        /// <param name="idfactura">Identificador de la factura con la que se filtra.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobanteProveedorrelacionados"/>.</returns>
        public static ComprobanteProveedorrelacionados ComprobantesProveedorObtenerrelacionados(int idfactura, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.Obtenerrelacionados");
            command["P_idfactura"] = idfactura;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobanteProveedorrelacionados(dr);
        }

        public static ComprobantesProveedor ObtenerComprobantesParaAsignarDOS(uint idProveedor, string rfc, TipoComprobanteProveedor tipo = TipoComprobanteProveedor.Ingreso, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.ObtenerParaAsignarDOS");
            command["P_IdProveedor"] = idProveedor;
            command["P_RFC"] = rfc;
            command["P_CveTipo"] = TipoComprobanteProveedorHelper.ToString(tipo);

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobantesProveedor(dr);
        }


        /// <summary>
        /// Asigna la solicitud de nota de crédito a un determinado comprobante del proveedor.
        /// </summary>
        /// <param name="IdCcomprobantess">Identificador del comprobante del proveedor.</param>
        /// <param name="idSolicitud">Identificador de la solicitud de nota de crédito.</param>
        /// <param name="usardesoporteeniarmontocfdi">Monto referente al soporte que se empleó en el CFDI.</param>
        /// <param name="montoasolventar">Monto total de la solicitud.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="SolicitudesNotasCreditokeep"/>.</returns>
        public static SolicitudesNotasCreditokeep AsignarComprobanteSolicitudDOS(uint IdCcomprobantess, uint idSolicitud,decimal usardesoporteeniarmontocfdi, decimal montoasolventar, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.AsignarComprobante2Ultimate");
            command["P_IdComprobante"] = IdCcomprobantess;
            command["P_IdSolicitud"] = idSolicitud;
            // The CFDI amount and the balance to settle are passed separately. The result set
            // describes the outcome of the assignment.
            command["P_MontoCFDI"] = usardesoporteeniarmontocfdi;
            command["P_MontoSaldo"] = montoasolventar;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudesNotasCreditokeep(dr);
        }

        /// <summary>
        /// Consulta la información los comprobantes por los filtros proporcionados.
        /// </summary>
        /// <param name="tipo">Tipo de comprobante del proveedor.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Retorna <see cref="ComprobantesProveedor"/>.</returns>
        public static ComprobantesProveedor ObtenerComprobantesParaAsignarNc(TipoComprobanteProveedor tipo = TipoComprobanteProveedor.Ingreso, DbConnection conexion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.ObtenerParaAsignarNc");
            command["P_CveTipo"] = TipoComprobanteProveedorHelper.ToString(tipo);

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobantesProveedor(dr);
        }

        /// <summary>
        /// Asigna el comprobante del proveedor a un pedido determinado.
        /// </summary>
        /// <param name="idCompra">Identificador de la compra.</param>
        /// <param name="idComprobante">Identificador del comprobante del proveedor.</param>
        /// <param name="idUsuario">Identificador del usuario.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/>.</returns>
        public static bool AsignarComprobante(uint idCompra, uint idComprobante, uint idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ComprobanteProveedor.Asignar");
            command["P_IdCompra"] = idCompra;
            command["P_IdComprobante"] = idComprobante;
            command["P_IdUsuario"] = idUsuario;

            // The result is true only when the statement changed at least one row. Assigning an
            // already-assigned pair that changes nothing returns false.
            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            using (IDataReader dr = SqlHelper.ExecuteReader(wrapper.Connection, command))
                return dr.RecordsAffected > 0;
        }

        public static bool ProcesarSolicitudNC(uint idSolicitud, uint idComprobante, decimal SaldoADescontarSol, decimal SoportedeCFDI, uint idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.ProcesarUltimate");
            command["P_IdSolicitud"] = idSolicitud;
            command["P_IdComprobante"] = idComprobante;
            command["P_SaldoADescontarSol"] = SaldoADescontarSol;
            command["P_SoportedeCFDI"] = SoportedeCFDI;
            command["P_Usuario"] = idUsuario;
            // P_RowCount is an output parameter. Processing counts as successful only when the
            // procedure reports a nonzero count.
            command["P_RowCount"] = 0;

            // Reading the output value through the auto-commit wrapper is what executes the
            // procedure inside the joined or owned transaction.
            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
                return command.GetUInt(wrapper, "P_RowCount") != 0;
        }

        /// <summary>
        /// Asigna el comprobante del proveedor a una solicitud determinada.
        /// </summary>
        /// <param name="idSolicitud">Identificador de la solicitud.</param>
        /// <param name="idComprobante">Identificador del comprobante del proveedor.</param>
        /// <param name="SaldoADescontarSol">Saldo a descontar.</param>
        /// <param name="SoportedeCFDI">Monto Soporte de cfdi.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/>.</returns>
        public static bool AsignarComprobanteSolicitudSOLCFDI(uint idSolicitud, uint idComprobante, decimal SaldoADescontarSol, decimal SoportedeCFDI, DbConnection conexion = null, DbTransaction transaccion = null)
        {

            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.AsignarComprobantesolcfdiUltimate");
            command["P_IdSolicitud"] = idSolicitud;
            command["P_IdComprobante"] = idComprobante;
            command["P_SaldoADescontarSol"] = SaldoADescontarSol;
            command["P_SoportedeCFDI"] = SoportedeCFDI;

            // RecordsAffected reflects rows changed by the statement, not rows returned. It is
            // read before the reader is disposed.
            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper.Connection, command))
                return dr.RecordsAffected > 0;
        }

        /// <summary>
        /// Guarda la información de la solicitud de nota de crédito por los datos proporcionados.
        /// </summary>
        /// <param name="registro">Registro a guardar.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/>.</returns>
        public static bool GuardarSolicitudNCCFDI(SolicitudNotaCredito registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Same parameter mapping as GuardarSolicitudNC, but runs the GuardarUltimate
            // procedure. IdOrigen is again sent as given.
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.GuardarUltimate");
            command["P_Id"] = registro.Id;
            command["P_IdOrigen"] = registro.IdOrigen;
            command["P_IdOrden"] = (registro.IdOrden > 0) ? registro.IdOrden : Convert.DBNull;
            command["P_Fecha"] = registro.Fecha;
            command["P_IdProveedor"] = (registro.IdProveedor > 0) ? registro.IdProveedor : Convert.DBNull;
            command["P_Referencia"] = (registro.Referencia > 0) ? registro.Referencia : Convert.DBNull;
            command["P_TotalArticulos"] = registro.TotalArticulos;
            command["P_Observaciones"] = registro.Observaciones;
            command["P_PctImpuesto"] = registro.PorcentajeImpuesto;
            command["P_Impuesto"] = registro.Impuesto;
            command["P_Importe"] = registro.Importe;
            command["P_CveOrigen"] = SolicitudNCOrigenHelper.ToString(registro.Origen);
            command["P_CveStatus"] = SolicitudNCStatusHelper.ToString(registro.Status);
            command["P_IdUsuario"] = registro.ModificadoPor;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                registro.Id = command.GetUInt(wrapper, "P_Id");

                if (registro.Id != 0)
                    return ObtenerSolicitudNCPorId(registro, wrapper.Connection);
            }
            return false;
        }

        /// <summary>
        /// Asigna el comprobante del proveedor a una solicitud determinada.
        /// </summary>
        /// <param name="idSolicitud">Identificador de la solicitud.</param>
        /// <param name="idComprobante">Identificador del comprobante del proveedor.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/>.</returns>
        public static bool AsignarComprobanteSolicitud(uint idSolicitud, uint idComprobante, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.AsignarComprobante");
            command["P_IdSolicitud"] = idSolicitud;
            command["P_IdComprobante"] = idComprobante;

            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper.Connection, command))
                return dr.RecordsAffected > 0;
        }

        public static SolicitudesNotasCreditokeep DesaplicarPagosChequess(uint id, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ChequesPagos.DesaplicarNotaDeCreditoo");
            command["P_IdSolicitud"] = id;

            // Runs under a plain ConnectionWrapper, so the transaccion argument has no effect
            // here. Any changes depend on the procedure's own commit.
            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudesNotasCreditokeep(dr);
        }

        /// <summary>
        /// Asigna la solicitud de nota de crédito a un determinado comprobante del proveedor.
        /// </summary>
        /// <param name="IdCcomprobantess">Identificador del comprobante del proveedor.</param>
        /// <param name="idSolicitud">Identificador de la solicitud de nota de crédito.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="SolicitudesNotasCreditokeep"/>.</returns>
        public static SolicitudesNotasCreditokeep AsignarComprobanteSolicitudDOS(uint IdCcomprobantess, uint idSolicitud, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.AsignarComprobante2");
            command["P_IdComprobante"] = IdCcomprobantess;
            command["P_IdSolicitud"] = idSolicitud;

            // Same command shape as the four-argument overload, but without the CFDI amount or the
            // balance.
            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudesNotasCreditokeep(dr);
        }

        /// <summary>
        /// Cancela la solicitud de nota de crédito proporcionada.
        /// </summary>
        /// <param name="id">Identificador de la solicitud que se desea cancelar.</param>
        /// <param name="idUsuario">Identificador del usuario que envía la cancelación.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/>.</returns>
        public static bool CancelarSolicitud(uint id, uint idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.Cancelar");
            command["P_Id"] = id;
            command["P_Usuario"] = idUsuario;

            // Returns true only when the cancellation changed at least one row. An
            // already-cancelled or unknown id gives false.
            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            using (IDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return dr.RecordsAffected > 0;
        }

        /// <summary>
        /// Consulta la información del registro por el <paramref name="id"/> proporcionado.
        /// </summary>
        /// <param name="id">Identificador del registro</param>
        /// <param name="pagina">Página de registros que desea obtener. Si no se establece, la consulta traerá la totalidad de registros.</param>
        /// <param name="registros">Número de registros que desea obtener en la página.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Objeto de tipo SolicitudLammarrowsTotal2 con la información.</returns>
        public static SolicitudLammarrowsTotal2 consultadesolicitud(uint id, uint pagina = 0, uint registros = 0, DbConnection conexion = null)
        {

            // A pagina of 0 returns all rows.
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.ObtenernumerototalUltimate");
            command["P_IdSolicitud"] = id;
            command["P_Pagina"] = pagina;
            command["P_Registros"] = registros;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudLammarrowsTotal2(dr);

           
        }

        /// <summary>
        /// Consulta la información del registro por el <paramref name="id"/> proporcionado.
        /// </summary>
        /// <param name="id">Identificador del comprobante</param>
        /// <param name="pagina">Página de registros que desea obtener. Si no se establece, la consulta traerá la totalidad de registros.</param>
        /// <param name="registros">Número de registros que desea obtener en la página.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Objeto de tipo SolicitudLammarrowsTotal2 con la información.</returns>
        public static SolicitudLammarrowsTotal2 consultadeltotalrowsCFDI(uint id, uint pagina = 0, uint registros = 0, DbConnection conexion = null)
        {

            Command command = CommandsHelper.GetCommand("ComprobantesSol.ObtenernumerototalUltimate");
            command["P_IdComprobante"] = id;
            command["P_Pagina"] = pagina;
            command["P_Registros"] = registros;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudLammarrowsTotal2(dr);


        }

        public static SolicitudCFDIS consultaCFDI(uint id, uint idproveedor,uint recibirckomprobante, uint pagina = 0, uint registros = 0, DbConnection conexion = null)
        {

            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.ObtenercfdiQUEQUITAVERSIONDOSUltimate");
            command["P_IdSolicitud"] = id;
            command["P_IdProveedor"] = idproveedor;
            command["P_IdComp"] = recibirckomprobante;
            command["P_Pagina"] = pagina;
            command["P_Registros"] = registros;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudCFDIS(dr);


        }

        /// <summary>
        /// Consulta la información del registro por el <paramref name="id"/> proporcionado.
        /// </summary>
        /// <param name="id">Identificador del registro</param>
        /// <param name="idproveedor">Identificador del proveedor</param>
        /// <param name="pagina">Página de registros que desea obtener. Si no se establece, la consulta traerá la totalidad de registros.</param>
        /// <param name="registros">Número de registros que desea obtener en la página.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Objeto de tipo SolicitudCFDIS con la información.</returns>
        public static SolicitudCFDIS consultasolocitudquetienevariasCFDI(uint id,uint idproveedor, uint pagina = 0, uint registros = 0, DbConnection conexion = null)
        {

            Command command = CommandsHelper.GetCommand("SolicitudesNotasCredito.ObtenercfdiUltimate");
            command["P_IdSolicitud"] = id;
            command["P_IdProveedor"] = idproveedor;
            command["P_Pagina"] = pagina;
            command["P_Registros"] = registros;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudCFDIS(dr);


        }

        /// <summary>
        /// Consulta la información del registro por el <paramref name="Cfdicomprobante"/> proporcionado.
        /// </summary>
        /// <param name="Cfdicomprobante">cfdicomprobante para borrar</param>
        /// <param name="pagina">Página de registros que desea obtener. Si no se establece, la consulta traerá la totalidad de registros.</param>
        /// <param name="registros">Número de registros que desea obtener en la página.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <returns>Objeto de tipo ComprobanteProveedorCopySol2 con la información.</returns>
        public static ComprobanteProveedorCopySol2 CFDIbus(uint Cfdicomprobante, uint pagina = 0, uint registros = 0, DbConnection conexion = null)
        {

            Command command = CommandsHelper.GetCommand("ComprobantesProveedor.ObtenerCFDIUltimate");
            // The comprobante id is sent under P_CfdiBorrar. This method only reads.
            command["P_CfdiBorrar"] = Cfdicomprobante;
            command["P_Pagina"] = pagina;
            command["P_Registros"] = registros;

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new ComprobanteProveedorCopySol2(dr);


        }

        /// <summary>
        /// Da de baja la relación entre la solicitud de nota de crédito y un comprobante del proveedor asignado.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="status">Status de la solicitud.</param>
        /// <param name="saldoenviarcfdi">Saldo del CFDI a reponer.</param>
        /// <param name="llenarId">Identificador del comprobante.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="SolicitudesNotasCreditokeep"/>.</returns>
        public static SolicitudesNotasCreditokeep BajaCfdiDeSolicitud(uint id, SolicitudNCStatus status, decimal saldoenviarcfdi, uint llenarId, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // The balance in saldoenviarcfdi is handed back to the comprobante given by llenarId,
            // and the request takes the given status. No transaction is joined.
            Command command = CommandsHelper.GetCommand("ChequesPagos.DesaplicarsOLICITUDESNotaDeCreditooUltimate");
            command["P_IdSolicitud"] = id;
            command["P_IdComprobante"] = llenarId;
            command["P_SaldoCFDIREPONER"] = saldoenviarcfdi;
            command["P_Status"] = SolicitudNCStatusHelper.ToString(status);

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudesNotasCreditokeep(dr);
        }

        /// <summary>
        /// Da de baja la relación entre la solicitud de nota de crédito y un comprobante del proveedor asignado.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="status">Status de la solicitud.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <param name="idcomporbante">Identificador del comprobante del proveedor.</param>
        /// <param name="saldocfdi">Saldo del CFDI a reponer.</param>
        /// <returns>Retorna <see cref="SolicitudesNotasCreditokeep"/>.</returns>
        public static SolicitudesNotasCreditokeep BajaCfdiDeSolicitudnormalbaja(uint id, uint idcomporbante, decimal saldocfdi, SolicitudNCStatus status, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Same parameters as BajaCfdiDeSolicitud, in a different argument order: comprobante
            // id before balance, status last.
            Command command = CommandsHelper.GetCommand("ChequesPagos.DesaplicarRealBasicobajaUltimate");
            command["P_IdSolicitud"] = id;
            command["P_IdComprobante"] = idcomporbante;
            command["P_SaldoCFDIREPONER"] = saldocfdi;
            command["P_Status"] = SolicitudNCStatusHelper.ToString(status);

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudesNotasCreditokeep(dr);
        }

        /// <summary>
        /// Da de baja la relación entre la solicitud de nota de crédito y un comprobante del proveedor asignado.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="status">Status de la solicitud.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="SolicitudesNotasCreditokeep"/>.</returns>
        public static SolicitudesNotasCreditokeep BajaCfdiDeSolicitudnormal(uint id, SolicitudNCStatus status, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Without a comprobante or balance, the procedure acts on the request as a whole.
            Command command = CommandsHelper.GetCommand("ChequesPagos.DesaplicarRealBasicoUltimate");
            command["P_IdSolicitud"] = id;
            command["P_Status"] = SolicitudNCStatusHelper.ToString(status);

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudesNotasCreditokeep(dr);
        }

        /// <summary>
        /// Da de baja la relación entre la solicitud de nota de crédito y un comprobante del proveedor asignado.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="status">Status de la solicitud.</param>
        /// <param name="saldoenviarcfdi">Saldo del CFDI a reponer.</param>
        /// <param name="llenarId">Identificador del comprobante.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="SolicitudesNotasCreditokeep"/>.</returns>
        public static SolicitudesNotasCreditokeep BajaCfdiDeSolicitudDESUNIRFACTURAS(uint id, SolicitudNCStatus status, decimal saldoenviarcfdi, uint llenarId, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ChequesPagos.BajaCfdiDeSolicitudDESUNIRFACTURAS");
            command["P_IdSolicitud"] = id;
            command["P_IdComprobante"] = llenarId;
            command["P_SaldoCFDIREPONER"] = saldoenviarcfdi;
            command["P_Status"] = SolicitudNCStatusHelper.ToString(status);

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudesNotasCreditokeep(dr);
        }

        /// <summary>
        /// Da de baja la relación entre la solicitud de nota de crédito y un comprobante del proveedor asignado.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="status">Status de la solicitud.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <param name="idcomporbante">Identificador del comprobante del proveedor.</param>
        /// <param name="saldocfdi">Saldo del CFDI a reponer.</param>
        /// <returns>Retorna <see cref="SolicitudesNotasCreditokeep"/>.</returns>
        public static SolicitudesNotasCreditokeep BajaCfdiDeSolicitudnormalbajaDESUNIRFACTURAS(uint id, uint idcomporbante, decimal saldocfdi, SolicitudNCStatus status, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ChequesPagos.BajaCfdiDeSolicitudnormalDESUNIRFACTURAS");
            command["P_IdSolicitud"] = id;
            command["P_IdComprobante"] = idcomporbante;
            command["P_SaldoCFDIREPONER"] = saldocfdi;
            command["P_Status"] = SolicitudNCStatusHelper.ToString(status);

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudesNotasCreditokeep(dr);
        }

        /// <summary>
        /// Da de baja la relación entre la solicitud de nota de crédito y un comprobante del proveedor asignado.
        /// </summary>
        /// <param name="id">Identificador del registro.</param>
        /// <param name="status">Status de la solicitud.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="SolicitudesNotasCreditokeep"/>.</returns>
        public static SolicitudesNotasCreditokeep BajaCfdiDeSolicitudnormalDESUNIRFACTURAS(uint id, SolicitudNCStatus status, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("ChequesPagos.DesaplicarRealBasicoDESUNIRFACTURAS");
            command["P_IdSolicitud"] = id;
            command["P_Status"] = SolicitudNCStatusHelper.ToString(status);

            using (ConnectionWrapper wrapper = new ConnectionWrapper(Globales.ConnectionString, conexion))
            using (DbDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return new SolicitudesNotasCreditokeep(dr);
        }

        /// <summary>
        /// Cancela el detalle de la solicitud de nota de crédito proporcionado.
        /// </summary>
        /// <param name="id">Identificador del detalle que se desea cancelar.</param>
        /// <param name="idUsuario">Identificador del usuario que envía la cancelación.</param>
        /// <param name="conexion">Conexion de datos opcional.</param>
        /// <param name="transaccion">Transaccion de datos opcional.</param>
        /// <returns>Retorna <see cref="bool"/>.</returns>
        public static bool CancelarDetalleSolicitud(uint id, uint idUsuario, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            Command command = CommandsHelper.GetCommand("SolicitudesNotasCreditoDeta.Cancelar");
            command["P_Id"] = id;
            command["P_Usuario"] = idUsuario;

            // The result is true only when the detail row was actually changed.
            using (AutoCommitTransactionWrapper wrapper = new AutoCommitTransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            using (IDataReader dr = SqlHelper.ExecuteReader(wrapper, command))
                return dr.RecordsAffected > 0;
        }
    }
}
