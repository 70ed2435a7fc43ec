-- Cheque collection and deposit challans; KYC, video KYC, risk profile and financial circulars.
-- Customers (BSECustRegi) are in registration.sql.
-- A collected cheque carries the BSE orders it pays (their ids as the comma list the DAL sends),
-- its group and, once deposited, its challan (0 until then).
CREATE TABLE BSEChequeCollection (ChequeID INTEGER PRIMARY KEY, ChequeGroupID VARCHAR(50), ChequeChallanID INT, BSEMembID INT, IFSCCode VARCHAR(11), AccountNumber VARCHAR(20), ChequeNumber VARCHAR(6), ChequeDate VARCHAR(10), ChequeAmount DECIMAL(18,2), DepositBank VARCHAR(20), OrderIDs VARCHAR(500), Remarks VARCHAR(2000), Status VARCHAR(50), UserID INT);
CREATE TABLE BSEChequeDepositChallan (ChequeChallanID INTEGER PRIMARY KEY, UniqueID VARCHAR(50), BSEMembID INT, DepositChallanNo VARCHAR(500), TotalAmount DECIMAL(18,2), Remarks VARCHAR(2000), Status VARCHAR(50), UserID INT);
CREATE TABLE VideoKyc (IFAID INTEGER PRIMARY KEY, DistId INT, ARN VARCHAR(100), EUIN VARCHAR(100), IFAKYCFlag BIT, ICICIconKey VARCHAR(100), ICICIconSec VARCHAR(100));
CREATE TABLE MembRiskApp (GroupId INT, MembID INT, RiskAppetite VARCHAR(50));
CREATE TABLE FinCir (TenantId VARCHAR(150), UserID VARCHAR(250), Password VARCHAR(200));
GO
-- A ChequeID of 0 saves a new cheque; any other replaces that cheque.
CREATE PROCEDURE spBSEChequeCollectionSave @ChequeID, @BSEMembID, @IFSCCode, @AccountNumber, @ChequeNumber, @ChequeDate, @ChequeAmount, @DepositBank, @OrderIDs, @ChequeGroupID, @ChequeChallanID, @Remarks, @Status, @UserID AS
REPLACE INTO BSEChequeCollection (ChequeID, ChequeGroupID, ChequeChallanID, BSEMembID, IFSCCode, AccountNumber, ChequeNumber, ChequeDate, ChequeAmount, DepositBank, OrderIDs, Remarks, Status, UserID)
VALUES (NULLIF(@ChequeID, 0), @ChequeGroupID, @ChequeChallanID, @BSEMembID, @IFSCCode, @AccountNumber, @ChequeNumber, @ChequeDate, @ChequeAmount, @DepositBank, @OrderIDs, @Remarks, @Status, @UserID);
GO
CREATE PROCEDURE spDeleteChequeCollectionOrder @ChequeID AS
DELETE FROM BSEChequeCollection WHERE ChequeID = @ChequeID;
GO
-- The cheques of a date that no challan holds yet.
CREATE PROCEDURE spBSEDepositChallanCreationGet @ChequeDate AS
SELECT ChequeID, ChequeGroupID, BSEMembID, IFSCCode, AccountNumber, ChequeNumber, ChequeDate, ChequeAmount, DepositBank, OrderIDs, Remarks, Status
FROM BSEChequeCollection WHERE ChequeDate = @ChequeDate AND ChequeChallanID = 0 ORDER BY ChequeID;
GO
-- A ChequeChallanID of 0 saves a new challan; any other replaces that challan. The cheques of the
-- listed groups, and only those, are then on the challan.
CREATE PROCEDURE spBSEChequeDepositChallanSave @ChequeChallanID, @UniqueID, @BSEMembID, @ChequeGroupIDs, @DepositChallanNo, @TotalAmount, @Remarks, @Status, @UserID AS
REPLACE INTO BSEChequeDepositChallan (ChequeChallanID, UniqueID, BSEMembID, DepositChallanNo, TotalAmount, Remarks, Status, UserID)
VALUES (NULLIF(@ChequeChallanID, 0), @UniqueID, @BSEMembID, @DepositChallanNo, @TotalAmount, @Remarks, @Status, @UserID);
SET @ChequeChallanID = last_insert_rowid();
UPDATE BSEChequeCollection SET ChequeChallanID = 0 WHERE ChequeChallanID = @ChequeChallanID;
UPDATE BSEChequeCollection SET ChequeChallanID = @ChequeChallanID WHERE instr(',' || @ChequeGroupIDs || ',', ',' || ChequeGroupID || ',') > 0;
GO
-- A deleted challan gives its cheques back to challan creation.
CREATE PROCEDURE spDeleteBSEChequeDepositChallan @ChequeChallanID AS
UPDATE BSEChequeCollection SET ChequeChallanID = 0 WHERE ChequeChallanID = @ChequeChallanID;
DELETE FROM BSEChequeDepositChallan WHERE ChequeChallanID = @ChequeChallanID;
GO
-- The challans holding cheques of a date, one row per cheque.
CREATE PROCEDURE spBSEDepositChallanGenerationGet @ChequeDate AS
SELECT d.ChequeChallanID, d.UniqueID, d.BSEMembID, d.DepositChallanNo, d.TotalAmount, d.Status, c.ChequeID, c.ChequeGroupID, c.ChequeNumber, c.ChequeAmount, c.DepositBank
FROM BSEChequeDepositChallan d JOIN BSEChequeCollection c ON c.ChequeChallanID = d.ChequeChallanID
WHERE c.ChequeDate = @ChequeDate ORDER BY d.ChequeChallanID, c.ChequeID;
GO
CREATE PROCEDURE spUpdateKycStatus @MembId, @RegiID, @Kyc AS
UPDATE BSECustRegi SET IsKYCDone = @Kyc WHERE CustRegiID = @RegiID AND MembID = @MembId;
GO
-- The video-KYC settings of an IFA: a second save replaces the first.
CREATE PROCEDURE spSaveVideoKyc @IFAID, @DistId, @ARN, @EUIN, @IFAKYCFlag, @ICICIconKey, @ICICIconSec AS
REPLACE INTO VideoKyc (IFAID, DistId, ARN, EUIN, IFAKYCFlag, ICICIconKey, ICICIconSec) VALUES (@IFAID, @DistId, @ARN, @EUIN, @IFAKYCFlag, @ICICIconKey, @ICICIconSec);
GO
-- The member's registrations with their KYC flag, then the IFA's video-KYC settings.
CREATE PROCEDURE spMembKycDetails @MembId, @Ifaid AS
SELECT CustRegiID, MembID, IsKYCDone FROM BSECustRegi WHERE MembID = @MembId ORDER BY CustRegiID;
SELECT IFAID, DistId, ARN, EUIN, IFAKYCFlag, ICICIconKey, ICICIconSec FROM VideoKyc WHERE IFAID = @Ifaid;
GO
CREATE PROCEDURE SpGetRiskApp @GroupId, @MembID AS
SELECT GroupId, MembID, RiskAppetite FROM MembRiskApp WHERE GroupId = @GroupId AND MembID = @MembID;
GO
-- One set of financial-circular credentials: a save replaces it.
CREATE PROCEDURE spSaveFinCir @TenantId, @UserID, @Password AS
DELETE FROM FinCir;
INSERT INTO FinCir (TenantId, UserID, Password) VALUES (@TenantId, @UserID, @Password);
GO
CREATE PROCEDURE spGetFinCir AS
SELECT TenantId, UserID, Password FROM FinCir;
