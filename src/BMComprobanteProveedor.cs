using Evlatia.DataLibrary.Data;
using Evlatia.Entities;
using System;
using System.Data.Common;
using Zeion.Data.Wrappers;
using Evlatia.DataLibrary.Configuration;
using Zeion.Exceptions;
using Evlatia.DataLibrary.Properties;

namespace Evlatia.DataLibrary
{
    /// <summary>
    /// Clase de datos.
    /// </summary>
    public class BMComprobanteProveedor
    {
        /// <summary>
        /// Obtener un comprobante por clave.
        /// </summary>
        /// <param name="id">Identificador del comprobante a consultar.</param>
        /// <returns>Comprobante encontrado, null en caso de error.</returns>
        public static ComprobanteProveedor ObtenerComprobanteProveedor(uint id)
        {
            return DAComprobanteProveedor.ObtenerComprobantePorId(id);
        }


        /// <summary>
        /// Obtener un comprobante por clave.
        /// </summary>
        /// <param name="registro">Registro que se requiere llenar.</param>
        /// <returns>Comprobante encontrado, null en caso de error.</returns>
        public static bool ObtenerComprobanteProveedor(ComprobanteProveedor registro)
        {
            return DAComprobanteProveedor.ObtenerComprobantePorId(registro);
        }


        /// <summary>
        /// Obtiene un lista de comprobantes de proveedor de acuerdo a criterios.
        /// </summary>
        /// <param name="emisor">Nombre del emisor (por similitud).</param>
        /// <param name="fechaInicial">Fecha inicial de emisión.</param>
        /// <param name="fechaFinal">Fecha final de emisión.</param>
        /// <param name="serie">Filtro de serie.</param>
        /// <param name="folio">Filtro de folio.</param>
        /// <param name="uUID">Filtro de UUID.</param>
        /// <param name="status">Estatus de los comprobantes.</param>
        /// <param name="moneda">Filtro de moneda.</param>
        /// <param name="version">Filtro de versión.</param>
        /// <param name="tipo">Filtro de tipo de comprobante.</param>
        /// <param name="relacionado">Filtro de comprobantes relacionados.</param>
        /// <param name="idCompra">Filtro de id de compra.</param>
        /// <param name="folioInicial">Folio inicial a traer.</param>
        /// <param name="folioFinal">Folio final a traer.</param>
        /// <param name="pagina">No. de página que se requiere obtener.</param>
        /// <param name="registros">No. de registros por página.</param>
        /// <returns>Lista con los comprobantes findos.</returns>
        public static ComprobantesProveedor ObtenerComprobantesProveedor(
            uint idCompra, string emisor, DateTime fechaInicial, DateTime fechaFinal, string serie, string folio, string uUID,
            string relacionado, string moneda, string version, StatusComprobanteProveedor status = StatusComprobanteProveedor.Pagado,
            TipoComprobanteProveedor tipo = TipoComprobanteProveedor.Ingreso, uint folioInicial = 0, uint folioFinal = 0, uint pagina = 0, uint registros = 0)
        {
            return DAComprobanteProveedor.ObtenerComprobantes(
                idCompra, emisor, serie, folio, uUID, relacionado, moneda, version,
                fechaInicial, fechaFinal, status, tipo, folioInicial, folioFinal, pagina, registros, null);
        }


        /// <summary>
        /// Obtiene un lista de comprobantes de proveedor por orden de compra.
        /// </summary>
        /// <param name="id">Id de compra por el que se requiere filtrar.</param>
        /// <returns>Lista con los comprobantes findos.</returns>
        public static ComprobantesProveedor ObtenerComprobantesProveedorPorCompra(uint id)
        {
            return DAComprobanteProveedor.ObtenerComprobantesPorCompra(id);
        }


        /// <summary>
        /// Obtener una solicitud de nota de crédito pór clave.
        /// </summary>
        /// <param name="id">Identificador de la solicitud.</param>
        /// <returns>Registro encontrado o null en caso de error.</returns>
        public static SolicitudNotaCredito ObtenerSolicitudNCPorId(uint id)
        {
            return DAComprobanteProveedor.ObtenerSolicitudNCPorId(id);
        }


        /// <summary>
        /// Obtener una solicitud de nota de crédito pór clave.
        /// </summary>
        /// <param name="registro">Registro que se requiere llenar.</param>
        /// <returns>True en caso de éxito, false en caso de error.</returns>
        public static bool ObtenerSolicitudNCPorId(SolicitudNotaCredito registro)
        {
            return DAComprobanteProveedor.ObtenerSolicitudNCPorId(registro);
        }


        /// <summary>
        /// Obtener las notas de crédito correspondientes con la compra indicada.
        /// </summary>
        /// <param name="idCompra">Id de la compra a la que pertenecen las notas de crédito.</param>
        /// <returns>Lista de comprobantes (notas de crédito) que coinciden con el criterio de compra indicado.</returns>
        public static ComprobantesProveedor ObtenerNotasCreditoPorCompra(uint idCompra)
        {
            return DAComprobanteProveedor.ObtenerNotasCreditoPorCompra(idCompra);
        }


        /// <summary>
        /// Guarda un registro de comprobante de factura de proveedor en la base de datos.
        /// </summary>
        /// <param name="comprobante">Registro que se requiere guardar.</param>
        /// <returns>True en caso de éxito, false en caso de error.</returns>
        public static bool GuardarComprobanteProveedor(ComprobanteProveedor comprobante)
        {
            return GuardarComprobanteProveedor(comprobante, null);
        }


        /// <summary>
        /// Guarda un registro de comprobante de factura de proveedor en la base de datos.
        /// </summary>
        /// <param name="comprobante">Registro que se requiere guardar.</param>
        /// <param name="transaccion">Transacción en la que se guardarán los datos, en caso de ser indicada.</param>
        /// <returns>True en caso de éxito, false en caso de error.</returns>
        public static bool GuardarComprobanteProveedor(ComprobanteProveedor comprobante, DbTransaction transaccion = null)
        {
            // Establecer valor de modificado por.
            comprobante.ModificadoPor = Privilegios.ValidarPermiso(Privilegios.PERMISO_GENERAR_COMPRA, null);

            // A comprobante with no taxes and no concepts is a single row, so it is saved without
            // opening a transaction of its own (it joins the caller's, when given). Anything with
            // child rows takes the transactional path below.
            if (comprobante.Impuestos == null && (comprobante.Conceptos == null || comprobante.Conceptos.Count < 1))
            {
                // Guardar comprobante sin transaccion;
                return DAComprobanteProveedor.GuardarComprobanteProveedor(comprobante, null, transaccion);
            }
            else
            {
                // Abrir transaccion de guardado.
                using (TransactionWrapper trans = new TransactionWrapper(Globales.ConnectionString, null, transaccion))
                {
                    // Respaldar datos.
                    ComprobanteProveedorImpuesto impuestos = comprobante.Impuestos;
                    // Both child collections are captured before the parent save, which reloads
                    // them from the database, and are restored after it.
                    ComprobanteProveedorConceptos conceptos = comprobante.Conceptos;
                    // Guardar registro de comprobante.
                    if (!DAComprobanteProveedor.GuardarComprobanteProveedor(comprobante, trans.Connection, trans.Transaction))
                        return false;
                    // Restaurar datos respaldados.
                    comprobante.Impuestos = impuestos;
                    comprobante.Conceptos = conceptos;
                    // Guardar registro de impuestos.
                    if (impuestos != null)
                    {
                        // The foreign key can only be set after the parent save, because
                        // comprobante.Id comes from that save.
                        impuestos.IdComprobanteProveedor = comprobante.Id;
                        // When ModificadoPor is 0, CreadoPor is used instead. The same fallback
                        // rule is applied at every child level below.
                        impuestos.ModificadoPor = comprobante.ModificadoPor > 0 ? comprobante.ModificadoPor : comprobante.CreadoPor;
                        // Respaldar los impuestos de retención.
                        ComprobanteProveedorImpuestosRT impRetenidos = impuestos.ImpuestosRT;
                        // Guardar impuestos de factura.
                        if (!DAComprobanteProveedor.GuardarImpuestoComprobante(impuestos, trans.Connection, trans.Transaction))
                            return false;
                        // Restaurar impuestos respaldados.
                        impuestos.ImpuestosRT = impRetenidos;
                        // The retention list is reassigned right after the tax save, so this check
                        // sees the pre-save list. Retentions are saved only when the tax row has
                        // one.
                        if (impuestos.ImpuestosRT != null)
                        {
                            // Guardar impuestos retenidos.
                            foreach (ComprobanteProveedorImpuestoRT imp in impuestos.ImpuestosRT)
                            {
                                // Crear registro de impuesto retenido.
                                imp.IdComprobanteProveedorImpuesto = impuestos.Id;
                                // The retention points to impuestos.Id. That Id is only valid
                                // after GuardarImpuestoComprobante has succeeded.
                                imp.ModificadoPor = impuestos.ModificadoPor > 0 ? impuestos.ModificadoPor : impuestos.CreadoPor;
                                // Guardar registro.
                                if (!DAComprobanteProveedor.GuardarImpuestoRT(imp, trans.Connection, trans.Transaction))
                                    return false;
                            }
                        }
                    }
                    // Guardar conceptos de comprobante.
                    if (conceptos != null)
                    {
                        // Any failing child save returns false before Commit. The commit is
                        // reached only after every concept and concept tax has been saved.
                        foreach (ComprobanteProveedorConcepto concepto in conceptos)
                        {
                            // Configurar registro de concepto de pagar.
                            concepto.IdFactura = comprobante.Id;
                            // Each concept is linked to the parent comprobante through IdFactura.
                            concepto.ModificadoPor = comprobante.ModificadoPor > 0 ? comprobante.ModificadoPor : comprobante.CreadoPor;
                            // Respaldar impuesto de concepto.
                            ComprobanteProveedorConceptoImpuestos impuestoConcepto = concepto.Impuestos;
                            // Guardar registro de concepto de pagar.
                            if (!DAComprobanteProveedor.GuardarComprobanteProveedorConcepto(concepto, trans.Connection, trans.Transaction))
                                return false;
                            // Restaurar impuestos respaldados.
                            concepto.Impuestos = impuestoConcepto;
                            // Guardar registros de impuesto si aplica.
                            if (concepto.Impuestos != null)
                            {
                                // Guardar registros de impuesto de concepto.
                                foreach (ComprobanteProveedorConceptoImpuesto impConcepto in concepto.Impuestos)
                                {
                                    // Configura registro de impuesto de concepto.
                                    impConcepto.IdComprobanteProveedorConcepto = concepto.Id;
                                    // The concept tax points to concepto.Id, so the concept must
                                    // be saved first. That is also why its Impuestos list is
                                    // restored from the copy kept before the concept save.
                                    impConcepto.ModificadoPor = concepto.ModificadoPor > 0 ? concepto.ModificadoPor : concepto.CreadoPor;
                                    // Guardar registro de impuesto de concepto.
                                    if (!DAComprobanteProveedor.GuardarComprobanteProveedorConceptoImpuesto(impConcepto, trans.Connection, trans.Transaction))
                                        return false;
                                }
                            }
                        }
                    }
                    // Confirmar transacción.
                    trans.Commit();
                }
                // Retornar éxito en la operación.
                return true;
            }
        }


        /// <summary>
        /// Guarda un registro de solicitud de nota de crédito.
        /// </summary>
        /// <param name="registro">Registro de solicitud que se requiere guardar.</param>
        /// <param name="detalles">Detalles de la solicitud de acuerdo al origen.</param>
        /// <param name="conexion">Conexión que se requiere utilizar para la operación.</param>
        /// <param name="transaccion">Transacción que se requiere utilizar para la operación.</param>
        /// <returns>True en caso de éxito, false en caso de error.</returns>
        public static bool GuardarSolicitudNotaCredito(SolicitudNotaCredito registro, SolicitudNCDetalles detalles = null,
            DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Obtener el empleado en sesión que captura.
            uint id = BMPersonal.ObtenerIdEmpleadoEnSesion();
            // Establecer que se está modificando el registro.
            registro.ModificadoPor = id;
            // Cancelled and applied requests are rejected before any transaction opens, so nothing
            // is written for them.
            if (registro.Status == SolicitudNCStatus.Cancelada)
                throw new ZeionException(Resources.SolicitudNCCanceladaNoEdicion);
            if (registro.Status == SolicitudNCStatus.Aplicada)
                throw new ZeionException(Resources.SolicitudNCAplicadaNoEdicion);
            // Variable que informará el éxito en la operación.
            bool exito = false;
            // Abrir transacción de actualización.
            using (TransactionWrapper trans = new TransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                // Respaldar el comprobante que se marcará como por pagar.
                ComprobanteProveedor comprobante = registro.Comprobante;
                // Guardar registro de solicitud de nota de crédito.
                if (!GuardarSolicitudNotaCredito(registro, trans.Connection, trans.Transaction))
                    return false;
                // Details and invoice links are written only when the request has a nonzero Id
                // after its own save. This Id is their foreign key.
                if (registro.Id != 0)
                {
                    // Proceder a guardar los detalles de la solicitud de nota de crédito, si es que hay alguno.
                    if (detalles != null)
                    {
                        // Proceder a guardar los detalles de la solicitud.
                        foreach (SolicitudNCDetalle detalle in detalles)
                        {
                            // Configurar llave foránea de detalle.
                            if (detalle.IdSolicitud == 0)
                            {
                                // A detail that already carries an IdSolicitud keeps it. Only new
                                // details, with 0, are attached to this request.
                                detalle.IdSolicitud = registro.Id;
                            }
                            // Configurar que se está modificando el registro.
                            detalle.ModificadoPor = id;
                            // Guardar el detalle de la solicitud de nota de crédito.
                            if (!GuardarSolicitudNCDetalle(detalle, trans.Connection, trans.Transaction))
                                return false;
                        }
                    }

                    // Proceder a borrar registros de facturas a las que se deberá aplicar la nota de crédito (si es que hay alguna).
                    if (registro.facapagar != null)
                    {
                        // All existing invoice links are deleted in this first loop. They are
                        // re-inserted in the second loop, so the stored set ends up matching
                        // facapagar.
                        foreach (PagoProveedor factura in registro.facapagar)
                        {
                            // Configurar que se está modificando el registro.
                            factura.ModificadoPor = id;
                            // Borrar la factura a la que se aplicará la nota de crédito.
                            borrarSolicitudNCfacturas(factura, registro.Id, trans.Connection, trans.Transaction);
                        }
                    }
                    // Proceder a guardar registros de facturas a las que se deberá aplicar la nota de crédito (si es que hay alguna).
                    if (registro.facapagar != null)
                    {
                        // Re-insertion runs only after every delete above has run, so a link
                        // removed for one invoice is never recreated before another is deleted.
                        foreach (PagoProveedor factura in registro.facapagar)
                        {
                            // Configurar que se está modificando el registro.
                            factura.ModificadoPor = id;
                            // Guardar la factura a la que se aplicará la nota de crédito.
                            if (!GuardarSolicitudNCfacturas(factura, registro.Id, trans.Connection, trans.Transaction))
                                return false;
                        }
                    }                    
        
                }
                // Guardar la solicitud de comprobante.
                if (comprobante != null)
                    DAComprobanteProveedor.AsignarComprobanteSolicitud(registro.Id, comprobante.Id, trans.Connection, trans.Transaction);
                // Actualizar variable de éxito;
                exito = true;
                // Confirmar transacción.
                trans.Commit();
            }
            // Retornar el éxito de la operación.
            return exito;
        }

        /// <summary>
        /// Guarda un registro de solicitud de nota de crédito.
        /// </summary>
        /// <param name="registro">Registro de solicitud que se requiere guardar.</param>
        /// <param name="conexion">Conexión que se requiere utilizar para la operación.</param>
        /// <param name="transaccion">Transacción que se requiere utilizar para la operación.</param>
        /// <returns>True en caso de éxito, false en caso de error.</returns>
        public static bool GuardarSolicitudNotaCredito(SolicitudNotaCredito registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            return DAComprobanteProveedor.GuardarSolicitudNC(registro, conexion, transaccion);
        }






        /// <summary>
        /// Asigna los comprobantes indicados a las solicitudes de nota de crédito indicadas.
        /// </summary>
        /// <returns>Siempre null.</returns>
        public static SolicitudesNotasCreditokeep GuardarSolicitudNotaCreditoDOS(
            uint[] IdCcomprobantess,
            uint[] IdSolicitud, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Abrir transacción de actualización.
            using (TransactionWrapper trans = new TransactionWrapper(Globales.ConnectionString))
            {
                // The caller's conexion and transaccion parameters are not used. The wrapper opens
                // its own connection from Globales.ConnectionString.

                // Every request is paired with every comprobante. Example: 2 requests and 3
                // comprobantes make 6 assignment calls, all committed together.
                foreach (uint solicitud in IdSolicitud)
                {
                    foreach (uint comprobante in IdCcomprobantess)
                    {
                        DAComprobanteProveedor.AsignarComprobanteSolicitudDOS(comprobante, solicitud, trans.Connection, null);
                    }
                }
                // Confirmar transacción.
                trans.Commit();
            }
            // Retornar el éxito de la operación.
            return null;
        }





        /// <summary>
        /// Desaplica los pagos de las solicitudes indicadas.
        /// </summary>
        /// <returns>Siempre null.</returns>
        public static SolicitudesNotasCreditokeep DesaplicarPagosChequess(
            uint[] id, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Abrir transacción de actualización.
            using (TransactionWrapper trans = new TransactionWrapper(Globales.ConnectionString))
            {
                // One call per id, with a single commit at the end. The return value is always
                // null whatever the calls return.
                foreach (uint solicitud in id)
                {
                    DAComprobanteProveedor.DesaplicarPagosChequess(solicitud, trans.Connection, null);
                }
                // Confirmar transacción.
                trans.Commit();
            }
            // Retornar el éxito de la operación.
            return null;
        }






        /// <summary>
        /// Guarda un registro de detalle de solicitud de nota de crédito.
        /// </summary>
        /// <param name="registro">Registro que se requiere guardar.</param>
        /// <param name="conexion">Conexión que se requiere utilizar para la operración.</param>
        /// <param name="transaccion">Transacción que se requiere utilizar para la operación.</param>
        /// <returns>True en caso de éxito, false en caso de error.</returns>
        public static bool GuardarSolicitudNCDetalle(SolicitudNCDetalle registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            return DAComprobanteProveedor.GuardarSolicitudNCDetalle(registro, conexion, transaccion);
        }


        /// <summary>
        /// Guarda un registro de solicitud de nota de crédito factura.
        /// </summary>
        /// <param name="registro">Registro que se requiere guardar.</param>
        /// <param name="conexion">Conexión que se requiere utilizar para la operración.</param>
        /// <param name="transaccion">Transacción que se requiere utilizar para la operación.</param>
        /// <returns>True en caso de éxito, false en caso de error.</returns>
        public static bool GuardarSolicitudNCfacturas(PagoProveedor registro, uint idsolicitud, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            return DAComprobanteProveedor.GuardarSolicitudNCfactura(registro, idsolicitud, conexion, transaccion);
        }


        /// <summary>
        /// Borra un registro de solicitud de nota de crédito factura.
        /// </summary>
        /// <param name="registro">Registro que se requiere borrar.</param>
        /// <param name="conexion">Conexión que se requiere utilizar para la operración.</param>
        /// <param name="transaccion">Transacción que se requiere utilizar para la operación.</param>
        /// <returns>Resultado de la operación de borrado.</returns>
        public static bool borrarSolicitudNCfacturas(PagoProveedor registro, uint idsolicitud, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            return DAComprobanteProveedor.eliminarSolicitudNCfactura(idsolicitud, registro.Factura, conexion, transaccion);
        }

        /// <summary>
        /// Obtiene los comprobantes a los que se le puede asignar una factura pagada por anticipado, para una localidad, proveedor y rfc en específico.
        /// </summary>
        /// <param name="idProveedor">Identificador de proveedor que se requiere buscar.</param>
        /// <param name="rfc">RFC del proveedor que se requiere buscar.</param>
        /// <param name="tipo">Tipo de comprobante que se requiere buscar.</param>
        /// <returns>Lista de comprobantes encontrados.</returns>
        public static ComprobantesProveedor ObtenerComprobantesParaAsignar(
           uint idProveedor, string rfc,
           TipoComprobanteProveedor tipo = TipoComprobanteProveedor.Ingreso)
        {
            return DAComprobanteProveedor.ObtenerComprobantesParaAsignar(idProveedor, rfc, tipo);
        }

        public static ComprobantesProveedorC ComprobantesProveedorObtenerportipoyfecha(
             DateTime Fechainicial, DateTime Fechafinal, 
          TipoComprobanteProveedor tipo)
        {
            return DAComprobanteProveedor.ComprobantesProveedorObtenerportipoyfecha(Fechainicial, Fechafinal, tipo);
        }


        /// <summary>
        /// Obtiene los comprobantes a los que se le puede asignar una factura pagada por anticipado, para una localidad, proveedor y rfc en específico.
        /// </summary>
        /// <param name="idProveedor">Identificador de proveedor que se requiere buscar.</param>
        /// <param name="rfc">RFC del proveedor que se requiere buscar.</param>
        /// <param name="tipo">Tipo de comprobante que se requiere buscar.</param>
        /// <returns>Lista de comprobantes encontrados.</returns>
        public static ComprobantesProveedor ObtenerComprobantesParaAsignarDOS(
            uint idProveedor, string rfc,
            TipoComprobanteProveedor tipo = TipoComprobanteProveedor.Ingreso)
        {
            return DAComprobanteProveedor.ObtenerComprobantesParaAsignarDOS(idProveedor, rfc, tipo);
        }


        /// <summary>
        /// Obtiene los comprobantes que se pueden asignar, de acuerdo al tipo indicado.
        /// </summary>

        public static ComprobantesProveedor ObtenerComprobantesParaAsignarNc(
            TipoComprobanteProveedor tipo = TipoComprobanteProveedor.Ingreso)
        {
            return DAComprobanteProveedor.ObtenerComprobantesParaAsignarNc(tipo);
        }



        /// <summary>
        /// Asigna los comprobantes indicados a las solicitudes de nota de crédito indicadas, con sus montos.
        /// </summary>
        /// <returns>Siempre null.</returns>
        public static SolicitudesNotasCreditokeep GuardarSolicitudNotaCreditoDOS(
           uint[] IdCcomprobantess,
           uint[] IdSolicitud,
           decimal montodeotrosidscfdi,
           decimal montoaenviardecfdi,
           decimal montoasolventar,
           uint cfdiultimoIDIDIDint,
           DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Abrir transacción de actualización.
            using (TransactionWrapper trans = new TransactionWrapper(Globales.ConnectionString))
            {
                foreach (uint solicitud in IdSolicitud)
                {
                    foreach (uint comprobante in IdCcomprobantess)
                    {

                        // Only the comprobante whose id equals cfdiultimoIDIDIDint receives
                        // montoaenviardecfdi; every other one receives montodeotrosidscfdi.
                        // montoasolventar is the same for all. Example: comprobantes {10, 11, 12}
                        // with cfdiultimoIDIDIDint = 12. Comprobante 12 gets montoaenviardecfdi,
                        // while 10 and 11 get montodeotrosidscfdi, once per request.
                        if (cfdiultimoIDIDIDint == comprobante)
                        {
                            DAComprobanteProveedor.AsignarComprobanteSolicitudDOS(comprobante, solicitud, montoaenviardecfdi, montoasolventar, trans.Connection, null);
                        }
                        else
                        {
                            DAComprobanteProveedor.AsignarComprobanteSolicitudDOS(comprobante, solicitud, montodeotrosidscfdi, montoasolventar, trans.Connection, null);
                        }
                        
                    }
                }
                // Confirmar transacción.
                trans.Commit();
            }
            // Retornar el éxito de la operación.
            return null;
        }






        /// <summary>
        /// Obtener un listado de solicitudes de nota de crédito de acuerdo a criterios filtrados.
        /// </summary>
        /// <param name="fechaInicial">Fecha inicial a partir de la cual se buscarán snc.</param>
        /// <param name="fechaFinal">Fecha final hasta donde se buscarán snc.</param>
        /// <param name="origen">Filtro de origen de snc.</param>
        /// <param name="idOrigen">Id de orden a buscar.</param>
        /// <param name="idOrden">Orden de compra correspondiente.</param>
        /// <param name="factura">Factura de comparación de snc.</param>
        /// <param name="idProveedor">Identificador de proveedor.</param>
        /// <param name="referencia">Id de referencia.</param>
        /// <param name="serie">Serie de factura del proveedor.</param>
        /// <param name="folio">Folio de factura del proveedor.</param>
        /// <param name="observaciones">Observaciones de la snc.</param>
        /// <param name="porcentajeImpuesto">Porcentaje de impuesto de las snc.</param>
        /// <param name="fechaEntregaInicial">Fecha inicial a partir de la cual se filtrarán snc por fecha de entrega.</param>
        /// <param name="fechaEntregaFinal">Fecha final por la cual se filtrarán snc por fecha de entrega.</param>
        /// <param name="status">Filtro de estatus de snc.</param>
        /// <param name="folioInicial">Filtro de folio inicial.</param>
        /// <param name="folioFinal">Filtro de folio final.</param>
        /// <param name="pagina">Página de registros que se obtendrán, -1 en caso de querer obtener todos.</param>
        /// <param name="registros">No. de registros a obtener, -1 en caso de querer obtener todos.</param>
        /// <returns>Listado de solicitudes de nota de cŕedito que coinciden con el criterio indicado.</returns>
        public static SolicitudesNotasCreditokeepPDF ObtenerSolicitudesNC(DateTime fechaInicial, DateTime fechaFinal,
            DateTime fechaEntregaInicial, DateTime fechaEntregaFinal, uint idOrigen, uint idOrden, string factura,
            string serie, string folio, uint idProveedor, uint referencia, string observaciones, Decimal porcentajeImpuesto,
            SolicitudNCOrigen origen = SolicitudNCOrigen.CompraNormal, SolicitudNCStatus status = SolicitudNCStatus.Procesamiento,
            uint folioInicial = 0, uint folioFinal = 0, uint pagina = 0, uint registros = 0)
        {
            // Llamar a la capa de datos.
            return DAComprobanteProveedor.ObtenerSolicitudesNC(fechaInicial, fechaFinal, fechaEntregaInicial, fechaEntregaFinal,
                idOrigen, idOrden, factura, serie, folio, idProveedor, referencia, observaciones, porcentajeImpuesto, origen, status,
                folioInicial, folioFinal, pagina, registros);
        }



        public static GenPdf2s GenReportedos(uint id)
        {
            // Llamar a la capa de datos correspondiente.
            return DAComprobanteProveedor.GenReportedos(id);
        }
        public static AntesGenPdf2s AntesGenReportedosidcom(uint id)
        {
            // Llamar a la capa de datos correspondiente.
            return DAComprobanteProveedor.AntesGenReportedosidcom(id);
        }
        public static GenPdf2s GenReportedosidcom(uint id)
        {
            // Llamar a la capa de datos correspondiente.
            return DAComprobanteProveedor.GenReportedosidcom(id);
        }

        /// <summary>
        /// Procesa una solicitud de nota de crédito.
        /// </summary>
        /// <param name="registro">Registro que se requiere procesar.</param>
        /// <param name="idMetodoPago">Id del método de pago de la operación.</param>
        /// <returns>True en caso de éxito, false en caso de error.</returns>
        public static bool ProcesarSolicitudNC(SolicitudNotaCredito registro, uint idMetodoPago = 6)
        {
            // Variables de asignación de CXP.
            decimal SaldoADescontarSol = registro.SaldoADescontarSol;
            // Both amounts are read before the save so they can be passed unchanged to the
            // processing call below.
            decimal SoportedeCFDI = registro.SoportedeCFDI;

            // Obtener id del empleado en sesión.
            uint id = BMPersonal.ObtenerIdEmpleadoEnSesion();
            // Respaldar comprobante de snc.
            ComprobanteProveedor comprobante = registro.Comprobante;
            // Abrir transacción de guardado.
            using (TransactionWrapper trans = new TransactionWrapper(Globales.ConnectionString))
            {
                // Respaldar conexión y transacción.
                DbConnection conn = trans.Connection;
                // The save, the payment application and the processing all share this one
                // transaction. Any exception thrown below leaves it uncommitted.
                DbTransaction trns = trans.Transaction;
                // Guardar la snc.
                if (!GuardarSolicitudNotaCreditoSOLCFDI(registro, null, conn, trns))
                    return false;
                // Aplicar el pago a proveedor, si es que se indicó un método de pago válido.
                PagosProveedor pagos = null;
                // When idMetodoPago is 0, the request is only saved. No payment is applied and the
                // request is not processed. The default is 6.
                if (idMetodoPago != 0)
                {
                    // Aplicar el pago de la cuenta por pagar del proveedor.
                    pagos = BMCompras.AplicarPagoProveedorPorImporte(registro.Referencia, registro.Origen, registro.Id,
                        idMetodoPago, registro.Importe, comprobante, null, registro.factura, conn, trns);

                    // An empty result from applying the payment is treated as a failure and aborts
                    // the whole operation.
                    if (!(pagos.Count > 0))
                        throw new ZeionException("Los registros de pagos a proveedor no pudieron ser marcados como pagados.");

                    // Procesar la snc con el comprobante indicado, o sin comprobante si no existe.
                    if (comprobante != null)
                    {
                        // The processing call receives the comprobante id, or 0 when the request
                        // has no comprobante.
                        if (!DAComprobanteProveedor.ProcesarSolicitudNC(registro.Id, comprobante.Id, SaldoADescontarSol, SoportedeCFDI, id, conn, trns))
                            throw new ZeionException(Resources.SolicitudNCNoComprobanteNoProcesar);
                    }
                    else
                    {
                        if (!DAComprobanteProveedor.ProcesarSolicitudNC(registro.Id, 0, SaldoADescontarSol, SoportedeCFDI, id, conn, trns))
                            throw new ZeionException(Resources.SolicitudNCNoComprobanteNoProcesar);
                    }
                }

                // Confirmar transacción.
                trans.Commit();
            }
            // Retornar registro actualizado.
            return DAComprobanteProveedor.ObtenerSolicitudNCPorId(registro);
        }





        /// <summary>
        /// Guarda un registro de solicitud de nota de crédito.
        /// </summary>
        /// <param name="registro">Registro de solicitud que se requiere guardar.</param>
        /// <param name="detalles">Detalles de la solicitud de acuerdo al origen.</param>
        /// <param name="conexion">Conexión que se requiere utilizar para la operación.</param>
        /// <param name="transaccion">Transacción que se requiere utilizar para la operación.</param>
        /// <returns>True en caso de éxito, false en caso de error.</returns>
        public static bool GuardarSolicitudNotaCreditoSOLCFDI(SolicitudNotaCredito registro, SolicitudNCDetalles detalles = null,
            DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Variables de asignación de CXP.
            decimal SaldoADescontarSol = registro.SaldoADescontarSol;
            decimal SoportedeCFDI = registro.SoportedeCFDI;
            // Obtener el empleado en sesión que captura.
            uint id = BMPersonal.ObtenerIdEmpleadoEnSesion();
            // Establecer que se está modificando el registro.
            registro.ModificadoPor = id;
            // Unlike GuardarSolicitudNotaCredito, this method blocks only cancelled requests. An
            // applied request can still be saved here.
            if (registro.Status == SolicitudNCStatus.Cancelada)
                throw new ZeionException(Resources.SolicitudNCCanceladaNoEdicion);
            // Variable que informará el éxito en la operación.
            bool exito = false;
            // Abrir transacción de actualización.
            using (TransactionWrapper trans = new TransactionWrapper(Globales.ConnectionString, conexion, transaccion))
            {
                // Respaldar el comprobante que se marcará como por pagar.
                ComprobanteProveedor comprobante = registro.Comprobante;
                // Guardar registro de solicitud de nota de crédito.
                if (!GuardarSolicitudNotaCreditoSOLCFDINC(registro, trans.Connection, trans.Transaction))
                    return false;
                // Children are written only once the request has a nonzero Id, for the same reason
                // as in GuardarSolicitudNotaCredito.
                if (registro.Id != 0)
                {
                    // Proceder a guardar los detalles de la solicitud de nota de crédito, si es que hay alguno.
                    if (detalles != null)
                    {
                        // Proceder a guardar los detalles de la solicitud.
                        foreach (SolicitudNCDetalle detalle in detalles)
                        {
                            // Configurar llave foránea de detalle.
                            if (detalle.IdSolicitud == 0)
                            {
                                detalle.IdSolicitud = registro.Id;
                            }
                            // Configurar que se está modificando el registro.
                            detalle.ModificadoPor = id;
                            // Guardar el detalle de la solicitud de nota de crédito.
                            if (!GuardarSolicitudNCDetalle(detalle, trans.Connection, trans.Transaction))
                                return false;
                        }
                    }

                    // Proceder a borrar registros de facturas a las que se deberá aplicar la nota de crédito (si es que hay alguna).
                    if (registro.facapagar != null)
                    {
                        // The links are deleted first and re-inserted in the next loop, mirroring
                        // GuardarSolicitudNotaCredito.
                        foreach (PagoProveedor factura in registro.facapagar)
                        {
                            // Configurar que se está modificando el registro.
                            factura.ModificadoPor = id;
                            // Borrar la factura a la que se aplicará la nota de crédito.
                            borrarSolicitudNCfacturas(factura, registro.Id, trans.Connection, trans.Transaction);
                        }
                    }
                    // Proceder a guardar registros de facturas a las que se deberá aplicar la nota de crédito (si es que hay alguna).
                    if (registro.facapagar != null)
                    {
                        foreach (PagoProveedor factura in registro.facapagar)
                        {
                            // Configurar que se está modificando el registro.
                            factura.ModificadoPor = id;
                            // Guardar la factura a la que se aplicará la nota de crédito.
                            if (!GuardarSolicitudNCfacturas(factura, registro.Id, trans.Connection, trans.Transaction))
                                return false;
                        }
                    }

                }
                // Guardar la solicitud de comprobante.
                if (comprobante != null)
                    DAComprobanteProveedor.AsignarComprobanteSolicitudSOLCFDI(registro.Id, comprobante.Id, SaldoADescontarSol, SoportedeCFDI, trans.Connection, trans.Transaction);
                // Actualizar variable de éxito;
                exito = true;
                // Confirmar transacción.
                trans.Commit();
            }
            // Retornar el éxito de la operación.
            return exito;
        }
        /// <summary>
        /// Guarda un registro de solicitud de nota de crédito.
        /// </summary>
        /// <param name="registro">Registro de solicitud que se requiere guardar.</param>
        /// <param name="conexion">Conexión que se requiere utilizar para la operación.</param>
        /// <param name="transaccion">Transacción que se requiere utilizar para la operación.</param>
        /// <returns>True en caso de éxito, false en caso de error.</returns>
        public static bool GuardarSolicitudNotaCreditoSOLCFDINC(SolicitudNotaCredito registro, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            return DAComprobanteProveedor.GuardarSolicitudNCCFDI(registro, conexion, transaccion);
        }


        /// <summary>
        /// Guarda el detalle de una solicitud de crédito.
        /// </summary>
        /// <param name="solicitud">Solicitud a la que pertenece el detalle.</param>
        /// <param name="registro">Datos de la solicitud que se guardarán.</param>
        /// <returns>True en caso de éxito, false en caso de error.</returns>
        public static bool GuardarDetalleSolicitud(SolicitudNotaCredito solicitud, SolicitudNCDetalle registro)
        {
            // Obtener el id del empleado en sesión.
            uint id = BMPersonal.ObtenerIdEmpleadoEnSesion();
            // Obtener el último costo registrado.
            ArticuloCompra actual = BMCompras.ObtenerUltimoCostoCompra(registro.IdArticulo);
            // The cost-change permission is checked only when the new unit price differs from the
            // last recorded purchase cost.
            decimal unitarioNuevo = registro.Unitario;
            // Variable de verificación de modificación de unitario.
            if (actual != null && actual.Costo != unitarioNuevo)
            {
                bool verificacion = true;

                // A new request (Id 0) has no stored detail, so the permission is always required
                // in that case.
                if (solicitud.Id != 0)
                {
                    // Obtener el detalle actual del artículo en la solicitud.
                    SolicitudNCDetalle detalle = DAComprobanteProveedor.ObtenerSolicitudNCDetallePorArticulo(solicitud.Id, registro.IdArticulo);
                    // A price already saved on this request within 0.01 of the new one needs no
                    // new permission. Example: last cost 10.00, stored detail 10.495 and new price
                    // 10.50 give a difference of 0.005, so no check is made.
                    if (detalle != null && Math.Abs(detalle.Unitario - unitarioNuevo) <= 0.01m)
                    {
                        verificacion = false;
                    }
                }

                // ValidarPermiso is given an error message here, and its return value is ignored.
                if (verificacion)
                    Privilegios.ValidarPermiso(Privilegios.PERMISO_CAMBIO_COSTO, Resources.SinPermisoCambioCosto);
            }
            // Abrir transacción.
            using (TransactionWrapper trans = new TransactionWrapper(Globales.ConnectionString))
            {
                // Guardar registro de solicitud de nota de crédito.
                solicitud.ModificadoPor = id;
                // The parent request is saved first so that solicitud.Id is available as the
                // detail's foreign key.
                if (!GuardarSolicitudNotaCredito(solicitud, trans.Connection, trans.Transaction))
                    return false;

                // Actualizar llave foránea de solicitud.
                registro.IdSolicitud = solicitud.Id;
                // Calcular impuesto y total.
                registro.Impuesto = registro.Cantidad * registro.Unitario * solicitud.PorcentajeImpuesto;
                // PorcentajeImpuesto is used as a fraction. Example: Cantidad 2, Unitario 100 and
                // PorcentajeImpuesto 0.16 give Impuesto 32 and Importe 232.
                registro.Importe = registro.Cantidad * registro.Unitario + registro.Impuesto;
                // Calcular origen de cambio.
                registro.IdMotivoCambio = registro.IdMotivoCambio > 0 ? registro.IdMotivoCambio : (uint)
                    (solicitud.Origen == SolicitudNCOrigen.Compras ? 4 : solicitud.Origen == SolicitudNCOrigen.Servicio ? 5 : 1);
                // Configurar que se está modificando el registro.
                registro.ModificadoPor = id;
                // Guardar el detalle de la snc.
                if (!DAComprobanteProveedor.GuardarSolicitudNCDetalle(registro, trans.Connection, trans.Transaction))
                    throw new ZeionException(Resources.DetalleCompraNoGuardada);
                // Asociar el artículo seleccioando con el proveedor.
                DAOrdenesCompra.AsociarArticuloConProveedor(solicitud.IdProveedor, registro.IdArticulo, trans.Connection, trans.Transaction);
                // Confirmar transacción.
                trans.Commit();
            }
            // Retornar éxito en la operación.
            return true;
        }


        /// <summary>
        /// Cancela una solicitud de nota de crédito.
        /// </summary>
        /// <param name="id">Id de la solicitud a cancelar.</param>
        /// <returns>True en caso de éxito, false en caso de error.</returns>
        public static bool CancelarSolicitud(uint id)
        {
            // Verificar estado de la snc.
            SolicitudNotaCredito snc = DAComprobanteProveedor.ObtenerSolicitudNCPorId(id);
            // A missing request raises an error instead of returning false.
            if (snc == null)
                throw new ZeionException(Resources.SolicitudNCNoExiste);
            if (snc.Status == SolicitudNCStatus.Aplicada)
                throw new ZeionException(Resources.SolicitudNCAplicadaNoEdicion);
            // Cancelling an already cancelled request succeeds without writing anything, so
            // repeated calls are harmless.
            if (snc.Status == SolicitudNCStatus.Cancelada)
                return true;
            // Llamar a la capa de datos.
            return DAComprobanteProveedor.CancelarSolicitud(id, BMPersonal.ObtenerIdEmpleadoEnSesion());
        }



        public static SolicitudLammarrowsTotal2 consultadesolicitud(uint id,
                                                         uint pagina = 0, uint registros = 0)
        {
            return DAComprobanteProveedor.consultadesolicitud(id, pagina, registros);
        }
        public static SolicitudLammarrowsTotal2 consultadeltotalrowsCFDI(uint id, 
                                                         uint pagina = 0, uint registros = 0)
        {
            return DAComprobanteProveedor.consultadeltotalrowsCFDI(id, pagina, registros);
        }
        public static SolicitudCFDIS consultaCFDI(uint id,
            uint idproveedor,
            uint recibirckomprobante, uint pagina = 0, uint registros = 0)
        {
            return DAComprobanteProveedor.consultaCFDI(id, idproveedor, recibirckomprobante, pagina, registros);
        }

        public static SolicitudCFDIS consultasolocitudquetienevariasCFDI(uint id,
            uint idproveedor,
             uint pagina = 0, uint registros = 0)
        {
            return DAComprobanteProveedor.consultasolocitudquetienevariasCFDI(id, idproveedor, pagina, registros);
        }

        public static ComprobanteProveedorCopySol2 CFDIbus(uint Cfdicomprobante)
        {
            // Only the comprobante id is passed. Paging is zero and no connection is given.
            return DAComprobanteProveedor.CFDIbus(Cfdicomprobante, 0, 0, null);
        }

        public static SolicitudesNotasCreditokeep BajaCfdiDeSolicitud(
         uint[] id, String status, decimal saldoenviarcfdi, uint llenarId, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Abrir transacción de actualización.
            using (TransactionWrapper trans = new TransactionWrapper(Globales.ConnectionString))
            {
                foreach (uint solicitud in id)
                {
                    // Status "1" maps to Procesamiento and "2" to Aplicada. Any other value skips
                    // every id, yet the empty transaction is still committed.
                    if (status == "1")
                    {
                        DAComprobanteProveedor.BajaCfdiDeSolicitud(solicitud, SolicitudNCStatus.Procesamiento, saldoenviarcfdi, llenarId, trans.Connection, null);
                    }
                    else if (status == "2")
                    {
                        DAComprobanteProveedor.BajaCfdiDeSolicitud(solicitud, SolicitudNCStatus.Aplicada, saldoenviarcfdi, llenarId, trans.Connection, null);
                    }
                }
                // Confirmar transacción.
                trans.Commit();
            }
            // Retornar el éxito de la operación.
            return null;
        }





        public static SolicitudesNotasCreditokeep BajaCfdiDeSolicitudnormal(
                     uint[] id,
                    uint [] idcomprobante,
                uint idcfdicomprar,
                    decimal saldooperacion,
                    decimal saldodecerocfdi,
                    string status,
                     DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Abrir transacción de actualización.
            using (TransactionWrapper trans = new TransactionWrapper(Globales.ConnectionString))
            {
                foreach (uint solicitud in id)
                {
                    foreach (uint comprobante in idcomprobante)
                    {
                        // Only the comprobante equal to idcfdicomprar receives saldooperacion; the
                        // rest receive saldodecerocfdi. Every pair is marked Aplicada.
                        if (idcfdicomprar == comprobante)
                        {
                            DAComprobanteProveedor.BajaCfdiDeSolicitudnormalbaja(solicitud, comprobante, saldooperacion, SolicitudNCStatus.Aplicada, trans.Connection, null);
                        }
                        else
                        {
                            DAComprobanteProveedor.BajaCfdiDeSolicitudnormalbaja(solicitud, comprobante, saldodecerocfdi, SolicitudNCStatus.Aplicada, trans.Connection, null);
                        }
                       
                    }
                }
                // Confirmar transacción.
                trans.Commit();
            }
            // Retornar el éxito de la operación.
            return null;
        }



        public static SolicitudesNotasCreditokeep BajaCfdiDeSolicitudDESUNIRFACTURAS(
         uint[] id, String status, decimal saldoenviarcfdi, uint llenarId, DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Abrir transacción de actualización.
            using (TransactionWrapper trans = new TransactionWrapper(Globales.ConnectionString))
            {
                foreach (uint solicitud in id)
                {
                    // This follows the same "1"/"2" mapping as BajaCfdiDeSolicitud. Other values
                    // write nothing.
                    if (status == "1")
                    {
                        DAComprobanteProveedor.BajaCfdiDeSolicitudDESUNIRFACTURAS(solicitud, SolicitudNCStatus.Procesamiento, saldoenviarcfdi, llenarId, trans.Connection, null);
                    }
                    else if (status == "2")
                    {
                        DAComprobanteProveedor.BajaCfdiDeSolicitudDESUNIRFACTURAS(solicitud, SolicitudNCStatus.Aplicada, saldoenviarcfdi, llenarId, trans.Connection, null);
                    }
                }
                // Confirmar transacción.
                trans.Commit();
            }
            // Retornar el éxito de la operación.
            return null;
        }





        public static SolicitudesNotasCreditokeep BajaCfdiDeSolicitudnormalDESUNIRFACTURAS(
                     uint[] id,
                    uint[] idcomprobante,
                uint idcfdicomprar,
                    decimal saldooperacion,
                    decimal saldodecerocfdi,
                    string status,
                     DbConnection conexion = null, DbTransaction transaccion = null)
        {
            // Abrir transacción de actualización.
            using (TransactionWrapper trans = new TransactionWrapper(Globales.ConnectionString))
            {
                foreach (uint solicitud in id)
                {
                    foreach (uint comprobante in idcomprobante)
                    {
                        // The amount rule is the same as in BajaCfdiDeSolicitudnormal. Only the
                        // matching comprobante gets saldooperacion.
                        if (idcfdicomprar == comprobante)
                        {
                            DAComprobanteProveedor.BajaCfdiDeSolicitudnormalbajaDESUNIRFACTURAS(solicitud, comprobante, saldooperacion, SolicitudNCStatus.Aplicada, trans.Connection, null);
                        }
                        else
                        {
                            DAComprobanteProveedor.BajaCfdiDeSolicitudnormalbajaDESUNIRFACTURAS(solicitud, comprobante, saldodecerocfdi, SolicitudNCStatus.Aplicada, trans.Connection, null);
                        }

                    }
                }
                // Confirmar transacción.
                trans.Commit();
            }
            // Retornar el éxito de la operación.
            return null;
        }
        /// <summary>
        /// Cancela el registro de un detalle de solicitud de crédito.
        /// </summary>
        /// <param name="id">Id del detalle que se requiere cancelar.</param>
        /// <returns>True en caso de éxito, false en caso de error.</returns>
        public static bool CancelarDetalleSolicitud(uint id)
        {
            // Retornar éxito de la operación.
            return DAComprobanteProveedor.CancelarDetalleSolicitud(id, BMPersonal.ObtenerIdEmpleadoEnSesion());
        }
    }
}
