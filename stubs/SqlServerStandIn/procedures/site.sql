-- Investor login and distributor site (Login, CommonLib, ClientPortfolio): investor groups and
-- their members, logins and their log, distributors, admin logins, page header and letterhead,
-- support details, documents, NAVs and the client portfolio by asset class.
-- An investor group: its login, password, mail address and default page. Groups and members
-- serve the registration area too: add its columns here.
CREATE TABLE WEGroup (GrouID INTEGER PRIMARY KEY, GrouName VARCHAR(60), LogiName VARCHAR(30), Password VARCHAR(75), EmaiID VARCHAR(100), DefaView INT,
    GrouCode VARCHAR(6), HeadMembID INT, IsCorp BIT, CommAddrID INT, Mobi1 VARCHAR(25), SendSMSOnMobi1 BIT, Remarks VARCHAR(100));
CREATE TABLE WEGroupMember (MembID INTEGER PRIMARY KEY, GrouID INT, MembName VARCHAR(100), PANNo VARCHAR(30), ShortName VARCHAR(21));
CREATE TABLE WELoginLog (LogID INTEGER PRIMARY KEY, GrouID INT, LoginType VARCHAR(1), IsECR BIT, IPAddress VARCHAR(15), Token VARCHAR(1000), LogiTime DATETIME);
CREATE TABLE WEForgPassImagMapp (ImagMappID INTEGER PRIMARY KEY, ImagFileName VARCHAR(100));
-- Distributors by domain; CustomerDatabase is encrypted with the row's EmaiID, dbkey names its
-- connection in the databases file.
CREATE TABLE Distributor (IFAID INTEGER PRIMARY KEY, FullDomainName VARCHAR(50), SubDomain VARCHAR(50), CustomerName VARCHAR(100), EmaiID VARCHAR(100), CustomerDatabase VARCHAR(200), dbkey VARCHAR(50));
CREATE TABLE WEAdminLogin (SubDomain VARCHAR(100), LogiID VARCHAR(30), Password VARCHAR(75), EmaiID VARCHAR(100));
-- The letterhead of a distributor's database; CustomerName is encrypted "a~b~Name".
CREATE TABLE WELetterHead (CustomerName VARCHAR(200), LHSubHead VARCHAR(100), LHLine1 VARCHAR(100), LHLine2 VARCHAR(100), LHLine3 VARCHAR(100), LHLine4 VARCHAR(100), LHLine6 VARCHAR(100));
CREATE TABLE WEHeaderInfo (CustTele VARCHAR(30), CustFax VARCHAR(30), CustEmail VARCHAR(100), CustWeb VARCHAR(100), CustAddress VARCHAR(300), CustNote VARCHAR(300));
CREATE TABLE WESupportDetail (GrouID INT, IFAID INT, SuppName VARCHAR(100), SuppEmail VARCHAR(100), SuppPhone VARCHAR(30));
CREATE TABLE InvestorDocument (DocuID INTEGER PRIMARY KEY, GrouID INT, MembID INT, DocuName VARCHAR(100), FileName VARCHAR(200));
CREATE TABLE DataUploLog (UploID INTEGER PRIMARY KEY, UploToTime DATETIME);
-- Mutual funds: folios of a member at an AMC, units of a fund in a folio, NAVs of a fund (the
-- orders area reads the funds, units and NAVs too).
CREATE TABLE AMCMast (AMCID INTEGER PRIMARY KEY, AMCName VARCHAR(100));
CREATE TABLE FundMast (FundID INTEGER PRIMARY KEY, FundName VARCHAR(200));
CREATE TABLE CustFolio (FoliID INTEGER PRIMARY KEY, GrouID INT, MembID INT, AMCID INT, FoliNo VARCHAR(30));
CREATE TABLE FolioFund (FoliID INT, FundID INT, Units DECIMAL(18,4));
CREATE TABLE FundNAV (FundID INT, NAVDate DATETIME, NAV DECIMAL(18,4));
CREATE VIEW FundLastNAV AS SELECT FundID, NAV, NAVDate FROM FundNAV n WHERE NAVDate = (SELECT MAX(NAVDate) FROM FundNAV WHERE FundID = n.FundID);
-- Other assets of a member, each valued at its own price and date.
CREATE TABLE StockHolding (GrouID INT, MembID INT, Quantity INT, Price DECIMAL(18,2), PriceDate DATETIME);
CREATE TABLE UlipHolding (GrouID INT, MembID INT, Units DECIMAL(18,4), NAV DECIMAL(18,4), NAVDate DATETIME);
CREATE TABLE BullionHolding (GrouID INT, MembID INT, Grams DECIMAL(18,3), Rate DECIMAL(18,2), RateDate DATETIME);
CREATE TABLE PPFAccount (GrouID INT, MembID INT, Balance DECIMAL(18,2), BalanceDate DATETIME);
-- InveType: 1 fixed deposits and bonds, 2 recurring deposits, 3 PPF (InvestmentType).
CREATE TABLE OtherInvestment (GrouID INT, MembID INT, InveType INT, Amount DECIMAL(18,2));
CREATE TABLE LifeInsuPolicy (GrouID INT, MembID INT, SumAssured DECIMAL(18,2));
CREATE TABLE NLInsuPolicy (GrouID INT, MembID INT, IsHealth BIT, SumInsured DECIMAL(18,2));
GO
-- Investor login: a match logs the login and gives its group.
CREATE PROCEDURE spWEValidateLogin @loginID, @password, @groupID = NULL OUTPUT, @isECR, @LoginType, @IPAddress, @Token AS
SET @groupID = (SELECT GrouID FROM WEGroup WHERE LogiName = @loginID AND Password = @password);
INSERT INTO WELoginLog (GrouID, LoginType, IsECR, IPAddress, Token, LogiTime)
SELECT @groupID, @LoginType, @isECR, @IPAddress, @Token, strftime('%Y-%m-%d %H:%M:%S', 'now') WHERE @groupID IS NOT NULL;
GO
CREATE PROCEDURE spWEValidatePANLogin @panno, @groupID = NULL OUTPUT, @isECR, @LoginType, @IPAddress, @Token AS
SET @groupID = (SELECT GrouID FROM WEGroupMember WHERE PANNo = @panno ORDER BY MembID LIMIT 1);
INSERT INTO WELoginLog (GrouID, LoginType, IsECR, IPAddress, Token, LogiTime)
SELECT @groupID, @LoginType, @isECR, @IPAddress, @Token, strftime('%Y-%m-%d %H:%M:%S', 'now') WHERE @groupID IS NOT NULL;
GO
CREATE PROCEDURE spInvestorLogin @panno AS
SELECT m.GrouID, m.MembID, m.MembName, g.LogiName FROM WEGroupMember m JOIN WEGroup g ON g.GrouID = m.GrouID
WHERE m.PANNo = @panno ORDER BY m.MembID;
GO
CREATE PROCEDURE spWEValidateTokenLogin @Token AS
SELECT l.GrouID, g.LogiName FROM WELoginLog l JOIN WEGroup g ON g.GrouID = l.GrouID WHERE l.Token = @Token ORDER BY l.LogID DESC;
GO
CREATE PROCEDURE SpGetLogiLog @Grouid AS
SELECT LogiTime, IPAddress, LoginType FROM WELoginLog WHERE GrouID = @Grouid ORDER BY LogID DESC;
GO
-- Password and login name.
CREATE PROCEDURE spWEPasswordGet @logiID AS
SELECT Password, EmaiID FROM WEGroup WHERE LogiName = @logiID;
GO
CREATE PROCEDURE spWEForgPassImagMappGet AS
SELECT ImagFileName FROM WEForgPassImagMapp ORDER BY ImagMappID;
GO
CREATE PROCEDURE spWEValidatePassword @password, @groupID, @LogiName = NULL OUTPUT AS
SET @LogiName = (SELECT LogiName FROM WEGroup WHERE GrouID = @groupID AND Password = @password);
GO
CREATE PROCEDURE spWEChangePwdUpdate @groupID, @password AS
UPDATE WEGroup SET Password = @password WHERE GrouID = @groupID;
GO
-- A new login name taken by another group, or an old one that is not the group's, is refused
-- with a message; a change gives no message.
CREATE PROCEDURE spWELoginChangeUpdate @grouID, @oldLogin, @newLogin, @message = NULL OUTPUT AS
SET @message = CASE WHEN EXISTS (SELECT 1 FROM WEGroup WHERE LogiName = @newLogin AND GrouID <> @grouID) THEN 'Login name already exists'
    WHEN NOT EXISTS (SELECT 1 FROM WEGroup WHERE GrouID = @grouID AND LogiName = @oldLogin) THEN 'Old login name is not correct' END;
UPDATE WEGroup SET LogiName = @newLogin WHERE GrouID = @grouID AND LogiName = @oldLogin AND @message IS NULL;
GO
CREATE PROCEDURE spWELoginNameGet @grouID, @loginName = NULL OUTPUT AS
SET @loginName = (SELECT LogiName FROM WEGroup WHERE GrouID = @grouID);
GO
-- Distributor site.
CREATE PROCEDURE spDistributorGetRow @FullDomainName AS
SELECT IFAID, CustomerName, EmaiID, CustomerDatabase, dbkey FROM Distributor WHERE FullDomainName = @FullDomainName ORDER BY IFAID;
GO
CREATE PROCEDURE spLetterHeadGet AS
SELECT CustomerName, LHSubHead, LHLine1, LHLine2, LHLine3, LHLine4, LHLine6 FROM WELetterHead;
GO
CREATE PROCEDURE spGetDistributorSubDomain @IFAID AS
SELECT SubDomain FROM Distributor WHERE IFAID = @IFAID;
GO
CREATE PROCEDURE spWEGetSupportDetailByGroupID @groupID, @ifaid AS
SELECT SuppName, SuppEmail, SuppPhone FROM WESupportDetail WHERE GrouID = @groupID AND IFAID = @ifaid;
GO
CREATE PROCEDURE spInvestorLoginGetDocuList @MembID, @GrouID AS
SELECT DocuID, DocuName, FileName FROM InvestorDocument WHERE MembID = @MembID AND GrouID = @GrouID ORDER BY DocuID;
GO
-- Admin login.
CREATE PROCEDURE spWEValidateAdminLogin @subDomaName, @password, @result = NULL OUTPUT AS
SET @result = (SELECT COUNT(*) FROM WEAdminLogin WHERE SubDomain = @subDomaName AND Password = @password);
GO
CREATE PROCEDURE spWEAdminPasswordGet @subDomain, @logiID AS
SELECT LogiID, Password, EmaiID FROM WEAdminLogin WHERE SubDomain = @subDomain AND LogiID = @logiID;
GO
CREATE PROCEDURE spWEAdminLoginUpdate @subDomain, @password AS
UPDATE WEAdminLogin SET Password = @password WHERE SubDomain = @subDomain;
GO
-- Group settings and page header.
CREATE PROCEDURE spWEGroupNameGet @groupID, @groupName = NULL OUTPUT AS
SET @groupName = (SELECT GrouName FROM WEGroup WHERE GrouID = @groupID);
GO
-- The group's active schemes: the funds its folios hold units of.
CREATE PROCEDURE spWEGroupDetailsGet @groupID AS
SELECT DISTINCT f.FundID, f.FundName FROM CustFolio c JOIN FolioFund ff ON ff.FoliID = c.FoliID JOIN FundMast f ON f.FundID = ff.FundID
WHERE c.GrouID = @groupID AND ff.Units > 0 ORDER BY f.FundID;
GO
CREATE PROCEDURE spWEDefaViewGet @grouID, @defaView = NULL OUTPUT AS
SET @defaView = (SELECT DefaView FROM WEGroup WHERE GrouID = @grouID);
GO
CREATE PROCEDURE spWEDefaViewUpdate @grouID, @defaView AS
UPDATE WEGroup SET DefaView = @defaView WHERE GrouID = @grouID;
GO
CREATE PROCEDURE spWECheckDefualtPageGet @pageIndex, @grouID, @result = NULL OUTPUT AS
SET @result = (SELECT COUNT(*) FROM WEGroup WHERE GrouID = @grouID AND DefaView = @pageIndex);
GO
CREATE PROCEDURE spWEHeaderInfoUpdate @custTele, @custFax, @custEmail, @custWeb, @custAddress, @custNote AS
UPDATE WEHeaderInfo SET CustTele = @custTele, CustFax = @custFax, CustEmail = @custEmail, CustWeb = @custWeb, CustAddress = @custAddress, CustNote = @custNote;
GO
CREATE PROCEDURE spWEHeaderInfoGet AS
SELECT CustTele, CustFax, CustEmail, CustWeb, CustAddress, CustNote FROM WEHeaderInfo;
GO
-- NAV and data dates.
CREATE PROCEDURE spLastNAVDateGet AS
SELECT NAVDate FROM FundNAV ORDER BY NAVDate DESC LIMIT 1;
GO
-- The latest NAV of each fund the group's folios hold.
CREATE PROCEDURE spWEGetNavTickerData @GroupID AS
SELECT f.FundID, f.FundName, n.NAV, n.NAVDate FROM FundMast f JOIN FundLastNAV n ON n.FundID = f.FundID
WHERE f.FundID IN (SELECT ff.FundID FROM FolioFund ff JOIN CustFolio c ON c.FoliID = ff.FoliID WHERE c.GrouID = @GroupID) ORDER BY f.FundID;
GO
CREATE PROCEDURE spWEDataLastUpdaOnGet AS
SELECT UploToTime FROM DataUploLog ORDER BY UploToTime DESC LIMIT 1;
GO
-- Client portfolio: holdings of a group, its members, folios, AMCs and funds.
CREATE PROCEDURE spWEClientPortfolio @GrouID AS
SELECT m.MembName, c.FoliNo, f.FundName, ff.Units, n.NAV, ff.Units * n.NAV AS MarketValue
FROM CustFolio c JOIN WEGroupMember m ON m.MembID = c.MembID JOIN FolioFund ff ON ff.FoliID = c.FoliID JOIN FundMast f ON f.FundID = ff.FundID
LEFT JOIN FundLastNAV n ON n.FundID = ff.FundID WHERE c.GrouID = @GrouID ORDER BY c.FoliID, f.FundID;
GO
CREATE PROCEDURE spAMCGet @FoliID AS
SELECT a.AMCID, a.AMCName FROM CustFolio c JOIN AMCMast a ON a.AMCID = c.AMCID WHERE c.FoliID = @FoliID;
GO
CREATE PROCEDURE spMemberIDGet @GrouID AS
SELECT MembID, MembName FROM WEGroupMember WHERE GrouID = @GrouID ORDER BY MembID;
GO
CREATE PROCEDURE spCustFolioID @GrouID, @MembID AS
SELECT FoliID, FoliNo FROM CustFolio WHERE GrouID = @GrouID AND MembID = @MembID ORDER BY FoliID;
GO
CREATE PROCEDURE spFundGet @GrouID, @FoliID AS
SELECT f.FundID, f.FundName, ff.Units FROM CustFolio c JOIN FolioFund ff ON ff.FoliID = c.FoliID JOIN FundMast f ON f.FundID = ff.FundID
WHERE c.GrouID = @GrouID AND c.FoliID = @FoliID ORDER BY f.FundID;
GO
-- Totals of a member: the amount first, then the date it is valued on.
CREATE PROCEDURE spGetMutualFundPortfolioInfo @GroupID, @MembID AS
SELECT SUM(ff.Units * n.NAV) AS Total, MAX(n.NAVDate) AS AsOn
FROM CustFolio c JOIN FolioFund ff ON ff.FoliID = c.FoliID JOIN FundLastNAV n ON n.FundID = ff.FundID
WHERE c.GrouID = @GroupID AND c.MembID = @MembID;
GO
CREATE PROCEDURE spStockTotalMarketValueGet @GroupID, @MembID AS
SELECT SUM(Quantity * Price) AS Total, MAX(PriceDate) AS AsOn FROM StockHolding WHERE GrouID = @GroupID AND MembID = @MembID;
GO
CREATE PROCEDURE spUlipFundValueTotalGet @GroupID, @MembID AS
SELECT SUM(Units * NAV) AS Total, MAX(NAVDate) AS AsOn FROM UlipHolding WHERE GrouID = @GroupID AND MembID = @MembID;
GO
CREATE PROCEDURE spBullionTotalGet @GroupID, @MembID AS
SELECT SUM(Grams * Rate) AS Total, MAX(RateDate) AS AsOn FROM BullionHolding WHERE GrouID = @GroupID AND MembID = @MembID;
GO
CREATE PROCEDURE spPPFTotalGet @GroupID, @MembID AS
SELECT SUM(Balance) AS Total, MAX(BalanceDate) AS AsOn FROM PPFAccount WHERE GrouID = @GroupID AND MembID = @MembID;
GO
CREATE PROCEDURE spOtherInvestmentTypeWiseTotalGet @GroupID, @MembID, @InveType AS
SELECT SUM(Amount) AS Total FROM OtherInvestment WHERE GrouID = @GroupID AND MembID = @MembID AND InveType = @InveType;
GO
CREATE PROCEDURE spGetLifeInsuPolicySum @GroupID, @MembID AS
SELECT SUM(SumAssured) AS Total FROM LifeInsuPolicy WHERE GrouID = @GroupID AND MembID = @MembID;
GO
CREATE PROCEDURE spNLHealthTotalLifeCoverGet @GroupID, @MembID AS
SELECT SUM(SumInsured) AS Total FROM NLInsuPolicy WHERE GrouID = @GroupID AND MembID = @MembID AND IsHealth = 1;
GO
CREATE PROCEDURE spNLOtherInsuTotalLifeCoverGet @GroupID, @MembID AS
SELECT SUM(SumInsured) AS Total FROM NLInsuPolicy WHERE GrouID = @GroupID AND MembID = @MembID AND IsHealth = 0;
