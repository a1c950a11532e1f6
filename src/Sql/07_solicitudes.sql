-- Stored procedures of the credit-note requests (SolicitudesNotasCredito*, SolicitudNotaCredito.*,
-- Solicitudncfacturasapagar.*, ChequesPagos.*, ComprobantesSol.* and the request-side ComprobantesProveedor.*).
-- A request holds several vouchers (SolicitudesNotasCreditoComprobantes), each link with the amount taken
-- from that voucher: assigning lowers the voucher's Saldo by that amount, a "Baja" removes the link and gives
-- the amount back. Searches: a 0 id, an empty or NULL text, a date before 1900 and the 'TODAS' status mean
-- no filter; P_Registros 0 or P_Pagina 0 returns every row, otherwise page P_Pagina (first page 1). Dates
-- compare by day.

DELIMITER //

-- Requests ---------------------------------------------------------------------------------------

-- 'TODAS' is the "all" key of the status, not a status: a new request then starts in PROCESAMIENTO and a
-- saved one keeps its own.
CREATE PROCEDURE SolicitudesNotasCredito_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_IdOrigen INT UNSIGNED, IN P_IdOrden INT UNSIGNED, IN P_Fecha DATETIME,
    IN P_IdProveedor INT UNSIGNED, IN P_Referencia INT UNSIGNED, IN P_TotalArticulos INT UNSIGNED,
    IN P_Observaciones VARCHAR(500), IN P_PctImpuesto DECIMAL(18,6), IN P_Impuesto DECIMAL(18,6),
    IN P_Importe DECIMAL(18,6), IN P_CveOrigen VARCHAR(20), IN P_CveStatus VARCHAR(20), IN P_IdUsuario INT UNSIGNED)
BEGIN
    DECLARE v_Status VARCHAR(20) DEFAULT IF(IFNULL(P_CveStatus, 'TODAS') = 'TODAS', NULL, P_CveStatus);
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO SolicitudesNotasCredito (IdOrigen, IdOrden, Fecha, IdProveedor, Referencia, TotalArticulos,
            Observaciones, PorcentajeImpuesto, Impuesto, Importe, Origen, Status, CreadoPor, ModificadoPor)
        VALUES (IFNULL(P_IdOrigen, 0), IFNULL(P_IdOrden, 0), P_Fecha, IFNULL(P_IdProveedor, 0), P_Referencia,
            IFNULL(P_TotalArticulos, 0), IFNULL(P_Observaciones, ''), IFNULL(P_PctImpuesto, 0), IFNULL(P_Impuesto, 0),
            IFNULL(P_Importe, 0), IFNULL(P_CveOrigen, 'PROVEEDORES'), IFNULL(v_Status, 'PROCESAMIENTO'),
            IFNULL(P_IdUsuario, 0), IFNULL(P_IdUsuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE SolicitudesNotasCredito SET IdOrigen = IFNULL(P_IdOrigen, 0), IdOrden = IFNULL(P_IdOrden, 0),
            Fecha = P_Fecha, IdProveedor = IFNULL(P_IdProveedor, 0), Referencia = P_Referencia,
            TotalArticulos = IFNULL(P_TotalArticulos, 0), Observaciones = IFNULL(P_Observaciones, ''),
            PorcentajeImpuesto = IFNULL(P_PctImpuesto, 0), Impuesto = IFNULL(P_Impuesto, 0), Importe = IFNULL(P_Importe, 0),
            Origen = IFNULL(P_CveOrigen, Origen), Status = IFNULL(v_Status, Status), ModificadoPor = IFNULL(P_IdUsuario, 0)
        WHERE Id = P_Id;
    END IF;
    SELECT * FROM SolicitudesNotasCredito WHERE Id = P_Id;
END //

-- The save of a request whose vouchers come with their amounts (SaldoADescontarSol, SoportedeCFDI are set
-- by AsignarComprobantesolcfdiUltimate and ProcesarUltimate).
CREATE PROCEDURE SolicitudesNotasCredito_GuardarUltimate(
    INOUT P_Id INT UNSIGNED, IN P_IdOrigen INT UNSIGNED, IN P_IdOrden INT UNSIGNED, IN P_Fecha DATETIME,
    IN P_IdProveedor INT UNSIGNED, IN P_Referencia INT UNSIGNED, IN P_TotalArticulos INT UNSIGNED,
    IN P_Observaciones VARCHAR(500), IN P_PctImpuesto DECIMAL(18,6), IN P_Impuesto DECIMAL(18,6),
    IN P_Importe DECIMAL(18,6), IN P_CveOrigen VARCHAR(20), IN P_CveStatus VARCHAR(20), IN P_IdUsuario INT UNSIGNED)
BEGIN
    CALL SolicitudesNotasCredito_Guardar(P_Id, P_IdOrigen, P_IdOrden, P_Fecha, P_IdProveedor, P_Referencia,
        P_TotalArticulos, P_Observaciones, P_PctImpuesto, P_Impuesto, P_Importe, P_CveOrigen, P_CveStatus, P_IdUsuario);
END //

CREATE PROCEDURE SolicitudesNotasCredito_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM SolicitudesNotasCredito WHERE Id = P_Id;
END //

CREATE PROCEDURE SolicitudNotaCredito_ObtenerPorReferenciaOrigen(IN P_Referencia INT UNSIGNED, IN P_CveOrigen VARCHAR(20))
BEGIN
    SELECT * FROM SolicitudesNotasCredito WHERE Referencia = P_Referencia AND Origen = P_CveOrigen ORDER BY Id LIMIT 1;
END //

-- Requests have no delivery date: P_FechaEntregaInicial and P_FechaEntregaFinal filter nothing. P_Factura
-- matches the request's invoice links, P_Serie and P_Folio its vouchers; P_FolioInicial/P_FolioFinal bound
-- the request's Id.
CREATE PROCEDURE SolicitudesNotasCredito_ObtenerUltimate(
    IN P_FechaInicial DATETIME, IN P_FechaFinal DATETIME, IN P_FechaEntregaInicial DATETIME, IN P_FechaEntregaFinal DATETIME,
    IN P_IdOrigen INT UNSIGNED, IN P_IdOrden INT UNSIGNED, IN P_Factura VARCHAR(100), IN P_Serie VARCHAR(50),
    IN P_Folio VARCHAR(50), IN P_IdProveedor INT UNSIGNED, IN P_Referencia INT UNSIGNED, IN P_Observaciones VARCHAR(500),
    IN P_PctImpuesto DECIMAL(18,6), IN P_CveOrigen VARCHAR(20), IN P_CveStatus VARCHAR(20),
    IN P_FolioInicial INT UNSIGNED, IN P_FolioFinal INT UNSIGNED, IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0 OR IFNULL(P_Pagina, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0 OR IFNULL(P_Pagina, 0) = 0, 0, (P_Pagina - 1) * P_Registros);
    SELECT s.* FROM SolicitudesNotasCredito s
    WHERE (IFNULL(P_FechaInicial, '0001-01-01') < '1900-01-01' OR DATE(s.Fecha) >= DATE(P_FechaInicial))
      AND (IFNULL(P_FechaFinal, '0001-01-01') < '1900-01-01' OR DATE(s.Fecha) <= DATE(P_FechaFinal))
      AND (IFNULL(P_IdOrigen, 0) = 0 OR s.IdOrigen = P_IdOrigen)
      AND (IFNULL(P_IdOrden, 0) = 0 OR s.IdOrden = P_IdOrden)
      AND (IFNULL(P_Factura, '') = '' OR EXISTS (SELECT 1 FROM SolicitudesNotasCreditofacturas f
            WHERE f.IdSolicitud = s.Id AND f.Factura LIKE CONCAT('%', P_Factura, '%')))
      AND (IFNULL(P_Serie, '') = '' OR EXISTS (SELECT 1 FROM SolicitudesNotasCreditoComprobantes l
            JOIN ComprobantesProveedor c ON c.Id = l.IdComprobante WHERE l.IdSolicitud = s.Id AND c.Serie LIKE CONCAT('%', P_Serie, '%')))
      AND (IFNULL(P_Folio, '') = '' OR EXISTS (SELECT 1 FROM SolicitudesNotasCreditoComprobantes l
            JOIN ComprobantesProveedor c ON c.Id = l.IdComprobante WHERE l.IdSolicitud = s.Id AND c.Folio LIKE CONCAT('%', P_Folio, '%')))
      AND (IFNULL(P_IdProveedor, 0) = 0 OR s.IdProveedor = P_IdProveedor)
      AND (IFNULL(P_Referencia, 0) = 0 OR s.Referencia = P_Referencia)
      AND (IFNULL(P_Observaciones, '') = '' OR s.Observaciones LIKE CONCAT('%', P_Observaciones, '%'))
      AND (IFNULL(P_PctImpuesto, 0) = 0 OR s.PorcentajeImpuesto = P_PctImpuesto)
      AND (IFNULL(P_CveOrigen, '') = '' OR s.Origen = P_CveOrigen)
      AND (IFNULL(P_CveStatus, 'TODAS') IN ('', 'TODAS') OR s.Status = P_CveStatus)
      AND (IFNULL(P_FolioInicial, 0) = 0 OR s.Id >= P_FolioInicial)
      AND (IFNULL(P_FolioFinal, 0) = 0 OR s.Id <= P_FolioFinal)
    ORDER BY s.Id
    LIMIT v_Desde, v_Registros;
END //

CREATE PROCEDURE SolicitudesNotasCredito_Cancelar(IN P_Id INT UNSIGNED, IN P_Usuario INT UNSIGNED)
BEGIN
    UPDATE SolicitudesNotasCredito SET Status = 'CANCELADA', ModificadoPor = IFNULL(P_Usuario, 0) WHERE Id = P_Id;
END //

-- Marks the request applied with the amounts of its voucher; P_RowCount tells whether a request (not
-- cancelled) was processed. A request with no voucher (P_IdComprobante 0) is processed too: its credit
-- note is pending.
CREATE PROCEDURE SolicitudesNotasCredito_ProcesarUltimate(
    IN P_IdSolicitud INT UNSIGNED, IN P_IdComprobante INT UNSIGNED, IN P_SaldoADescontarSol DECIMAL(18,6),
    IN P_SoportedeCFDI DECIMAL(18,6), IN P_Usuario INT UNSIGNED, INOUT P_RowCount INT UNSIGNED)
BEGIN
    UPDATE SolicitudesNotasCredito SET Status = 'APLICADA', SaldoADescontarSol = IFNULL(P_SaldoADescontarSol, 0),
        SoportedeCFDI = IFNULL(P_SoportedeCFDI, 0), ModificadoPor = IFNULL(P_Usuario, 0)
    WHERE Id = P_IdSolicitud AND Status <> 'CANCELADA';
    SET P_RowCount = ROW_COUNT();
END //

-- Lines ------------------------------------------------------------------------------------------

CREATE PROCEDURE SolicitudesNotasCreditoDeta_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_IdSolicitud INT UNSIGNED, IN P_IdArticulo INT UNSIGNED, IN P_Cantidad INT UNSIGNED,
    IN P_Unitario DECIMAL(18,6), IN P_Impuesto DECIMAL(18,6), IN P_Importe DECIMAL(18,6), IN P_IdMotivoCambio INT UNSIGNED,
    IN P_CveStatus VARCHAR(20), IN P_IdUsuario INT UNSIGNED)
BEGIN
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO SolicitudesNotasCreditoDeta (IdSolicitud, IdArticulo, Cantidad, Unitario, Impuesto, Importe,
            IdMotivoCambio, Status, CreadoPor, ModificadoPor)
        VALUES (P_IdSolicitud, P_IdArticulo, IFNULL(P_Cantidad, 0), IFNULL(P_Unitario, 0), IFNULL(P_Impuesto, 0),
            IFNULL(P_Importe, 0), P_IdMotivoCambio, IFNULL(P_CveStatus, 'ACTIVO'), IFNULL(P_IdUsuario, 0), IFNULL(P_IdUsuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE SolicitudesNotasCreditoDeta SET IdSolicitud = P_IdSolicitud, IdArticulo = P_IdArticulo,
            Cantidad = IFNULL(P_Cantidad, 0), Unitario = IFNULL(P_Unitario, 0), Impuesto = IFNULL(P_Impuesto, 0),
            Importe = IFNULL(P_Importe, 0), IdMotivoCambio = P_IdMotivoCambio, Status = IFNULL(P_CveStatus, Status),
            ModificadoPor = IFNULL(P_IdUsuario, 0)
        WHERE Id = P_Id;
    END IF;
    SELECT * FROM SolicitudesNotasCreditoDeta WHERE Id = P_Id;
END //

CREATE PROCEDURE SolicitudesNotasCreditoDeta_Cancelar(IN P_Id INT UNSIGNED, IN P_Usuario INT UNSIGNED)
BEGIN
    UPDATE SolicitudesNotasCreditoDeta SET Status = 'CANCELADO', ModificadoPor = IFNULL(P_Usuario, 0) WHERE Id = P_Id;
END //

CREATE PROCEDURE SolicitudesNotasCreditoDeta_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM SolicitudesNotasCreditoDeta WHERE Id = P_Id;
END //

CREATE PROCEDURE SolicitudesNotasCreditoDeta_ObtenerPorSolicitud(IN P_IdSolicitud INT UNSIGNED)
BEGIN
    SELECT * FROM SolicitudesNotasCreditoDeta WHERE IdSolicitud = P_IdSolicitud ORDER BY Id;
END //

-- The request's active line of that article.
CREATE PROCEDURE SolicitudesNotasCreditoDeta_ObtenerPorArticulo(IN P_IdSolicitud INT UNSIGNED, IN P_IdArticulo INT UNSIGNED)
BEGIN
    SELECT * FROM SolicitudesNotasCreditoDeta
    WHERE IdSolicitud = P_IdSolicitud AND IdArticulo = P_IdArticulo AND Status = 'ACTIVO'
    ORDER BY Id LIMIT 1;
END //

-- P_Lista: the lines' ids as a one-dimensional array in base 64, read as the voucher lists are
-- (ComprobantesProveedor_Ids, 05_comprobantes.sql).
CREATE PROCEDURE SolicitudesNotasCreditoDeta_Obtener(IN P_Lista LONGTEXT)
BEGIN
    DECLARE v_Ids LONGTEXT DEFAULT ComprobantesProveedor_Ids(P_Lista);
    SELECT * FROM SolicitudesNotasCreditoDeta WHERE FIND_IN_SET(Id, v_Ids) > 0 ORDER BY Id;
END //

-- Invoice links ----------------------------------------------------------------------------------

CREATE PROCEDURE SolicitudesNotasCreditofacturas_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_IdSolicitud INT UNSIGNED, IN P_Factura VARCHAR(100), IN P_Idcompra INT UNSIGNED,
    IN P_IdUsuario INT UNSIGNED)
BEGIN
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO SolicitudesNotasCreditofacturas (IdSolicitud, Factura, IdCompra, CreadoPor, ModificadoPor)
        VALUES (P_IdSolicitud, IFNULL(P_Factura, ''), IFNULL(P_Idcompra, 0), IFNULL(P_IdUsuario, 0), IFNULL(P_IdUsuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE SolicitudesNotasCreditofacturas SET IdSolicitud = P_IdSolicitud, Factura = IFNULL(P_Factura, ''),
            IdCompra = IFNULL(P_Idcompra, 0), ModificadoPor = IFNULL(P_IdUsuario, 0)
        WHERE Id = P_Id;
    END IF;
    SELECT * FROM SolicitudesNotasCreditofacturas WHERE Id = P_Id;
END //

CREATE PROCEDURE SolicitudesNotasCreditofacturas_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM SolicitudesNotasCreditofacturas WHERE Id = P_Id;
END //

CREATE PROCEDURE SolicitudesNotasCreditofacturas_ObtenerPorIdsolicitud(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM SolicitudesNotasCreditofacturas WHERE IdSolicitud = P_Id ORDER BY Id;
END //

-- The save of a request deletes its links (one call per invoice given) before writing the invoices given
-- again, so the first call removes every link of the request and the stored set ends up as the invoices
-- given; P_RowCount is the number of links removed.
CREATE PROCEDURE Solicitudncfacturasapagar_EliminarPorIdsolicitudfactura(
    IN P_Idsolicitud INT UNSIGNED, IN P_factura VARCHAR(100), INOUT P_RowCount INT UNSIGNED)
BEGIN
    DELETE FROM SolicitudesNotasCreditofacturas WHERE IdSolicitud = P_Idsolicitud;
    SET P_RowCount = ROW_COUNT();
END //

-- Vouchers of requests ---------------------------------------------------------------------------

CREATE PROCEDURE ComprobantesProveedor_ObtenerPorSolicitud(IN P_IdSolicitud INT UNSIGNED)
BEGIN
    SELECT c.* FROM SolicitudesNotasCreditoComprobantes l JOIN ComprobantesProveedor c ON c.Id = l.IdComprobante
    WHERE l.IdSolicitud = P_IdSolicitud ORDER BY l.Id;
END //

-- The voucher to detach (0: every voucher).
CREATE PROCEDURE ComprobantesProveedor_ObtenerCFDIUltimate(IN P_CfdiBorrar INT UNSIGNED, IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0 OR IFNULL(P_Pagina, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0 OR IFNULL(P_Pagina, 0) = 0, 0, (P_Pagina - 1) * P_Registros);
    SELECT * FROM ComprobantesProveedor WHERE IFNULL(P_CfdiBorrar, 0) = 0 OR Id = P_CfdiBorrar
    ORDER BY Id
    LIMIT v_Desde, v_Registros;
END //

-- Helper of the Asignar procedures below (no command runs it): links the voucher to the request with the
-- amount P_Monto (NULL: what the request still lacks, up to the voucher's Saldo) and lowers the voucher's
-- Saldo by it; a link that exists takes the new amount, its old one going back to the voucher first.
CREATE PROCEDURE SolicitudesNotasCredito_Vincular(IN P_IdSolicitud INT UNSIGNED, IN P_IdComprobante INT UNSIGNED, IN P_Monto DECIMAL(18,6))
BEGIN
    DECLARE v_Anterior DECIMAL(18,6) DEFAULT (SELECT SUM(Monto) FROM SolicitudesNotasCreditoComprobantes
        WHERE IdSolicitud = P_IdSolicitud AND IdComprobante = P_IdComprobante);
    DECLARE v_Monto DECIMAL(18,6) DEFAULT IFNULL(P_Monto, GREATEST(0, LEAST(
        IFNULL((SELECT Saldo FROM ComprobantesProveedor WHERE Id = P_IdComprobante), 0),
        IFNULL((SELECT Importe FROM SolicitudesNotasCredito WHERE Id = P_IdSolicitud), 0)
            - IFNULL((SELECT SUM(Monto) FROM SolicitudesNotasCreditoComprobantes WHERE IdSolicitud = P_IdSolicitud), 0))));
    IF v_Anterior IS NULL THEN
        INSERT INTO SolicitudesNotasCreditoComprobantes (IdSolicitud, IdComprobante, Monto)
        VALUES (P_IdSolicitud, P_IdComprobante, v_Monto);
    ELSE
        UPDATE SolicitudesNotasCreditoComprobantes SET Monto = v_Monto
        WHERE IdSolicitud = P_IdSolicitud AND IdComprobante = P_IdComprobante;
    END IF;
    UPDATE ComprobantesProveedor SET Saldo = Saldo + IFNULL(v_Anterior, 0) - v_Monto WHERE Id = P_IdComprobante;
END //

-- The request's voucher (GuardarSolicitudNotaCredito): linked once, for what the request lacks.
CREATE PROCEDURE SolicitudesNotasCredito_AsignarComprobante(IN P_IdSolicitud INT UNSIGNED, IN P_IdComprobante INT UNSIGNED)
BEGIN
    IF NOT EXISTS (SELECT 1 FROM SolicitudesNotasCreditoComprobantes WHERE IdSolicitud = P_IdSolicitud AND IdComprobante = P_IdComprobante)
       AND EXISTS (SELECT 1 FROM SolicitudesNotasCredito WHERE Id = P_IdSolicitud)
       AND EXISTS (SELECT 1 FROM ComprobantesProveedor WHERE Id = P_IdComprobante) THEN
        CALL SolicitudesNotasCredito_Vincular(P_IdSolicitud, P_IdComprobante, NULL);
    END IF;
END //

CREATE PROCEDURE SolicitudesNotasCredito_AsignarComprobante2(IN P_IdComprobante INT UNSIGNED, IN P_IdSolicitud INT UNSIGNED)
BEGIN
    CALL SolicitudesNotasCredito_AsignarComprobante(P_IdSolicitud, P_IdComprobante);
    SELECT * FROM SolicitudesNotasCredito WHERE Id = P_IdSolicitud;
END //

-- The link takes P_MontoCFDI from the voucher; P_MontoSaldo is the request's amount to settle.
CREATE PROCEDURE SolicitudesNotasCredito_AsignarComprobante2Ultimate(
    IN P_IdComprobante INT UNSIGNED, IN P_IdSolicitud INT UNSIGNED, IN P_MontoCFDI DECIMAL(18,6), IN P_MontoSaldo DECIMAL(18,6))
BEGIN
    IF EXISTS (SELECT 1 FROM SolicitudesNotasCredito WHERE Id = P_IdSolicitud)
       AND EXISTS (SELECT 1 FROM ComprobantesProveedor WHERE Id = P_IdComprobante) THEN
        CALL SolicitudesNotasCredito_Vincular(P_IdSolicitud, P_IdComprobante, IFNULL(P_MontoCFDI, 0));
        UPDATE SolicitudesNotasCredito SET SaldoADescontarSol = IFNULL(P_MontoSaldo, 0) WHERE Id = P_IdSolicitud;
    END IF;
    SELECT * FROM SolicitudesNotasCredito WHERE Id = P_IdSolicitud;
END //

-- The link takes P_SoportedeCFDI from the voucher; the request keeps both amounts.
CREATE PROCEDURE SolicitudesNotasCredito_AsignarComprobantesolcfdiUltimate(
    IN P_IdSolicitud INT UNSIGNED, IN P_IdComprobante INT UNSIGNED, IN P_SaldoADescontarSol DECIMAL(18,6), IN P_SoportedeCFDI DECIMAL(18,6))
BEGIN
    IF EXISTS (SELECT 1 FROM SolicitudesNotasCredito WHERE Id = P_IdSolicitud)
       AND EXISTS (SELECT 1 FROM ComprobantesProveedor WHERE Id = P_IdComprobante) THEN
        CALL SolicitudesNotasCredito_Vincular(P_IdSolicitud, P_IdComprobante, IFNULL(P_SoportedeCFDI, 0));
        UPDATE SolicitudesNotasCredito SET SaldoADescontarSol = IFNULL(P_SaldoADescontarSol, 0),
            SoportedeCFDI = IFNULL(P_SoportedeCFDI, 0)
        WHERE Id = P_IdSolicitud;
    END IF;
END //

-- Queries ----------------------------------------------------------------------------------------

-- The voucher links of a request, each row with the request's number of links (Total).
CREATE PROCEDURE SolicitudesNotasCredito_ObtenernumerototalUltimate(IN P_IdSolicitud INT UNSIGNED, IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0 OR IFNULL(P_Pagina, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0 OR IFNULL(P_Pagina, 0) = 0, 0, (P_Pagina - 1) * P_Registros);
    SELECT l.IdSolicitud, l.IdComprobante, l.Monto, COUNT(*) OVER () AS Total
    FROM SolicitudesNotasCreditoComprobantes l WHERE l.IdSolicitud = P_IdSolicitud
    ORDER BY l.Id
    LIMIT v_Desde, v_Registros;
END //

-- The request links of a voucher, each row with the voucher's number of links (Total).
CREATE PROCEDURE ComprobantesSol_ObtenernumerototalUltimate(IN P_IdComprobante INT UNSIGNED, IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0 OR IFNULL(P_Pagina, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0 OR IFNULL(P_Pagina, 0) = 0, 0, (P_Pagina - 1) * P_Registros);
    SELECT l.IdSolicitud, l.IdComprobante, l.Monto, COUNT(*) OVER () AS Total
    FROM SolicitudesNotasCreditoComprobantes l WHERE l.IdComprobante = P_IdComprobante
    ORDER BY l.Id
    LIMIT v_Desde, v_Registros;
END //

-- The vouchers of requests, with the amount of each link and the voucher's Saldo; filters: the request,
-- its supplier and the voucher (P_IdComp).
CREATE PROCEDURE SolicitudesNotasCredito_ObtenercfdiQUEQUITAVERSIONDOSUltimate(
    IN P_IdSolicitud INT UNSIGNED, IN P_IdProveedor INT UNSIGNED, IN P_IdComp INT UNSIGNED, IN P_Pagina INT UNSIGNED,
    IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0 OR IFNULL(P_Pagina, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0 OR IFNULL(P_Pagina, 0) = 0, 0, (P_Pagina - 1) * P_Registros);
    SELECT l.IdSolicitud, l.IdComprobante, s.IdProveedor, l.Monto, c.UUID, c.Saldo
    FROM SolicitudesNotasCreditoComprobantes l
    JOIN SolicitudesNotasCredito s ON s.Id = l.IdSolicitud
    JOIN ComprobantesProveedor c ON c.Id = l.IdComprobante
    WHERE (IFNULL(P_IdSolicitud, 0) = 0 OR l.IdSolicitud = P_IdSolicitud)
      AND (IFNULL(P_IdProveedor, 0) = 0 OR s.IdProveedor = P_IdProveedor)
      AND (IFNULL(P_IdComp, 0) = 0 OR l.IdComprobante = P_IdComp)
    ORDER BY l.Id
    LIMIT v_Desde, v_Registros;
END //

CREATE PROCEDURE SolicitudesNotasCredito_ObtenercfdiUltimate(
    IN P_IdSolicitud INT UNSIGNED, IN P_IdProveedor INT UNSIGNED, IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    CALL SolicitudesNotasCredito_ObtenercfdiQUEQUITAVERSIONDOSUltimate(P_IdSolicitud, P_IdProveedor, 0, P_Pagina, P_Registros);
END //

-- Unapply and detach -----------------------------------------------------------------------------

-- Reverses the payments the request applied: the cheques written for it (Cuenta holds the request's id)
-- are removed and their payments go back to pending.
CREATE PROCEDURE ChequesPagos_DesaplicarNotaDeCreditoo(IN P_IdSolicitud INT UNSIGNED)
BEGIN
    UPDATE PagosProveedor p JOIN ChequesProveedor ch ON ch.IdPago = p.Id
    SET p.Status = 'PROGRAMADO', p.FechaPago = NULL
    WHERE ch.Cuenta = CAST(P_IdSolicitud AS CHAR);
    DELETE FROM ChequesProveedor WHERE Cuenta = CAST(P_IdSolicitud AS CHAR);
    SELECT * FROM SolicitudesNotasCredito WHERE Id = P_IdSolicitud;
END //

-- Removes the link of the request with the voucher, gives P_SaldoCFDIREPONER back to the voucher's Saldo
-- (only when there was a link) and sets the request's status.
CREATE PROCEDURE ChequesPagos_DesaplicarsOLICITUDESNotaDeCreditooUltimate(
    IN P_IdSolicitud INT UNSIGNED, IN P_IdComprobante INT UNSIGNED, IN P_SaldoCFDIREPONER DECIMAL(18,6), IN P_Status VARCHAR(20))
BEGIN
    DELETE FROM SolicitudesNotasCreditoComprobantes WHERE IdSolicitud = P_IdSolicitud AND IdComprobante = P_IdComprobante;
    IF ROW_COUNT() > 0 THEN
        UPDATE ComprobantesProveedor SET Saldo = Saldo + IFNULL(P_SaldoCFDIREPONER, 0) WHERE Id = P_IdComprobante;
    END IF;
    UPDATE SolicitudesNotasCredito SET Status = IFNULL(P_Status, Status) WHERE Id = P_IdSolicitud;
    SELECT * FROM SolicitudesNotasCredito WHERE Id = P_IdSolicitud;
END //

CREATE PROCEDURE ChequesPagos_DesaplicarRealBasicobajaUltimate(
    IN P_IdSolicitud INT UNSIGNED, IN P_IdComprobante INT UNSIGNED, IN P_SaldoCFDIREPONER DECIMAL(18,6), IN P_Status VARCHAR(20))
BEGIN
    CALL ChequesPagos_DesaplicarsOLICITUDESNotaDeCreditooUltimate(P_IdSolicitud, P_IdComprobante, P_SaldoCFDIREPONER, P_Status);
END //

CREATE PROCEDURE ChequesPagos_BajaCfdiDeSolicitudDESUNIRFACTURAS(
    IN P_IdSolicitud INT UNSIGNED, IN P_IdComprobante INT UNSIGNED, IN P_SaldoCFDIREPONER DECIMAL(18,6), IN P_Status VARCHAR(20))
BEGIN
    DELETE FROM SolicitudesNotasCreditofacturas WHERE IdSolicitud = P_IdSolicitud;
    CALL ChequesPagos_DesaplicarsOLICITUDESNotaDeCreditooUltimate(P_IdSolicitud, P_IdComprobante, P_SaldoCFDIREPONER, P_Status);
END //

CREATE PROCEDURE ChequesPagos_BajaCfdiDeSolicitudnormalDESUNIRFACTURAS(
    IN P_IdSolicitud INT UNSIGNED, IN P_IdComprobante INT UNSIGNED, IN P_SaldoCFDIREPONER DECIMAL(18,6), IN P_Status VARCHAR(20))
BEGIN
    CALL ChequesPagos_BajaCfdiDeSolicitudDESUNIRFACTURAS(P_IdSolicitud, P_IdComprobante, P_SaldoCFDIREPONER, P_Status);
END //

-- The whole request: every link removed, each voucher getting its link's amount back; sets the status.
CREATE PROCEDURE ChequesPagos_DesaplicarRealBasicoUltimate(IN P_IdSolicitud INT UNSIGNED, IN P_Status VARCHAR(20))
BEGIN
    UPDATE ComprobantesProveedor c
    JOIN (SELECT IdComprobante, SUM(Monto) AS Monto FROM SolicitudesNotasCreditoComprobantes
          WHERE IdSolicitud = P_IdSolicitud GROUP BY IdComprobante) l ON l.IdComprobante = c.Id
    SET c.Saldo = c.Saldo + l.Monto;
    DELETE FROM SolicitudesNotasCreditoComprobantes WHERE IdSolicitud = P_IdSolicitud;
    UPDATE SolicitudesNotasCredito SET Status = IFNULL(P_Status, Status) WHERE Id = P_IdSolicitud;
    SELECT * FROM SolicitudesNotasCredito WHERE Id = P_IdSolicitud;
END //

CREATE PROCEDURE ChequesPagos_DesaplicarRealBasicoDESUNIRFACTURAS(IN P_IdSolicitud INT UNSIGNED, IN P_Status VARCHAR(20))
BEGIN
    DELETE FROM SolicitudesNotasCreditofacturas WHERE IdSolicitud = P_IdSolicitud;
    CALL ChequesPagos_DesaplicarRealBasicoUltimate(P_IdSolicitud, P_Status);
END //

DELIMITER ;
