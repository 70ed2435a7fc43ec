-- BSE systematic plans: XSIP and ISIP registrations, the ISIP order, SWP and STP registrations.
-- A registration's id is also the order reference number its save hands back; a save with id 0
-- makes a new registration, a save with an id replaces that registration. The columns are named
-- as in the table the save reads, so a registration row read back can be saved again.
-- Status is the order's status as the client confirms it and then as BSE reports it.
CREATE TABLE BSEXSIPRegi (XSIPID INTEGER PRIMARY KEY, AMCID VARCHAR(100), ScheName VARCHAR(1000), FoliNo VARCHAR(100), SIPAmou DECIMAL(18,2),
    Freq VARCHAR(20), StartDate DATETIME, NoOfInst INT, GeneFistOrdeTody BIT, EUIN VARCHAR(50), SubBrok VARCHAR(50), MandId VARCHAR(20),
    Remark VARCHAR(1000), MembID VARCHAR(18), BSEClieCode VARCHAR(10), BSEAMCCode VARCHAR(500), FoliVal VARCHAR(500), BrokerageAmount FLOAT,
    regType INT, UniqNo INT, SchemeCode VARCHAR(100), LogiDetaID INT, SaleChanID INT, DistID INT, ModeType VARCHAR(10),
    EditedSubBrokARN VARCHAR(100), EditedSubBrokCode VARCHAR(100), XsipOrderID VARCHAR(20),
    Status INT, BSEXSipOrderID VARCHAR(30), BSERemark VARCHAR(800), OrderStatus VARCHAR(500));
GO
-- An ISIP order groups ISIP registrations under its client order id.
CREATE TABLE BSESIPOrder (OrderID INTEGER PRIMARY KEY, ClieOrderId VARCHAR(12), CreaBy INT, ModiBy INT, EUIN VARCHAR(100), RegiType INT, OrderSource INT);
GO
CREATE TABLE BSESWPRegi (SWPID INTEGER PRIMARY KEY, ClieCode VARCHAR(20), AMCID VARCHAR(100), ScheName VARCHAR(1000), FoliID VARCHAR(100),
    WithdrawAmou DECIMAL(18,2), WithdrawUnit DECIMAL(18,4), Freq VARCHAR(20), StartDate DATETIME, NoOfInst INT, GeneFistOrdeTody BIT,
    EUIN VARCHAR(50), SubBrok VARCHAR(50), Remark VARCHAR(1000), MembID VARCHAR(18), CustRegiID INT, BSEAMCCode VARCHAR(500),
    InterRefNumb VARCHAR(10), FoliNo VARCHAR(500), UniqNo INT, SchemeCode VARCHAR(100), LogiDetaID INT, SaleChanID INT, DistID INT,
    ModeType VARCHAR(10), EditedSubBrokARN VARCHAR(100), EditedSubBrokCode VARCHAR(100),
    Status INT, BSEOrderID VARCHAR(30), BSERemark VARCHAR(800));
GO
CREATE TABLE BSESTPRegi (STPID INTEGER PRIMARY KEY, ClieCode VARCHAR(20), AMCID VARCHAR(100), FromScheName VARCHAR(1000), FoliID VARCHAR(100),
    TransferAmou DECIMAL(18,2), ToScheName VARCHAR(1000), Freq VARCHAR(20), StartDate DATETIME, NoOfInst INT, GeneFistOrdeTody BIT,
    EUIN VARCHAR(50), SubBrok VARCHAR(50), Remark VARCHAR(1000), MembID VARCHAR(18), CustRegiID INT, BSEAMCCode VARCHAR(500),
    InterRefNumb VARCHAR(10), FoliNo VARCHAR(500), UniqNo INT, SchemeCode VARCHAR(100), ToUniqNo INT, ToSchemeCode VARCHAR(100),
    LogiDetaID INT, SaleChanID INT, DistID INT, ModeType VARCHAR(10), EditedSubBrokARN VARCHAR(100), EditedSubBrokCode VARCHAR(100),
    Status INT, BSEOrderID VARCHAR(30), BSERemark VARCHAR(800));
GO

-- XSIP
CREATE PROCEDURE spSaveBSEXSipRegistration @XSIPID, @AMCID, @ScheName, @FoliNo, @SIPAmou, @Freq, @StartDate, @NoOfInst, @GeneFistOrdeTody,
    @EUIN, @SubBrok, @MandId, @Remark, @MembID, @BSEClieCode, @BSEAMCCode, @FoliValue, @XSIPOrderRefNo = NULL OUTPUT, @BrokerageAmount, @regType,
    @UniqNo, @SchemeCode, @LogiDetaID, @SaleChanID, @DistID, @Mode, @EditedSubBrokARN, @EditedSubBrokCode AS
REPLACE INTO BSEXSIPRegi (XSIPID, AMCID, ScheName, FoliNo, SIPAmou, Freq, StartDate, NoOfInst, GeneFistOrdeTody, EUIN, SubBrok, MandId, Remark,
    MembID, BSEClieCode, BSEAMCCode, FoliVal, BrokerageAmount, regType, UniqNo, SchemeCode, LogiDetaID, SaleChanID, DistID, ModeType,
    EditedSubBrokARN, EditedSubBrokCode)
VALUES (NULLIF(@XSIPID, 0), @AMCID, @ScheName, @FoliNo, @SIPAmou, @Freq, @StartDate, @NoOfInst, @GeneFistOrdeTody, @EUIN, @SubBrok, @MandId, @Remark,
    @MembID, @BSEClieCode, @BSEAMCCode, @FoliValue, @BrokerageAmount, @regType, @UniqNo, @SchemeCode, @LogiDetaID, @SaleChanID, @DistID, @Mode,
    @EditedSubBrokARN, @EditedSubBrokCode);
SET @XSIPOrderRefNo = last_insert_rowid();
GO
CREATE PROCEDURE spGetXSIPRegistrationRow @XSIPID AS
SELECT * FROM BSEXSIPRegi WHERE XSIPID = @XSIPID;
GO
CREATE PROCEDURE spGetBSEXSIPOrderDeta @XSIPID AS
SELECT * FROM BSEXSIPRegi WHERE XSIPID = @XSIPID;
GO
CREATE PROCEDURE spGetBSEXSIPOrderStatus @XSIPID AS
SELECT XSIPID, Status, BSEXSipOrderID, BSERemark, OrderStatus FROM BSEXSIPRegi WHERE XSIPID = @XSIPID;
GO
-- A login id of 0 keeps the login the registration was saved under.
CREATE PROCEDURE spUpdateXSIPClieOrderConfByClient @xsipRefNo, @Status, @LogiDetaID AS
UPDATE BSEXSIPRegi SET Status = @Status, LogiDetaID = COALESCE(NULLIF(@LogiDetaID, 0), LogiDetaID) WHERE XSIPID = @xsipRefNo;
GO
CREATE PROCEDURE spUpdateBSEXSIPOrderStatus @MandateID, @Status, @BSEXSipOrderID, @Remark, @XSIPId AS
UPDATE BSEXSIPRegi SET Status = @Status, BSEXSipOrderID = @BSEXSipOrderID, BSERemark = @Remark WHERE XSIPID = @XSIPId;
GO
CREATE PROCEDURE spUpdateBSEXSIPOrderStatusByOrderId @xsipOrderID, @status AS
UPDATE BSEXSIPRegi SET OrderStatus = @status WHERE XSIPID = @xsipOrderID;
GO
CREATE PROCEDURE spDeleteBSEXSIPRegistration @XsipID AS
DELETE FROM BSEXSIPRegi WHERE XSIPID = @XsipID;
GO

-- ISIP
CREATE PROCEDURE InsertBSESIPOrder @OrderID = NULL OUTPUT, @CreaBy, @ModiBy, @EUIN, @RegiType, @ClieOrderId = NULL OUTPUT, @OrderSource AS
INSERT INTO BSESIPOrder (CreaBy, ModiBy, EUIN, RegiType, OrderSource) VALUES (@CreaBy, @ModiBy, @EUIN, @RegiType, @OrderSource);
SET @OrderID = last_insert_rowid();
SET @ClieOrderId = CAST(@OrderID AS TEXT);
UPDATE BSESIPOrder SET ClieOrderId = @ClieOrderId WHERE OrderID = @OrderID;
GO
CREATE PROCEDURE spSaveBSEISipRegistration @XSIPID, @AMCID, @ScheName, @FoliNo, @SIPAmou, @Freq, @StartDate, @NoOfInst, @GeneFistOrdeTody,
    @EUIN, @SubBrok, @MandId, @Remark, @MembID, @BSEClieCode, @BSEAMCCode, @FoliValue, @XSIPOrderRefNo = NULL OUTPUT, @BrokerageAmount, @regType,
    @UniqNo, @SchemeCode, @XsipOrderID AS
REPLACE INTO BSEXSIPRegi (XSIPID, AMCID, ScheName, FoliNo, SIPAmou, Freq, StartDate, NoOfInst, GeneFistOrdeTody, EUIN, SubBrok, MandId, Remark,
    MembID, BSEClieCode, BSEAMCCode, FoliVal, BrokerageAmount, regType, UniqNo, SchemeCode, XsipOrderID)
VALUES (NULLIF(@XSIPID, 0), @AMCID, @ScheName, @FoliNo, @SIPAmou, @Freq, @StartDate, @NoOfInst, @GeneFistOrdeTody, @EUIN, @SubBrok, @MandId, @Remark,
    @MembID, @BSEClieCode, @BSEAMCCode, @FoliValue, @BrokerageAmount, @regType, @UniqNo, @SchemeCode, @XsipOrderID);
SET @XSIPOrderRefNo = last_insert_rowid();
GO
CREATE PROCEDURE spGetBSEISIPOrderDeta @ClientOrderID AS
SELECT * FROM BSEXSIPRegi WHERE XsipOrderID = @ClientOrderID ORDER BY XSIPID;
GO
CREATE PROCEDURE spUpdateISIPClieOrderConfByClient @ClientOrderID, @Status AS
UPDATE BSEXSIPRegi SET Status = @Status WHERE XsipOrderID = @ClientOrderID;
GO

-- SWP
CREATE PROCEDURE spSaveBSEswpRegistration @SWPID, @ClieCode, @AMCID, @ScheName, @FoliID, @WithdrawAmou, @WithdrawUnit, @Freq, @StartDate,
    @NoOfInst, @GeneFistOrdeTody, @EUIN, @SubBrok, @Remark, @MembID, @CustRegiID, @BSEAMCCode, @InterRefNumb, @FoliNo, @SWPOrderRefNo = NULL OUTPUT,
    @UniqNo, @SchemeCode, @LogiDetaID, @SaleChanID, @DistID, @Mode, @EditedSubBrokARN, @EditedSubBrokCode AS
REPLACE INTO BSESWPRegi (SWPID, ClieCode, AMCID, ScheName, FoliID, WithdrawAmou, WithdrawUnit, Freq, StartDate, NoOfInst, GeneFistOrdeTody, EUIN,
    SubBrok, Remark, MembID, CustRegiID, BSEAMCCode, InterRefNumb, FoliNo, UniqNo, SchemeCode, LogiDetaID, SaleChanID, DistID, ModeType,
    EditedSubBrokARN, EditedSubBrokCode)
VALUES (NULLIF(@SWPID, 0), @ClieCode, @AMCID, @ScheName, @FoliID, @WithdrawAmou, @WithdrawUnit, @Freq, @StartDate, @NoOfInst, @GeneFistOrdeTody, @EUIN,
    @SubBrok, @Remark, @MembID, @CustRegiID, @BSEAMCCode, @InterRefNumb, @FoliNo, @UniqNo, @SchemeCode, @LogiDetaID, @SaleChanID, @DistID, @Mode,
    @EditedSubBrokARN, @EditedSubBrokCode);
SET @SWPOrderRefNo = last_insert_rowid();
GO
CREATE PROCEDURE spGetSWPRegistrationRow @SWPID AS
SELECT * FROM BSESWPRegi WHERE SWPID = @SWPID;
GO
CREATE PROCEDURE spGetBSESWPOrderDeta @SWPID AS
SELECT * FROM BSESWPRegi WHERE SWPID = @SWPID;
GO
CREATE PROCEDURE spGetBSESWPOrderStatus @SWPID AS
SELECT SWPID, Status, BSEOrderID, BSERemark FROM BSESWPRegi WHERE SWPID = @SWPID;
GO
CREATE PROCEDURE spUpdateSWPClieOrderConfByClient @swpRefNo, @Status AS
UPDATE BSESWPRegi SET Status = @Status WHERE SWPID = @swpRefNo;
GO
CREATE PROCEDURE spUpdateSWPOrderStatus @ClientorderID, @Status, @BSEOrderID, @Remark, @OrderDetailId AS
UPDATE BSESWPRegi SET Status = @Status, BSEOrderID = @BSEOrderID, BSERemark = @Remark WHERE SWPID = @OrderDetailId;
GO
CREATE PROCEDURE spDeleteBSESWPRegistration @swpID AS
DELETE FROM BSESWPRegi WHERE SWPID = @swpID;
GO

-- STP: the scheme transferred from and the scheme transferred to, each with its unique number and code.
CREATE PROCEDURE spSaveBSEstpRegistration @STPID, @ClieCode, @AMCID, @ScheName, @FoliID, @WithdrawAmou, @ToScheName, @Freq, @StartDate,
    @NoOfInst, @GeneFistOrdeTody, @EUIN, @SubBrok, @Remark, @MembID, @CustRegiID, @BSEAMCCode, @InterRefNumb, @FoliNo, @STPOrderRefNo = NULL OUTPUT,
    @UniqNo, @SchemeCode, @ToUniqNo, @ToSchemeCode, @LogiDetaID, @SaleChanID, @DistID, @Mode, @EditedSubBrokARN, @EditedSubBrokCode AS
REPLACE INTO BSESTPRegi (STPID, ClieCode, AMCID, FromScheName, FoliID, TransferAmou, ToScheName, Freq, StartDate, NoOfInst, GeneFistOrdeTody, EUIN,
    SubBrok, Remark, MembID, CustRegiID, BSEAMCCode, InterRefNumb, FoliNo, UniqNo, SchemeCode, ToUniqNo, ToSchemeCode, LogiDetaID, SaleChanID,
    DistID, ModeType, EditedSubBrokARN, EditedSubBrokCode)
VALUES (NULLIF(@STPID, 0), @ClieCode, @AMCID, @ScheName, @FoliID, @WithdrawAmou, @ToScheName, @Freq, @StartDate, @NoOfInst, @GeneFistOrdeTody, @EUIN,
    @SubBrok, @Remark, @MembID, @CustRegiID, @BSEAMCCode, @InterRefNumb, @FoliNo, @UniqNo, @SchemeCode, @ToUniqNo, @ToSchemeCode, @LogiDetaID, @SaleChanID,
    @DistID, @Mode, @EditedSubBrokARN, @EditedSubBrokCode);
SET @STPOrderRefNo = last_insert_rowid();
GO
CREATE PROCEDURE spGetSTPRegistrationRow @STPID AS
SELECT * FROM BSESTPRegi WHERE STPID = @STPID;
GO
CREATE PROCEDURE spGetBSESTPOrderDeta @STPID AS
SELECT * FROM BSESTPRegi WHERE STPID = @STPID;
GO
CREATE PROCEDURE spGetBSESTPOrderStatus @STPID AS
SELECT STPID, Status, BSEOrderID, BSERemark FROM BSESTPRegi WHERE STPID = @STPID;
GO
CREATE PROCEDURE spUpdateSTPClieOrderConfByClient @stpRefNo, @Status AS
UPDATE BSESTPRegi SET Status = @Status WHERE STPID = @stpRefNo;
GO
CREATE PROCEDURE spUpdateSTPOrderStatus @ClientorderID, @Status, @BSEOrderID, @Remark, @OrderDetailId AS
UPDATE BSESTPRegi SET Status = @Status, BSEOrderID = @BSEOrderID, BSERemark = @Remark WHERE STPID = @OrderDetailId;
GO
CREATE PROCEDURE spDeleteBSESTPRegistration @stpID AS
DELETE FROM BSESTPRegi WHERE STPID = @stpID;
