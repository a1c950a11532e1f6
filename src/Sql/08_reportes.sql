-- Stored procedures of the reports (ProveedoresDa.*, Reportes.*). Every row is computed from the
-- stored data of the input given.
-- A payment belongs to the credit-note request that paid it: applying a request to payments writes,
-- for each payment, a cheque whose Cuenta holds the request's id (BMCompras.AplicarPagoProveedorPorImporte);
-- the request must be of the purchase's supplier, and the cheque and the payment must not be cancelled.
-- In the payment reports a 0 id and a NULL, empty or pre-1900 date mean "no filter"; the dates
-- compare with the day the payment was paid (FechaPago), both ends included.

DELIMITER //

-- The request's printed form: the request, its supplier's name and one row per active line.
CREATE PROCEDURE ProveedoresDa_ObtenerNameUltimaterespnewsolosol(IN P_IdSolicitud INT UNSIGNED)
BEGIN
    SELECT s.Id AS IdSolicitud, s.Fecha, s.IdProveedor, p.Nombre AS Proveedor, s.Observaciones,
           s.PorcentajeImpuesto, s.Impuesto, s.Importe, s.Status,
           d.IdArticulo, d.Cantidad, d.Unitario, d.Impuesto AS ImpuestoArticulo, d.Importe AS ImporteArticulo
    FROM SolicitudesNotasCredito s
    LEFT JOIN Proveedores p ON p.Id = s.IdProveedor
    LEFT JOIN SolicitudesNotasCreditoDeta d ON d.IdSolicitud = s.Id AND d.Status <> 'CANCELADO'
    WHERE s.Id = P_IdSolicitud
    ORDER BY d.Id;
END //

-- Before the vouchers' form: one row for the request with how many vouchers it holds, what they
-- cover and what of the request is left.
CREATE PROCEDURE ProveedoresDa_AntesObtenerNameUltimateidc(IN P_IdSolicitud INT UNSIGNED)
BEGIN
    SELECT s.Id AS IdSolicitud, s.IdProveedor, p.Nombre AS Proveedor, s.Importe,
           COUNT(c.Id) AS Comprobantes, IFNULL(SUM(c.Monto), 0) AS MontoComprobantes,
           s.Importe - IFNULL(SUM(c.Monto), 0) AS Saldo
    FROM SolicitudesNotasCredito s
    LEFT JOIN Proveedores p ON p.Id = s.IdProveedor
    LEFT JOIN SolicitudesNotasCreditoComprobantes c ON c.IdSolicitud = s.Id
    WHERE s.Id = P_IdSolicitud
    GROUP BY s.Id, s.IdProveedor, p.Nombre, s.Importe;
END //

-- The request's vouchers' form: the request, its supplier's name and one row per voucher it holds,
-- with the amount taken from that voucher.
CREATE PROCEDURE ProveedoresDa_ObtenerNameUltimateidc(IN P_IdSolicitud INT UNSIGNED)
BEGIN
    SELECT s.Id AS IdSolicitud, s.Fecha, s.IdProveedor, p.Nombre AS Proveedor, s.Observaciones,
           s.PorcentajeImpuesto, s.Impuesto, s.Importe, s.Status,
           v.Id AS IdComprobante, v.Serie, v.Folio, v.UUID, v.Total AS TotalComprobante, c.Monto
    FROM SolicitudesNotasCredito s
    LEFT JOIN Proveedores p ON p.Id = s.IdProveedor
    JOIN SolicitudesNotasCreditoComprobantes c ON c.IdSolicitud = s.Id
    JOIN ComprobantesProveedor v ON v.Id = c.IdComprobante
    WHERE s.Id = P_IdSolicitud
    ORDER BY c.Id;
END //

-- The request as applied to one purchase (0: to every purchase): one row per paid payment of
-- that purchase that the request paid.
CREATE PROCEDURE ProveedoresDa_ObtenerNameUltimaterespsol(IN P_IdSolicitud INT UNSIGNED, IN P_IdCompras INT UNSIGNED)
BEGIN
    SELECT s.Id AS IdSolicitud, s.Fecha, s.IdProveedor, p.Nombre AS Proveedor, s.Observaciones,
           s.PorcentajeImpuesto, s.Impuesto, s.Importe, s.Status,
           co.Id AS IdCompra, co.Factura, co.Importe AS ImporteCompra,
           pg.Id AS IdPago, pg.FechaPago, pg.Importe AS ImportePago
    FROM SolicitudesNotasCredito s
    LEFT JOIN Proveedores p ON p.Id = s.IdProveedor
    JOIN Compras co ON co.IdProveedor = s.IdProveedor
    JOIN PagosProveedor pg ON pg.IdCompra = co.Id AND pg.Status = 'PAGADO'
    WHERE s.Id = P_IdSolicitud
      AND (IFNULL(P_IdCompras, 0) = 0 OR co.Id = P_IdCompras)
      AND EXISTS (SELECT 1 FROM ChequesProveedor ch
                  WHERE ch.IdPago = pg.Id AND ch.Cuenta = CAST(s.Id AS CHAR) AND ch.Status <> 'CANCELADO')
    ORDER BY pg.Id;
END //

-- A supplier's invoices (its purchases that are not cancelled) against their requests: one row per
-- purchase and request that is not cancelled (a purchase with none gives one row with no request).
-- A request is of a purchase when it lists the purchase among its invoices or, coming from
-- purchases, has it as its reference.
CREATE PROCEDURE ProveedoresDa_TenerTodasFacturasPorProveedor(IN P_IdProveedor INT UNSIGNED)
BEGIN
    SELECT co.IdProveedor, p.Nombre AS Proveedor, co.Id AS IdCompra, co.Factura, co.FechaFactura,
           co.Importe AS ImporteCompra,
           (SELECT IFNULL(SUM(pg.Importe), 0) FROM PagosProveedor pg
            WHERE pg.IdCompra = co.Id AND pg.Status = 'PAGADO') AS Pagado,
           s.Id AS IdSolicitud, s.Importe AS ImporteSolicitud, s.Status AS StatusSolicitud
    FROM Compras co
    LEFT JOIN Proveedores p ON p.Id = co.IdProveedor
    LEFT JOIN SolicitudesNotasCredito s ON s.IdProveedor = co.IdProveedor AND s.Status <> 'CANCELADA'
         AND ((s.Origen = 'COMPRAS' AND s.Referencia = co.Id)
              OR EXISTS (SELECT 1 FROM SolicitudesNotasCreditofacturas f WHERE f.IdSolicitud = s.Id AND f.IdCompra = co.Id))
    WHERE co.IdProveedor = P_IdProveedor AND co.Status <> 'CANCELADO'
    ORDER BY co.Id, s.Id;
END //

-- A supplier's invoice (the purchase given, of the supplier given; supplier 0: any) with all its
-- payments, each with the request that paid it (0 when none).
CREATE PROCEDURE ProveedoresDa_PorproveedorFacturaTodosPagos(IN P_IdCompras INT UNSIGNED, IN P_Idproveedor INT UNSIGNED)
BEGIN
    SELECT co.IdProveedor, p.Nombre AS Proveedor, co.Id AS IdCompra, co.Factura, co.FechaFactura,
           co.Importe AS ImporteCompra,
           (SELECT IFNULL(SUM(x.Importe), 0) FROM PagosProveedor x
            WHERE x.IdCompra = co.Id AND x.Status = 'PAGADO') AS Pagado,
           pg.Id AS IdPago, pg.FechaProgramada, pg.FechaPago, pg.Importe AS ImportePago, pg.Status AS StatusPago,
           (SELECT MAX(s.Id) FROM ChequesProveedor ch
            JOIN SolicitudesNotasCredito s ON ch.Cuenta = CAST(s.Id AS CHAR) AND s.IdProveedor = co.IdProveedor
            WHERE ch.IdPago = pg.Id AND ch.Status <> 'CANCELADO') AS IdSolicitud
    FROM Compras co
    LEFT JOIN Proveedores p ON p.Id = co.IdProveedor
    JOIN PagosProveedor pg ON pg.IdCompra = co.Id
    WHERE co.Id = P_IdCompras AND (IFNULL(P_Idproveedor, 0) = 0 OR co.IdProveedor = P_Idproveedor)
    ORDER BY pg.Id;
END //

-- A supplier's payments paid between two dates.
CREATE PROCEDURE Reportes_PagosGasUno(IN P_IdProveedor INT UNSIGNED, IN P_Fecha1 VARCHAR(30), IN P_Fecha2 VARCHAR(30))
BEGIN
    SELECT pg.Id AS IdPago, pg.IdCompra, co.Factura, co.IdProveedor, p.Nombre AS Proveedor,
           pg.FechaProgramada, pg.FechaPago, pg.Importe, pg.IdMetodoPago, pg.Status
    FROM PagosProveedor pg
    JOIN Compras co ON co.Id = pg.IdCompra
    LEFT JOIN Proveedores p ON p.Id = co.IdProveedor
    WHERE pg.Status = 'PAGADO'
      AND (IFNULL(P_IdProveedor, 0) = 0 OR co.IdProveedor = P_IdProveedor)
      AND (IFNULL(CAST(P_Fecha1 AS DATE), '0001-01-01') < '1900-01-01' OR pg.FechaPago >= CAST(P_Fecha1 AS DATE))
      AND (IFNULL(CAST(P_Fecha2 AS DATE), '0001-01-01') < '1900-01-01' OR pg.FechaPago < CAST(P_Fecha2 AS DATE) + INTERVAL 1 DAY)
    ORDER BY pg.Id;
END //

-- The same payments narrowed to a purchase, a payment and the request that paid them, each with
-- that request and the folio of its cheque (the request's cheque when a request paid it).
CREATE PROCEDURE Reportes_PagosGasTres(
    IN P_IdProveedor INT UNSIGNED, IN P_IdCompras INT UNSIGNED, IN P_IdPagoProveedor INT UNSIGNED,
    IN P_IdSSol INT UNSIGNED, IN P_Fecha1 VARCHAR(30), IN P_Fecha2 VARCHAR(30))
BEGIN
    SELECT r.*, s.Importe AS ImporteSolicitud,
           (SELECT ch.Folio FROM ChequesProveedor ch
            WHERE ch.IdPago = r.IdPago AND (r.IdSolicitud IS NULL OR ch.Cuenta = CAST(r.IdSolicitud AS CHAR))
              AND ch.Status <> 'CANCELADO'
            ORDER BY ch.Id DESC LIMIT 1) AS FolioCheque
    FROM (SELECT pg.Id AS IdPago, pg.IdCompra, co.Factura, co.IdProveedor, p.Nombre AS Proveedor,
                 pg.FechaProgramada, pg.FechaPago, pg.Importe, pg.IdMetodoPago, pg.Status,
                 (SELECT MAX(x.Id) FROM ChequesProveedor ch
                  JOIN SolicitudesNotasCredito x ON ch.Cuenta = CAST(x.Id AS CHAR) AND x.IdProveedor = co.IdProveedor
                  WHERE ch.IdPago = pg.Id AND ch.Status <> 'CANCELADO') AS IdSolicitud
          FROM PagosProveedor pg
          JOIN Compras co ON co.Id = pg.IdCompra
          LEFT JOIN Proveedores p ON p.Id = co.IdProveedor
          WHERE pg.Status = 'PAGADO'
            AND (IFNULL(P_IdProveedor, 0) = 0 OR co.IdProveedor = P_IdProveedor)
            AND (IFNULL(P_IdCompras, 0) = 0 OR co.Id = P_IdCompras)
            AND (IFNULL(P_IdPagoProveedor, 0) = 0 OR pg.Id = P_IdPagoProveedor)
            AND (IFNULL(CAST(P_Fecha1 AS DATE), '0001-01-01') < '1900-01-01' OR pg.FechaPago >= CAST(P_Fecha1 AS DATE))
            AND (IFNULL(CAST(P_Fecha2 AS DATE), '0001-01-01') < '1900-01-01' OR pg.FechaPago < CAST(P_Fecha2 AS DATE) + INTERVAL 1 DAY)) r
    LEFT JOIN SolicitudesNotasCredito s ON s.Id = r.IdSolicitud
    WHERE IFNULL(P_IdSSol, 0) = 0 OR r.IdSolicitud = P_IdSSol
    ORDER BY r.IdPago;
END //

CREATE PROCEDURE Reportes_PagosGasDos(
    IN P_IdProveedor INT UNSIGNED, IN P_IdCompras INT UNSIGNED, IN P_Fecha1 VARCHAR(30), IN P_Fecha2 VARCHAR(30))
BEGIN
    CALL Reportes_PagosGasTres(P_IdProveedor, P_IdCompras, 0, 0, P_Fecha1, P_Fecha2);
END //

DELIMITER ;
