-- Stored procedures of the supplier vouchers (CFDI): ComprobantesProveedor.* and their tax header
-- (ComprobanteProveedorImpuestos), its retained and transferred entries (ComprobanteProveedorImpuestosRT),
-- their concepts (ComprobanteProveedorConceptos) and the concepts' taxes (ComprobanteProveedorConceptoImpuestos).
-- ...Guardar: P_Id 0 inserts, otherwise updates that row; P_Id comes back as the saved row's id (0 when
-- the row to update does not exist) and the procedure ends by selecting that row.
-- Searches: a 0 id, an empty or NULL text, a date before 1900 and the type 'NINGUNO' mean no filter;
-- P_Registros 0 or P_Pagina 0 returns every row, otherwise page P_Pagina (first page 1). Dates compare by day.
-- Rows by id.

DELIMITER //

-- A voucher's Saldo (what is left of it to apply) starts at its total and follows later changes of it.
CREATE TRIGGER ComprobantesProveedor_SaldoAlta BEFORE INSERT ON ComprobantesProveedor FOR EACH ROW
BEGIN
    SET NEW.Saldo = NEW.Total;
END //

CREATE TRIGGER ComprobantesProveedor_SaldoCambio BEFORE UPDATE ON ComprobantesProveedor FOR EACH ROW
BEGIN
    IF NEW.Total <> OLD.Total THEN
        SET NEW.Saldo = NEW.Saldo + NEW.Total - OLD.Total;
    END IF;
END //

-- The "Obtener" lists by ids: lista_parametros is a one-dimensional array of ids in base 64. Its decoded
-- bytes are either the ids as text, separated by commas (brackets and spaces allowed: "1,2" or "[1, 2]"),
-- or the array's raw bytes, four per id (unsigned, least significant first). Returns "1,2" for FIND_IN_SET.
CREATE FUNCTION ComprobantesProveedor_Ids(P_Lista LONGTEXT) RETURNS LONGTEXT DETERMINISTIC
BEGIN
    DECLARE v_Datos LONGBLOB DEFAULT FROM_BASE64(IFNULL(P_Lista, ''));
    DECLARE v_Ids LONGTEXT DEFAULT '';
    DECLARE v_Pos INT DEFAULT 1;
    IF v_Datos IS NULL OR LENGTH(v_Datos) = 0 THEN
        RETURN '';
    END IF;
    IF CONVERT(v_Datos USING latin1) REGEXP '^[][0-9, ]*$' THEN
        RETURN REPLACE(REPLACE(REPLACE(CONVERT(v_Datos USING latin1), '[', ''), ']', ''), ' ', '');
    END IF;
    WHILE v_Pos + 3 <= LENGTH(v_Datos) DO
        SET v_Ids = CONCAT(v_Ids, IF(v_Pos = 1, '', ','), CONV(HEX(REVERSE(SUBSTRING(v_Datos, v_Pos, 4))), 16, 10));
        SET v_Pos = v_Pos + 4;
    END WHILE;
    RETURN v_Ids;
END //

-- ---------------------------------------------------------------- vouchers

CREATE PROCEDURE ComprobantesProveedor_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_CveTipo VARCHAR(20), IN P_IdCompra INT UNSIGNED, IN P_Emisor VARCHAR(20),
    IN P_Fecha DATETIME, IN P_Serie VARCHAR(50), IN P_Folio VARCHAR(50), IN P_UUID VARCHAR(50),
    IN P_Relacionado VARCHAR(50), IN P_Descuento DECIMAL(18,6), IN P_Moneda VARCHAR(10),
    IN P_Subtotal DECIMAL(18,6), IN P_TipoCambio DECIMAL(18,6), IN P_Total DECIMAL(18,6),
    IN P_Version VARCHAR(10), IN P_IdUsuario INT UNSIGNED)
BEGIN
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO ComprobantesProveedor (Tipo, IdCompra, Emisor, Fecha, Serie, Folio, UUID, Relacionado, Descuento,
            Moneda, Subtotal, TipoCambio, Total, Version, CreadoPor, ModificadoPor)
        VALUES (IFNULL(P_CveTipo, 'INGRESO'), IFNULL(P_IdCompra, 0), IFNULL(P_Emisor, ''), P_Fecha, IFNULL(P_Serie, ''),
            IFNULL(P_Folio, ''), IFNULL(P_UUID, ''), IFNULL(P_Relacionado, ''), IFNULL(P_Descuento, 0), IFNULL(P_Moneda, ''),
            IFNULL(P_Subtotal, 0), IFNULL(P_TipoCambio, 0), IFNULL(P_Total, 0), IFNULL(P_Version, ''),
            IFNULL(P_IdUsuario, 0), IFNULL(P_IdUsuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE ComprobantesProveedor SET Tipo = IFNULL(P_CveTipo, Tipo), IdCompra = IFNULL(P_IdCompra, 0),
            Emisor = IFNULL(P_Emisor, ''), Fecha = P_Fecha, Serie = IFNULL(P_Serie, ''), Folio = IFNULL(P_Folio, ''),
            UUID = IFNULL(P_UUID, ''), Relacionado = IFNULL(P_Relacionado, ''), Descuento = IFNULL(P_Descuento, 0),
            Moneda = IFNULL(P_Moneda, ''), Subtotal = IFNULL(P_Subtotal, 0), TipoCambio = IFNULL(P_TipoCambio, 0),
            Total = IFNULL(P_Total, 0), Version = IFNULL(P_Version, ''), ModificadoPor = IFNULL(P_IdUsuario, 0)
        WHERE Id = P_Id;
        SET P_Id = (SELECT Id FROM ComprobantesProveedor WHERE Id = P_Id);
    END IF;
    SELECT * FROM ComprobantesProveedor WHERE Id = P_Id;
END //

CREATE PROCEDURE ComprobantesProveedor_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM ComprobantesProveedor WHERE Id = P_Id;
END //

-- Folio range: the vouchers' record numbers (ids), as the callers document it.
CREATE PROCEDURE ComprobantesProveedor_Obtener(
    IN P_IdCompra INT UNSIGNED, IN P_Emisor VARCHAR(20), IN P_Serie VARCHAR(50), IN P_Folio VARCHAR(50),
    IN P_UUID VARCHAR(50), IN P_Relacionado VARCHAR(50), IN P_Moneda VARCHAR(10), IN P_Version VARCHAR(10),
    IN P_FechaInicial DATETIME, IN P_FechaFinal DATETIME, IN P_CveStatus VARCHAR(20), IN P_CveTipo VARCHAR(20),
    IN P_FolioInicial INT UNSIGNED, IN P_FolioFinal INT UNSIGNED, IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0 OR IFNULL(P_Pagina, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0 OR IFNULL(P_Pagina, 0) = 0, 0, (P_Pagina - 1) * P_Registros);
    SELECT * FROM ComprobantesProveedor
    WHERE (IFNULL(P_IdCompra, 0) = 0 OR IdCompra = P_IdCompra)
      AND (IFNULL(P_Emisor, '') = '' OR Emisor LIKE CONCAT('%', P_Emisor, '%'))
      AND (IFNULL(P_Serie, '') = '' OR Serie LIKE CONCAT('%', P_Serie, '%'))
      AND (IFNULL(P_Folio, '') = '' OR Folio LIKE CONCAT('%', P_Folio, '%'))
      AND (IFNULL(P_UUID, '') = '' OR UUID LIKE CONCAT('%', P_UUID, '%'))
      AND (IFNULL(P_Relacionado, '') = '' OR Relacionado LIKE CONCAT('%', P_Relacionado, '%'))
      AND (IFNULL(P_Moneda, '') = '' OR Moneda LIKE CONCAT('%', P_Moneda, '%'))
      AND (IFNULL(P_Version, '') = '' OR Version LIKE CONCAT('%', P_Version, '%'))
      AND (IFNULL(P_FechaInicial, '0001-01-01') < '1900-01-01' OR DATE(Fecha) >= DATE(P_FechaInicial))
      AND (IFNULL(P_FechaFinal, '0001-01-01') < '1900-01-01' OR DATE(Fecha) <= DATE(P_FechaFinal))
      AND (IFNULL(P_CveStatus, '') = '' OR Status = P_CveStatus)
      AND (IFNULL(P_CveTipo, 'NINGUNO') = 'NINGUNO' OR Tipo = P_CveTipo)
      AND (IFNULL(P_FolioInicial, 0) = 0 OR Id >= P_FolioInicial)
      AND (IFNULL(P_FolioFinal, 0) = 0 OR Id <= P_FolioFinal)
    ORDER BY Id
    LIMIT v_Desde, v_Registros;
END //

-- A purchase's vouchers; its credit notes (type EGRESO) have their own command below.
CREATE PROCEDURE ComprobantesProveedor_ObtenerPorCompra(IN P_IdCompra INT UNSIGNED)
BEGIN
    SELECT * FROM ComprobantesProveedor WHERE IdCompra = P_IdCompra AND Tipo <> 'EGRESO' ORDER BY Id;
END //

CREATE PROCEDURE ComprobantesProveedor_ObtenerNotasCreditoPorCompra(IN P_IdCompra INT UNSIGNED)
BEGIN
    SELECT * FROM ComprobantesProveedor WHERE IdCompra = P_IdCompra AND Tipo = 'EGRESO' ORDER BY Id;
END //

-- An expense is a purchase taken as an expense: every voucher of it, credit notes included.
CREATE PROCEDURE ComprobantesProveedor_ObtenerPorGasto(IN P_IdGasto INT UNSIGNED)
BEGIN
    SELECT * FROM ComprobantesProveedor WHERE IdCompra = P_IdGasto ORDER BY Id;
END //

-- Open to assign to a purchase: not cancelled and not linked to a purchase yet, issued by the supplier's
-- RFC (P_IdProveedor) and by P_RFC when given, of the type given.
CREATE PROCEDURE ComprobantesProveedor_ObtenerParaAsignar(IN P_IdProveedor INT UNSIGNED, IN P_RFC VARCHAR(20), IN P_CveTipo VARCHAR(20))
BEGIN
    SELECT * FROM ComprobantesProveedor
    WHERE IdCompra = 0 AND Status <> 'CANCELADO'
      AND (IFNULL(P_IdProveedor, 0) = 0 OR Emisor = (SELECT RFC FROM Proveedores WHERE Id = P_IdProveedor))
      AND (IFNULL(P_RFC, '') = '' OR Emisor = P_RFC)
      AND (IFNULL(P_CveTipo, 'NINGUNO') = 'NINGUNO' OR Tipo = P_CveTipo)
    ORDER BY Id;
END //

-- Open to assign to a credit-note request: not cancelled and with Saldo left (linked to a purchase or not).
CREATE PROCEDURE ComprobantesProveedor_ObtenerParaAsignarDOS(IN P_IdProveedor INT UNSIGNED, IN P_RFC VARCHAR(20), IN P_CveTipo VARCHAR(20))
BEGIN
    SELECT * FROM ComprobantesProveedor
    WHERE Saldo >= 0.01 AND Status <> 'CANCELADO'
      AND (IFNULL(P_IdProveedor, 0) = 0 OR Emisor = (SELECT RFC FROM Proveedores WHERE Id = P_IdProveedor))
      AND (IFNULL(P_RFC, '') = '' OR Emisor = P_RFC)
      AND (IFNULL(P_CveTipo, 'NINGUNO') = 'NINGUNO' OR Tipo = P_CveTipo)
    ORDER BY Id;
END //

CREATE PROCEDURE ComprobantesProveedor_ObtenerParaAsignarNc(IN P_CveTipo VARCHAR(20))
BEGIN
    CALL ComprobantesProveedor_ObtenerParaAsignarDOS(0, NULL, P_CveTipo);
END //

CREATE PROCEDURE ComprobantesProveedor_Obtenerportipoyfecha(IN P_fechaini DATETIME, IN P_fechafin DATETIME, IN P_CveTipo VARCHAR(20))
BEGIN
    SELECT * FROM ComprobantesProveedor
    WHERE (IFNULL(P_fechaini, '0001-01-01') < '1900-01-01' OR DATE(Fecha) >= DATE(P_fechaini))
      AND (IFNULL(P_fechafin, '0001-01-01') < '1900-01-01' OR DATE(Fecha) <= DATE(P_fechafin))
      AND (IFNULL(P_CveTipo, 'NINGUNO') = 'NINGUNO' OR Tipo = P_CveTipo)
    ORDER BY Id;
END //

-- The vouchers that name the given one (by its UUID) as their related CFDI.
CREATE PROCEDURE ComprobantesProveedor_Obtenerrelacionados(IN P_idfactura INT)
BEGIN
    SELECT r.* FROM ComprobantesProveedor r
    JOIN ComprobantesProveedor f ON f.Id = P_idfactura AND f.UUID <> '' AND r.Relacionado = f.UUID AND r.Id <> f.Id
    ORDER BY r.Id;
END //

-- ---------------------------------------------------------------- tax header

CREATE PROCEDURE ComprobanteProveedorImpuestos_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_IdFactura INT UNSIGNED, IN P_TotalImpuestosRetenidos DECIMAL(18,6),
    IN P_TotalImpuestosTrasladados DECIMAL(18,6), IN P_IdUsuario INT UNSIGNED)
BEGIN
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO ComprobanteProveedorImpuestos (IdComprobanteProveedor, TotalImpuestosRetenidos, TotalImpuestosTrasladados, CreadoPor, ModificadoPor)
        VALUES (IFNULL(P_IdFactura, 0), IFNULL(P_TotalImpuestosRetenidos, 0), IFNULL(P_TotalImpuestosTrasladados, 0),
            IFNULL(P_IdUsuario, 0), IFNULL(P_IdUsuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE ComprobanteProveedorImpuestos SET IdComprobanteProveedor = IFNULL(P_IdFactura, 0),
            TotalImpuestosRetenidos = IFNULL(P_TotalImpuestosRetenidos, 0),
            TotalImpuestosTrasladados = IFNULL(P_TotalImpuestosTrasladados, 0), ModificadoPor = IFNULL(P_IdUsuario, 0)
        WHERE Id = P_Id;
        SET P_Id = (SELECT Id FROM ComprobanteProveedorImpuestos WHERE Id = P_Id);
    END IF;
    SELECT * FROM ComprobanteProveedorImpuestos WHERE Id = P_Id;
END //

CREATE PROCEDURE ComprobanteProveedorImpuestos_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM ComprobanteProveedorImpuestos WHERE Id = P_Id;
END //

CREATE PROCEDURE ComprobanteProveedorImpuestos_ObtenerPorComprobante(IN P_IdComprobante INT UNSIGNED)
BEGIN
    SELECT * FROM ComprobanteProveedorImpuestos WHERE IdComprobanteProveedor = P_IdComprobante ORDER BY Id;
END //

CREATE PROCEDURE ComprobanteProveedorImpuestos_Obtener(IN lista_parametros LONGTEXT)
BEGIN
    DECLARE v_Ids LONGTEXT DEFAULT ComprobantesProveedor_Ids(lista_parametros);
    SELECT * FROM ComprobanteProveedorImpuestos WHERE FIND_IN_SET(Id, v_Ids) > 0 ORDER BY Id;
END //

-- ---------------------------------------------------------------- retained and transferred entries

CREATE PROCEDURE ComprobanteProveedorImpuestosRT_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_IdFacturaImpuestos INT UNSIGNED, IN P_CveTipo VARCHAR(20), IN P_Impuesto VARCHAR(10),
    IN P_TipoFactor VARCHAR(10), IN P_TasaOCuota DECIMAL(18,6), IN P_Importe DECIMAL(18,6), IN P_IdUsuario INT UNSIGNED)
BEGIN
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO ComprobanteProveedorImpuestosRT (IdComprobanteProveedorImpuesto, Tipo, Impuesto, TipoFactor, TasaOCuota, Importe, CreadoPor, ModificadoPor)
        VALUES (IFNULL(P_IdFacturaImpuestos, 0), IFNULL(P_CveTipo, 'TRASLADO'), IFNULL(P_Impuesto, ''), IFNULL(P_TipoFactor, ''),
            IFNULL(P_TasaOCuota, 0), IFNULL(P_Importe, 0), IFNULL(P_IdUsuario, 0), IFNULL(P_IdUsuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE ComprobanteProveedorImpuestosRT SET IdComprobanteProveedorImpuesto = IFNULL(P_IdFacturaImpuestos, 0),
            Tipo = IFNULL(P_CveTipo, Tipo), Impuesto = IFNULL(P_Impuesto, ''), TipoFactor = IFNULL(P_TipoFactor, ''),
            TasaOCuota = IFNULL(P_TasaOCuota, 0), Importe = IFNULL(P_Importe, 0), ModificadoPor = IFNULL(P_IdUsuario, 0)
        WHERE Id = P_Id;
        SET P_Id = (SELECT Id FROM ComprobanteProveedorImpuestosRT WHERE Id = P_Id);
    END IF;
    SELECT * FROM ComprobanteProveedorImpuestosRT WHERE Id = P_Id;
END //

CREATE PROCEDURE ComprobanteProveedorImpuestosRT_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM ComprobanteProveedorImpuestosRT WHERE Id = P_Id;
END //

CREATE PROCEDURE ComprobanteProveedorImpuestosRT_ObtenerPorImpuesto(IN P_IdImpuesto INT UNSIGNED)
BEGIN
    SELECT * FROM ComprobanteProveedorImpuestosRT WHERE IdComprobanteProveedorImpuesto = P_IdImpuesto ORDER BY Id;
END //

CREATE PROCEDURE ComprobanteProveedorImpuestosRT_Obtener(IN lista_parametros LONGTEXT)
BEGIN
    DECLARE v_Ids LONGTEXT DEFAULT ComprobantesProveedor_Ids(lista_parametros);
    SELECT * FROM ComprobanteProveedorImpuestosRT WHERE FIND_IN_SET(Id, v_Ids) > 0 ORDER BY Id;
END //

-- ---------------------------------------------------------------- concepts

CREATE PROCEDURE ComprobanteProveedorConceptos_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_IdFactura INT UNSIGNED, IN P_Cantidad DECIMAL(18,6), IN P_ClaveProdServ VARCHAR(20),
    IN P_ClaveUnidad VARCHAR(20), IN P_Descripcion VARCHAR(1000), IN P_Descuento DECIMAL(18,6), IN P_Importe DECIMAL(18,6),
    IN P_ValorUnitario DECIMAL(18,6), IN P_IdUsuario INT UNSIGNED)
BEGIN
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO ComprobanteProveedorConceptos (IdFactura, Cantidad, ClaveProdServ, ClaveUnidad, Descripcion, Descuento, Importe,
            ValorUnitario, CreadoPor, ModificadoPor)
        VALUES (IFNULL(P_IdFactura, 0), IFNULL(P_Cantidad, 0), IFNULL(P_ClaveProdServ, ''), IFNULL(P_ClaveUnidad, ''),
            IFNULL(P_Descripcion, ''), IFNULL(P_Descuento, 0), IFNULL(P_Importe, 0), IFNULL(P_ValorUnitario, 0),
            IFNULL(P_IdUsuario, 0), IFNULL(P_IdUsuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE ComprobanteProveedorConceptos SET IdFactura = IFNULL(P_IdFactura, 0), Cantidad = IFNULL(P_Cantidad, 0),
            ClaveProdServ = IFNULL(P_ClaveProdServ, ''), ClaveUnidad = IFNULL(P_ClaveUnidad, ''), Descripcion = IFNULL(P_Descripcion, ''),
            Descuento = IFNULL(P_Descuento, 0), Importe = IFNULL(P_Importe, 0), ValorUnitario = IFNULL(P_ValorUnitario, 0),
            ModificadoPor = IFNULL(P_IdUsuario, 0)
        WHERE Id = P_Id;
        SET P_Id = (SELECT Id FROM ComprobanteProveedorConceptos WHERE Id = P_Id);
    END IF;
    SELECT * FROM ComprobanteProveedorConceptos WHERE Id = P_Id;
END //

CREATE PROCEDURE ComprobanteProveedorConceptos_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM ComprobanteProveedorConceptos WHERE Id = P_Id;
END //

CREATE PROCEDURE ComprobanteProveedorConceptos_ObtenerPorComprobante(IN P_IdComprobante INT UNSIGNED)
BEGIN
    SELECT * FROM ComprobanteProveedorConceptos WHERE IdFactura = P_IdComprobante ORDER BY Id;
END //

CREATE PROCEDURE ComprobanteProveedorConceptos_Obtener(IN lista_parametros LONGTEXT)
BEGIN
    DECLARE v_Ids LONGTEXT DEFAULT ComprobantesProveedor_Ids(lista_parametros);
    SELECT * FROM ComprobanteProveedorConceptos WHERE FIND_IN_SET(Id, v_Ids) > 0 ORDER BY Id;
END //

-- ---------------------------------------------------------------- concept taxes

CREATE PROCEDURE ComprobanteProveedorConceptoImpuestos_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_IdConcepto INT UNSIGNED, IN P_CveTipo VARCHAR(20), IN P_Base DECIMAL(18,6),
    IN P_Impuesto VARCHAR(10), IN P_TipoFactor VARCHAR(10), IN P_TasaOCuota DECIMAL(18,6), IN P_Importe DECIMAL(18,6),
    IN P_IdUsuario INT UNSIGNED)
BEGIN
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO ComprobanteProveedorConceptoImpuestos (IdComprobanteProveedorConcepto, Tipo, Base, Impuesto, TipoFactor, TasaOCuota,
            Importe, CreadoPor, ModificadoPor)
        VALUES (IFNULL(P_IdConcepto, 0), IFNULL(P_CveTipo, 'TRASLADO'), IFNULL(P_Base, 0), IFNULL(P_Impuesto, ''),
            IFNULL(P_TipoFactor, ''), IFNULL(P_TasaOCuota, 0), IFNULL(P_Importe, 0), IFNULL(P_IdUsuario, 0), IFNULL(P_IdUsuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE ComprobanteProveedorConceptoImpuestos SET IdComprobanteProveedorConcepto = IFNULL(P_IdConcepto, 0),
            Tipo = IFNULL(P_CveTipo, Tipo), Base = IFNULL(P_Base, 0), Impuesto = IFNULL(P_Impuesto, ''),
            TipoFactor = IFNULL(P_TipoFactor, ''), TasaOCuota = IFNULL(P_TasaOCuota, 0), Importe = IFNULL(P_Importe, 0),
            ModificadoPor = IFNULL(P_IdUsuario, 0)
        WHERE Id = P_Id;
        SET P_Id = (SELECT Id FROM ComprobanteProveedorConceptoImpuestos WHERE Id = P_Id);
    END IF;
    SELECT * FROM ComprobanteProveedorConceptoImpuestos WHERE Id = P_Id;
END //

CREATE PROCEDURE ComprobanteProveedorConceptoImpuestos_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM ComprobanteProveedorConceptoImpuestos WHERE Id = P_Id;
END //

CREATE PROCEDURE ComprobanteProveedorConceptoImpuestos_ObtenerPorConcepto(IN P_IdConcepto INT UNSIGNED)
BEGIN
    SELECT * FROM ComprobanteProveedorConceptoImpuestos WHERE IdComprobanteProveedorConcepto = P_IdConcepto ORDER BY Id;
END //

CREATE PROCEDURE ComprobanteProveedorConceptoImpuestos_Obtener(IN lista_parametros LONGTEXT)
BEGIN
    DECLARE v_Ids LONGTEXT DEFAULT ComprobantesProveedor_Ids(lista_parametros);
    SELECT * FROM ComprobanteProveedorConceptoImpuestos WHERE FIND_IN_SET(Id, v_Ids) > 0 ORDER BY Id;
END //

DELIMITER ;
