-- Client limit upload (MFIClientLimitUpload): upload file structures, the ledger master, its
-- pending log and ledger entries. Customers (BSECustRegi) are in registration.sql.
CREATE TABLE ClieBODStru (StruID INTEGER PRIMARY KEY, StruName VARCHAR(50), ExcelColumns VARCHAR(500));
CREATE TABLE ClieLedgMast (LedgID INTEGER PRIMARY KEY, ClieCode VARCHAR(20), CustRegiID INT, OpenBal DECIMAL(18,2), Credits DECIMAL(18,2), Debits DECIMAL(18,2), ClosBal DECIMAL(18,2));
CREATE TABLE ClieLedgPendLog (PendLogID INTEGER PRIMARY KEY, ClieCode VARCHAR(20), CustRegiID INT, OpenBal DECIMAL(18,2));
CREATE TABLE ClieLedgEntry (EntryID INTEGER PRIMARY KEY, CustRegiID INT, TranType INT, TranAmou DECIMAL(18,2), IsCredit BIT, Remarks VARCHAR(100), RefeID VARCHAR(25), IsOrderPlaced INT, IsSuccess INT);
GO
CREATE PROCEDURE spClieBODStru_Save @StruName, @ExcelColumns AS
INSERT INTO ClieBODStru (StruName, ExcelColumns) VALUES (@StruName, @ExcelColumns);
GO
CREATE PROCEDURE spGetClieBODStruData AS
SELECT StruID, StruName, ExcelColumns FROM ClieBODStru ORDER BY StruID;
GO
CREATE PROCEDURE spGetClieBODStruDataByID @StruID AS
SELECT StruID, StruName, ExcelColumns FROM ClieBODStru WHERE StruID = @StruID;
GO
CREATE PROCEDURE spClieBODStru_Delete @StruID AS
DELETE FROM ClieBODStru WHERE StruID = @StruID;
GO
-- One master row a client code: a new upload replaces that client's row.
CREATE PROCEDURE spClieLedgMast_Save @ClieCode, @OpenBal, @Credits, @Debits, @ClosBal, @UnMappedClientCount = NULL OUTPUT AS
UPDATE ClieLedgMast SET CustRegiID = (SELECT MAX(CustRegiID) FROM BSECustRegi WHERE ClieCode = @ClieCode), OpenBal = @OpenBal, Credits = @Credits,
    Debits = @Debits, ClosBal = @ClosBal
WHERE ClieCode = @ClieCode;
INSERT INTO ClieLedgMast (ClieCode, CustRegiID, OpenBal, Credits, Debits, ClosBal)
SELECT @ClieCode, (SELECT MAX(CustRegiID) FROM BSECustRegi WHERE ClieCode = @ClieCode), @OpenBal, @Credits, @Debits, @ClosBal
WHERE NOT EXISTS (SELECT 1 FROM ClieLedgMast WHERE ClieCode = @ClieCode);
SET @UnMappedClientCount = (SELECT COUNT(*) FROM ClieLedgMast WHERE CustRegiID IS NULL);
GO
CREATE PROCEDURE spGetClieLedgMastByID @LedgID AS
SELECT LedgID, ClieCode, CustRegiID, OpenBal, Credits, Debits, ClosBal FROM ClieLedgMast WHERE LedgID = @LedgID;
GO
CREATE PROCEDURE spClieLedgMast_Delete @LedgID AS
DELETE FROM ClieLedgMast WHERE LedgID = @LedgID;
GO
-- The first row of an upload (@IsDelete = 0) clears the pending log before it is saved.
CREATE PROCEDURE spClieLedgMast_Save_PendingLog @ClieCode, @OpenBal, @IsDelete, @UnMappedClientCount = NULL OUTPUT AS
DELETE FROM ClieLedgPendLog WHERE @IsDelete = 0;
INSERT INTO ClieLedgPendLog (ClieCode, CustRegiID, OpenBal)
VALUES (@ClieCode, (SELECT MAX(CustRegiID) FROM BSECustRegi WHERE ClieCode = @ClieCode), @OpenBal);
SET @UnMappedClientCount = (SELECT COUNT(*) FROM ClieLedgPendLog WHERE CustRegiID IS NULL);
GO
CREATE PROCEDURE spGetPendingLogData AS
SELECT PendLogID, ClieCode, CustRegiID, OpenBal FROM ClieLedgPendLog ORDER BY PendLogID;
GO
CREATE PROCEDURE spClieLedgEntry @TranType, @TranAmou, @IsCredit, @Remarks, @RefeID, @CustRegiID, @IsOrderPlaced, @IsSuccess AS
INSERT INTO ClieLedgEntry (CustRegiID, TranType, TranAmou, IsCredit, Remarks, RefeID, IsOrderPlaced, IsSuccess)
VALUES (@CustRegiID, @TranType, @TranAmou, @IsCredit, @Remarks, @RefeID, @IsOrderPlaced, @IsSuccess);
GO
-- The ledger amount is the opening balance plus credits less debits, uploaded and entered.
CREATE VIEW ClieLedgAmount AS
SELECT CustRegiID, SUM(Amount) AS LedgerAmount FROM (
    SELECT CustRegiID, OpenBal + Credits - Debits AS Amount FROM ClieLedgMast
    UNION ALL SELECT CustRegiID, CASE WHEN IsCredit = 1 THEN TranAmou ELSE -TranAmou END FROM ClieLedgEntry)
GROUP BY CustRegiID;
GO
CREATE PROCEDURE spGetLedgerAmountByCustRegiID @CustRegiID AS
SELECT @CustRegiID AS CustRegiID, IFNULL((SELECT LedgerAmount FROM ClieLedgAmount WHERE CustRegiID = @CustRegiID), 0) AS LedgerAmount;
GO
CREATE PROCEDURE spValidateMFIOrder @CustRegiID, @PurchaseAmount, @Result = NULL OUTPUT AS
SET @Result = IFNULL((SELECT LedgerAmount FROM ClieLedgAmount WHERE CustRegiID = CAST(@CustRegiID AS INTEGER)), 0) >= @PurchaseAmount;
