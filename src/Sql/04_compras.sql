-- Stored procedures of the purchases and their lines (Compras.*, ComprasDeta.*) and of the link of a
-- supplier voucher to a purchase (ComprobanteProveedor.Asignar).
-- Searches: a 0 id, a 0 tax rate, an empty or NULL text and a date before 1900 mean no filter; date
-- ranges compare whole days; the delivery dates are those of the purchase's order. P_Registros 0
-- returns every row, otherwise page P_Pagina (the first page is 1; 0 is taken as 1) of that size.
-- Rows come ordered by id.

DELIMITER //

-- A NULL order (the caller sends no order as NULL) is stored as 0. The status is kept on update.
CREATE PROCEDURE Compras_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_IdOrden INT UNSIGNED, IN P_Fecha DATETIME, IN P_Descripcion VARCHAR(500),
    IN P_IdSucursal INT UNSIGNED, IN P_IdProveedor INT UNSIGNED, IN P_IdPolitica INT UNSIGNED,
    IN P_Factura VARCHAR(100), IN P_FechaFactura DATETIME, IN P_PctImpuesto DECIMAL(18,6),
    IN P_Impuesto DECIMAL(18,6), IN P_Importe DECIMAL(18,6), IN P_Usuario INT UNSIGNED)
BEGIN
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO Compras (IdOrden, IdSucursal, IdProveedor, IdPolitica, Fecha, Descripcion, Factura, FechaFactura,
                             PorcentajeImpuesto, Impuesto, Importe, Status, CreadoPor, ModificadoPor)
        VALUES (IFNULL(P_IdOrden, 0), IFNULL(P_IdSucursal, 0), IFNULL(P_IdProveedor, 0), IFNULL(P_IdPolitica, 0),
                P_Fecha, IFNULL(P_Descripcion, ''), IFNULL(P_Factura, ''), P_FechaFactura, IFNULL(P_PctImpuesto, 0),
                IFNULL(P_Impuesto, 0), IFNULL(P_Importe, 0), 'ALTA', IFNULL(P_Usuario, 0), IFNULL(P_Usuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE Compras SET IdOrden = IFNULL(P_IdOrden, 0), IdSucursal = IFNULL(P_IdSucursal, 0),
            IdProveedor = IFNULL(P_IdProveedor, 0), IdPolitica = IFNULL(P_IdPolitica, 0), Fecha = P_Fecha,
            Descripcion = IFNULL(P_Descripcion, ''), Factura = IFNULL(P_Factura, ''), FechaFactura = P_FechaFactura,
            PorcentajeImpuesto = IFNULL(P_PctImpuesto, 0), Impuesto = IFNULL(P_Impuesto, 0),
            Importe = IFNULL(P_Importe, 0), ModificadoPor = IFNULL(P_Usuario, 0)
        WHERE Id = P_Id;
    END IF;
    SELECT * FROM Compras WHERE Id = P_Id;
END //

CREATE PROCEDURE Compras_Cancelar(IN P_Id INT UNSIGNED, IN P_Usuario INT UNSIGNED)
BEGIN
    UPDATE Compras SET Status = 'CANCELADO', ModificadoPor = IFNULL(P_Usuario, 0) WHERE Id = P_Id;
END //

-- Finalizes a purchase still in ALTA; P_RowCount is 1 when it did, else 0.
CREATE PROCEDURE Compras_Procesar(IN P_IdCompra INT UNSIGNED, IN P_Usuario INT UNSIGNED, INOUT P_RowCount INT UNSIGNED)
BEGIN
    UPDATE Compras SET Status = 'FINALIZADO', ModificadoPor = IFNULL(P_Usuario, 0)
    WHERE Id = P_IdCompra AND Status = 'ALTA';
    SET P_RowCount = ROW_COUNT();
END //

CREATE PROCEDURE Compras_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM Compras WHERE Id = P_Id;
END //

-- One row for an existing purchase: its amount, what its supplier payments have paid and what is
-- still owed (cancelled payments do not count).
CREATE PROCEDURE Compras_ObtenerSaldosPorCompra(IN P_IdCompra INT UNSIGNED)
BEGIN
    SELECT c.Id AS IdCompra, c.Importe,
           IFNULL(SUM(CASE WHEN p.Status = 'PAGADO' THEN p.Importe END), 0) AS Pagado,
           IFNULL(SUM(CASE WHEN p.Status = 'AUTORIZADO' THEN p.ImporteAutorizado END), 0) AS Autorizado,
           c.Importe - IFNULL(SUM(CASE WHEN p.Status = 'PAGADO' THEN p.Importe END), 0) AS Saldo
    FROM Compras c
    LEFT JOIN PagosProveedor p ON p.IdCompra = c.Id AND p.Status <> 'CANCELADO'
    WHERE c.Id = P_IdCompra
    GROUP BY c.Id, c.Importe;
END //

-- Folio range: the purchase ids from P_FolioInicial to P_FolioFinal (0: no bound).
CREATE PROCEDURE Compras_Recuperar(
    IN P_FolioInicial INT UNSIGNED, IN P_FolioFinal INT UNSIGNED, IN P_IdOrden INT UNSIGNED,
    IN P_FechaInicial DATETIME, IN P_FechaFinal DATETIME, IN P_Descripcion VARCHAR(500),
    IN P_IdSucursal INT UNSIGNED, IN P_IdProveedor INT UNSIGNED, IN P_IdPolitica INT UNSIGNED,
    IN P_Factura VARCHAR(100), IN P_FechaFacturaInicial DATETIME, IN P_FechaFacturaFinal DATETIME,
    IN P_FechaEntregaInicial DATETIME, IN P_FechaEntregaFinal DATETIME, IN P_PctImpuesto DECIMAL(18,6),
    IN P_CveStatus VARCHAR(20), IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 0, (GREATEST(IFNULL(P_Pagina, 0), 1) - 1) * P_Registros);
    SELECT c.* FROM Compras c
    LEFT JOIN OrdenesCompra o ON o.Id = c.IdOrden
    WHERE (IFNULL(P_FolioInicial, 0) = 0 OR c.Id >= P_FolioInicial)
      AND (IFNULL(P_FolioFinal, 0) = 0 OR c.Id <= P_FolioFinal)
      AND (IFNULL(P_IdOrden, 0) = 0 OR c.IdOrden = P_IdOrden)
      AND (IFNULL(P_FechaInicial, '0001-01-01') < '1900-01-01' OR DATE(c.Fecha) >= DATE(P_FechaInicial))
      AND (IFNULL(P_FechaFinal, '0001-01-01') < '1900-01-01' OR DATE(c.Fecha) <= DATE(P_FechaFinal))
      AND (IFNULL(P_Descripcion, '') = '' OR c.Descripcion LIKE CONCAT('%', P_Descripcion, '%'))
      AND (IFNULL(P_IdSucursal, 0) = 0 OR c.IdSucursal = P_IdSucursal)
      AND (IFNULL(P_IdProveedor, 0) = 0 OR c.IdProveedor = P_IdProveedor)
      AND (IFNULL(P_IdPolitica, 0) = 0 OR c.IdPolitica = P_IdPolitica)
      AND (IFNULL(P_Factura, '') = '' OR c.Factura LIKE CONCAT('%', P_Factura, '%'))
      AND (IFNULL(P_FechaFacturaInicial, '0001-01-01') < '1900-01-01' OR DATE(c.FechaFactura) >= DATE(P_FechaFacturaInicial))
      AND (IFNULL(P_FechaFacturaFinal, '0001-01-01') < '1900-01-01' OR DATE(c.FechaFactura) <= DATE(P_FechaFacturaFinal))
      AND (IFNULL(P_FechaEntregaInicial, '0001-01-01') < '1900-01-01' OR DATE(o.FechaEntrega) >= DATE(P_FechaEntregaInicial))
      AND (IFNULL(P_FechaEntregaFinal, '0001-01-01') < '1900-01-01' OR DATE(o.FechaEntrega) <= DATE(P_FechaEntregaFinal))
      AND (IFNULL(P_PctImpuesto, 0) = 0 OR c.PorcentajeImpuesto = P_PctImpuesto)
      AND (IFNULL(P_CveStatus, '') = '' OR c.Status = P_CveStatus)
    ORDER BY c.Id
    LIMIT v_Desde, v_Registros;
END //

-- The same search without a folio range.
CREATE PROCEDURE Compras_Obtener(
    IN P_IdOrden INT UNSIGNED, IN P_FechaInicial DATETIME, IN P_FechaFinal DATETIME, IN P_Descripcion VARCHAR(500),
    IN P_IdSucursal INT UNSIGNED, IN P_IdProveedor INT UNSIGNED, IN P_IdPolitica INT UNSIGNED,
    IN P_Factura VARCHAR(100), IN P_FechaFacturaInicial DATETIME, IN P_FechaFacturaFinal DATETIME,
    IN P_FechaEntregaInicial DATETIME, IN P_FechaEntregaFinal DATETIME, IN P_PctImpuesto DECIMAL(18,6),
    IN P_CveStatus VARCHAR(20), IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    CALL Compras_Recuperar(0, 0, P_IdOrden, P_FechaInicial, P_FechaFinal, P_Descripcion, P_IdSucursal, P_IdProveedor,
        P_IdPolitica, P_Factura, P_FechaFacturaInicial, P_FechaFacturaFinal, P_FechaEntregaInicial, P_FechaEntregaFinal,
        P_PctImpuesto, P_CveStatus, P_Pagina, P_Registros);
END //

-- Lines keep their status on update; a new line is ALTA.
CREATE PROCEDURE ComprasDeta_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_IdCompra INT UNSIGNED, IN P_IdArticulo INT UNSIGNED, IN P_Cantidad INT UNSIGNED,
    IN P_Unitario DECIMAL(18,6), IN P_Impuesto DECIMAL(18,6), IN P_Importe DECIMAL(18,6), IN P_Usuario INT UNSIGNED)
BEGIN
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO ComprasDeta (IdCompra, IdArticulo, Cantidad, Unitario, Impuesto, Importe, Status, CreadoPor, ModificadoPor)
        VALUES (IFNULL(P_IdCompra, 0), IFNULL(P_IdArticulo, 0), IFNULL(P_Cantidad, 0), IFNULL(P_Unitario, 0),
                IFNULL(P_Impuesto, 0), IFNULL(P_Importe, 0), 'ALTA', IFNULL(P_Usuario, 0), IFNULL(P_Usuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE ComprasDeta SET IdCompra = IFNULL(P_IdCompra, 0), IdArticulo = IFNULL(P_IdArticulo, 0),
            Cantidad = IFNULL(P_Cantidad, 0), Unitario = IFNULL(P_Unitario, 0), Impuesto = IFNULL(P_Impuesto, 0),
            Importe = IFNULL(P_Importe, 0), ModificadoPor = IFNULL(P_Usuario, 0)
        WHERE Id = P_Id;
    END IF;
    SELECT * FROM ComprasDeta WHERE Id = P_Id;
END //

CREATE PROCEDURE ComprasDeta_Cancelar(IN P_Id INT UNSIGNED, IN P_Usuario INT UNSIGNED)
BEGIN
    UPDATE ComprasDeta SET Status = 'CANCELADO', ModificadoPor = IFNULL(P_Usuario, 0) WHERE Id = P_Id;
END //

CREATE PROCEDURE ComprasDeta_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM ComprasDeta WHERE Id = P_Id;
END //

-- The purchase's line for the article; a line still in ALTA comes before a cancelled one.
CREATE PROCEDURE ComprasDeta_ObtenerPorArticulo(IN P_IdCompra INT UNSIGNED, IN P_IdArticulo INT UNSIGNED)
BEGIN
    SELECT * FROM ComprasDeta WHERE IdCompra = P_IdCompra AND IdArticulo = P_IdArticulo
    ORDER BY Status = 'CANCELADO', Id;
END //

-- Every line of the purchase, cancelled ones included.
CREATE PROCEDURE ComprasDeta_ObtenerPorCompra(IN P_IdCompra INT UNSIGNED)
BEGIN
    SELECT * FROM ComprasDeta WHERE IdCompra = P_IdCompra ORDER BY Id;
END //

-- Links a voucher that is not cancelled and not linked to another purchase; callers read
-- RecordsAffected, so an unknown, cancelled or foreign voucher reports 0.
CREATE PROCEDURE ComprobanteProveedor_Asignar(IN P_IdCompra INT UNSIGNED, IN P_IdComprobante INT UNSIGNED, IN P_IdUsuario INT UNSIGNED)
BEGIN
    UPDATE ComprobantesProveedor SET IdCompra = P_IdCompra, ModificadoPor = IFNULL(P_IdUsuario, 0)
    WHERE Id = P_IdComprobante AND IdCompra IN (0, P_IdCompra) AND Status <> 'CANCELADO';
END //

DELIMITER ;
