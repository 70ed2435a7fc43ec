-- NSE (OnlineTransactionNSE): IIN registrations and their tax status, customer banks, ACH
-- mandates, orders and the NSE masters they look up. Columns carry the names of the caller's
-- columns that the saves read.
-- An IIN registration: one row per saved registration, every tab of the form (SaveData).
CREATE TABLE NSE_CustRegi (NSECustRegiID INTEGER PRIMARY KEY, MembID INT, SecondMembID INT, ThirdMembID INT, TaxStatID INT,
    HoldPattID VARCHAR(10), FathName VARCHAR(100), MothName VARCHAR(100), GuardName VARCHAR(100), GuardPan VARCHAR(20),
    AddlModeOfTrxn VARCHAR(50), AddrCity VARCHAR(25), BankName VARCHAR(50), IFSCCode VARCHAR(15), BranName VARCHAR(50),
    BranAddr VARCHAR(250), AccoTypeID VARCHAR(10), AccoNo VARCHAR(20),
    Nomi1Name VARCHAR(100), Nomi1RelaCode VARCHAR(100), Nomi1DOB DATETIME, Nomi1PAN VARCHAR(20), Nomi1Gard VARCHAR(100),
    Nomi1Addr VARCHAR(250), Nomi1City VARCHAR(25), Nomi1Stat VARCHAR(25), Nomi1PIN VARCHAR(20), Nomi1Prop FLOAT,
    Nomi2Name VARCHAR(100), Nomi2RelaCode VARCHAR(100), Nomi2DOB DATETIME, Nomi2PAN VARCHAR(20), Nomi2Gard VARCHAR(100),
    Nomi2Addr VARCHAR(250), Nomi2City VARCHAR(25), Nomi2Stat VARCHAR(25), Nomi2PIN VARCHAR(20), Nomi2Prop FLOAT,
    Nomi3Name VARCHAR(100), Nomi3RelaCode VARCHAR(100), Nomi3DOB DATETIME, Nomi3PAN VARCHAR(20), Nomi3Gard VARCHAR(100),
    Nomi3Addr VARCHAR(250), Nomi3City VARCHAR(25), Nomi3Stat VARCHAR(25), Nomi3PIN VARCHAR(20), Nomi3Prop FLOAT,
    RegiStat VARCHAR(1), DocuUploStat VARCHAR(10), NSEIIN VARCHAR(10), IsImport INT, Jh1_pan VARCHAR(20), Jh2_pan VARCHAR(20),
    PAN VARCHAR(20), CreaOn DATETIME, CreaBy INT, ModiOn DATETIME, ModiBy INT, Jh1_name VARCHAR(500), Jh2_name VARCHAR(500),
    TaxStatus VARCHAR(200));
-- NSE tax statuses by description, and the other NSE masters by type (the common VMGSys database).
CREATE TABLE NSE_TaxStat (TaxStatID INTEGER PRIMARY KEY, TaxStatDesc VARCHAR(200));
CREATE TABLE NSE_Mast (MastID INTEGER PRIMARY KEY, Type INT, Code VARCHAR(20), Description VARCHAR(200));
-- Customer banks: the additional banks of a registration (by NSECustRegiID and bank number, the
-- member taken from the registration) and the banks saved for a member.
CREATE TABLE NSE_CustBank (CustBankID INTEGER PRIMARY KEY, NSECustRegiID INT, BankNo INT, MembID INT,
    BankAccoNumb VARCHAR(100), BankAccoType VARCHAR(100), MICRNumb VARCHAR(100), NEFTNumb VARCHAR(100), IFSCCode VARCHAR(100),
    BankName VARCHAR(500), BankBran VARCHAR(500), City VARCHAR(500), Addr1 VARCHAR(50), Addr2 VARCHAR(50), Addr3 VARCHAR(50),
    Addr4 VARCHAR(50), PinCode VARCHAR(50), IsDefa BIT, BankDetails VARCHAR(500), ProofAcc VARCHAR(500), Message VARCHAR(5000));
CREATE UNIQUE INDEX NSE_CustBankNo ON NSE_CustBank (NSECustRegiID, BankNo);
-- ACH mandates: the registration as saved, then what the NSE ACH import reports for it (matched by
-- the unique reference number the registration carries).
CREATE TABLE NSE_ACHCustMandate (MandRegiID INTEGER PRIMARY KEY, NSEIIN VARCHAR(10), MandAmou DECIMAL(18,2), BankName VARCHAR(40),
    IFSCCode VARCHAR(11), AccNo VARCHAR(16), MicrCode VARCHAR(9), AccountType VARCHAR(2), MandateType BIT, PeriodFrom DATETIME,
    PeriodTo DATETIME, MembId INT, BankBranch VARCHAR(35), MandStat VARCHAR(2), MandRemark VARCHAR(500), UniqueRefNo VARCHAR(100),
    Mandate_id VARCHAR(10), umrn_no VARCHAR(100), ach_mandate_status VARCHAR(100), rejection_remarks VARCHAR(500));
-- Orders: the master (one per order, by IIN) and its detail lines; then the client's confirmation,
-- the NSE reference, status and payment that later calls set.
CREATE TABLE NSE_OrderMast (NSEOrderID INTEGER PRIMARY KEY, NSEIIN VARCHAR(10), EUIN VARCHAR(100), Remark VARCHAR(1000),
    ARN_CODE VARCHAR(100), SALES_CHAN_CODE VARCHAR(100), PayMode VARCHAR(100), BankAcco VARCHAR(100), ChequeNo VARCHAR(100),
    ChequeDate DATETIME, BankBranch VARCHAR(100), UMRN VARCHAR(100), OrderSource VARCHAR(100), Subbroker_ARN_Code VARCHAR(100),
    RTGSCode VARCHAR(100), BankName VARCHAR(10), ClieOrderStatus INT, PaymentURL VARCHAR(1000));
CREATE TABLE NSE_OrderDeta (OrderDetaID INTEGER PRIMARY KEY, NSEOrderID INT, AMCID VARCHAR(10), FoliNumb VARCHAR(100),
    SCHEME_CODE VARCHAR(1000), AmountInvested DECIMAL(18,2), FundID VARCHAR(20), DiviOptionType INT, SIPStartDate DATETIME,
    SIPEndDate DATETIME, SIPAmount DECIMAL(18,2), SIPFrequency VARCHAR(100), SIPDays VARCHAR(100), Remark VARCHAR(100),
    Status VARCHAR(500), NSEOrdeRefID VARCHAR(100), TranType INT, AdviCharge DECIMAL(18,2), REINVEST_TAG VARCHAR(5),
    RedeemType INT, Redeemby VARCHAR(10), Units DECIMAL(18,4), TargetProdCode VARCHAR(1000), NoOfInst INT,
    NSETranID VARCHAR(100), NSEOrderNo VARCHAR(30), IsStatusUpdated INT, PaymentRefNo VARCHAR(100));
-- The AMCs offered to a distributor in each list (FAC or AEC), and the NSE minimum amounts by
-- product, AMC and transaction type.
CREATE TABLE NSE_AMCList (AMCListID INTEGER PRIMARY KEY, DistID INT, ListType VARCHAR(20), AMCCode VARCHAR(20), AMCName VARCHAR(200));
CREATE TABLE NSE_ProdMinAmt (ProdMinAmtID INTEGER PRIMARY KEY, Product_Code VARCHAR(50), AMC_Code VARCHAR(50), Trxn_type VARCHAR(50),
    Sub_trxn_type VARCHAR(50), MinAmt DECIMAL(18,2));
GO
-- IIN registration. A save with the key of a registration replaces it; with 0 or NULL it adds one.
CREATE PROCEDURE spNSECustRegiSave @MembID, @SecondMembID, @ThirdMembID, @TaxStatID, @HoldPattID, @FathName, @MothName,
    @GuardName, @GuardPan, @AddlModeOfTrxn, @AddrCity, @BankName, @IFSCCode, @BranName, @BranAddr, @AccoTypeID, @AccoNo,
    @Nomi1Name, @Nomi1RelaCode, @Nomi1DOB, @Nomi1PAN, @Nomi1Gard, @Nomi1Addr, @Nomi1City, @Nomi1Stat, @Nomi1PIN, @Nomi1Prop,
    @Nomi2Name, @Nomi2RelaCode, @Nomi2DOB, @Nomi2PAN, @Nomi2Gard, @Nomi2Addr, @Nomi2City, @Nomi2Stat, @Nomi2PIN, @Nomi2Prop,
    @Nomi3Name, @Nomi3RelaCode, @Nomi3DOB, @Nomi3PAN, @Nomi3Gard, @Nomi3Addr, @Nomi3City, @Nomi3Stat, @Nomi3PIN, @Nomi3Prop,
    @RegiStat, @DocuUploStat, @NSECustRegiID = NULL OUTPUT, @NSEIIN, @IsImport, @Jh1pan, @Jh2pan, @PAN, @CreaOn, @CreaBy, @ModiOn,
    @ModiBy, @Jh1_name, @Jh2_name, @TaxStatus AS
REPLACE INTO NSE_CustRegi (NSECustRegiID, MembID, SecondMembID, ThirdMembID, TaxStatID, HoldPattID, FathName, MothName,
    GuardName, GuardPan, AddlModeOfTrxn, AddrCity, BankName, IFSCCode, BranName, BranAddr, AccoTypeID, AccoNo,
    Nomi1Name, Nomi1RelaCode, Nomi1DOB, Nomi1PAN, Nomi1Gard, Nomi1Addr, Nomi1City, Nomi1Stat, Nomi1PIN, Nomi1Prop,
    Nomi2Name, Nomi2RelaCode, Nomi2DOB, Nomi2PAN, Nomi2Gard, Nomi2Addr, Nomi2City, Nomi2Stat, Nomi2PIN, Nomi2Prop,
    Nomi3Name, Nomi3RelaCode, Nomi3DOB, Nomi3PAN, Nomi3Gard, Nomi3Addr, Nomi3City, Nomi3Stat, Nomi3PIN, Nomi3Prop,
    RegiStat, DocuUploStat, NSEIIN, IsImport, Jh1_pan, Jh2_pan, PAN, CreaOn, CreaBy, ModiOn, ModiBy, Jh1_name, Jh2_name, TaxStatus)
VALUES (NULLIF(@NSECustRegiID, 0), @MembID, @SecondMembID, @ThirdMembID, @TaxStatID, @HoldPattID, @FathName, @MothName,
    @GuardName, @GuardPan, @AddlModeOfTrxn, @AddrCity, @BankName, @IFSCCode, @BranName, @BranAddr, @AccoTypeID, @AccoNo,
    @Nomi1Name, @Nomi1RelaCode, @Nomi1DOB, @Nomi1PAN, @Nomi1Gard, @Nomi1Addr, @Nomi1City, @Nomi1Stat, @Nomi1PIN, @Nomi1Prop,
    @Nomi2Name, @Nomi2RelaCode, @Nomi2DOB, @Nomi2PAN, @Nomi2Gard, @Nomi2Addr, @Nomi2City, @Nomi2Stat, @Nomi2PIN, @Nomi2Prop,
    @Nomi3Name, @Nomi3RelaCode, @Nomi3DOB, @Nomi3PAN, @Nomi3Gard, @Nomi3Addr, @Nomi3City, @Nomi3Stat, @Nomi3PIN, @Nomi3Prop,
    @RegiStat, @DocuUploStat, @NSEIIN, @IsImport, @Jh1pan, @Jh2pan, @PAN, @CreaOn, @CreaBy, @ModiOn, @ModiBy, @Jh1_name, @Jh2_name, @TaxStatus);
SET @NSECustRegiID = last_insert_rowid();
GO
CREATE PROCEDURE spNSECustomerDetailsGet @NSECustRegiID AS
SELECT * FROM NSE_CustRegi WHERE NSECustRegiID = @NSECustRegiID;
GO
CREATE PROCEDURE spCheckExistINN @INN, @IsExists = NULL OUTPUT AS
SET @IsExists = (SELECT COUNT(*) > 0 FROM NSE_CustRegi WHERE NSEIIN = @INN);
GO
CREATE PROCEDURE spGETIIN AS
SELECT NSECustRegiID, MembID, NSEIIN, PAN, RegiStat FROM NSE_CustRegi WHERE IFNULL(NSEIIN, '') <> '' ORDER BY NSECustRegiID;
GO
CREATE PROCEDURE spDeleteIIN @NSECustRegiID AS
DELETE FROM NSE_CustRegi WHERE NSECustRegiID = @NSECustRegiID;
GO
CREATE PROCEDURE spNSEIINUpdateStatus @IIN, @Status AS
UPDATE NSE_CustRegi SET RegiStat = @Status WHERE NSEIIN = @IIN;
GO
-- The documents of the IIN are marked uploaded.
CREATE PROCEDURE spUpDateCustomerNSEDocStatus @NSEIIN AS
UPDATE NSE_CustRegi SET DocuUploStat = 'Y' WHERE NSEIIN = @NSEIIN;
GO
CREATE PROCEDURE NSETAXSTATID @NsetaxDesc AS
SELECT TaxStatID FROM NSE_TaxStat WHERE TaxStatDesc = @NsetaxDesc;
GO
CREATE PROCEDURE WMTAXSTATID @NSEIIN AS
SELECT TaxStatID, TaxStatus FROM NSE_CustRegi WHERE NSEIIN = @NSEIIN;
GO
CREATE PROCEDURE Updatetaxstatid @NSEIIN, @taxid AS
UPDATE NSE_CustRegi SET TaxStatID = @taxid WHERE NSEIIN = @NSEIIN;
GO
CREATE PROCEDURE spGetNSEMaster @Type AS
SELECT Code, Description FROM NSE_Mast WHERE Type = @Type ORDER BY MastID;
GO
-- Banks. An additional bank replaces the registration's bank of the same number.
CREATE PROCEDURE UpdateNseBank @bankNo, @AccoNo, @AccoTypeID, @IFSCCode, @BranName, @bankcity, @BankName, @BankDetails,
    @NSECustRegiID, @ProofAcc, @Message AS
REPLACE INTO NSE_CustBank (NSECustRegiID, BankNo, MembID, BankAccoNumb, BankAccoType, IFSCCode, BankName, BankBran, City,
    BankDetails, ProofAcc, Message)
VALUES (@NSECustRegiID, @bankNo, (SELECT MembID FROM NSE_CustRegi WHERE NSECustRegiID = @NSECustRegiID), @AccoNo, @AccoTypeID,
    @IFSCCode, @BankName, @BranName, @bankcity, @BankDetails, @ProofAcc, @Message);
GO
CREATE PROCEDURE spCheckBankExists @Banknumb, @Bankifsccode, @membid AS
SELECT BankAccoNumb, IFSCCode FROM NSE_CustBank WHERE MembID = @membid AND BankAccoNumb = @Banknumb AND IFSCCode = @Bankifsccode;
GO
CREATE PROCEDURE spSaveNSEBankDetailsbymembid @bankAccoNumb, @bankAccoType, @MICRNumb, @NEFTNumb, @IFSCCode, @bankName,
    @bankBran, @City, @Addr1, @Addr2, @Addr3, @Addr4, @PinCode, @isDefa, @membId AS
INSERT INTO NSE_CustBank (MembID, BankAccoNumb, BankAccoType, MICRNumb, NEFTNumb, IFSCCode, BankName, BankBran, City,
    Addr1, Addr2, Addr3, Addr4, PinCode, IsDefa)
VALUES (@membId, @bankAccoNumb, @bankAccoType, @MICRNumb, @NEFTNumb, @IFSCCode, @bankName, @bankBran, @City,
    @Addr1, @Addr2, @Addr3, @Addr4, @PinCode, @isDefa);
GO
-- ACH mandates. A save with the key of a mandate replaces it; with 0 it adds one.
CREATE PROCEDURE spSaveNSEACHCustMandate @MandRegiID = NULL OUTPUT, @NSEIIN, @MandAmou, @BankName, @BankIFSC, @AccNo, @MicrCode,
    @AccountType, @MandateType, @PeriodFrom, @PeriodTo, @MembId, @BankBranch, @MandStatus, @MandRemark, @UniqueRefNo AS
REPLACE INTO NSE_ACHCustMandate (MandRegiID, NSEIIN, MandAmou, BankName, IFSCCode, AccNo, MicrCode, AccountType, MandateType,
    PeriodFrom, PeriodTo, MembId, BankBranch, MandStat, MandRemark, UniqueRefNo)
VALUES (NULLIF(@MandRegiID, 0), @NSEIIN, @MandAmou, @BankName, @BankIFSC, @AccNo, @MicrCode, @AccountType, @MandateType,
    @PeriodFrom, @PeriodTo, @MembId, @BankBranch, @MandStatus, @MandRemark, @UniqueRefNo);
SET @MandRegiID = last_insert_rowid();
GO
CREATE PROCEDURE spGetNSECustMandateRow @MandRegiID AS
SELECT * FROM NSE_ACHCustMandate WHERE MandRegiID = @MandRegiID;
GO
CREATE PROCEDURE spUpdateNSEACHMandate @Acc_no, @Acc_type, @Ach_amount, @Ach_fromdate, @Ach_todate, @ach_mandate_rejection_reason,
    @ach_mandate_status, @application_recd, @Bank_name, @Branch_name, @debit_amount_type, @IIN, @Investor_name, @Mandate_date,
    @Mandate_id, @Micr_no, @rejection_remarks, @umrn_no, @unique_ref_no, @Ifsc_code AS
UPDATE NSE_ACHCustMandate SET Mandate_id = @Mandate_id, umrn_no = @umrn_no, ach_mandate_status = @ach_mandate_status,
    rejection_remarks = @rejection_remarks
WHERE UniqueRefNo = @unique_ref_no;
GO
-- Orders. A master or detail saved with its key replaces that row; with 0 it adds one.
CREATE PROCEDURE SpGetNSEAMCList @CallFrom, @DistID AS
SELECT AMCCode, AMCName FROM NSE_AMCList WHERE DistID = @DistID AND ListType = @CallFrom ORDER BY AMCName;
GO
CREATE PROCEDURE spSaveNSEOrderMaster @NSEOrderID = NULL OUTPUT, @NSEIIN, @EUIN, @Remark, @ARN_CODE, @SALES_CHAN_CODE, @PayMode,
    @BankAcco, @ChequeNo, @ChequeDate, @BankBranch, @UMRN, @OrderSource, @Subbroker_ARN_Code, @RTGSCode, @BankCode AS
REPLACE INTO NSE_OrderMast (NSEOrderID, NSEIIN, EUIN, Remark, ARN_CODE, SALES_CHAN_CODE, PayMode, BankAcco, ChequeNo,
    ChequeDate, BankBranch, UMRN, OrderSource, Subbroker_ARN_Code, RTGSCode, BankName)
VALUES (NULLIF(@NSEOrderID, 0), @NSEIIN, @EUIN, @Remark, @ARN_CODE, @SALES_CHAN_CODE, @PayMode, @BankAcco, @ChequeNo,
    @ChequeDate, @BankBranch, @UMRN, @OrderSource, @Subbroker_ARN_Code, @RTGSCode, @BankCode);
SET @NSEOrderID = last_insert_rowid();
GO
CREATE PROCEDURE spSaveNSEOrderDetail @NSEOrderID = NULL OUTPUT, @AMCID, @FoliNumb, @SCHEME_CODE, @AmountInvested, @FundID,
    @DiviOptionType, @SIPStartDate, @SIPEndDate, @SIPAmount, @SIPFrequency, @SIPDays, @Remark, @Status, @NSEOrdeRefID,
    @TranType, @AdviCharge, @OrderDetaID, @REINVEST_TAG, @RedeemType, @Redeemby, @Units, @TargetProdCode, @NoOfInst AS
REPLACE INTO NSE_OrderDeta (OrderDetaID, NSEOrderID, AMCID, FoliNumb, SCHEME_CODE, AmountInvested, FundID, DiviOptionType,
    SIPStartDate, SIPEndDate, SIPAmount, SIPFrequency, SIPDays, Remark, Status, NSEOrdeRefID, TranType, AdviCharge,
    REINVEST_TAG, RedeemType, Redeemby, Units, TargetProdCode, NoOfInst)
VALUES (NULLIF(@OrderDetaID, 0), @NSEOrderID, @AMCID, @FoliNumb, @SCHEME_CODE, @AmountInvested, @FundID, @DiviOptionType,
    @SIPStartDate, @SIPEndDate, @SIPAmount, @SIPFrequency, @SIPDays, @Remark, @Status, @NSEOrdeRefID, @TranType, @AdviCharge,
    @REINVEST_TAG, @RedeemType, @Redeemby, @Units, @TargetProdCode, @NoOfInst);
GO
-- The order of a member (through the member's IIN registrations) by its key.
CREATE PROCEDURE spGetNSEPurchaseMasterRow @MembID, @NSERefID, @grouID AS
SELECT * FROM NSE_OrderMast
WHERE NSEOrderID = @NSERefID AND NSEIIN IN (SELECT NSEIIN FROM NSE_CustRegi WHERE MembID = @MembID);
GO
-- NSE's answer to a placed order line: its reference, status, remark and transaction; the
-- payment link goes on the order, which keeps its link when none is sent. What an answer may lack
-- (a null string) is optional.
CREATE PROCEDURE spUpdateNSEOrderStatus @NSEIIN = NULL, @NSEREFID = NULL, @NSEStatus, @NSEOrderID, @nseTranID = NULL,
    @NSERemark = NULL, @NSEOrderDetailID, @paymentURL = NULL, @Isotp, @FromOTP AS
UPDATE NSE_OrderDeta SET NSEOrdeRefID = @NSEREFID, Status = @NSEStatus, Remark = @NSERemark, NSETranID = @nseTranID
WHERE NSEOrderID = @NSEOrderID AND OrderDetaID = @NSEOrderDetailID;
UPDATE NSE_OrderMast SET PaymentURL = COALESCE(@paymentURL, PaymentURL) WHERE NSEOrderID = @NSEOrderID;
GO
-- The status file: NSE's order number and status for every line of the order.
CREATE PROCEDURE spNSEOrderUpdateStatus @NSEOrderID, @NSEOrderNo, @Status, @IsStatusUpdated AS
UPDATE NSE_OrderDeta SET NSEOrderNo = @NSEOrderNo, Status = @Status, IsStatusUpdated = @IsStatusUpdated WHERE NSEOrderID = @NSEOrderID;
GO
CREATE PROCEDURE spUpdateNSEClieOrderConfirmation @ClieOrderNo, @ClieOrderStatus AS
UPDATE NSE_OrderMast SET ClieOrderStatus = @ClieOrderStatus WHERE NSEOrderID = @ClieOrderNo;
GO
CREATE PROCEDURE spUpdateNSEPaymentRefNo @orderID, @OrderDetailID, @paymentRefNo AS
UPDATE NSE_OrderDeta SET PaymentRefNo = @paymentRefNo WHERE NSEOrderID = @orderID AND OrderDetaID = @OrderDetailID;
GO
-- A member's order lines in one status.
CREATE PROCEDURE spNSEOrderGet @GroupID, @MembID, @Status AS
SELECT m.NSEOrderID, m.NSEIIN, d.OrderDetaID, d.SCHEME_CODE, d.AmountInvested, d.Units, d.TranType, d.Status, d.NSEOrdeRefID
FROM NSE_OrderMast m JOIN NSE_OrderDeta d ON d.NSEOrderID = m.NSEOrderID
WHERE m.NSEIIN IN (SELECT NSEIIN FROM NSE_CustRegi WHERE MembID = @MembID) AND d.Status = @Status
ORDER BY d.OrderDetaID;
GO
-- A member's order lines, only those of one IIN when an IIN is given.
CREATE PROCEDURE GetNSEPurchaseDetails @CustRegiId, @MembiD, @CallFrom, @GroupID, @IIN AS
SELECT m.NSEOrderID, m.NSEIIN, m.ClieOrderStatus, d.OrderDetaID, d.SCHEME_CODE, d.AmountInvested, d.TranType, d.Status
FROM NSE_OrderMast m JOIN NSE_OrderDeta d ON d.NSEOrderID = m.NSEOrderID
WHERE m.NSEIIN IN (SELECT NSEIIN FROM NSE_CustRegi WHERE MembID = @MembiD) AND (@IIN = '' OR m.NSEIIN = @IIN)
ORDER BY d.OrderDetaID;
GO
-- An order to place: its master, then its lines of one transaction type.
CREATE PROCEDURE spGetNSEPlaceOrderDetails @OrderID, @Transtype AS
SELECT * FROM NSE_OrderMast WHERE NSEOrderID = @OrderID;
SELECT * FROM NSE_OrderDeta WHERE NSEOrderID = @OrderID AND TranType = @Transtype ORDER BY OrderDetaID;
GO
CREATE PROCEDURE spGetNSEMinAmt @Product_Code, @Trxn_type, @Sub_trxn_type, @NSEAmcCode, @FolioID, @FundID AS
SELECT MinAmt FROM NSE_ProdMinAmt
WHERE Product_Code = @Product_Code AND AMC_Code = @NSEAmcCode AND Trxn_type = @Trxn_type AND Sub_trxn_type = @Sub_trxn_type;
