-- Stored procedures of the purchase orders (OrdenesCompra.*), their lines (OrdenesCompraDeta.*), the
-- article-supplier links (ArticulosProveedor.*) and the last purchase cost (ArticulosCosto.*).
-- Searches: a 0 id, an empty or NULL text, a date before 1900, the key 'NINGUNO' of the delivery type
-- or NULL mean no filter; P_Registros 0 returns every row, otherwise page P_Pagina (the first page is
-- 1; 0 is taken as 1) of that size. Rows come ordered by id.

DELIMITER //

CREATE PROCEDURE OrdenesCompra_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_Fecha DATETIME, IN P_Descripcion VARCHAR(500), IN P_IdSucursal INT UNSIGNED,
    IN P_IdProveedor INT UNSIGNED, IN P_IdPolitica INT UNSIGNED, IN P_PctImpuesto DECIMAL(18,6),
    IN P_Impuesto DECIMAL(18,6), IN P_Importe DECIMAL(18,6), IN P_CveTipoEntrega VARCHAR(20),
    IN P_FechaEntrega DATETIME, IN P_CveStatus VARCHAR(20), IN P_Usuario INT UNSIGNED)
BEGIN
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO OrdenesCompra (IdSucursal, IdProveedor, IdPolitica, Fecha, Descripcion, PorcentajeImpuesto, Impuesto,
            Importe, Tipo, FechaEntrega, Status, CreadoPor, ModificadoPor)
        VALUES (IFNULL(P_IdSucursal, 0), IFNULL(P_IdProveedor, 0), IFNULL(P_IdPolitica, 0), P_Fecha, IFNULL(P_Descripcion, ''),
            IFNULL(P_PctImpuesto, 0), IFNULL(P_Impuesto, 0), IFNULL(P_Importe, 0), IFNULL(P_CveTipoEntrega, 'NINGUNO'),
            P_FechaEntrega, IFNULL(P_CveStatus, 'ALTA'), IFNULL(P_Usuario, 0), IFNULL(P_Usuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE OrdenesCompra SET IdSucursal = IFNULL(P_IdSucursal, 0), IdProveedor = IFNULL(P_IdProveedor, 0),
            IdPolitica = IFNULL(P_IdPolitica, 0), Fecha = P_Fecha, Descripcion = IFNULL(P_Descripcion, ''),
            PorcentajeImpuesto = IFNULL(P_PctImpuesto, 0), Impuesto = IFNULL(P_Impuesto, 0), Importe = IFNULL(P_Importe, 0),
            Tipo = IFNULL(P_CveTipoEntrega, Tipo), FechaEntrega = P_FechaEntrega, Status = IFNULL(P_CveStatus, Status),
            ModificadoPor = IFNULL(P_Usuario, 0)
        WHERE Id = P_Id;
    END IF;
    SELECT * FROM OrdenesCompra WHERE Id = P_Id;
END //

CREATE PROCEDURE OrdenesCompra_Cancelar(IN P_Id INT UNSIGNED, IN P_Usuario INT UNSIGNED)
BEGIN
    UPDATE OrdenesCompra SET Status = 'CANCELADO', ModificadoPor = IFNULL(P_Usuario, 0)
    WHERE Id = P_Id AND Status <> 'CANCELADO';
END //

CREATE PROCEDURE OrdenesCompra_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM OrdenesCompra WHERE Id = P_Id;
END //

CREATE PROCEDURE OrdenesCompra_Obtener(
    IN P_FolioInicial INT UNSIGNED, IN P_FolioFinal INT UNSIGNED, IN P_FechaInicial DATETIME, IN P_FechaFinal DATETIME,
    IN P_Descripcion VARCHAR(500), IN P_IdSucursal INT UNSIGNED, IN P_IdProveedor INT UNSIGNED,
    IN P_IdPolitica INT UNSIGNED, IN P_PctImpuesto DECIMAL(18,6), IN P_CveTipoEntrega VARCHAR(20),
    IN P_FechaEntregaInicial DATETIME, IN P_FechaEntregaFinal DATETIME, IN P_CveStatus VARCHAR(20),
    IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 0, (GREATEST(IFNULL(P_Pagina, 0), 1) - 1) * P_Registros);
    SELECT * FROM OrdenesCompra
    WHERE (IFNULL(P_FolioInicial, 0) = 0 OR Id >= P_FolioInicial)
      AND (IFNULL(P_FolioFinal, 0) = 0 OR Id <= P_FolioFinal)
      AND (IFNULL(P_FechaInicial, '0001-01-01') < '1900-01-01' OR DATE(Fecha) >= DATE(P_FechaInicial))
      AND (IFNULL(P_FechaFinal, '0001-01-01') < '1900-01-01' OR DATE(Fecha) <= DATE(P_FechaFinal))
      AND (IFNULL(P_Descripcion, '') = '' OR Descripcion LIKE CONCAT('%', P_Descripcion, '%'))
      AND (IFNULL(P_IdSucursal, 0) = 0 OR IdSucursal = P_IdSucursal)
      AND (IFNULL(P_IdProveedor, 0) = 0 OR IdProveedor = P_IdProveedor)
      AND (IFNULL(P_IdPolitica, 0) = 0 OR IdPolitica = P_IdPolitica)
      AND (IFNULL(P_PctImpuesto, 0) = 0 OR PorcentajeImpuesto = P_PctImpuesto)
      AND (IFNULL(P_CveTipoEntrega, 'NINGUNO') IN ('', 'NINGUNO') OR Tipo = P_CveTipoEntrega)
      AND (IFNULL(P_FechaEntregaInicial, '0001-01-01') < '1900-01-01' OR DATE(FechaEntrega) >= DATE(P_FechaEntregaInicial))
      AND (IFNULL(P_FechaEntregaFinal, '0001-01-01') < '1900-01-01' OR DATE(FechaEntrega) <= DATE(P_FechaEntregaFinal))
      AND (IFNULL(P_CveStatus, '') = '' OR Status = P_CveStatus)
    ORDER BY Id
    LIMIT v_Desde, v_Registros;
END //

-- The final version of the orders of a folio (0: any) and supplier (0: any).
CREATE PROCEDURE OrdenesCompra_ObtenerVersionfinal(
    IN P_Id INT UNSIGNED, IN P_IdProveedor INT UNSIGNED, IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 0, (GREATEST(IFNULL(P_Pagina, 0), 1) - 1) * P_Registros);
    SELECT * FROM OrdenesCompra
    WHERE (IFNULL(P_Id, 0) = 0 OR Id = P_Id)
      AND (IFNULL(P_IdProveedor, 0) = 0 OR IdProveedor = P_IdProveedor)
    ORDER BY Id
    LIMIT v_Desde, v_Registros;
END //

-- The printable version: the same rows, with the invoice note (P_Factura) the printout carries.
CREATE PROCEDURE OrdenesCompra_ObtenerVersionPDF(
    IN P_Id INT UNSIGNED, IN P_IdProveedor INT UNSIGNED, IN P_Factura VARCHAR(200), IN P_Pagina INT UNSIGNED,
    IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 0, (GREATEST(IFNULL(P_Pagina, 0), 1) - 1) * P_Registros);
    SELECT o.*, IFNULL(P_Factura, '') AS Factura FROM OrdenesCompra o
    WHERE (IFNULL(P_Id, 0) = 0 OR o.Id = P_Id)
      AND (IFNULL(P_IdProveedor, 0) = 0 OR o.IdProveedor = P_IdProveedor)
    ORDER BY o.Id
    LIMIT v_Desde, v_Registros;
END //

CREATE PROCEDURE OrdenesCompraDeta_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_IdOrden INT UNSIGNED, IN P_IdArticulo INT UNSIGNED, IN P_Cantidad INT UNSIGNED,
    IN P_Unitario DECIMAL(18,6), IN P_Impuesto DECIMAL(18,6), IN P_Importe DECIMAL(18,6), IN P_Usuario INT UNSIGNED)
BEGIN
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO OrdenesCompraDeta (IdOrden, IdArticulo, Cantidad, Unitario, Impuesto, Importe, CreadoPor, ModificadoPor)
        VALUES (IFNULL(P_IdOrden, 0), IFNULL(P_IdArticulo, 0), IFNULL(P_Cantidad, 0), IFNULL(P_Unitario, 0),
            IFNULL(P_Impuesto, 0), IFNULL(P_Importe, 0), IFNULL(P_Usuario, 0), IFNULL(P_Usuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE OrdenesCompraDeta SET IdOrden = IFNULL(P_IdOrden, IdOrden), IdArticulo = IFNULL(P_IdArticulo, IdArticulo),
            Cantidad = IFNULL(P_Cantidad, 0), Unitario = IFNULL(P_Unitario, 0), Impuesto = IFNULL(P_Impuesto, 0),
            Importe = IFNULL(P_Importe, 0), ModificadoPor = IFNULL(P_Usuario, 0)
        WHERE Id = P_Id;
    END IF;
    SELECT * FROM OrdenesCompraDeta WHERE Id = P_Id;
END //

CREATE PROCEDURE OrdenesCompraDeta_Cancelar(IN P_Id INT UNSIGNED, IN P_Usuario INT UNSIGNED)
BEGIN
    UPDATE OrdenesCompraDeta SET Status = 'CANCELADO', ModificadoPor = IFNULL(P_Usuario, 0)
    WHERE Id = P_Id AND Status <> 'CANCELADO';
END //

CREATE PROCEDURE OrdenesCompraDeta_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM OrdenesCompraDeta WHERE Id = P_Id;
END //

CREATE PROCEDURE OrdenesCompraDeta_ObtenerPorArticulo(IN P_IdOrden INT UNSIGNED, IN P_IdArticulo INT UNSIGNED)
BEGIN
    SELECT * FROM OrdenesCompraDeta WHERE IdOrden = P_IdOrden AND IdArticulo = P_IdArticulo ORDER BY Id;
END //

CREATE PROCEDURE OrdenesCompraDeta_ObtenerPorOrden(IN P_IdOrden INT UNSIGNED)
BEGIN
    SELECT * FROM OrdenesCompraDeta WHERE IdOrden = P_IdOrden ORDER BY Id;
END //

-- The lines of the orders that the order filters of OrdenesCompra_Obtener select; paged by line.
CREATE PROCEDURE OrdenesCompraDeta_Obtener(
    IN P_FechaInicial DATETIME, IN P_FechaFinal DATETIME, IN P_Descripcion VARCHAR(500), IN P_IdSucursal INT UNSIGNED,
    IN P_IdProveedor INT UNSIGNED, IN P_IdPolitica INT UNSIGNED, IN P_PctImpuesto DECIMAL(18,6),
    IN P_CveTipoEntrega VARCHAR(20), IN P_FechaEntregaInicial DATETIME, IN P_FechaEntregaFinal DATETIME,
    IN P_CveStatus VARCHAR(20), IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 0, (GREATEST(IFNULL(P_Pagina, 0), 1) - 1) * P_Registros);
    SELECT d.* FROM OrdenesCompraDeta d JOIN OrdenesCompra o ON o.Id = d.IdOrden
    WHERE (IFNULL(P_FechaInicial, '0001-01-01') < '1900-01-01' OR DATE(o.Fecha) >= DATE(P_FechaInicial))
      AND (IFNULL(P_FechaFinal, '0001-01-01') < '1900-01-01' OR DATE(o.Fecha) <= DATE(P_FechaFinal))
      AND (IFNULL(P_Descripcion, '') = '' OR o.Descripcion LIKE CONCAT('%', P_Descripcion, '%'))
      AND (IFNULL(P_IdSucursal, 0) = 0 OR o.IdSucursal = P_IdSucursal)
      AND (IFNULL(P_IdProveedor, 0) = 0 OR o.IdProveedor = P_IdProveedor)
      AND (IFNULL(P_IdPolitica, 0) = 0 OR o.IdPolitica = P_IdPolitica)
      AND (IFNULL(P_PctImpuesto, 0) = 0 OR o.PorcentajeImpuesto = P_PctImpuesto)
      AND (IFNULL(P_CveTipoEntrega, 'NINGUNO') IN ('', 'NINGUNO') OR o.Tipo = P_CveTipoEntrega)
      AND (IFNULL(P_FechaEntregaInicial, '0001-01-01') < '1900-01-01' OR DATE(o.FechaEntrega) >= DATE(P_FechaEntregaInicial))
      AND (IFNULL(P_FechaEntregaFinal, '0001-01-01') < '1900-01-01' OR DATE(o.FechaEntrega) <= DATE(P_FechaEntregaFinal))
      AND (IFNULL(P_CveStatus, '') = '' OR o.Status = P_CveStatus)
    ORDER BY d.Id
    LIMIT v_Desde, v_Registros;
END //

-- Links an article to a supplier; a link that already exists affects no row.
CREATE PROCEDURE ArticulosProveedor_Guardar(IN P_IdProveedor INT UNSIGNED, IN P_IdArticulo INT UNSIGNED)
BEGIN
    INSERT IGNORE INTO ArticulosProveedor (IdProveedor, IdArticulo) VALUES (P_IdProveedor, P_IdArticulo);
END //

CREATE PROCEDURE ArticulosProveedor_Eliminar(IN P_IdProveedor INT UNSIGNED, IN P_IdArticulo INT UNSIGNED)
BEGIN
    DELETE FROM ArticulosProveedor WHERE IdProveedor = P_IdProveedor AND IdArticulo = P_IdArticulo;
END //

-- The unit cost of the article's latest purchase line (latest purchase date, then latest line), leaving
-- out cancelled purchases and lines; no row when the article was never bought.
CREATE PROCEDURE ArticulosCosto_ObtenerUltimoCostoCompra(IN P_IdArticulo INT UNSIGNED)
BEGIN
    SELECT d.IdArticulo, d.Unitario AS Costo
    FROM ComprasDeta d JOIN Compras c ON c.Id = d.IdCompra
    WHERE d.IdArticulo = P_IdArticulo AND d.Status <> 'CANCELADO' AND c.Status <> 'CANCELADO'
    ORDER BY c.Fecha DESC, c.Id DESC, d.Id DESC
    LIMIT 1;
END //

DELIMITER ;
