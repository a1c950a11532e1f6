using System;
using System.Linq;
using Evlatia.Entities;

namespace Evlatia.DataLibrary
{
    /// <summary>
    /// Clase de reglas de negocio para las compras
    /// </summary>
    public class BMCompras
    {
        #region Proveedores

        /// <summary>
        /// Obtiene un proveedor
        /// </summary>
        /// <param name="id">Id del proveedor</param>
        /// <returns>Proveedor con el identificador especificado</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Proveedor ObtenerProveedor(UInt32 id)
        {
            return Data.DAProveedores.Obtener(id);
        }

        /// <summary>
        /// Busca proveedores en el sistema con base a los parámetros especificados
        /// </summary>
        /// <param name="nombre">Nombre o razon social que el proveedor debe contener</param>
        /// <param name="rfc">RFC del proveedor</param>
        /// <param name="telefonos">Telefonos del proveedor</param>
        /// <param name="emails">Correos electrónicos del proveedor</param>
        /// <param name="contacto">Contacto del proveedor</param>
        /// <param name="status">Estatus</param>
        /// <param name="pagina">Página</param>
        /// <param name="registros">Número de registros por página (0 - Todos)</param>
        /// <returns>Lista de proveedores basándose en el filtro dado, si no encuentra resultados retorna una lista vacía.</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Proveedores ObtenerProveedores(
            String nombre,
            String rfc,
            String telefonos,
            String emails,
            String contacto,
            Status status = Status.Activo,
            UInt32 pagina = 0,
            UInt32 registros = 0)
        {
            return Data.DAProveedores.Obtener(nombre, rfc, telefonos, emails, contacto, status, pagina, registros);
        }

        /// <summary>
        /// Busca proveedores en el sistema con base a los parámetros especificados
        /// </summary>
        /// <param name="request">Datos del proveedor</param>
        /// <param name="pagina">Página</param>
        /// <param name="registros">Número de registros por página (0 - Todos)</param>
        /// <returns>Lista de proveedores basándose en el filtro dado, si no encuentra resultados retorna una lista vacía.</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Proveedores ObtenerProveedores(
            Proveedor request,
            UInt32 pagina = 0,
            UInt32 registros = 0)
        {
            return Data.DAProveedores.Obtener(request, pagina, registros);
        }

        /// <summary>
        ///  Busca proveedores en el sistema con base a los parámetros especificados
        ///     IAPL - Ingresos, Registros y Consultas 
        /// </summary>
        /// <param name="request">Datos del proveedor</param>
        /// <param name="pagina">Página</param>
        /// <param name="registros">Número de registros por página (0 - Todos)</param>
        /// <returns>Lista de proveedores activos</returns>
        public static Proveedores ObtenerProveedoresactivos(Proveedor request,UInt32 pagina = 0,UInt32 registros = 0)
        {
            return Data.DAProveedores.ObtenerActivos(request, pagina, registros);
        }

        /// <summary>
        /// Guarda un proveedor en el sistema
        /// </summary>
        /// <param name="id">Id del proveedor (0 para guardar uno nuevo)</param>
        /// <param name="nombre">Nombre o razón social del proveedor</param>
        /// <param name="rfc">RFC del proveedor</param>
        /// <param name="telefonos">Telefonos del proveedor</param>
        /// <param name="emails">Correos electrónicos del proveedor</param>
        /// <param name="contacto">Contacto del proveedor</param>
        /// <param name="status">Estatus del proveedor</param>
        /// <returns>El proveedor especificado</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Proveedor GuardarProveedor(
            UInt32 id,
            String nombre,
            String rfc,
            String telefonos,
            String emails,
            String contacto,
            Status status)
        {
            return Data.DAProveedores.Guardar(
                id,
                nombre,
                rfc,
                telefonos,
                emails,
                contacto,
                status,
                BMPersonal.ObtenerIdEmpleadoEnSesion()
            );
        }

        /// <summary>
        /// Guarda un proveedor en el sistema
        /// </summary>
        /// <param name="registro">Datos del proveedor</param>
        /// <returns>True si el registro es guardado correctamente</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Boolean GuardarProveedor(ref Proveedor registro)
        {
            // Stamps the employee in session as the modifier before saving.
            registro.ModificadoPor = BMPersonal.ObtenerIdEmpleadoEnSesion();
            return Data.DAProveedores.Guardar(ref registro);
        }

        /// <summary>
        /// Cancela un proveedor en el sistema
        /// </summary>
        /// <param name="id">Id del proveedor</param>
        /// <returns>El proveedor que fue cancelado</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Proveedor CancelarProveedor(UInt32 id)
        {
            return Data.DAProveedores.Cancelar(
                id,
                BMPersonal.ObtenerIdEmpleadoEnSesion()
            );
        }

        /// <summary>
        /// Cancela un grupo de proveedores en el sistema
        /// </summary>
        /// <param name="ids">Ids del proveedor</param>
        /// <returns>Los proveedores que fueron Cancelado</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Proveedores CancelarProveedores(UInt32[] ids)
        {
            UInt32 empleado = BMPersonal.ObtenerIdEmpleadoEnSesion();

            // Suppliers that the data layer returns as null are left out, so the result can be
            // shorter than ids. All cancellations are committed together.
            Proveedores proveedores = new Proveedores(ids.Length);
            Proveedor proveedor;
            using (Zeion.Data.Wrappers.TransactionWrapper t =
                new Zeion.Data.Wrappers.TransactionWrapper(Configuration.Globales.ConnectionString))
            {
                foreach (UInt32 pid in ids)
                {
                    proveedor = Data.DAProveedores.Cancelar(pid, empleado, t.Connection, t.Transaction);
                    if (proveedor != null)
                        proveedores.Add(proveedor);
                }
                t.Commit();
            }
            return proveedores;
        }

        #endregion // Proveedores

        #region OrdenesCompra

        /// <summary>
        /// Obtiene una orden de compra
        /// </summary>
        /// <param name="id">Id de la orden</param>
        /// <returns>Orden de compra buscada</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        /// <exception cref="Zeion.Exceptions.ZeionArgumentNullException" />
        public static OrdenCompra ObtenerOrden(UInt32 id)
        {
            return Data.DAOrdenesCompra.ObtenerOrden(id);
        }

        /// <summary>
        /// Obtiene una orden de compra
        /// </summary>
        /// <param name="registro">Orden de compra</param>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static bool ObtenerOrden(OrdenCompra registro)
        {
            return Data.DAOrdenesCompra.ObtenerOrden(registro);
        }

        /// <summary>
        /// Busca órdenes de compra en el sistema
        /// </summary>
        /// <param name="folioInicial">Folio inicial</param>
        /// <param name="folioFinal">Folio final</param>
        /// <param name="idSucursal">Filtro de sucursal</param>
        /// <param name="idProveedor">Filtro de proveedor</param>
        /// <param name="idPolitica">Filtro de politica</param>
        /// <param name="fechaInicial">fecha inicial</param>
        /// <param name="fechaFinal">Fecha final</param>
        /// <param name="descripcion">Descripción</param>
        /// <param name="porcentajeImpuesto">Porcentaje de impuestos</param>
        /// <param name="tipo">Filtro de tipo de orden</param>
        /// <param name="fechaEntregaInicial">Fecha de entrega inicial</param>
        /// <param name="fechaEntregaFinal">Fecha de entrega final</param>
        /// <param name="status">Estatus</param>
        /// <param name="registros">Número de registros por página (0 - Todos)</param>
        /// <param name="pagina">Página actual.</param>
        /// <returns>Lista de registros</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static OrdenesCompra ObtenerOrdenes(
            UInt32 folioInicial,
            UInt32 folioFinal,
            UInt32 idSucursal,
            UInt32 idProveedor,
            UInt32 idPolitica,
            DateTime fechaInicial,
            DateTime fechaFinal,
            String descripcion,
            Decimal porcentajeImpuesto,
            TipoOrdenCompra tipo,
            DateTime fechaEntregaInicial,
            DateTime fechaEntregaFinal,
            StatusOrdenCompra status = StatusOrdenCompra.Alta,
            UInt32 pagina = 0,
            UInt32 registros = 0)
        {
            return Data.DAOrdenesCompra.ObtenerOrdenes(
                folioInicial,
                folioFinal,
                idSucursal,
                idProveedor,
                idPolitica,
                fechaInicial,
                fechaFinal,
                descripcion,
                porcentajeImpuesto,
                tipo,
                fechaEntregaInicial,
                fechaEntregaFinal,
                status,
                pagina,
                registros);
        }

        public static OrdenesCompraDOS ObtenerOrdenesDOS(UInt32 IdFolio,UInt32 IdProveedorEnviar,UInt32 pagina = 0,UInt32 registros = 0)
        {
            return Data.DAOrdenesCompra.ObtenerOrdenesDOS(
                IdFolio,
                IdProveedorEnviar,
                pagina,
                registros);
        }
        public static OrdenesCompraDOS ObtenerOrdenesTRES(UInt32 IdFolio, UInt32 IdProveedorEnviar, string recibirfactura, UInt32 pagina = 0, UInt32 registros = 0)
        {
            return Data.DAOrdenesCompra.ObtenerOrdenesTRES(
                IdFolio,
                IdProveedorEnviar,
                recibirfactura,
                pagina,
                registros);
        }

        public static bool GuardarOrden(OrdenCompra orden)
        {
            return GuardarOrden(orden, null);
        }

        /// <summary>
        /// Guarda Orden
        /// </summary>
        /// <param name="orden">Información de la orden</param>
        /// <param name="transaccion">Transacción bajo la cual se ejecuta la operacion</param>
        /// <returns>True si la orden se guarda correctamente, False en caso contrario.</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        protected static bool GuardarOrden(OrdenCompra orden, System.Data.Common.DbTransaction transaccion = null)
        {
            // The permission check returns the id of the authorised employee, and that id is
            // recorded as the modifier. It is done before any write, so a denied permission saves
            // nothing.
            orden.ModificadoPor = Privilegios.ValidarPermiso(Privilegios.PERMISO_GENERAR_ORDEN_COMPRA);

            // An order with no lines is saved directly and keeps whatever totals it already has.
            if (orden.Detalles == null || orden.Detalles.Count < 1)
                return Data.DAOrdenesCompra.GuardarOrden(orden, null, transaccion);

            Decimal impuestos = 0;
            Decimal importe = 0;
            DetallesOrdenCompra detalles = orden.Detalles;
            foreach (DetalleOrdenCompra detalle in detalles)
            {
                if (detalle.Status == StatusOrdenCompra.Cancelado)
                    continue;

                // Tax and amount are rounded to 2 decimals for each line before being summed, so
                // the order totals equal the sum of the rounded lines. Example: 3 × 10.333 at 0.16
                // gives a tax of 4.96 and an amount of 35.96. Cancelled lines are left out of the
                // totals.
                detalle.Impuesto = Math.Round(detalle.Cantidad * detalle.Unitario * orden.PorcentajeImpuesto, 2);
                detalle.Importe = Math.Round((detalle.Cantidad * detalle.Unitario) + detalle.Impuesto, 2);

                impuestos += detalle.Impuesto;
                importe += detalle.Importe;
            }

            orden.Impuesto = impuestos;
            orden.Importe = importe;

            using (Zeion.Data.Wrappers.TransactionWrapper t =
                new Zeion.Data.Wrappers.TransactionWrapper(Configuration.Globales.ConnectionString, null, transaccion))
            {
                if (!Data.DAOrdenesCompra.GuardarOrden(orden, t.Connection, t.Transaction))
                    return false;

                foreach (DetalleOrdenCompra detalle in detalles)
                {
                    // Only cancelled lines that already exist (Id > 0) are skipped. A new line
                    // marked as cancelled is still inserted even though it was left out of the
                    // totals.
                    if (detalle.Id > 0 && detalle.Status == StatusOrdenCompra.Cancelado)
                        continue;

                    detalle.IdOrden = orden.Id;
                    detalle.ModificadoPor = orden.ModificadoPor > 0 ? orden.ModificadoPor : orden.CreadoPor;

                    if (!Data.DAOrdenesCompra.GuardarDetalle(detalle, t.Connection, t.Transaction))
                        return false;

                    // Each saved line also links the article to the order's supplier inside the
                    // same transaction.
                    Data.DAOrdenesCompra.AsociarArticuloConProveedor(orden.IdProveedor, detalle.IdArticulo, t.Connection, t.Transaction);
                }
                orden.Detalles = detalles;
                t.Commit();
            }
            return true;
        }

        /// <summary>
        /// Cancela una orden de compra
        /// </summary>
        /// <param name="id">Id de la orden</param>
        /// <returns>True si fue cancelada, False si no</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Boolean CancelarOrden(UInt32 id)
        {
            return Data.DAOrdenesCompra.CancelarOrden(id, BMPersonal.ObtenerIdEmpleadoEnSesion());
        }

        #region Detalles

        /// <summary>
        /// Obtiene un detalle de orden de compra
        /// </summary>
        /// <param name="id">Id del detalle</param>
        /// <returns>Detalle de orden buscado</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        /// <exception cref="Zeion.Exceptions.ZeionArgumentNullException" />
        public static DetalleOrdenCompra ObtenerDetalleOrden(UInt32 id)
        {
            return Data.DAOrdenesCompra.ObtenerDetalle(id);
        }

        /// <summary>
        /// Obtiene un detalle de orden de compra
        /// </summary>
        /// <param name="registro">Detalle de orden</param>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static bool ObtenerDetalleOrden(DetalleOrdenCompra registro)
        {
            return Data.DAOrdenesCompra.ObtenerDetalle(registro);
        }
        /// <summary>
        /// Obtiene detalle de compra por artículo
        /// </summary>
        /// <param name="idOrden">Id de Orden</param>
        /// <param name="idArticulo">Id de Articulo</param>
        /// <returns>Detalle</returns>
        public static DetalleOrdenCompra ObtenerDetalleOrdenPorArticulo(UInt32 idOrden, UInt32 idArticulo)
        {
            return Data.DAOrdenesCompra.ObtenerDetallePorArticulo(idOrden, idArticulo);
        }


        /// <summary>
        /// Obtiene detalles de compra por compra
        /// </summary>
        /// <param name="idOrden">Id de Orden</param>
        /// <returns>Lista de detalles de compra</returns>
        public static DetallesOrdenCompra ObtenerDetallesPorOrden(UInt32 idOrden)
        {
            return Data.DAOrdenesCompra.ObtenerDetallesPorOrden(idOrden);
        }


        /// <summary>
        /// Busca detalles de orden en el sistema
        /// </summary>
        /// <param name="idSucursal">Filtro de sucursal</param>
        /// <param name="idProveedor">Filtro de proveedor</param>
        /// <param name="idPolitica">Filtro de politica</param>
        /// <param name="fechaInicial">fecha inicial</param>
        /// <param name="fechaFinal">Fecha final</param>
        /// <param name="descripcion">Descripción</param>
        /// <param name="porcentajeImpuesto">Porcentaje de impuestos</param>
        /// <param name="tipo">Filtro de tipo de orden</param>
        /// <param name="fechaEntregaInicial">Fecha de entrega inicial</param>
        /// <param name="fechaEntregaFinal">Fecha de entrega final</param>
        /// <param name="status">Estatus</param>
        /// <param name="registros">Número de registros por página (0 - Todos)</param>
        /// <param name="pagina">Página actual.</param>
        /// <returns>Lista de registros</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static DetallesOrdenCompra ObtenerDetallesOrden(
            UInt32 idSucursal,
            UInt32 idProveedor,
            UInt32 idPolitica,
            DateTime fechaInicial,
            DateTime fechaFinal,
            String descripcion,
            Decimal porcentajeImpuesto,
            TipoOrdenCompra tipo,
            DateTime fechaEntregaInicial,
            DateTime fechaEntregaFinal,
            StatusOrdenCompra status = StatusOrdenCompra.Alta,
            UInt32 pagina = 0,
            UInt32 registros = 0)
        {
            return Data.DAOrdenesCompra.ObtenerDetalles(
                idSucursal,
                idProveedor,
                idPolitica,
                fechaInicial,
                fechaFinal,
                descripcion,
                porcentajeImpuesto,
                tipo,
                fechaEntregaInicial,
                fechaEntregaFinal,
                status,
                pagina,
                registros);
        }

        /// <summary>
        /// Guarda detalle de orden de compra
        /// </summary>
        /// <param name="orden">Información de la orden</param>
        /// <param name="registro">Información del detalle</param>
        /// <returns>True si el registro se guarda correctamente, False en caso contrario.</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Boolean GuardarDetalleOrden(OrdenCompra orden, DetalleOrdenCompra registro)
        {
            ArticuloCompra ultimoCosto = BMCompras.ObtenerUltimoCostoCompra(registro.IdArticulo);

            // Changing an article's cost from its last purchase cost needs the cost-change
            // permission. An article with no previous cost skips the check.
            if (ultimoCosto != null && ultimoCosto.Costo != registro.Unitario)
                Privilegios.ValidarPermiso(Privilegios.PERMISO_CAMBIO_COSTO, Properties.Resources.SinPermisoCambioCosto);

            using (Zeion.Data.Wrappers.TransactionWrapper t =
                new Zeion.Data.Wrappers.TransactionWrapper(Configuration.Globales.ConnectionString))
            {
                // The order is saved and its totals are recalculated inside this transaction
                // before the line is added. The totals therefore do not include this line unless
                // it is already in orden.Detalles.
                if (!GuardarOrden(orden, t.Transaction))
                    return false;

                UInt32 modificadoPor = orden.ModificadoPor;

                if (modificadoPor < 1)
                    modificadoPor = orden.CreadoPor;

                registro.IdOrden = orden.Id;
                // Unlike GuardarOrden, this line's tax and amount are not rounded.
                registro.Impuesto = registro.Cantidad * registro.Unitario * orden.PorcentajeImpuesto;
                registro.Importe = (registro.Cantidad * registro.Unitario) + registro.Impuesto;
                registro.ModificadoPor = modificadoPor;

                if (!Data.DAOrdenesCompra.GuardarDetalle(registro, t.Connection, t.Transaction))
                    throw new Zeion.Exceptions.ZeionException(Properties.Resources.DetalleOrdenNoGuardada);

                Data.DAOrdenesCompra.AsociarArticuloConProveedor(orden.IdProveedor, registro.IdArticulo, t.Connection, t.Transaction);
                t.Commit();
            }

            return true;
        }

        /// <summary>
        /// Cancela un detalle de orden de compra
        /// </summary>
        /// <param name="id">Id del detalle</param>
        /// <returns>True si fue cancelada, False si no</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Boolean CancelarDetalleOrden(UInt32 id)
        {
            return Data.DAOrdenesCompra.CancelarDetalle(id, BMPersonal.ObtenerIdEmpleadoEnSesion());
        }

        #endregion // Detalles

        #endregion // OrdenesCompra

        #region Compras

        /// <summary>
        /// Obtiene una compra
        /// </summary>
        /// <param name="id">Id de la compra</param>
        /// <param name="saldos">Determina si los saldos de la compra deberan ser obtenidos</param>
        /// <returns>Compra con el identificador especificado</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        /// <exception cref="Zeion.Exceptions.ZeionArgumentNullException" />
        public static Compra ObtenerCompra(UInt32 id, Boolean saldos = false)
        {
            return Data.DACompras.ObtenerCompra(id, saldos: saldos);
        }

        /// <summary>
        /// Obtiene una compra
        /// </summary>
        /// <param name="registro">Objeto compra</param>
        /// <param name="saldos">Determina si los saldos de la compra deberan ser obtenidos</param>
        /// <returns>Compra con el identificador especificado</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static bool ObtenerCompra(Compra registro, Boolean saldos = false)
        {
            return Data.DACompras.ObtenerCompra(registro, saldos: saldos);
        }

        /// <summary>
        /// Busca compras en el sistema
        /// </summary>
        /// <param name="idOrden">Id de la orden de compra (filtro, 0 - Cualquiera)</param>
        /// <param name="fechaInicial">fecha inicial</param>
        /// <param name="fechaFinal">Fecha final</param>
        /// <param name="descripcion">Descripción</param>
        /// <param name="factura">Factura de la compra</param>
        /// <param name="porcentajeImpuesto">Porcentaje de impuestos</param>
        /// <param name="fechaFacturaInicial">Inicio de fecha de factura</param>
        /// <param name="fechaFacturaFinal">Fin de fecha de factura</param>
        /// <param name="fechaEntregaInicial">Fecha de entrega inicial</param>
        /// <param name="fechaEntregaFinal">Fecha de entrega final</param>
        /// <param name="status">Estatus</param>
        /// <param name="registros">Número de registros por página (0 - Todos)</param>
        /// <param name="pagina">Página actual.</param>
        /// <returns>Lista de registros</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Compras ObtenerCompras(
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
            UInt32 registros = 0)
        {
            return Data.DACompras.ObtenerCompras(
                idOrden,
                idSucursal,
                idProveedor,
                idPolitica,
                fechaInicial,
                fechaFinal,
                descripcion,
                factura,
                porcentajeImpuesto,
                fechaFacturaInicial,
                fechaFacturaFinal,
                fechaEntregaInicial,
                fechaEntregaFinal,
                status,
                pagina,
                registros);
        }
        public static PagosProveedor Obtenerfacturasapagarporproveedor(uint idproveedor)
        {
            return Data.DACompras.Obtenerfacturasapagarporproveedor(idproveedor);
        }

        /// <summary>
        /// Busca compras en el sistema
        /// </summary>
        /// <param name="idOrden">Id de la orden de compra (filtro, 0 - Cualquiera)</param>
        /// <param name="fechaInicial">fecha inicial</param>
        /// <param name="fechaFinal">Fecha final</param>
        /// <param name="descripcion">Descripción</param>
        /// <param name="factura">Factura de la compra</param>
        /// <param name="porcentajeImpuesto">Porcentaje de impuestos</param>
        /// <param name="fechaFacturaInicial">Inicio de fecha de factura</param>
        /// <param name="fechaFacturaFinal">Fin de fecha de factura</param>
        /// <param name="fechaEntregaInicial">Fecha de entrega inicial</param>
        /// <param name="fechaEntregaFinal">Fecha de entrega final</param>
        /// <param name="status">Estatus</param>
        /// <param name="registros">Número de registros por página (0 - Todos)</param>
        /// <param name="pagina">Página actual.</param>
        /// <returns>Lista de registros</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Compras RecuperarCompras(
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
            UInt32 registros = 0)
        {
            return Data.DACompras.RecuperarCompras(
                folioInicial,
                folioFinal,
                idOrden,
                idSucursal,
                idProveedor,
                idPolitica,
                fechaInicial,
                fechaFinal,
                descripcion,
                factura,
                porcentajeImpuesto,
                fechaFacturaInicial,
                fechaFacturaFinal,
                fechaEntregaInicial,
                fechaEntregaFinal,
                status,
                pagina,
                registros);
        }

        /// <summary>
        /// Busca compras en el sistema y verifica si es que tiene pagos autorizados que puedan ser abonados a la compra
        ///     IAPL - Ingresos, Registros y Consultas
        /// </summary>
        /// <param name="folioInicial">Folio inicial</param>
        /// <param name="folioFinal">Folio final</param>
        /// <param name="idOrden">Id de la orden de compra (filtro, 0 - Cualquiera)</param>
        /// <param name="idProveedor">Id del proveedor del cúal se hizo la compra</param>
        /// <param name="idPolitica">Id de la política de la compra</param>
        /// <param name="fechaInicial">fecha inicial</param>
        /// <param name="fechaFinal">Fecha final</param>
        /// <param name="descripcion">Descripción</param>
        /// <param name="factura">Número de factura de la compra</param>
        /// <param name="fechaFacturaInicial">Inicio de fecha de factura</param>
        /// <param name="fechaFacturaFinal">Fin de fecha de factura</param>
        /// <param name="fechaEntregaInicial">Fecha de entrega inicial</param>
        /// <param name="fechaEntregaFinal">Fecha de entrega final</param>
        /// <param name="statusPago">Filtra resultados por estatus de pago de proveedor (solo se mostrarán compras con pagos con dicho estatus).</param>
        /// <param name="registros">Número de registros por página (0 - Todos)</param>
        /// <param name="pagina">Página actual.</param>
        /// <returns>Lista de registros</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Compras ObtenerComprasConPagosAutorizados(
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
            UInt32 registros = 0)
        {
            Compras compras = Data.DACompras.ObtenerComprasConPagosAutorizados(
                folioInicial,
                folioFinal,
                idOrden,
                idProveedor,
                idPolitica,
                fechaInicial,
                fechaFinal,
                descripcion,
                factura,
                fechaFacturaInicial,
                fechaFacturaFinal,
                fechaEntregaInicial,
                fechaEntregaFinal,
                statusPago,
                pagina,
                registros);
            // Balances are loaded with a separate query for each purchase.
            if (compras != null)
            {
                foreach (Compra compra in compras)
                    compra.Saldos = Data.DACompras.ObtenerSaldoPorCompra(compra.Id);
            }

            return compras;
        }
        public static Compras ObtenerComprasConPagosAutorizadosTODOS(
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
            UInt32 registros = 0)
        {
            Compras compras = Data.DACompras.ObtenerComprasConPagosAutorizadosTODOS(
                folioInicial,
                folioFinal,
                idOrden,
                idProveedor,
                idPolitica,
                fechaInicialTODOS,
                fechaFinalTODOS,
                descripcion,
                factura,
                fechaFacturaInicial,
                fechaFacturaFinal,
                fechaEntregaInicial,
                fechaEntregaFinal,
                statusPago,
                pagina,
                registros);
            if (compras != null)
            {
                foreach (Compra compra in compras)
                    compra.Saldos = Data.DACompras.ObtenerSaldoPorCompra(compra.Id);
            }

            return compras;
        }


        public static Boolean GuardarCompra(Compra compra)
        {
            return GuardarCompra(compra, null);
        }

        /// <summary>
        /// Guarda una compra completa en el sistema
        /// </summary>
        /// <param name="compra">Compra a actualizar o guardar</param>
        /// <param name="transaccion">Transacción bajo la cual se ejecuta la operacion</param>
        /// <returns>True si la compra se guarda correctamente, False en caso contrario.</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Boolean GuardarCompra(Compra compra, System.Data.Common.DbTransaction transaccion = null)
        {
            compra.ModificadoPor = Privilegios.ValidarPermiso(Privilegios.PERMISO_GENERAR_COMPRA);

            // With no lines only the purchase is saved, in the caller's transaction when one is given.
            if (compra.Detalles == null || compra.Detalles.Count < 1)
                return Data.DACompras.GuardarCompra(compra, transaccion?.Connection, transaccion);

            Decimal impuestos = 0;
            Decimal importe = 0;
            DetallesCompra detalles = compra.Detalles;

            foreach (DetalleCompra detalle in detalles)
            {
                // Purchase lines are not rounded and cancelled lines are not skipped. Every line
                // counts toward the totals and is saved.
                detalle.Impuesto = detalle.Cantidad * detalle.Unitario * compra.PorcentajeImpuesto;
                detalle.Importe = (detalle.Cantidad * detalle.Unitario) + detalle.Impuesto;

                impuestos += detalle.Impuesto;
                importe += detalle.Importe;
            }

            compra.Impuesto = impuestos;
            compra.Importe = importe;

            ComprobanteProveedor comprobante = compra.Comprobante;

            using (Zeion.Data.Wrappers.TransactionWrapper t =
                new Zeion.Data.Wrappers.TransactionWrapper(Configuration.Globales.ConnectionString, null, transaccion))
            {
                if (!Data.DACompras.GuardarCompra(compra, t.Connection, t.Transaction))
                    return false;

                foreach (DetalleCompra detalle in detalles)
                {
                    detalle.IdCompra = compra.Id;
                    detalle.ModificadoPor = compra.ModificadoPor > 0 ? compra.ModificadoPor : compra.CreadoPor;

                    if (!Data.DACompras.GuardarDetalle(detalle, t.Connection, t.Transaction))
                        return false;

                    Data.DAOrdenesCompra.AsociarArticuloConProveedor(compra.IdProveedor, detalle.IdArticulo, t.Connection, t.Transaction);
                }

                // The supplier receipt is linked in the same transaction, so a failed link rolls
                // back the purchase and its lines.
                if (comprobante != null)
                {
                    if (!Data.DAComprobanteProveedor.AsignarComprobante(
                        compra.Id,
                        comprobante.Id,
                        compra.ModificadoPor > 0 ? compra.ModificadoPor : compra.CreadoPor,
                        t.Connection,
                        t.Transaction)) return false;
                }

                compra.Detalles = detalles;
                compra.Comprobante = comprobante;
                t.Commit();
            }

            return true;
        }

        /// <summary>
        /// Cancela una compra
        /// </summary>
        /// <param name="id">Id de la compra</param>
        /// <returns>True si fue cancelada o false si no</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Boolean CancelarCompra(UInt32 id)
        {
            return Data.DACompras.CancelarCompra(id, BMPersonal.ObtenerIdEmpleadoEnSesion());
        }

        /// <summary>
        /// Procesa la compra.
        /// </summary>
        /// <param name="compra">Compra a ser procesada.</param>
        /// <returns>True si la compra fué realizada con éxito en la BD, false en caso contrario.</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        /// <exception cref="Zeion.Exceptions.ZeionArgumentNullException" />
        public static Boolean ProcesarCompra(Compra compra)
        {
            if (!GuardarCompra(compra))
                return false;

            // The modifier falls back to the creator when the save did not set one (0).
            UInt32 id = compra.ModificadoPor;
            if (id < 1)
                id = compra.CreadoPor;

            // After processing, the purchase is reloaded into the same object so the caller sees
            // the status stored by the database.
            if (Data.DACompras.ProcesarCompra(compra.Id, id))
                return Data.DACompras.ObtenerCompra(compra);

            return false;
        }

        public static bool aplicarprioridad(PagosPrioridad registro)
        {
            foreach (PagoPrioridad pago in registro)
            {
                Data.DACompras.aplicarprioridad(pago.IdProveedor,pago.prioridad);
            }
            // Every priority was applied (a failure throws).
            return true;
        }
        
        #region Detalles
        /// <summary>
        /// Obtiene un detalle de compra
        /// </summary>
        /// <param name="id">Id de la compra</param>
        /// <returns>compra con el identificador especificado</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        /// <exception cref="Zeion.Exceptions.ZeionArgumentNullException" />
        public static DetalleCompra ObtenerDetalleCompra(UInt32 id)
        {
            return Data.DACompras.ObtenerDetalle(id);
        }

        /// <summary>
        /// Obtiene un detalle de compra
        /// </summary>
        /// <param name="registro">Objeto compra</param>
        /// <returns>Compra con el identificador especificado</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static bool ObtenerDetalleCompra(DetalleCompra registro)
        {
            return Data.DACompras.ObtenerDetalle(registro);
        }
        /// <summary>
        /// Obtiene detalle de compra por artículo
        /// </summary>
        /// <param name="idCompra">Id de Compra</param>
        /// <param name="idArticulo">Id de Articulo</param>
        /// <returns>Detalle</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static DetalleCompra ObtenerDetalleCompraPorArticulo(UInt32 idCompra, UInt32 idArticulo)
        {
            return Data.DACompras.ObtenerDetallePorArticulo(idCompra, idArticulo);
        }


        /// <summary>
        /// Obtiene detalles de compra por compra
        /// </summary>
        /// <param name="idCompra">Id de Compra</param>
        /// <returns>Lista de detalles de compra</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static DetallesCompra ObtenerDetallesPorCompra(UInt32 idCompra)
        {
            return Data.DACompras.ObtenerDetallesPorCompra(idCompra);
        }


        /// <summary>
        /// Guarda el detalle de una compra
        /// </summary>
        /// <param name="compra">Compra con la que se relaciona el detalle.</param>
        /// <param name="registro">Información del detalle a guardar en el sistema</param>
        /// <returns>True si es guardado corerctamente, false en caso contrario.</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static bool GuardarDetalleCompra(Compra compra, DetalleCompra registro)
        {
            // Obtener el último costo de compra del artículo
            ArticuloCompra ultimoCosto = BMCompras.ObtenerUltimoCostoCompra(registro.IdArticulo);
            Decimal costo = registro.Unitario;

            if (ultimoCosto != null && ultimoCosto.Costo != costo)
            {
                // Determinar si el cambio de costo proviene de una orden de compra
                Boolean mostrarIdentidad = true;
                UInt32 idOrden = compra.IdOrden;
                if (idOrden != 0)
                {
                    DetalleOrdenCompra detalleOrden = Data.DAOrdenesCompra.ObtenerDetallePorArticulo(idOrden, registro.IdArticulo);
                    // A cost that differs from the last purchase cost is accepted without
                    // permission when it is within 0.01 of the unit cost on the linked order line.
                    // Example: a last cost of 10, a new cost of 12 and an order cost of 12.005
                    // needs no permission.
                    if (detalleOrden != null && Math.Abs(detalleOrden.Unitario - costo) <= 0.01m)
                        mostrarIdentidad = false;
                }
                // Validar permiso si el cambio no proviene de una orden de compra.
                if (mostrarIdentidad)
                    Privilegios.ValidarPermiso(Privilegios.PERMISO_CAMBIO_COSTO, Properties.Resources.SinPermisoCambioCosto);
            }

            using (Zeion.Data.Wrappers.TransactionWrapper t =
                new Zeion.Data.Wrappers.TransactionWrapper(Configuration.Globales.ConnectionString))
            {
                if (!GuardarCompra(compra, t.Transaction))
                    return false;

                UInt32 modificadoPor = compra.ModificadoPor;
                if (modificadoPor < 1)
                    modificadoPor = compra.CreadoPor;

                registro.IdCompra = compra.Id;
                registro.Impuesto = registro.Cantidad * registro.Unitario * compra.PorcentajeImpuesto;
                registro.Importe = (registro.Cantidad * registro.Unitario) + registro.Impuesto;
                registro.ModificadoPor = modificadoPor;

                if (!Data.DACompras.GuardarDetalle(registro, t.Connection, t.Transaction))
                    throw new Zeion.Exceptions.ZeionException(Properties.Resources.DetalleCompraNoGuardada);

                Data.DAOrdenesCompra.AsociarArticuloConProveedor(compra.IdProveedor, registro.IdArticulo, t.Connection, t.Transaction);
                t.Commit();
            }

            return true;
        }


        /// <summary>
        /// Cancela un detalle de compra
        /// </summary>
        /// <param name="id">Id del detalle de compra</param>
        /// <returns>True si fue cancelado correctamente, False si no.</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Boolean CancelarDetalleCompra(UInt32 id)
        {
            return Data.DACompras.CancelarDetalle(id, BMPersonal.ObtenerIdEmpleadoEnSesion());
        }

        #endregion // Detalles

        /// <summary>
        /// Obtiene el último costo de un articulo
        /// </summary>
        /// <param name="idArticulo">Id del articulo</param>
        /// <returns>Costo del artículo</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static ArticuloCompra ObtenerUltimoCostoCompra(UInt32 idArticulo)
        {
            return Data.DACompras.ObtenerUltimoCostoCompra(idArticulo);
        }

        /// <summary>
        /// Obtiene los últimos costos de compra
        /// </summary>
        /// <param name="ids">Id de los artículos</param>
        /// <returns>Costos de los artículos</returns>
        public static ArticulosCompra ObtenerUltimosCostoCompra(UInt32[] ids)
        {
            ArticulosCompra ultimosCostos = new ArticulosCompra(ids.Length);
            ArticuloCompra costo;

            // Shares one connection for every article. An article with no last cost gets an empty
            // entry with only IdArticulo set, so the result has one item per requested id and
            // keeps their order.
            using (Zeion.Data.Wrappers.ConnectionWrapper cnx = new Zeion.Data.Wrappers.ConnectionWrapper(Configuration.Globales.ConnectionString))
            {
                foreach (UInt32 articulo in ids)
                {
                    costo = Data.DACompras.ObtenerUltimoCostoCompra(articulo, cnx.Connection);
                    if (costo == null)
                        costo = new ArticuloCompra()
                        {
                            IdArticulo = articulo
                        };

                    ultimosCostos.Add(costo);
                }
            }

            return ultimosCostos;
        }

        /// <summary>
        /// Elimina la asociación de un artículo con el proveedor
        /// </summary>
        /// <param name="idProveedor">Id del proveedor que vende los artículos</param>
        /// <param name="idArticulo">id del articulo a eliminar</param>
        /// <returns>True si se elimina correctamente, False en caso contrario.</returns>
        public static Boolean EliminarArticuloDelProveedor(UInt32 idProveedor, UInt32 idArticulo)
        {
            return Data.DAOrdenesCompra.EliminarArticuloDelProveedor(idProveedor, idArticulo);
        }

        /// <summary>
        /// Elimina la asociación de una lista de artículos con el proveedor
        /// </summary>
        /// <param name="idProveedor">Id del proveedor que vende los artículos</param>
        /// <param name="ids">Id de los artículos a eliminar.</param>
        /// <returns>True si se eliminan correctamente, False en caso contrario.</returns>
        public static Boolean EliminarArticulosDelProveedor(UInt32 idProveedor, UInt32[] ids)
        {
            using (Zeion.Data.Wrappers.TransactionWrapper t =
                    new Zeion.Data.Wrappers.TransactionWrapper(Configuration.Globales.ConnectionString))
            {
                foreach (UInt32 articulo in ids)
                {
                    // The first failed removal returns false before Commit, which rolls back every
                    // removal already made in this call.
                    if (!Data.DAOrdenesCompra.EliminarArticuloDelProveedor(idProveedor, articulo, t.Connection, t.Transaction))
                        return false;
                }
                t.Commit();
            }
            return true;
        }

        #endregion // Compras

        #region Pagos-Compras

        /// <summary>
        /// Obtiene un pago de proveedor por su id
        /// </summary>
        /// <param name="id">Id del pago</param>
        /// <returns>Pago del proveedor con el id especificado</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static PagoProveedor ObtenerPagoProveedorPorId(UInt32 id)
        {
            return Data.DACompras.ObtenerPagoProveedorPorId(id);
        }

        /// <summary>
        /// Obtiene un pago de proveedor por su id
        /// </summary>
        /// <param name="registro">Registro a buscar</param>
        /// <returns>Pago del proveedor con el id especificado</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static Boolean ObtenerPagoProveedorPorId(PagoProveedor registro)
        {
            return Data.DACompras.ObtenerPagoProveedorPorId(registro);
        }

        /// <summary>
        /// Busca pagos de proveedor en el sistema que cumplan con los parámetros suministrados
        /// </summary>
        /// <param name="fechaInicial">Fecha de pago inicial</param>
        /// <param name="fechaFinal">Fecha de pago final</param>
        /// <param name="idCompra">Filtro por Id de compra</param>
        /// <param name="idProveedor">Filtro por id de proveedor</param>
        /// <param name="fechaProgramada">Filtro por fecha programada</param>
        /// <param name="fechaPago">Filtro por fecha de pago</param>
        /// <param name="fechaCancelacion">Filtro por fecha de cancelación</param>
        /// <param name="idMetodoPago">Filtro por método de pago</param>
        /// <param name="observaciones">Filtro por observaciones</param>
        /// <param name="tipo">Filtro por tipo</param>
        /// <param name="status">Status</param>
        /// <param name="registros">Número de registros por página (0 - Todos)</param>
        /// <param name="pagina">Página</param>
        /// <returns>Lista de registros que cumplen con los parámetros suministrados</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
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
            UInt32 registros = 0)
        {
            return Data.DACompras.ObtenerPagosProveedor(
                    fechaInicial,
                    fechaFinal,
                    idCompra,
                    idProveedor,
                    fechaProgramada,
                    fechaPago,
                    fechaCancelacion,
                    idMetodoPago,
                    observaciones,
                    tipo,
                    status,
                    folioInicial,
                    folioFinal,
                    pagina,
                    registros);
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
           UInt32 registros = 0)
        {
            return Data.DACompras.ObtenerPagosProveedorTODOS(
                    fechaInicialTODOS,
                    fechaFinalTODOS,
                    idCompra,
                    idProveedor,
                    fechaProgramada,
                    fechaPago,
                    fechaCancelacion,
                    idMetodoPago,
                    observaciones,
                    tipo,
                    status,
                    folioInicial,
                    folioFinal,
                    pagina,
                    registros);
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
            UInt32 registros = 0)
        {
            return Data.DACompras.ObtenerPagosProveedorTODOSMES(
                    fechaInicialTODOSMES,
                    fechaFinalTODOSMES,
                    idCompra,
                    idProveedor,
                    fechaProgramada,
                    fechaPago,
                    fechaCancelacion,
                    idMetodoPago,
                    observaciones,
                    tipo,
                    status,
                    folioInicial,
                    folioFinal,
                    pagina,
                    registros);
        }

        public static PagosPrioridad ObtenerAutorizadospriorizar()
        {
            return Data.DACompras.ObtenerAutorizadospriorizar();
        }

        /// <summary>
        /// Busca pagos para una compra en específico
        /// </summary>
        /// <param name="idCompra">Id de la compra</param>
        /// <param name="status">Filtro por estado del pago (Todos solo si es 0)</param>
        /// <returns>Lista de registros que cumplen con los parámetros</returns>
        public static PagosProveedor ObtenerPagosProveedorPorCompra(UInt32 idCompra, StatusPagoProveedor status = StatusPagoProveedor.Desconocido)
        {
            return Data.DACompras.ObtenerPagosProveedorPorCompra(
                    idCompra,
                    status);
        }

        /// <summary>
        /// Guarda la información del pago a proveedor
        /// </summary>
        /// <param name="id">Id del pago a proveedor</param>
        /// <param name="idCompra">Id de la compra</param>
        /// <param name="idReferencia">Id del elemento de referencia al cúal este pago se refiere, para poder
        /// concatenar pagos de mismo proveedor y referencia. (Solo para cheques)</param>
        /// <param name="idComprobante">Comprobante relacionado con el pago a proveedor</param> 
        /// <param name="fechaProgramada">Fecha programada del pago</param>
        /// <param name="fechaPago">Fecha real de pago</param>
        /// <param name="fechaCancelacion">Fecha de cancelación del pago</param>
        /// <param name="importe">Importe a pagar</param>
        /// <param name="idMetodoPago">Método de pago</param>
        /// <param name="observaciones">Observaciones</param>
        /// <param name="tipo">Tipo</param>
        /// <param name="status">Estatus</param>
        /// <returns>Pago a proveedor especificado</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        /// <exception cref="Zeion.Exceptions.ZeionArgumentNullException" />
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
            StatusPagoProveedor status)
        {
            return Data.DACompras.GuardarPagoProveedor(
                id,
                idCompra,
                idReferencia,
                idComprobante,
                fechaProgramada,
                fechaPago,
                fechaCancelacion,
                importe,
                idMetodoPago,
                observaciones,
                tipo,
                status,
                BMPersonal.ObtenerIdEmpleadoEnSesion());
        }


        /// <summary>
        /// Guarda la información del pago a proveedor
        /// </summary>
        /// <param name="registro">información del pago a guardar en la base de datos.</param>
        /// <returns>True si el pago se guarda correctamente, false en caso contrario.</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        /// <exception cref="Zeion.Exceptions.ZeionArgumentNullException" />
        public static Boolean GuardarPagoProveedor(
            PagoProveedor registro)
        {
            return Data.DACompras.GuardarPagoProveedor(registro);
        }

        /// <summary>
        /// Autoriza un abono a compra que se transformará en un pago aplicado (esto se realiza bajo una transacción)
        /// </summary>
        /// <param name="ids">Ids de abonos a proveedor</param>
        /// <returns>Los abonos a proveedor autorizados</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        /// <exception cref="Zeion.Exceptions.ZeionArgumentNullException" />
        public static PagosProveedor AutorizarPagosProveedor(UInt32[] ids)
        {
            UInt32 modificadoPor = BMPersonal.ObtenerIdEmpleadoEnSesion();
            PagosProveedor pagos = new PagosProveedor();

            // All payments are loaded before the transaction starts. A missing id throws before
            // anything is authorised.
            foreach (UInt32 id in ids)
            {
                PagoProveedor pago = ObtenerPagoProveedorPorId(id);
                if (pago == null)
                    throw new Zeion.Exceptions.ZeionException(String.Format("El pago {0} no existe.", id));
                pagos.Add(pago);
            }

            using (Zeion.Data.Wrappers.TransactionWrapper t =
                new Zeion.Data.Wrappers.TransactionWrapper(Configuration.Globales.ConnectionString))
            {
                // Any payment that fails to authorise throws before Commit, so the whole batch is
                // rolled back.
                foreach (PagoProveedor pago in pagos)
                {
                    pago.ModificadoPor = modificadoPor;

                    if (!Data.DACompras.AutorizarPagoProveedor(pago, t.Connection, t.Transaction))
                        throw new Zeion.Exceptions.ZeionException(String.Format("El pago {0} no pudo ser autorizado.", pago.Id));
                }
                t.Commit();
            }

            return pagos;
        }

        /// <summary>
        /// Autoriza un pago a proveedor con cambio de fecha
        /// </summary>
        /// <param name="pago">Pago a proveedor</param>
        /// <returns>True si el pago fue autorizado, False en caso contrario</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        /// <exception cref="Zeion.Exceptions.ZeionArgumentNullException" />
        public static Boolean AutorizarConCambioFecha(PagoProveedor pago)
        {
            UInt32 modificadoPor = BMPersonal.ObtenerIdEmpleadoEnSesion();

            pago.ModificadoPor = modificadoPor;

            return Data.DACompras.AutorizarConCambioFecha(pago);
        }

        /// <summary>
        /// Aplica pago(s) (abono(s), de una compra por su importe,
        /// con nota de crédito aplicada o sin ella, bajo la transacción indicada o una nueva.
        /// </summary>
        /// <param name="idCompra">Id de la compra objetivo</param>
        /// <param name="origen">[TABLE CAJA] Determina que pagos se obtendrán (los de caja o los registrados en las compras).</param>
        /// <param name="idsolicitud"> id de la compra objetivo (Cajas)</param>
        /// <param name="idMetodoPago">Método de pago a aplicar a los pagos.</param>
        /// <param name="importe">Importe a aplicar en estos pagos.</param>
        /// <param name="notaCredito">Comprobante tipo nota de crédito (solo provee información de las notas de compras).</param>
        /// <param name="cheque">Cheque proveedor.</param>
        /// <param name="factura">Factura de referencia para las cajas.</param>
        /// <param name="conexion">Conexión que se requiere utilizar para la operación.</param>
        /// <param name="transaccion">Transacción que se requiere utilizar para la operación.</param>
        /// <returns>Pagos que fueron aplicados.</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        /// <exception cref="Zeion.Exceptions.ZeionArgumentNullException" />
        public static PagosProveedor AplicarPagoProveedorPorImporte(
            UInt32 idCompra,
            SolicitudNCOrigen origen,
            UInt32 idsolicitud,
            UInt32 idMetodoPago = 1,
            Decimal importe = 0,
            ComprobanteProveedor notaCredito = null,
            ChequeProveedor cheque = null,
            String factura = "",
            System.Data.Common.DbConnection conexion = null,
            System.Data.Common.DbTransaction transaccion = null)
        {
            UInt32 modificadoPor = Privilegios.ValidarPermiso(Privilegios.PERMISO_CAJA_APLICAR_PAGOS);
            Compra compra;
            PagosProveedor pagos;

            using (Zeion.Data.Wrappers.ConnectionWrapper cnx = new Zeion.Data.Wrappers.ConnectionWrapper(Configuration.Globales.ConnectionString, conexion ?? transaccion?.Connection))
            {
                System.Data.Common.DbConnection conn = cnx.Connection;

                if (origen == SolicitudNCOrigen.Compras)
                {
                    //Verificar si existe la compra
                    compra = Data.DACompras.ObtenerCompra(idCompra, conn);
                    if (compra == null)
                        throw new Zeion.Exceptions.ZeionException(Properties.Resources.CompraNoExiste);

                    if (compra.Status == StatusProcesado.Alta)
                        throw new Zeion.Exceptions.ZeionException("La compra especificada no fue finalizada.");
                    if (compra.Status == StatusProcesado.Cancelado)
                        throw new Zeion.Exceptions.ZeionException("La compra especificada se encuentra cancelada.");
                    //Obtener todos los pagos de la compra
                    pagos = Data.DACompras.ObtenerPagosProveedorPorCompra(idCompra, StatusPagoProveedor.Desconocido, conn);
                }
                else
                {
                    //Completar pagos
                    pagos = Data.DACompras.ObtenerPagosProveedorPorvariasCompra(idsolicitud, StatusPagoProveedor.Desconocido, conn);
                }
            }


            //Buscar pagos que se van a aplicar según el importe
            IOrderedEnumerable<PagoProveedor> pagosRegistrados = from data in pagos orderby data.FechaProgramada select data;
            PagoProveedor incompleto = null;
            PagosProveedor pagosAplicar = new PagosProveedor();
            decimal restanteImporte = importe ;
            // Walks payments in ascending FechaProgramada order, so the importe covers the
            // earliest scheduled payments first. Only Programado payments are applied; others are
            // skipped without using any of the importe. Example: importe 150 over payments of 100
            // and 80 applies 100 in full, cuts the second to 50 and leaves a remainder of 30.
            foreach (PagoProveedor pago in pagosRegistrados)
            {
                // A zero or negative importe ends the loop before the first payment, so with the
                // default importe of 0 nothing is applied and only an empty list is returned.
                if (restanteImporte <= decimal.Zero)
                {
                    break;
                }
                if (pago.Status == StatusPagoProveedor.Programado)
                {
                    var importebase = pago.Importe;
                    // When a payment is larger than what is left, it is cut down to the remaining
                    // amount and a new payment with Id 0 carries the difference. The new payment
                    // keeps the original FechaProgramada and Tipo. The loop then stops because
                    // nothing is left to apply.
                    if (importebase > restanteImporte)
                    {
                        incompleto = new PagoProveedor()
                        {
                            Id = 0,
                            IdCompra = pago.IdCompra,
                            FechaProgramada = pago.FechaProgramada,
                            IdMetodoPago = idMetodoPago,
                            Importe = importebase  - restanteImporte,
                            Tipo = pago.Tipo
                        };
                        pago.Importe = restanteImporte;
                        restanteImporte = decimal.Zero;

                        pagosAplicar.Add(pago);

                        break;
                    }

                    pagosAplicar.Add(pago);
                    restanteImporte -= importebase;

                }
            }

            // Every write in this block shares one transaction, the caller's when given. An exception
            // from any payment, cheque or remainder insert ends the using block without Commit, so
            // none of these payments is stored.
            using (Zeion.Data.Wrappers.TransactionWrapper t = new Zeion.Data.Wrappers.TransactionWrapper(Configuration.Globales.ConnectionString, conexion, transaccion))
            {
                System.Data.Common.DbConnection conn = t.Connection;
                System.Data.Common.DbTransaction trans = t.Transaction;

                foreach (PagoProveedor pago in pagosAplicar)
                {
                    pago.ModificadoPor = modificadoPor;
                    pago.IdMetodoPago = idMetodoPago;

                    if (!Data.DACompras.AplicarPagoProveedor(pago, notaCredito, conn, trans))
                        throw new Zeion.Exceptions.ZeionException(String.Format("No se pudo aplicar el pago {0}, de la compra {1}.", pago.Id, pago.IdCompra));

                    // The cheque Folio holds the credit note's Serie followed by its Folio.
                    // Without a credit note it holds the fixed text "Nc pendiente".
                    var numfactura = "";
                    if (notaCredito != null)
                    {
                        numfactura = notaCredito.Serie + notaCredito.Folio;
                    }
                    else
                    {
                        numfactura = "Nc pendiente";
                    }

                    // A cheque record is written for each applied payment, with bank ids fixed to
                    // 1 and Cuenta set to idsolicitud. The cheque argument passed by the caller is
                    // not used here.
                    ChequeProveedor chequeagre = new ChequeProveedor()
                    {
                        IdPago = pago.Id,
                        ModificadoPor = modificadoPor,
                        IdBanco = 1,
                        IdBancoDestino = 1,
                        Cuenta = Convert.ToString(idsolicitud),
                        Folio = numfactura
                    };
                    if (!Data.DACompras.GuardarChequeProveedor(chequeagre, conn, trans))
                        throw new Zeion.Exceptions.ZeionException("Cheque No Guardado No Aplicar Pago.");
                }

                // The remainder is inserted only after all cut payments are applied, so it is
                // stored in the same transaction as those payments.
                if (incompleto != null)
                {
                    incompleto.ModificadoPor = modificadoPor;
                    //Guardar pago restante

                    if (!Data.DACompras.InsertarPagoProveedor(incompleto, conn, trans))
                        throw new Zeion.Exceptions.ZeionException(string.Format("No se pudo insertar pago por ${0}", incompleto.Importe));

                }
                t.Commit();
            }

            // The remainder is added to the result after the commit, so callers get the applied
            // payments plus the new pending one.
            if (incompleto != null)
                pagosAplicar.Add(incompleto);

            //Retornar aplicaciones de pago
            return pagosAplicar;
        }

        /// <summary>
        /// Aplica un pago a proveedor, con nota de crédito y cheque opcionales,
        /// bajo una transacción nueva.
        /// </summary>
        /// <param name="idPago">Id del pago a proveedor</param>
        /// <param name="idMetodoPago">Método de pago</param>
        /// <param name="idNota">Id de la nota de crédito (0 - Ninguna)</param>
        /// <param name="importe">Importe a aplicar</param>
        /// <param name="cheque">Cheque proveedor.</param>
        /// <returns>Pago aplicado</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        public static PagoProveedor AplicarPagoProveedor(
            UInt32 idPago,
            UInt32 idMetodoPago,
            UInt32 idNota,
            Decimal importe,
            ChequeProveedor cheque = null)
        {
            UInt32 modificadoPor = Privilegios.ValidarPermiso(Privilegios.PERMISO_CAJA_APLICAR_PAGOS);

            using (Zeion.Data.Wrappers.TransactionWrapper t =
                new Zeion.Data.Wrappers.TransactionWrapper(Configuration.Globales.ConnectionString))
            {
                System.Data.Common.DbConnection conn = t.Connection;
                System.Data.Common.DbTransaction trans = t.Transaction;

                PagoProveedor pago = Data.DACompras.ObtenerPagoProveedorPorId(idPago, conn);
                if (pago == null)
                    throw new Zeion.Exceptions.ZeionException("Pago No Existe.");
                // A payment that is already Pagado is returned unchanged without error, so
                // repeating the call has no further effect.
                if (pago.Status == StatusPagoProveedor.Pagado)
                    return pago;
                if (pago.Status == StatusPagoProveedor.Cancelado)
                    throw new Zeion.Exceptions.ZeionException("Pago Cancelado Previamente.");

                // This read does not pass conn, so it runs outside the transaction.
                Compra compra = Data.DACompras.ObtenerCompra(pago.IdCompra);
                if (compra.Status != StatusProcesado.Finalizado)
                    throw new Zeion.Exceptions.ZeionException("Compra No Autorizada.");

                pago.IdMetodoPago = idMetodoPago;

                if (idNota != 0)
                {
                    ComprobanteProveedor notaCredito = Data.DAComprobanteProveedor.ObtenerComprobantePorId(idNota, conn);
                    if (notaCredito == null)
                        throw new Zeion.Exceptions.ZeionException("Nota de Crédito No existe.");
                    if (notaCredito.Status == StatusComprobanteProveedor.Cancelado)
                        throw new Zeion.Exceptions.ZeionException("Nota de Crédito Cancelada.");
                    // A credit note must have at least 0.01 of balance. The importe is capped at
                    // that balance, so a note with 120 left applied to a request of 200 applies
                    // 120, and the split below leaves the other 80 as a new payment.
                    if (notaCredito.Saldo < 0.01m)
                        throw new Zeion.Exceptions.ZeionException("Nota de Crédito Saldo Insuficiente.");
                    if (notaCredito.Saldo < importe)
                        importe = notaCredito.Saldo;
                }

                if (cheque != null)
                {
                    if (cheque.IdBanco < 1 || String.IsNullOrWhiteSpace(cheque.Folio))
                        throw new Zeion.Exceptions.ZeionException("Información complementaria de cheque incompleta.");

                    cheque.IdPago = pago.Id;
                    cheque.ModificadoPor = modificadoPor;

                    if (!Data.DACompras.GuardarChequeProveedor(cheque, conn, trans))
                        throw new Zeion.Exceptions.ZeionException("Cheque No Guardado No Aplicar Pago.");
                }

                // When the amount to apply is smaller than the payment, the payment is split. The
                // difference is inserted as a new payment with the same status and date, and this
                // payment is reduced to importe. Example: a payment of 500 with importe 200
                // becomes 200 applied plus a new 300 payment.
                if (importe < pago.Importe)
                {
                    PagoProveedor incompleto = new PagoProveedor()
                    {
                        Id = 0,
                        IdCompra = pago.IdCompra,
                        FechaProgramada = pago.FechaProgramada,
                        IdMetodoPago = idMetodoPago,
                        Importe = pago.Importe - importe,
                        Tipo = pago.Tipo,
                        Status = pago.Status,
                        ModificadoPor = modificadoPor
                    };
                    pago.Importe = importe;

                    //Guardar pago restante
                    if (!Data.DACompras.InsertarPagoProveedor(incompleto, conn, trans))
                        throw new Zeion.Exceptions.ZeionException(string.Format("No se pudo insertar pago por ${0}", incompleto.Importe));
                }

                PagoProveedor aplicado = Data.DACompras.AplicarPagoProveedor(
                    idPago,
                    idMetodoPago,
                    importe,
                    modificadoPor,
                    idNota,
                    cheque != null ? cheque.Fecha : DateTime.Now,
                    conn,
                    trans);

                // The credit note is marked as applied only when the data layer returns the
                // applied payment. It runs in the same transaction, so a failure here rolls back
                // the payment and the cheque as well.
                if (aplicado != null && idNota != 0)
                {
                    if (!Data.DAComprobanteProveedor.AplicarNotaCredito(idNota, aplicado.Id, modificadoPor, conn, trans))
                        throw new Zeion.Exceptions.ZeionException("Nota de Crédito No Aplicada.");
                }

                t.Commit();
                return aplicado;
            }
        }

        /// <summary>
        /// Aplica los pagos autorizados y vencidos de un lote de compras por un importe,
        /// bajo una transacción nueva.
        /// </summary>
        /// <param name="compras">ids de las compras objetivo</param>
        /// <param name="idMetodo">Método de pago a aplicar.</param>
        /// <param name="importe">Importe a repartir entre los pagos.</param>
        /// <param name="cheque">Cheque proveedor.</param>
        /// <returns>True si los pagos fueron aplicados, false si hubo un error.</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        /// <exception cref="Zeion.Exceptions.ZeionArgumentNullException" />
        public static Boolean AplicarLotePagos(
            UInt32[] compras,
            UInt32 idMetodo,
            Decimal importe,
            ChequeProveedor cheque)
        {
            UInt32 modificadoPor = BMPersonal.ObtenerIdEmpleadoEnSesion();
            Decimal restante = importe;

            using (Zeion.Data.Wrappers.TransactionWrapper t =
                new Zeion.Data.Wrappers.TransactionWrapper(Configuration.Globales.ConnectionString))
            {
                System.Data.Common.DbConnection conn = t.Connection;
                System.Data.Common.DbTransaction trans = t.Transaction;

                foreach (UInt32 idCompra in compras)
                {
                    // Verificar si existe la compra
                    Compra compra = Data.DACompras.ObtenerCompra(idCompra, conn);
                    if (compra == null)
                        throw new Zeion.Exceptions.ZeionException(Properties.Resources.CompraNoExiste);

                    // Verificar estatus primero.
                    if (compra.Status != StatusProcesado.Finalizado)
                        throw new Zeion.Exceptions.ZeionException(
                            String.Format("La compra con folio {0}, no se ha procesado en el sistema", compra.Id));

                    PagoProveedor incompleto = null;
                    // restante carries across purchases in the order of the compras array, so
                    // earlier purchases in the array are paid first.
                    PagosProveedor pagos = Data.DACompras.ObtenerPagosProveedorPorCompra(compra.Id, StatusPagoProveedor.Autorizado, conn);

                    foreach (PagoProveedor pago in pagos)
                    {
                        // Stops once less than 0.01 remains, so a leftover fraction of a cent is
                        // left unallocated and does not create a new payment.
                        if (restante < 0.01m)
                        {
                            break;
                        }
                        // Only payments that are due (FechaProgramada on or before today) and
                        // still Autorizado get money. Later payments are skipped and do not use up
                        // the importe.
                        if (pago.FechaProgramada > DateTime.Today)
                        {
                            continue;
                        }
                        if (pago.Status != StatusPagoProveedor.Autorizado)
                        {
                            continue;
                        }

                        // Partial cover: the payment is reduced to what remains and the rest
                        // becomes a new pending payment. Example: with 70 remaining on a payment
                        // of 100, 70 is applied and a new payment of 30 is saved.
                        if (restante < pago.Importe)
                        {
                            incompleto = new PagoProveedor()
                            {
                                Id = 0,//nuevo pago
                                IdCompra = pago.IdCompra,
                                Vencimiento = pago.FechaProgramada,
                                FechaProgramada = pago.FechaProgramada,
                                IdMetodoPago = idMetodo,
                                Importe = pago.Importe - restante,  //(Importe pendiente)
                                Tipo = pago.Tipo,
                                Status = pago.Status,
                                ModificadoPor = modificadoPor
                            };
                            pago.Importe = restante;
                        }

                        PagoProveedor aplicado = Data.DACompras.AplicarPagoProveedor(
                            pago.Id,
                            idMetodo,
                            pago.Importe,
                            modificadoPor,
                            pago.IdReferencia,
                            cheque != null ? cheque.Fecha : DateTime.Now,
                            conn,
                            trans);

                        // A null result returns false before Commit, so the whole batch across all
                        // purchases is rolled back.
                        if (aplicado == null)
                            return false;

                        // Verificar estatus primero.
                        if (aplicado.Status != StatusPagoProveedor.Pagado)
                            throw new Zeion.Exceptions.ZeionException(
                                String.Format(
                                    "El pago {0} de la compra {1} no pudo ser aplicado en el sistema.",
                                    pago.Id,
                                    compra.Id));

                        if (cheque != null)
                        {
                            if (cheque.IdBanco < 1 || String.IsNullOrWhiteSpace(cheque.Folio))
                                throw new Zeion.Exceptions.ZeionException("Información complementaria de cheque incompleta.");

                            cheque.IdPago = pago.Id;
                            cheque.ModificadoPor = modificadoPor;
                            // The same cheque object is reused for each payment. Resetting Id to 0
                            // makes each save create a new cheque row instead of overwriting the
                            // previous one.
                            cheque.Id = 0;

                            if (!Data.DACompras.GuardarChequeProveedor(cheque, conn, trans))
                                throw new Zeion.Exceptions.ZeionException("Cheque No Guardado No Aplicar Pago.");
                        }

                        if (incompleto != null)
                        {
                            //Guardar pago restante
                            if (!Data.DACompras.GuardarPagoProveedor(incompleto, conn, trans))
                                throw new Zeion.Exceptions.ZeionException(
                                    String.Format("No se pudo insertar pago por {0:C2}", incompleto.Importe));
                        }

                        // Runs after the payment was possibly cut to restante, so restante reaches
                        // 0 after a split and the next pass breaks out of the loop.
                        restante -= pago.Importe;
                    }
                }
                t.Commit();
            }
            return true;
        }

        #endregion // Pagos-Compras

        #region Cheque Proveedor

        /// <summary>
        /// Obtiene un cheque proveedor por su Id
        /// </summary>
        /// <param name="id">Id del registro</param>
        /// <returns>Cheque Proveedor</returns>
        public static ChequeProveedor ObtenerChequeProveedorPorId(UInt32 id)
        {
            return Data.DACompras.ObtenerChequeProveedorPorId(id);
        }
        /// <summary>
        /// Obtiene un registro de cheque proveedor por su Id
        /// </summary>
        /// <param name="registro">Registro a buscar</param>
        /// <returns>Cheque proveedor encontrado correctamente, false en caso contrario</returns>
        public static Boolean ObtenerChequeProveedorPorId(ChequeProveedor registro)
        {
            return Data.DACompras.ObtenerChequeProveedorPorId(registro);
        }

        public static ChequesProveedor ObtenerChequesProveedor(String parameter_list)
        {
            return Data.DACompras.ObtenerChequesProveedor(parameter_list);
        }

        public static ChequesProveedor ObtenerChequesProveedor(ChequeProveedor options_parameter)
        {
            return Data.DACompras.ObtenerChequesProveedor(options_parameter);
        }

        public static ChequeProveedorPresentt ObtenerChequeProveedorPorIdPago(DateTime fecha, string cuenta, string folio, StatusPagoProveedor statusPago = StatusPagoProveedor.Autorizado)
        {
            return Data.DACompras.ObtenerChequeProveedorPorIdPago(fecha, cuenta, folio,statusPago);
        }
        public static ChequeProveedorPresentt ObtenerChequeProveedorPorIdPagoprov(DateTime FechaIni,DateTime FechaFin, string cuenta, string folio, StatusPagoProveedor statusPago = StatusPagoProveedor.Autorizado)
        {
            return Data.DACompras.ObtenerChequeProveedorPorIdPagoprov(FechaIni,FechaFin, cuenta, folio, statusPago);
        }

        /// <summary>
        /// Guarda el cheque de proveedor en la base de datos
        /// </summary>
        /// <param name="id">Id del cheque proveedor</param>
        /// <param name="idPago">Id del Pago con el que se relaciona este cheque proveedor</param>
        /// <param name="idBanco">Id del banco con el que se relaciona</param>
        /// <param name="fecha">Fecha</param>
        /// <param name="cuenta">Cuenta o nombre del débito bancario</param>
        /// <param name="folio">Número de control del método de pago</param>
        /// <param name="spei">Determina si el pago es un depósito electrónico (SPEI)</param>
        /// <param name="sello">Sello digital generado por el banco bajo la firma electrónica del universo</param>
        /// <param name="numeroCertificado">Número del certificado del universo</param>
        /// <param name="cadenaCDA">Cadena propietaria del certificado del universo</param>
        /// <param name="status">Estatus del registro</param>
        /// <returns>Registro guardado correctamente</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        /// <exception cref="Zeion.Exceptions.ZeionArgumentNullException" />
        public static ChequeProveedor GuardarChequeProveedor(
            UInt32 id,
            UInt32 idPago,
            UInt32 idBanco,
            DateTime fecha,
            String cuenta,
            String folio,
            Boolean spei,
            String sello,
            String numeroCertificado,
            String cadenaCDA,
            Status status)
        {
            return Data.DACompras.GuardarChequeProveedor(
                id,
                idPago,
                idBanco,
                fecha,
                cuenta,
                folio,
                spei,
                sello,
                numeroCertificado,
                cadenaCDA,
                status);
        }

        /// <summary>
        /// Guarda el cheque de proveedor en la base de datos
        /// </summary>
        /// <param name="registro">Registro a ser guardado</param>
        /// <returns>Registro guardado correctamente</returns>
        /// <exception cref="Zeion.Exceptions.ZeionException" />
        /// <exception cref="Zeion.Exceptions.ZeionArgumentNullException" />
        public static Boolean GuardarChequeProveedor(ChequeProveedor registro)
        {
            return Data.DACompras.GuardarChequeProveedor(registro);
        }

        #endregion // Cheque Proveedor

        /// <summary>
        /// Buscas saldos asociados a una compra
        /// </summary>
        /// <param name="idCompra">Id de la compra</param>
        /// <returns>Saldos asociados a la compra</returns>
        public static SaldosCompra ObtenerSaldoPorCompra(UInt32 idCompra)
        {
            return Data.DACompras.ObtenerSaldoPorCompra(idCompra);
        }
    }
}
