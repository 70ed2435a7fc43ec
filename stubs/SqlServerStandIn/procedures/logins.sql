-- BSE StAR and NSE logins, client to login mapping, sub-brokers, ARN and EUIN.
-- Customers (BSECustRegi) are in registration.sql.
-- BSE StAR logins: one row a member login of a distributor, its password encrypted by the DAL.
CREATE TABLE BSELogiDeta (LogiDetaID INTEGER PRIMARY KEY, UserName VARCHAR(100), MembLogiID VARCHAR(50), Password VARCHAR(300), IFAID INT, DistID INT,
    IsOrderConfirm BIT, DefaMobiOrder INT, MFIAccName VARCHAR(100), MFIAccNo VARCHAR(20), MFIIFSCCode VARCHAR(15), IsDefa INT,
    IsUti_Sponser_Code BIT, AutoUpdatePasswordFlag BIT, AutoUpdateOn DATETIME);
-- The fund houses the distributor is empanelled with; a save replaces the list.
CREATE TABLE BSEEmpaAMCs (AMCCode VARCHAR(100));
-- A customer mapped to a BSE login, with the registration and document status carried over.
CREATE TABLE BSECustLogiDetaMap (MapID INTEGER PRIMARY KEY, CustRegiID INT, LogiDetaID INT, RegiStatus INT, DocuStatus INT, DocuUploDate DATETIME,
    ModiBy INT, Remark VARCHAR(1000), CheckMembIDs VARCHAR(1000));
-- NSE logins, one a broker (ARN) code.
CREATE TABLE NSELogiDetail (ARNCode VARCHAR(30) PRIMARY KEY, UserID VARCHAR(100), Password VARCHAR(300));
-- ARNs of the distributors, sub-brokers and the EUINs (employees) under an ARN or a sub-broker.
CREATE TABLE ARNMast (ARNID INTEGER PRIMARY KEY, ARNCode VARCHAR(30), ARNName VARCHAR(200), DistID INT);
CREATE TABLE SubBroker (SubBrokerID INTEGER PRIMARY KEY, SubBrokerCode VARCHAR(100), SubBrokerName VARCHAR(200), SubBrokerARNCode VARCHAR(100));
CREATE TABLE EUINMast (EUINID INTEGER PRIMARY KEY, EUINNo VARCHAR(50), EUINName VARCHAR(200), ARNID INT, SubBrokerID INT);
-- Brokerage rates by ARN and fund category.
CREATE TABLE BrokDeta (BrokID INTEGER PRIMARY KEY, ARNID INT, FundCateID INT, FundName VARCHAR(200), BrokRate DECIMAL(18,2));
-- Mutual fund service requests.
CREATE TABLE ServRequMF (RequID INTEGER PRIMARY KEY, ServType VARCHAR(100), FoliNo VARCHAR(50));
-- The customer mobile app package of a distributor (WMAdmin database).
CREATE TABLE CustMobiPack (IFAID INTEGER PRIMARY KEY, PackName VARCHAR(200));
-- Investor group members (WEGroupMember) are in site.sql.
GO
-- A row with @LogiDetaID 0 is a new login; any other id updates that login.
CREATE PROCEDURE spSaveBSEStarLoginData @UserName, @MembId, @Password, @IFAID, @DistID, @isOrderConfirm, @DefaMobiOrder, @MFIAccName, @MFIAccNo,
    @MFIIFSCCode, @LogiDetaID, @IsDefa, @IsUti_Sponser_Code, @AutoUpdatePasswordFlag AS
UPDATE BSELogiDeta SET UserName = @UserName, MembLogiID = @MembId, Password = @Password, IFAID = @IFAID, DistID = @DistID, IsOrderConfirm = @isOrderConfirm,
    DefaMobiOrder = @DefaMobiOrder, MFIAccName = @MFIAccName, MFIAccNo = @MFIAccNo, MFIIFSCCode = @MFIIFSCCode, IsDefa = @IsDefa,
    IsUti_Sponser_Code = @IsUti_Sponser_Code, AutoUpdatePasswordFlag = @AutoUpdatePasswordFlag
WHERE LogiDetaID = @LogiDetaID;
INSERT INTO BSELogiDeta (UserName, MembLogiID, Password, IFAID, DistID, IsOrderConfirm, DefaMobiOrder, MFIAccName, MFIAccNo, MFIIFSCCode, IsDefa,
    IsUti_Sponser_Code, AutoUpdatePasswordFlag)
SELECT @UserName, @MembId, @Password, @IFAID, @DistID, @isOrderConfirm, @DefaMobiOrder, @MFIAccName, @MFIAccNo, @MFIIFSCCode, @IsDefa,
    @IsUti_Sponser_Code, @AutoUpdatePasswordFlag
WHERE @LogiDetaID = 0;
GO
CREATE PROCEDURE spSaveBSEEmpaAMCS @BSEEmpaAMCsData AS
DELETE FROM BSEEmpaAMCs;
INSERT INTO BSEEmpaAMCs (AMCCode) SELECT c1 FROM BSEEmpaAMCsData;
GO
-- @LogiDetaID is a comma-separated list of login ids.
CREATE PROCEDURE spBSEDeleteLogiDetaMemb @LogiDetaID AS
DELETE FROM BSELogiDeta WHERE ',' || REPLACE(@LogiDetaID, ' ', '') || ',' LIKE '%,' || LogiDetaID || ',%';
GO
CREATE PROCEDURE spGetBSEStarLoginData AS
SELECT LogiDetaID, UserName, MembLogiID, Password, IFAID, DistID, IsOrderConfirm, DefaMobiOrder, MFIAccName, MFIAccNo, MFIIFSCCode, IsDefa,
    IsUti_Sponser_Code, AutoUpdatePasswordFlag, AutoUpdateOn
FROM BSELogiDeta ORDER BY LogiDetaID;
SELECT AMCCode FROM BSEEmpaAMCs ORDER BY AMCCode;
GO
CREATE PROCEDURE spBSEGetLogiDeta AS
SELECT LogiDetaID, UserName, MembLogiID, IFAID, DistID, IsDefa FROM BSELogiDeta ORDER BY LogiDetaID;
GO
-- The logins a client code is mapped to under one distributor.
CREATE PROCEDURE spGetBSELogiDetail @ifaid, @clieCode AS
SELECT l.LogiDetaID, l.UserName, l.MembLogiID, l.Password, m.RegiStatus, m.DocuStatus
FROM BSELogiDeta l JOIN BSECustLogiDetaMap m ON m.LogiDetaID = l.LogiDetaID JOIN BSECustRegi c ON c.CustRegiID = m.CustRegiID
WHERE l.IFAID = @ifaid AND c.ClieCode = @clieCode ORDER BY l.LogiDetaID;
GO
CREATE PROCEDURE spUpdateBSELogiPassword @LogiDetaID, @NewPassword, @AutoUpdateOn AS
UPDATE BSELogiDeta SET Password = @NewPassword, AutoUpdateOn = @AutoUpdateOn WHERE LogiDetaID = @LogiDetaID;
GO
CREATE PROCEDURE GetBSElogiDetaidByMemblogi @memblog AS
SELECT LogiDetaID FROM BSELogiDeta WHERE MembLogiID = @memblog ORDER BY LogiDetaID LIMIT 1;
GO
CREATE PROCEDURE spGetBSEClientRegiStatus @RegiID AS
SELECT RegiStat, DocuStatus FROM BSECustRegi WHERE CustRegiID = @RegiID;
GO
CREATE PROCEDURE spBSECustLogiDetaMapSave @CustRegID, @LogiDetaID, @RegiStatus, @DocuStatus, @ModiBy, @Remark, @CheckMembIDs = NULL AS
INSERT INTO BSECustLogiDetaMap (CustRegiID, LogiDetaID, RegiStatus, DocuStatus, ModiBy, Remark, CheckMembIDs)
VALUES (@CustRegID, @LogiDetaID, @RegiStatus, @DocuStatus, @ModiBy, @Remark, @CheckMembIDs);
GO
CREATE PROCEDURE spBSECustLogiDetaMapSaveTable @CustRegID, @LogiDetaID, @RegiStatus, @DocuStatus, @ModiBy, @Remark, @CheckMembIDs = NULL AS
INSERT INTO BSECustLogiDetaMap (CustRegiID, LogiDetaID, RegiStatus, DocuStatus, ModiBy, Remark, CheckMembIDs)
VALUES (@CustRegID, @LogiDetaID, @RegiStatus, @DocuStatus, @ModiBy, @Remark, @CheckMembIDs);
GO
CREATE PROCEDURE spUpdateBSEDocuStatLogiMap @CustRegiID, @LogiDetaID, @DocuStatus, @DocuUploDate AS
UPDATE BSECustLogiDetaMap SET DocuStatus = @DocuStatus, DocuUploDate = @DocuUploDate WHERE CustRegiID = @CustRegiID AND LogiDetaID = @LogiDetaID;
GO
-- Counts the customers mapped to the login.
CREATE PROCEDURE spCheckBSELogiDetaID @LogiDetaID, @Result = NULL OUTPUT AS
SET @Result = (SELECT COUNT(*) FROM BSECustLogiDetaMap WHERE LogiDetaID = @LogiDetaID);
GO
CREATE PROCEDURE spCheckDuplicateBSECustLogiDetaMap @custmID, @BselogD AS
SELECT COUNT(*) FROM BSECustLogiDetaMap WHERE CustRegiID = @custmID AND LogiDetaID = @BselogD;
GO
CREATE PROCEDURE spGetLogiDetaIDbyPAN @Pan AS
SELECT m.LogiDetaID, c.CustRegiID, c.ClieCode FROM BSECustLogiDetaMap m JOIN BSECustRegi c ON c.CustRegiID = m.CustRegiID
WHERE c.CliePAN = @Pan ORDER BY m.MapID;
GO
-- The login the member's customer is mapped to.
CREATE PROCEDURE GetBSElogiDetaid @memblog AS
SELECT m.LogiDetaID FROM BSECustLogiDetaMap m JOIN BSECustRegi c ON c.CustRegiID = m.CustRegiID WHERE c.MembID = @memblog ORDER BY m.MapID LIMIT 1;
GO
CREATE PROCEDURE spUpdateDocStatus @CliePAN, @ClieCode, @CAMStatus, @CAMSRemark AS
UPDATE BSECustRegi SET CAMStatus = @CAMStatus, CAMSRemark = @CAMSRemark WHERE CliePAN = @CliePAN AND ClieCode = @ClieCode;
GO
-- The ARN under which the customer's orders go through the login: that of the login's distributor,
-- NULL when the customer is not mapped to the login.
CREATE PROCEDURE spCheckARNEntry @LogiDetaID, @CustRegiID, @Message = NULL OUTPUT AS
SET @Message = (SELECT a.ARNCode FROM BSECustLogiDetaMap m JOIN BSELogiDeta l ON l.LogiDetaID = m.LogiDetaID JOIN ARNMast a ON a.DistID = l.DistID
    WHERE m.LogiDetaID = @LogiDetaID AND m.CustRegiID = @CustRegiID ORDER BY a.ARNID LIMIT 1);
GO
-- A saved NSE login replaces the one of the same ARN.
CREATE PROCEDURE SpSaveNSEStarLoginData @NseLogiDeta AS
REPLACE INTO main.NSELogiDetail (ARNCode, UserID, Password) SELECT c1, c2, c3 FROM temp.NseLogiDeta;
GO
CREATE PROCEDURE spGetNSELogiDeta AS
SELECT ARNCode, UserID, Password FROM NSELogiDetail ORDER BY ARNCode;
GO
CREATE PROCEDURE spGetNSEARNList AS
SELECT a.ARNID, a.ARNCode, a.ARNName FROM ARNMast a JOIN NSELogiDetail n ON n.ARNCode = a.ARNCode ORDER BY a.ARNCode;
GO
CREATE PROCEDURE spGetSubBroker AS
SELECT SubBrokerID, SubBrokerCode, SubBrokerName, SubBrokerARNCode FROM SubBroker ORDER BY SubBrokerCode;
GO
-- The sub-broker and ARN of one EUIN; @CallFrom only names the asking page.
CREATE PROCEDURE spGetSubBrokerInfo @CallFrom, @Euin AS
SELECT e.EUINNo, s.SubBrokerCode, s.SubBrokerName, s.SubBrokerARNCode, a.ARNCode
FROM EUINMast e LEFT JOIN SubBroker s ON s.SubBrokerID = e.SubBrokerID LEFT JOIN ARNMast a ON a.ARNID = e.ARNID
WHERE e.EUINNo = @Euin;
GO
-- The app passes the EUIN in @MembID.
CREATE PROCEDURE Sp_GetSubBrokerForMobile @MembID AS
SELECT s.SubBrokerCode, s.SubBrokerName FROM EUINMast e JOIN SubBroker s ON s.SubBrokerID = e.SubBrokerID WHERE e.EUINNo = @MembID;
GO
CREATE PROCEDURE Sp_GetEUINNo AS
SELECT EUINID, EUINNo, EUINName FROM EUINMast ORDER BY EUINNo;
GO
CREATE PROCEDURE spGetEUINNo @arnCode AS
SELECT e.EUINID, e.EUINNo, e.EUINName FROM EUINMast e JOIN ARNMast a ON a.ARNID = e.ARNID WHERE a.ARNCode = @arnCode ORDER BY e.EUINNo;
GO
CREATE PROCEDURE spGetEUINNoApp @distID AS
SELECT e.EUINID, e.EUINNo, e.EUINName, a.ARNCode FROM EUINMast e JOIN ARNMast a ON a.ARNID = e.ARNID WHERE a.DistID = @distID ORDER BY e.EUINNo;
GO
CREATE PROCEDURE Sp_GetEUINSubBroker AS
SELECT e.EUINNo, e.EUINName, s.SubBrokerCode, s.SubBrokerName FROM EUINMast e JOIN SubBroker s ON s.SubBrokerID = e.SubBrokerID ORDER BY e.EUINNo;
GO
CREATE PROCEDURE spgetArninfo AS
SELECT ARNID, ARNCode, ARNName FROM ARNMast ORDER BY ARNCode;
GO
-- Rows @FromPage to @TillPage (by row number) of one ARN's brokerage in one fund category. The
-- caller's sort text orders the numbers (brokerage id when empty), in the SELECT the procedure builds.
CREATE PROCEDURE spGetBrokarageDetail @FromPage, @TillPage, @ARNID, @FundCateID, @OrderByClaus = NULL AS
EXEC ('SELECT BrokID, FundName, BrokRate FROM (SELECT BrokID, FundName, BrokRate, ROW_NUMBER() OVER (ORDER BY '
    || COALESCE(NULLIF(TRIM(@OrderByClaus), ''), 'BrokID') || ') AS RowNo FROM BrokDeta WHERE ARNID = @ARNID AND FundCateID = @FundCateID)'
    || ' WHERE RowNo BETWEEN @FromPage AND @TillPage ORDER BY RowNo');
GO
CREATE PROCEDURE spServiceTypeMFDetail @ReqID AS
SELECT RequID, ServType, FoliNo FROM ServRequMF WHERE RequID = @ReqID;
GO
-- @id is a comma-separated list of customer ids; @CallFrom only names the asking page.
CREATE PROCEDURE spGetBSEEmailList @id, @CallFrom AS
SELECT CustRegiID, ClieCode, Email FROM BSECustRegi WHERE ',' || REPLACE(@id, ' ', '') || ',' LIKE '%,' || CustRegiID || ',%' ORDER BY CustRegiID;
GO
CREATE PROCEDURE spGetCustMobilePackName @IFAID AS
SELECT PackName FROM CustMobiPack WHERE IFAID = @IFAID;
GO
-- The members of the member's group; called as text with the member id after the name.
CREATE PROCEDURE spGroupMemberDetailsGetByMemberID @MembID AS
SELECT MembID, GrouID, MembName, PANNo FROM WEGroupMember WHERE GrouID = (SELECT GrouID FROM WEGroupMember WHERE MembID = @MembID) ORDER BY MembID;
GO
