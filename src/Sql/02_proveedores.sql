-- Stored procedures of the suppliers (Proveedores.*).
-- Searches: an empty or NULL text means no filter, P_Registros 0 returns every row, otherwise page
-- P_Pagina (the first page is 1; 0 is taken as 1) of that size. Rows come ordered by id.

DELIMITER //

CREATE PROCEDURE Proveedores_Guardar(
    INOUT P_Id INT UNSIGNED, IN P_Nombre VARCHAR(200), IN P_Rfc VARCHAR(20), IN P_Telefonos VARCHAR(200),
    IN P_Emails VARCHAR(300), IN P_Contacto VARCHAR(200), IN P_CveStatus VARCHAR(20), IN P_Usuario INT UNSIGNED)
BEGIN
    IF IFNULL(P_Id, 0) = 0 THEN
        INSERT INTO Proveedores (Nombre, RFC, Telefonos, Emails, Contacto, Status, CreadoPor, ModificadoPor)
        VALUES (IFNULL(P_Nombre, ''), IFNULL(P_Rfc, ''), IFNULL(P_Telefonos, ''), IFNULL(P_Emails, ''),
                IFNULL(P_Contacto, ''), IFNULL(P_CveStatus, 'ACTIVO'), IFNULL(P_Usuario, 0), IFNULL(P_Usuario, 0));
        SET P_Id = LAST_INSERT_ID();
    ELSE
        UPDATE Proveedores SET Nombre = IFNULL(P_Nombre, ''), RFC = IFNULL(P_Rfc, ''), Telefonos = IFNULL(P_Telefonos, ''),
            Emails = IFNULL(P_Emails, ''), Contacto = IFNULL(P_Contacto, ''), Status = IFNULL(P_CveStatus, Status),
            ModificadoPor = IFNULL(P_Usuario, 0)
        WHERE Id = P_Id;
    END IF;
    SELECT * FROM Proveedores WHERE Id = P_Id;
END //

CREATE PROCEDURE Proveedores_Cancelar(IN P_Id INT UNSIGNED, IN P_Usuario INT UNSIGNED)
BEGIN
    UPDATE Proveedores SET Status = 'CANCELADO', ModificadoPor = IFNULL(P_Usuario, 0) WHERE Id = P_Id;
    SELECT * FROM Proveedores WHERE Id = P_Id;
END //

CREATE PROCEDURE Proveedores_ObtenerPorId(IN P_Id INT UNSIGNED)
BEGIN
    SELECT * FROM Proveedores WHERE Id = P_Id;
END //

CREATE PROCEDURE Proveedores_Obtener(
    IN P_Nombre VARCHAR(200), IN P_Rfc VARCHAR(20), IN P_Telefonos VARCHAR(200), IN P_Emails VARCHAR(300),
    IN P_Contacto VARCHAR(200), IN P_CveStatus VARCHAR(20), IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    DECLARE v_Registros BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 18446744073709551615, P_Registros);
    DECLARE v_Desde BIGINT UNSIGNED DEFAULT IF(IFNULL(P_Registros, 0) = 0, 0, (GREATEST(IFNULL(P_Pagina, 0), 1) - 1) * P_Registros);
    SELECT * FROM Proveedores
    WHERE (IFNULL(P_Nombre, '') = '' OR Nombre LIKE CONCAT('%', P_Nombre, '%'))
      AND (IFNULL(P_Rfc, '') = '' OR RFC LIKE CONCAT('%', P_Rfc, '%'))
      AND (IFNULL(P_Telefonos, '') = '' OR Telefonos LIKE CONCAT('%', P_Telefonos, '%'))
      AND (IFNULL(P_Emails, '') = '' OR Emails LIKE CONCAT('%', P_Emails, '%'))
      AND (IFNULL(P_Contacto, '') = '' OR Contacto LIKE CONCAT('%', P_Contacto, '%'))
      AND (IFNULL(P_CveStatus, '') = '' OR Status = P_CveStatus)
    ORDER BY Id
    LIMIT v_Desde, v_Registros;
END //

-- Only active suppliers, whatever status the caller sends.
CREATE PROCEDURE Proveedores_Obteneractivos(
    IN P_Nombre VARCHAR(200), IN P_Rfc VARCHAR(20), IN P_Telefonos VARCHAR(200), IN P_Emails VARCHAR(300),
    IN P_Contacto VARCHAR(200), IN P_CveStatus VARCHAR(20), IN P_Pagina INT UNSIGNED, IN P_Registros INT UNSIGNED)
BEGIN
    CALL Proveedores_Obtener(P_Nombre, P_Rfc, P_Telefonos, P_Emails, P_Contacto, 'ACTIVO', P_Pagina, P_Registros);
END //

DELIMITER ;
