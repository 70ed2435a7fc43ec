-- BSE mandates: registration, the BSE mandate report, status, documents, lists and checks.
-- One row per BSE mandate of a client: saved from the mandate form (SaveMandateRegistration) or
-- from the BSE mandate report (SaveBSEMandate, matched on the BSE mandate ID BSEMandRefNo).
-- Clients are BSECustRegi (registration.sql); the NSE ACH mandates that spDeleteNSEMandate deletes
-- are NSE_ACHCustMandate (nse.sql); the purchase orders are PurchaseOrder and PurchaseDetails,
-- read through PurchaseLines (orders.sql).
-- A mandate is pending (spGetBSEPendingMandateData) until it has its BSE mandate ID, then waits for
-- the bank (MandateStatus) until the report brings its UMRN. Status is the status BSE gives;
-- DocuUploaded is set when the signed form is uploaded, DocuStatus when it has gone to BSE.
CREATE TABLE BSECustMand (MandRegiID INTEGER PRIMARY KEY, BSEClieCode VARCHAR(10), MembID INT, IFAID INT, LogiDetaID INT,
    HoldPatt VARCHAR(2), RegType INT, MandAmou DECIMAL(18,2), AmouInword VARCHAR(100), BankName VARCHAR(40), BankBranch VARCHAR(35),
    BankIFSC VARCHAR(11), MicrCode VARCHAR(9), AccNo VARCHAR(18), AccountType VARCHAR(2), Phone VARCHAR(500), EmailID VARCHAR(100),
    CashCredLimit DECIMAL(18,2), MandateType BIT, PeriodFrom DATETIME, PeriodTo DATETIME, IsOffline BIT, BSEMandRefNo VARCHAR(20),
    SponserBankCode VARCHAR(20), UtilityCode VARCHAR(20), Status INT, MandRemark VARCHAR(500), UMRNNo VARCHAR(25), RegnDate DATETIME,
    ApprovedDate DATETIME, DocuUploaded BIT, DocuStatus BIT);
-- One row per document saved with a mandate.
CREATE TABLE BSECustMandDocu (MandDocuID INTEGER PRIMARY KEY, MandRegiID INT);
-- The IFSC master (VMGSys): bank and branch of an IFSC, and whether the bank takes mandates.
CREATE TABLE IFSCMast (IFSC VARCHAR(11) PRIMARY KEY, BankName VARCHAR(100), BankBranch VARCHAR(100), MicrCode VARCHAR(9), IsMandate BIT);
GO
-- @MandRegiID 0 saves a new mandate and gives back its id; another id saves over that mandate
-- and gives it back, or gives back none when no mandate has it.
CREATE PROCEDURE spSaveBSECustMandate @MandRegiID = NULL OUTPUT, @BSEClieCode, @MandAmou, @IFAID, @BankName, @BankIFSC, @AmouInword, @Phone,
    @AccNo, @MicrCode, @AccountType, @EmailID, @CashCredLimit, @MandateType, @PeriodFrom, @PeriodTo, @MembId, @BankBranch, @HoldPatt,
    @regType, @IsOffline, @BSEMandRefNo, @LogiDetaID, @SponserBankCode, @UtilityCode AS
UPDATE BSECustMand SET BSEClieCode = @BSEClieCode, MandAmou = @MandAmou, IFAID = @IFAID, BankName = @BankName, BankIFSC = @BankIFSC,
    AmouInword = @AmouInword, Phone = @Phone, AccNo = @AccNo, MicrCode = @MicrCode, AccountType = @AccountType, EmailID = @EmailID,
    CashCredLimit = @CashCredLimit, MandateType = @MandateType, PeriodFrom = @PeriodFrom, PeriodTo = @PeriodTo, MembID = @MembId,
    BankBranch = @BankBranch, HoldPatt = @HoldPatt, RegType = @regType, IsOffline = @IsOffline, BSEMandRefNo = @BSEMandRefNo,
    LogiDetaID = @LogiDetaID, SponserBankCode = @SponserBankCode, UtilityCode = @UtilityCode
WHERE MandRegiID = @MandRegiID;
INSERT INTO BSECustMand (BSEClieCode, MandAmou, IFAID, BankName, BankIFSC, AmouInword, Phone, AccNo, MicrCode, AccountType, EmailID,
    CashCredLimit, MandateType, PeriodFrom, PeriodTo, MembID, BankBranch, HoldPatt, RegType, IsOffline, BSEMandRefNo, LogiDetaID,
    SponserBankCode, UtilityCode)
SELECT @BSEClieCode, @MandAmou, @IFAID, @BankName, @BankIFSC, @AmouInword, @Phone, @AccNo, @MicrCode, @AccountType, @EmailID,
    @CashCredLimit, @MandateType, @PeriodFrom, @PeriodTo, @MembId, @BankBranch, @HoldPatt, @regType, @IsOffline, @BSEMandRefNo,
    @LogiDetaID, @SponserBankCode, @UtilityCode
WHERE @MandRegiID = 0;
SET @MandRegiID = CASE WHEN @MandRegiID = 0 THEN last_insert_rowid() ELSE (SELECT MandRegiID FROM BSECustMand WHERE MandRegiID = @MandRegiID) END;
GO
CREATE PROCEDURE spSaveCustMandDocu @MandRegiID AS
INSERT INTO BSECustMandDocu (MandRegiID) VALUES (@MandRegiID);
GO
CREATE PROCEDURE spSaveBSEMandate @MANDATECODE, @CLIENTCODE, @CLIENTNAME, @MEMBERCODE, @BANKNAME, @AMOUNT, @REGNDATE, @STATUS, @UMRNNO,
    @REMARKS, @APPROVEDDATE, @BANKACCOUNTNUMBER, @MANDATETYPE, @DATEOFUPLOAD, @BANKBRANCH, @ifaid, @SaveRemark = NULL OUTPUT, @LogiDetaID,
    @IFSCCode AS
SET @SaveRemark = CASE WHEN (SELECT COUNT(*) FROM BSECustRegi WHERE ClieCode = @CLIENTCODE) = 0 THEN 'Client Code not available'
    WHEN (SELECT COUNT(*) FROM BSECustMand WHERE BSEMandRefNo = @MANDATECODE) > 0 THEN 'Mandate updated' ELSE 'Mandate saved' END;
UPDATE BSECustMand SET Status = @STATUS, UMRNNo = @UMRNNO, MandRemark = @REMARKS, RegnDate = @REGNDATE, ApprovedDate = @APPROVEDDATE
WHERE BSEMandRefNo = @MANDATECODE AND @SaveRemark = 'Mandate updated';
INSERT INTO BSECustMand (BSEMandRefNo, BSEClieCode, MembID, BankName, MandAmou, RegnDate, Status, UMRNNo, MandRemark, ApprovedDate,
    AccNo, BankBranch, IFAID, LogiDetaID, BankIFSC)
SELECT @MANDATECODE, @CLIENTCODE, (SELECT MembID FROM BSECustRegi WHERE ClieCode = @CLIENTCODE), @BANKNAME, @AMOUNT, @REGNDATE,
    @STATUS, @UMRNNO, @REMARKS, @APPROVEDDATE, @BANKACCOUNTNUMBER, @BANKBRANCH, @ifaid, @LogiDetaID, @IFSCCode
WHERE @SaveRemark = 'Mandate saved';
GO
CREATE PROCEDURE spCheckBSEMandate @MANDATECODE, @CLIENTCODE, @CLIENTNAME, @MEMBERCODE, @BANKNAME, @AMOUNT, @REGNDATE, @STATUS, @UMRNNO,
    @REMARKS, @APPROVEDDATE, @BANKACCOUNTNUMBER, @MANDATETYPE, @DATEOFUPLOAD, @BANKBRANCH, @ifaid, @SaveRemark = NULL OUTPUT, @IFSCCode = NULL OUTPUT AS
SET @SaveRemark = CASE WHEN (SELECT COUNT(*) FROM BSECustRegi WHERE ClieCode = @CLIENTCODE) = 0 THEN 'Client Code not available'
    WHEN (SELECT COUNT(*) FROM BSECustMand WHERE BSEMandRefNo = @MANDATECODE) > 0 THEN 'Mandate already saved' END;
SET @IFSCCode = (SELECT BankIFSC FROM BSECustMand WHERE BSEClieCode = @CLIENTCODE AND AccNo = @BANKACCOUNTNUMBER AND BankIFSC <> ''
    ORDER BY MandRegiID LIMIT 1);
GO
CREATE PROCEDURE spUpdateBSEMandRegiStatus @MandRegiID, @Status, @bseMandateID = NULL, @MandRemark = NULL AS
UPDATE BSECustMand SET Status = @Status, BSEMandRefNo = COALESCE(@bseMandateID, BSEMandRefNo), MandRemark = COALESCE(@MandRemark, MandRemark)
WHERE MandRegiID = @MandRegiID;
GO
CREATE PROCEDURE spUpdateBSEMandateDocument @MandRegiID AS
UPDATE BSECustMand SET DocuUploaded = 1 WHERE MandRegiID = @MandRegiID;
GO
CREATE PROCEDURE spUpdateBSEMandateDocuStatus @MandRegiID, @MandRemark AS
UPDATE BSECustMand SET DocuStatus = 1, MandRemark = @MandRemark WHERE MandRegiID = @MandRegiID;
GO
CREATE PROCEDURE spGetBSECustManDate @MandRegiID AS
SELECT MandRegiID, BSEClieCode, MembID, IFAID, LogiDetaID, HoldPatt, RegType, MandAmou, AmouInword, BankName, BankBranch, BankIFSC,
    MicrCode, AccNo, AccountType, Phone, EmailID, CashCredLimit, MandateType, PeriodFrom, PeriodTo, IsOffline, BSEMandRefNo,
    SponserBankCode, UtilityCode, Status, MandRemark, UMRNNo, RegnDate, ApprovedDate, DocuUploaded, DocuStatus
FROM BSECustMand WHERE MandRegiID = @MandRegiID;
GO
CREATE PROCEDURE spGetBSESIPCustManData @MembID, @BSEClieCode AS
SELECT MandRegiID, BSEMandRefNo, UMRNNo, MandAmou, BankName, AccNo, PeriodFrom, PeriodTo FROM BSECustMand
WHERE MembID = @MembID AND BSEClieCode = @BSEClieCode AND BSEMandRefNo <> '' ORDER BY MandRegiID;
GO
CREATE PROCEDURE spGetBSEPendingMandateData AS
SELECT MandRegiID, BSEClieCode, MandAmou, BankIFSC, AccNo, AccountType, MandateType, PeriodFrom, PeriodTo FROM BSECustMand
WHERE COALESCE(BSEMandRefNo, '') = '' ORDER BY MandRegiID;
GO
CREATE PROCEDURE MandateStatus AS
SELECT MandRegiID, BSEClieCode, BSEMandRefNo, Status FROM BSECustMand
WHERE COALESCE(BSEMandRefNo, '') <> '' AND COALESCE(UMRNNo, '') = '' ORDER BY MandRegiID;
GO
CREATE PROCEDURE spCheckDuplicateMandateCustomer @MembID, @HoldPatt, @regType, @accno, @BSEClieCode, @LogiDetaID AS
SELECT COUNT(*) FROM BSECustMand WHERE MembID = @MembID AND HoldPatt = @HoldPatt AND RegType = @regType AND AccNo = @accno
    AND BSEClieCode = @BSEClieCode AND LogiDetaID = @LogiDetaID;
GO
CREATE PROCEDURE spCheckDuplicateMandateID @MandateID AS
SELECT COUNT(*) FROM BSECustMand WHERE BSEMandRefNo = @MandateID;
GO
-- The first argument is the member id or, from GetMandateList by client code, the client's BSE
-- code; then the registration type and the ECR flag.
CREATE PROCEDURE spGetMandateList @MembID = NULL, @RegType = NULL, @ECRWealth = 0 AS
SELECT MandRegiID, BSEClieCode, MembID, RegType, BSEMandRefNo, UMRNNo, MandAmou, BankName, AccNo, Status FROM BSECustMand
WHERE (@MembID IS NULL OR MembID = @MembID OR BSEClieCode = @MembID) AND (@RegType IS NULL OR RegType = @RegType) ORDER BY MandRegiID;
GO
CREATE PROCEDURE spGetMandateListMyWealth @MembID, @RegType, @EcrWealth = 0, @HoldID = NULL, @BSEClieCode = NULL AS
SELECT MandRegiID, BSEClieCode, MembID, RegType, HoldPatt, BSEMandRefNo, UMRNNo, MandAmou, BankName, AccNo, Status FROM BSECustMand
WHERE MembID = @MembID AND RegType = @RegType AND (@HoldID IS NULL OR HoldPatt = @HoldID)
    AND (@BSEClieCode IS NULL OR BSEClieCode = @BSEClieCode) ORDER BY MandRegiID;
GO
CREATE PROCEDURE spBseMandateDetails @GroupID AS
SELECT m.MandRegiID, m.BSEClieCode, m.MembID, m.RegType, m.BSEMandRefNo, m.UMRNNo, m.MandAmou, m.BankName, m.AccNo, m.Status
FROM BSECustMand m JOIN BSECustRegi c ON c.ClieCode = m.BSEClieCode WHERE c.GrouID = @GroupID ORDER BY m.MandRegiID;
GO
CREATE PROCEDURE spDeleteMandate @MandRegiId AS
DELETE FROM BSECustMandDocu WHERE MandRegiID = @MandRegiId;
DELETE FROM BSECustMand WHERE MandRegiID = @MandRegiId;
GO
-- The table's columns: client code, BSE mandate ID, status.
CREATE PROCEDURE spBulkUpdateClieMandateDetail @ClieCode AS
UPDATE BSECustMand SET Status = u.c3 FROM ClieCode u WHERE u.c1 = BSECustMand.BSEClieCode AND u.c2 = BSECustMand.BSEMandRefNo;
GO
CREATE PROCEDURE spCheckMandateIFSCCode @IFSCCode AS
SELECT COUNT(*) AS IFSCCount FROM IFSCMast WHERE IFSC = @IFSCCode AND IsMandate = 1;
GO
CREATE PROCEDURE spgetIFSCCodeDetails @IFSC AS
SELECT IFSC, BankName, BankBranch, MicrCode FROM IFSCMast WHERE IFSC = @IFSC;
GO
CREATE PROCEDURE spDeleteNSEMandate @MandRegiId AS
DELETE FROM NSE_ACHCustMandate WHERE MandRegiID = @MandRegiId;
GO
-- The order lines of a member's customer, to be paid through a mandate.
CREATE PROCEDURE GetPurchaseDetailsMandate @CustRegiId, @MembiD, @CallFrom AS
SELECT OrderID, ClieOrderID, OrderDetaID, CustRegiID, SCHEME_CODE, AmountInvested FROM PurchaseLines
WHERE CustRegiID = @CustRegiId AND MembID = @MembiD ORDER BY OrderID, OrderDetaID;
