-- Stored procedures of supplier payments (PagosProveedor.*), cheques (ChequesProveedor.*), payment
-- priorities (Pagosprioridad.*), payment orders (OrdenesPagoProveedor.*), purchases with authorized
-- payments and the application of a credit note to a payment.
-- Searches: a 0 id, an empty or NULL text, a date before 1900, the 'DESCONOCIDO' status and the
-- 'NINGUNO' type mean no filter; P_Registros 0 returns every row, otherwise page P_Pagina (the first
-- page is 1; 0 is taken as 1) of that size. Rows come ordered by id. The folio of a payment, a
-- purchase or a payment order is its id.

-- A payment order is the cheque or transfer issued for a supplier payment: one row per cheque, with
-- the payment, purchase and supplier it pays.
CREATE VIEW OrdenesPagoProveedor AS
SELECT ch.Id, ch.IdPago, p.IdCompra, c.IdProveedor, ch.IdBanco, ch.Fecha, ch.Cuenta, ch.Folio,
       ch.IdBancoDestino, ch.CuentaDestino, p.Importe, ch.Status, p.Status AS StatusPago
FROM ChequesProveedor ch
JOIN PagosProveedor p ON p.Id = ch.IdPago
LEFT JOIN Compras c ON c.Id = p.IdCompra;

DELIMITER //

CREATE PROCEDURE PagosProveedor_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM PagosProveedor WHERE Id = P_Id;
END //

-- Search shared by PagosProveedor_Obtener, _ObtenerTODOS and _ObtenerTODOSMES; P_Rango picks the date
-- the range applies to: 'PROGRAMADA' (scheduled date), 'EFECTIVA' (payment date, else scheduled date)
-- or 'MES' (scheduled date, widened to whole months).
CREATE PROCEDURE PagosProveedor_Buscar(
    IN P_Rango VARCHAR(10), IN P_FechaInicial DATETIME, IN P_FechaFinal DATETIME, IN P_IdCompra INT UNSIGNED,
    IN P_IdProveedor INT UNSIGNED, IN P_FechaProgramada DATETIME, IN P_FechaPago DATETIME,
    IN P_FechaCancelacion DATETIME, IN P_IdMetodoPago INT UNSIGNED, IN P_Observaciones VARCHAR(500),
    IN P_CveTipo VARCHAR(20), IN P_CveStatus VARCHAR(20), IN P_FolioInicial INT UNSIGNED,
    IN P_FolioFinal INT UNSIGNED, IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 0, (GREATEST(IFNULL(P_Pagina, 0), 1) - 1) * P_Registros);
    DECLARE v_Desdefecha DATE DEFAULT IF(IFNULL(P_FechaInicial, '0001-01-01') < '1900-01-01', NULL,
        IF(P_Rango = 'MES', DATE_FORMAT(P_FechaInicial, '%Y-%m-01'), DATE(P_FechaInicial)));
    DECLARE v_Hastafecha DATE DEFAULT IF(IFNULL(P_FechaFinal, '0001-01-01') < '1900-01-01', NULL,
        IF(P_Rango = 'MES', LAST_DAY(P_FechaFinal), DATE(P_FechaFinal)));
    SELECT p.* FROM PagosProveedor p
    LEFT JOIN Compras c ON c.Id = p.IdCompra
    WHERE (v_Desdefecha IS NULL OR DATE(IF(P_Rango = 'EFECTIVA', IFNULL(p.FechaPago, p.FechaProgramada), p.FechaProgramada)) >= v_Desdefecha)
      AND (v_Hastafecha IS NULL OR DATE(IF(P_Rango = 'EFECTIVA', IFNULL(p.FechaPago, p.FechaProgramada), p.FechaProgramada)) <= v_Hastafecha)
      AND (IFNULL(P_IdCompra, 0) = 0 OR p.IdCompra = P_IdCompra)
      AND (IFNULL(P_IdProveedor, 0) = 0 OR c.IdProveedor = P_IdProveedor)
      AND (IFNULL(P_FechaProgramada, '0001-01-01') < '1900-01-01' OR DATE(p.FechaProgramada) = DATE(P_FechaProgramada))
      AND (IFNULL(P_FechaPago, '0001-01-01') < '1900-01-01' OR DATE(p.FechaPago) = DATE(P_FechaPago))
      AND (IFNULL(P_FechaCancelacion, '0001-01-01') < '1900-01-01' OR DATE(p.FechaCancelacion) = DATE(P_FechaCancelacion))
      AND (IFNULL(P_IdMetodoPago, 0) = 0 OR p.IdMetodoPago = P_IdMetodoPago)
      AND (IFNULL(P_Observaciones, '') = '' OR p.Observaciones LIKE CONCAT('%', P_Observaciones, '%'))
      AND (IFNULL(P_CveTipo, 'NINGUNO') = 'NINGUNO' OR p.Tipo = P_CveTipo)
      AND (IFNULL(P_CveStatus, 'DESCONOCIDO') = 'DESCONOCIDO' OR p.Status = P_CveStatus)
      AND (IFNULL(P_FolioInicial, 0) = 0 OR p.Id >= P_FolioInicial)
      AND (IFNULL(P_FolioFinal, 0) = 0 OR p.Id <= P_FolioFinal)
    ORDER BY p.Id
    LIMIT v_Desde, v_Registros;
END //

-- Payments scheduled between the two dates.
CREATE PROCEDURE PagosProveedor_Obtener(
    IN P_FechaInicial DATETIME, IN P_FechaFinal DATETIME, IN P_IdCompra INT UNSIGNED, IN P_IdProveedor INT UNSIGNED,
    IN P_FechaProgramada DATETIME, IN P_FechaPago DATETIME, IN P_FechaCancelacion DATETIME,
    IN P_IdMetodoPago INT UNSIGNED, IN P_Observaciones VARCHAR(500), IN P_CveTipo VARCHAR(20),
    IN P_CveStatus VARCHAR(20), IN P_FolioInicial INT UNSIGNED, IN P_FolioFinal INT UNSIGNED,
    IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    CALL PagosProveedor_Buscar('PROGRAMADA', P_FechaInicial, P_FechaFinal, P_IdCompra, P_IdProveedor, P_FechaProgramada,
        P_FechaPago, P_FechaCancelacion, P_IdMetodoPago, P_Observaciones, P_CveTipo, P_CveStatus, P_FolioInicial,
        P_FolioFinal, P_Pagina, P_Registros);
END //

-- Every payment, paid or pending, whose payment date (or, unpaid, scheduled date) is between the two dates.
CREATE PROCEDURE PagosProveedor_ObtenerTODOS(
    IN P_FechaInicialTODOS DATETIME, IN P_FechaFinalTODOS DATETIME, IN P_IdCompra INT UNSIGNED, IN P_IdProveedor INT UNSIGNED,
    IN P_FechaProgramada DATETIME, IN P_FechaPago DATETIME, IN P_FechaCancelacion DATETIME,
    IN P_IdMetodoPago INT UNSIGNED, IN P_Observaciones VARCHAR(500), IN P_CveTipo VARCHAR(20),
    IN P_CveStatus VARCHAR(20), IN P_FolioInicial INT UNSIGNED, IN P_FolioFinal INT UNSIGNED,
    IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    CALL PagosProveedor_Buscar('EFECTIVA', P_FechaInicialTODOS, P_FechaFinalTODOS, P_IdCompra, P_IdProveedor, P_FechaProgramada,
        P_FechaPago, P_FechaCancelacion, P_IdMetodoPago, P_Observaciones, P_CveTipo, P_CveStatus, P_FolioInicial,
        P_FolioFinal, P_Pagina, P_Registros);
END //

-- Payments scheduled in the whole months from the first date's month to the second date's month.
CREATE PROCEDURE PagosProveedor_ObtenerTODOSMES(
    IN P_FechaInicialTODOSMES DATETIME, IN P_FechaFinalTODOSMES DATETIME, IN P_IdCompra INT UNSIGNED, IN P_IdProveedor INT UNSIGNED,
    IN P_FechaProgramada DATETIME, IN P_FechaPago DATETIME, IN P_FechaCancelacion DATETIME,
    IN P_IdMetodoPago INT UNSIGNED, IN P_Observaciones VARCHAR(500), IN P_CveTipo VARCHAR(20),
    IN P_CveStatus VARCHAR(20), IN P_FolioInicial INT UNSIGNED, IN P_FolioFinal INT UNSIGNED,
    IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    CALL PagosProveedor_Buscar('MES', P_FechaInicialTODOSMES, P_FechaFinalTODOSMES, P_IdCompra, P_IdProveedor, P_FechaProgramada,
        P_FechaPago, P_FechaCancelacion, P_IdMetodoPago, P_Observaciones, P_CveTipo, P_CveStatus, P_FolioInicial,
        P_FolioFinal, P_Pagina, P_Registros);
END //

CREATE PROCEDURE PagosProveedor_ObtenerPorCompra(IN P_IdCompra INT UNSIGNED, IN P_CveStatus VARCHAR(20))
BEGIN
    SELECT * FROM PagosProveedor
    WHERE IdCompra = P_IdCompra
      AND (IFNULL(P_CveStatus, 'DESCONOCIDO') = 'DESCONOCIDO' OR Status = P_CveStatus)
    ORDER BY Id;
END //

-- The payments of the purchases listed in a credit-note request (P_IdCompra holds the request's id).
CREATE PROCEDURE PagosProveedor_ObtenerPorvariasCompra(IN P_IdCompra INT UNSIGNED, IN P_CveStatus VARCHAR(20))
BEGIN
    SELECT p.* FROM PagosProveedor p
    WHERE p.IdCompra IN (SELECT f.IdCompra FROM SolicitudesNotasCreditofacturas f WHERE f.IdSolicitud = P_IdCompra)
      AND (IFNULL(P_CveStatus, 'DESCONOCIDO') = 'DESCONOCIDO' OR p.Status = P_CveStatus)
    ORDER BY p.Id;
END //

-- A supplier's payments still to pay (scheduled or authorized), P_Id being the supplier's id.
CREATE PROCEDURE PagosProveedor_ObtenerPoridproveedor(IN P_Id INT UNSIGNED)
BEGIN
    SELECT p.* FROM PagosProveedor p
    JOIN Compras c ON c.Id = p.IdCompra
    WHERE c.IdProveedor = P_Id AND p.Status IN ('PROGRAMADO', 'AUTORIZADO')
    ORDER BY p.Id;
END //

-- A new payment without a status (or 'DESCONOCIDO') is scheduled ('PROGRAMADO'); a missing due date is
-- the scheduled date; a payment saved as cancelled gets its cancellation date, one added as authorized
-- ('AUTORIZADO', such as the rest of a split authorized payment) is authorized for its whole amount.
CREATE PROCEDURE PagosProveedor_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_IdCompra INT UNSIGNED, IN P_IdReferencia INT UNSIGNED, IN P_IdComprobante INT UNSIGNED,
    IN P_FechaProgramada DATETIME, IN P_Importe DECIMAL(18,6), IN P_IdMetodoPago INT UNSIGNED,
    IN P_Observaciones VARCHAR(500), IN P_CveTipo VARCHAR(20), IN P_CveStatus VARCHAR(20), IN P_IdUsuario INT UNSIGNED,
    IN P_Vencimiento DATETIME)
BEGIN
    IF IFNULL(P_Vencimiento, '0001-01-01') < '1900-01-01' THEN
        SET P_Vencimiento = NULL;
    END IF;
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO PagosProveedor (IdCompra, IdReferencia, IdComprobante, FechaProgramada, Vencimiento, Importe,
            ImporteAutorizado, IdMetodoPago, Observaciones, Tipo, Status, FechaCancelacion, CreadoPor, ModificadoPor)
        VALUES (IFNULL(P_IdCompra, 0), IFNULL(P_IdReferencia, 0), IFNULL(P_IdComprobante, 0), P_FechaProgramada,
            IFNULL(P_Vencimiento, P_FechaProgramada), IFNULL(P_Importe, 0),
            IF(P_CveStatus = 'AUTORIZADO', IFNULL(P_Importe, 0), 0), IFNULL(P_IdMetodoPago, 0),
            IFNULL(P_Observaciones, ''), IFNULL(P_CveTipo, 'NINGUNO'),
            IF(IFNULL(P_CveStatus, 'DESCONOCIDO') = 'DESCONOCIDO', 'PROGRAMADO', P_CveStatus),
            IF(P_CveStatus = 'CANCELADO', NOW(), NULL), IFNULL(P_IdUsuario, 0), IFNULL(P_IdUsuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE PagosProveedor SET IdCompra = IFNULL(P_IdCompra, IdCompra), IdReferencia = IFNULL(P_IdReferencia, 0),
            IdComprobante = IFNULL(P_IdComprobante, 0), FechaProgramada = P_FechaProgramada,
            Vencimiento = IFNULL(P_Vencimiento, Vencimiento), Importe = IFNULL(P_Importe, Importe),
            IdMetodoPago = IFNULL(P_IdMetodoPago, IdMetodoPago), Observaciones = IFNULL(P_Observaciones, ''),
            Tipo = IFNULL(P_CveTipo, Tipo),
            FechaCancelacion = IF(P_CveStatus = 'CANCELADO' AND Status <> 'CANCELADO', NOW(), FechaCancelacion),
            Status = IF(IFNULL(P_CveStatus, 'DESCONOCIDO') = 'DESCONOCIDO', Status, P_CveStatus),
            ModificadoPor = IFNULL(P_IdUsuario, 0)
        WHERE Id = P_Id;
    END IF;
    SELECT * FROM PagosProveedor WHERE Id = P_Id;
END //

-- Always adds a new payment, whatever P_Id holds.
CREATE PROCEDURE PagosProveedor_Insertar(
    INOUT P_Id INT UNSIGNED, IN P_IdCompra INT UNSIGNED, IN P_FechaProgramada DATETIME, IN P_Importe DECIMAL(18,6),
    IN P_IdMetodoPago INT UNSIGNED, IN P_CveTipo VARCHAR(20), IN P_CveStatus VARCHAR(20), IN P_IdUsuario INT UNSIGNED)
BEGIN
    SET P_Id = 0;
    CALL PagosProveedor_Guardar(P_Id, P_IdCompra, NULL, NULL, P_FechaProgramada, P_Importe, P_IdMetodoPago, NULL,
        P_CveTipo, P_CveStatus, P_IdUsuario, NULL);
END //

-- Authorizes a scheduled (or already authorized) payment for P_Importe; a paid or cancelled payment
-- cannot be authorized. P_FechaProgramada changes the date unless it is NULL or not after 1969-01-01
-- (the value sent to keep it).
CREATE PROCEDURE PagosProveedor_Autorizar(
    IN P_Id INT UNSIGNED, IN P_FechaProgramada DATETIME, IN P_Importe DECIMAL(18,6), IN P_IdUsuario INT UNSIGNED)
BEGIN
    IF EXISTS (SELECT 1 FROM PagosProveedor WHERE Id = P_Id AND Status IN ('PAGADO', 'CANCELADO')) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Un pago pagado o cancelado no se puede autorizar.';
    END IF;
    UPDATE PagosProveedor SET Status = 'AUTORIZADO', ImporteAutorizado = IFNULL(P_Importe, Importe),
        FechaProgramada = IF(IFNULL(P_FechaProgramada, '1969-01-01') < '1969-01-02', FechaProgramada, P_FechaProgramada),
        ModificadoPor = IFNULL(P_IdUsuario, 0)
    WHERE Id = P_Id;
END //

CREATE PROCEDURE PagosProveedor_AutorizarConFecha(
    IN P_Id INT UNSIGNED, IN P_FechaProgramada DATETIME, IN P_Importe DECIMAL(18,6), IN P_IdUsuario INT UNSIGNED)
BEGIN
    CALL PagosProveedor_Autorizar(P_Id, P_FechaProgramada, P_Importe, P_IdUsuario);
END //

-- Pays a scheduled or authorized payment for P_Importe on P_fecha (now when missing or before 1900);
-- P_IdReferencia (the credit note or reference) is kept when NULL or 0. A paid or cancelled payment
-- is left as it is.
CREATE PROCEDURE PagosProveedor_Pagar(
    IN P_IdPago INT UNSIGNED, IN P_IdMetodoPago INT UNSIGNED, IN P_Importe DECIMAL(18,6), IN P_IdUsuario INT UNSIGNED,
    IN P_IdReferencia INT UNSIGNED, IN P_fecha DATETIME)
BEGIN
    UPDATE PagosProveedor SET Status = 'PAGADO',
        FechaPago = IF(IFNULL(P_fecha, '0001-01-01') < '1900-01-01', NOW(), P_fecha),
        Importe = IFNULL(P_Importe, Importe), IdMetodoPago = IFNULL(P_IdMetodoPago, IdMetodoPago),
        IdReferencia = IFNULL(NULLIF(P_IdReferencia, 0), IdReferencia), ModificadoPor = IFNULL(P_IdUsuario, 0)
    WHERE Id = P_IdPago AND Status IN ('PROGRAMADO', 'AUTORIZADO');
END //

-- Applies a credit note to a paid payment: the payment keeps the note as its voucher and the note's
-- balance goes down by the payment's amount.
CREATE PROCEDURE ComprobantesProveedor_AplicarNotaCredito(IN P_IdNota INT UNSIGNED, IN P_IdPago INT UNSIGNED, IN P_IdUsuario INT UNSIGNED)
BEGIN
    DECLARE v_Importe DECIMAL(18,6);
    SELECT Importe INTO v_Importe FROM PagosProveedor WHERE Id = P_IdPago;
    IF v_Importe IS NULL OR NOT EXISTS (SELECT 1 FROM ComprobantesProveedor WHERE Id = P_IdNota) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'La nota de crédito o el pago no existen.';
    END IF;
    UPDATE PagosProveedor SET IdComprobante = P_IdNota WHERE Id = P_IdPago;
    UPDATE ComprobantesProveedor SET Saldo = GREATEST(Saldo - v_Importe, 0), ModificadoPor = IFNULL(P_IdUsuario, 0)
    WHERE Id = P_IdNota;
END //

-- The authorized payments, each with its supplier and that supplier's priority (0 when none is stored).
CREATE PROCEDURE Pagosprioridad_Obtener()
BEGIN
    SELECT p.*, c.IdProveedor, IFNULL(pp.prioridad, 0) AS prioridad
    FROM PagosProveedor p
    JOIN Compras c ON c.Id = p.IdCompra
    LEFT JOIN PagosPrioridad pp ON pp.IdProveedor = c.IdProveedor
    WHERE p.Status = 'AUTORIZADO'
    ORDER BY p.Id;
END //

CREATE PROCEDURE pagosprioridad_guardar(IN P_Idproveedor INT UNSIGNED, IN P_prioridad INT UNSIGNED)
BEGIN
    INSERT INTO PagosPrioridad (IdProveedor, prioridad) VALUES (P_Idproveedor, IFNULL(P_prioridad, 0))
    ON DUPLICATE KEY UPDATE prioridad = IFNULL(P_prioridad, 0);
END //

-- A cheque or transfer; a date missing or before 1900 is now; on update a NULL keeps the stored value.
CREATE PROCEDURE ChequesProveedor_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_IdPago INT UNSIGNED, IN P_IdBanco INT UNSIGNED, IN P_Fecha DATETIME,
    IN P_Cuenta VARCHAR(50), IN P_Folio VARCHAR(50), IN P_Spei TINYINT(1), IN P_Sello VARCHAR(1000),
    IN P_NumeroCertificado VARCHAR(100), IN P_CadenaCDA VARCHAR(2000), IN P_CveStatus VARCHAR(20),
    IN P_IdBancoDestino INT UNSIGNED, IN P_CuentaDestino VARCHAR(50), IN P_Usuario INT UNSIGNED)
BEGIN
    IF IFNULL(P_Fecha, '0001-01-01') < '1900-01-01' THEN
        SET P_Fecha = NOW();
    END IF;
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO ChequesProveedor (IdPago, IdBanco, Fecha, Cuenta, Folio, Spei, Sello, NumeroCertificado, CadenaCDA,
            IdBancoDestino, CuentaDestino, Status, CreadoPor, ModificadoPor)
        VALUES (IFNULL(P_IdPago, 0), IFNULL(P_IdBanco, 0), P_Fecha, IFNULL(P_Cuenta, ''), IFNULL(P_Folio, ''),
            IFNULL(P_Spei, 0), IFNULL(P_Sello, ''), IFNULL(P_NumeroCertificado, ''), IFNULL(P_CadenaCDA, ''),
            IFNULL(P_IdBancoDestino, 0), IFNULL(P_CuentaDestino, ''), IFNULL(P_CveStatus, 'ACTIVO'),
            IFNULL(P_Usuario, 0), IFNULL(P_Usuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE ChequesProveedor SET IdPago = IFNULL(P_IdPago, IdPago), IdBanco = IFNULL(P_IdBanco, IdBanco), Fecha = P_Fecha,
            Cuenta = IFNULL(P_Cuenta, Cuenta), Folio = IFNULL(P_Folio, Folio), Spei = IFNULL(P_Spei, Spei),
            Sello = IFNULL(P_Sello, Sello), NumeroCertificado = IFNULL(P_NumeroCertificado, NumeroCertificado),
            CadenaCDA = IFNULL(P_CadenaCDA, CadenaCDA), IdBancoDestino = IFNULL(P_IdBancoDestino, IdBancoDestino),
            CuentaDestino = IFNULL(P_CuentaDestino, CuentaDestino), Status = IFNULL(P_CveStatus, Status),
            ModificadoPor = IFNULL(P_Usuario, 0)
        WHERE Id = P_Id;
    END IF;
    SELECT * FROM ChequesProveedor WHERE Id = P_Id;
END //

CREATE PROCEDURE ChequesProveedor_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM ChequesProveedor WHERE Id = P_Id;
END //

-- Every cheque (the callers always send 'List').
CREATE PROCEDURE ChequesProveedor_Obtener(IN P_List VARCHAR(20))
BEGIN
    SELECT * FROM ChequesProveedor ORDER BY Id;
END //

-- Cheques of the given day, account and folio whose payment has the given status.
CREATE PROCEDURE ChequesProveedor_ObtenerPorIdPagoo(
    IN P_Fecha DATETIME, IN P_Cuenta VARCHAR(50), IN P_Folio VARCHAR(50), IN P_CveStatus VARCHAR(20))
BEGIN
    SELECT ch.*, p.IdCompra, p.Importe, p.Status AS StatusPago
    FROM ChequesProveedor ch
    JOIN PagosProveedor p ON p.Id = ch.IdPago
    WHERE (IFNULL(P_Fecha, '0001-01-01') < '1900-01-01' OR DATE(ch.Fecha) = DATE(P_Fecha))
      AND (IFNULL(P_Cuenta, '') = '' OR ch.Cuenta = P_Cuenta)
      AND (IFNULL(P_Folio, '') = '' OR ch.Folio = P_Folio)
      AND (IFNULL(P_CveStatus, 'DESCONOCIDO') = 'DESCONOCIDO' OR p.Status = P_CveStatus)
    ORDER BY ch.Id;
END //

-- Cheques dated between the two days whose payment has the given status.
CREATE PROCEDURE ChequesProveedor_ObtenerPorIdPagoProve(IN P_FechaIni DATETIME, IN P_FechaFin DATETIME, IN P_CveStatus VARCHAR(20))
BEGIN
    SELECT ch.*, p.IdCompra, p.Importe, p.Status AS StatusPago
    FROM ChequesProveedor ch
    JOIN PagosProveedor p ON p.Id = ch.IdPago
    WHERE (IFNULL(P_FechaIni, '0001-01-01') < '1900-01-01' OR DATE(ch.Fecha) >= DATE(P_FechaIni))
      AND (IFNULL(P_FechaFin, '0001-01-01') < '1900-01-01' OR DATE(ch.Fecha) <= DATE(P_FechaFin))
      AND (IFNULL(P_CveStatus, 'DESCONOCIDO') = 'DESCONOCIDO' OR p.Status = P_CveStatus)
    ORDER BY ch.Id;
END //

CREATE PROCEDURE OrdenesPagoProveedor_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM OrdenesPagoProveedor WHERE Id = P_Id;
END //

-- P_CveStatus is the order's (cheque's) status key; empty or NULL means any.
CREATE PROCEDURE OrdenesPagoProveedor_Obtener(
    IN P_FechaInicial DATETIME, IN P_FechaFinal DATETIME, IN P_IdPago INT UNSIGNED, IN P_IdProveedor INT UNSIGNED,
    IN P_IdBanco INT UNSIGNED, IN P_CveStatus VARCHAR(20), IN P_FolioInicial INT UNSIGNED, IN P_FolioFinal INT UNSIGNED,
    IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 0, (GREATEST(IFNULL(P_Pagina, 0), 1) - 1) * P_Registros);
    SELECT * FROM OrdenesPagoProveedor
    WHERE (IFNULL(P_FechaInicial, '0001-01-01') < '1900-01-01' OR DATE(Fecha) >= DATE(P_FechaInicial))
      AND (IFNULL(P_FechaFinal, '0001-01-01') < '1900-01-01' OR DATE(Fecha) <= DATE(P_FechaFinal))
      AND (IFNULL(P_IdPago, 0) = 0 OR IdPago = P_IdPago)
      AND (IFNULL(P_IdProveedor, 0) = 0 OR IdProveedor = P_IdProveedor)
      AND (IFNULL(P_IdBanco, 0) = 0 OR IdBanco = P_IdBanco)
      AND (IFNULL(P_CveStatus, '') = '' OR Status = P_CveStatus)
      AND (IFNULL(P_FolioInicial, 0) = 0 OR Id >= P_FolioInicial)
      AND (IFNULL(P_FolioFinal, 0) = 0 OR Id <= P_FolioFinal)
    ORDER BY Id
    LIMIT v_Desde, v_Registros;
END //

-- Search shared by Compras_ObtenerConPagosAutorizados and _ObtenerConPagosAutorizadosTODOS: purchases
-- with at least one payment of status P_CveStatus ('DESCONOCIDO': any payment). P_PorPago 0 applies
-- the date range to the purchase's date, 1 to the scheduled date of those payments. The delivery dates
-- are those of the purchase's order.
CREATE PROCEDURE PagosProveedor_BuscarCompras(
    IN P_PorPago TINYINT, IN P_FolioInicial INT UNSIGNED, IN P_FolioFinal INT UNSIGNED, IN P_IdOrden INT UNSIGNED,
    IN P_FechaInicial DATETIME, IN P_FechaFinal DATETIME, IN P_Descripcion VARCHAR(500), IN P_IdProveedor INT UNSIGNED,
    IN P_IdPolitica INT UNSIGNED, IN P_Factura VARCHAR(100), IN P_FechaFacturaInicial DATETIME,
    IN P_FechaFacturaFinal DATETIME, IN P_FechaEntregaInicial DATETIME, IN P_FechaEntregaFinal DATETIME,
    IN P_CveStatus VARCHAR(20), IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 0, (GREATEST(IFNULL(P_Pagina, 0), 1) - 1) * P_Registros);
    DECLARE v_Desdefecha DATE DEFAULT IF(IFNULL(P_FechaInicial, '0001-01-01') < '1900-01-01', NULL, DATE(P_FechaInicial));
    DECLARE v_Hastafecha DATE DEFAULT IF(IFNULL(P_FechaFinal, '0001-01-01') < '1900-01-01', NULL, DATE(P_FechaFinal));
    SELECT c.* FROM Compras c
    LEFT JOIN OrdenesCompra o ON o.Id = c.IdOrden
    WHERE EXISTS (SELECT 1 FROM PagosProveedor p
                  WHERE p.IdCompra = c.Id
                    AND (IFNULL(P_CveStatus, 'DESCONOCIDO') = 'DESCONOCIDO' OR p.Status = P_CveStatus)
                    AND (P_PorPago = 0 OR v_Desdefecha IS NULL OR DATE(p.FechaProgramada) >= v_Desdefecha)
                    AND (P_PorPago = 0 OR v_Hastafecha IS NULL OR DATE(p.FechaProgramada) <= v_Hastafecha))
      AND (P_PorPago = 1 OR v_Desdefecha IS NULL OR DATE(c.Fecha) >= v_Desdefecha)
      AND (P_PorPago = 1 OR v_Hastafecha IS NULL OR DATE(c.Fecha) <= v_Hastafecha)
      AND (IFNULL(P_FolioInicial, 0) = 0 OR c.Id >= P_FolioInicial)
      AND (IFNULL(P_FolioFinal, 0) = 0 OR c.Id <= P_FolioFinal)
      AND (IFNULL(P_IdOrden, 0) = 0 OR c.IdOrden = P_IdOrden)
      AND (IFNULL(P_Descripcion, '') = '' OR c.Descripcion LIKE CONCAT('%', P_Descripcion, '%'))
      AND (IFNULL(P_IdProveedor, 0) = 0 OR c.IdProveedor = P_IdProveedor)
      AND (IFNULL(P_IdPolitica, 0) = 0 OR c.IdPolitica = P_IdPolitica)
      AND (IFNULL(P_Factura, '') = '' OR c.Factura LIKE CONCAT('%', P_Factura, '%'))
      AND (IFNULL(P_FechaFacturaInicial, '0001-01-01') < '1900-01-01' OR DATE(c.FechaFactura) >= DATE(P_FechaFacturaInicial))
      AND (IFNULL(P_FechaFacturaFinal, '0001-01-01') < '1900-01-01' OR DATE(c.FechaFactura) <= DATE(P_FechaFacturaFinal))
      AND (IFNULL(P_FechaEntregaInicial, '0001-01-01') < '1900-01-01' OR DATE(o.FechaEntrega) >= DATE(P_FechaEntregaInicial))
      AND (IFNULL(P_FechaEntregaFinal, '0001-01-01') < '1900-01-01' OR DATE(o.FechaEntrega) <= DATE(P_FechaEntregaFinal))
    ORDER BY c.Id
    LIMIT v_Desde, v_Registros;
END //

-- The date range applies to the purchase's date.
CREATE PROCEDURE Compras_ObtenerConPagosAutorizados(
    IN P_FolioInicial INT UNSIGNED, IN P_FolioFinal INT UNSIGNED, IN P_IdOrden INT UNSIGNED, IN P_FechaInicial DATETIME,
    IN P_FechaFinal DATETIME, IN P_Descripcion VARCHAR(500), IN P_IdProveedor INT UNSIGNED, IN P_IdPolitica INT UNSIGNED,
    IN P_Factura VARCHAR(100), IN P_FechaFacturaInicial DATETIME, IN P_FechaFacturaFinal DATETIME,
    IN P_FechaEntregaInicial DATETIME, IN P_FechaEntregaFinal DATETIME, IN P_CveStatus VARCHAR(20),
    IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    CALL PagosProveedor_BuscarCompras(0, P_FolioInicial, P_FolioFinal, P_IdOrden, P_FechaInicial, P_FechaFinal, P_Descripcion,
        P_IdProveedor, P_IdPolitica, P_Factura, P_FechaFacturaInicial, P_FechaFacturaFinal, P_FechaEntregaInicial,
        P_FechaEntregaFinal, P_CveStatus, P_Pagina, P_Registros);
END //

-- The date range applies to the scheduled date of the purchase's payments of that status.
CREATE PROCEDURE Compras_ObtenerConPagosAutorizadosTODOS(
    IN P_FolioInicial INT UNSIGNED, IN P_FolioFinal INT UNSIGNED, IN P_IdOrden INT UNSIGNED, IN P_FechaInicialTODOS DATETIME,
    IN P_FechaFinalTODOS DATETIME, IN P_Descripcion VARCHAR(500), IN P_IdProveedor INT UNSIGNED, IN P_IdPolitica INT UNSIGNED,
    IN P_Factura VARCHAR(100), IN P_FechaFacturaInicial DATETIME, IN P_FechaFacturaFinal DATETIME,
    IN P_FechaEntregaInicial DATETIME, IN P_FechaEntregaFinal DATETIME, IN P_CveStatus VARCHAR(20),
    IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    CALL PagosProveedor_BuscarCompras(1, P_FolioInicial, P_FolioFinal, P_IdOrden, P_FechaInicialTODOS, P_FechaFinalTODOS,
        P_Descripcion, P_IdProveedor, P_IdPolitica, P_Factura, P_FechaFacturaInicial, P_FechaFacturaFinal,
        P_FechaEntregaInicial, P_FechaEntregaFinal, P_CveStatus, P_Pagina, P_Registros);
END //

DELIMITER ;
