-- BSE lump-sum orders, order confirmation and status, schemes and funds.
-- The BSE scheme master: one row per scheme code, the transaction type it serves (P purchase,
-- R redemption, I SIP and systematic plans), its AMC, its unique number, minimum and maximum
-- amount, the fund it is (FundMast), its ISIN, the registrar's scheme code and its dividend
-- reinvestment flag.
CREATE TABLE BSESchemeMast (SchemeID INTEGER PRIMARY KEY, SCHEME_CODE VARCHAR(50), SchemeName VARCHAR(500), TranType VARCHAR(10), AMCCode VARCHAR(100), UNIQUE_NO INT, MinAmount DECIMAL(18,2),
    MaxAmount DECIMAL(18,2), FundID INT, ISIN VARCHAR(20), RTASchemeCode VARCHAR(100), DiviReinvFlag VARCHAR(5));
GO
-- The schemes of that type and unique number whose amount range holds the amount.
CREATE PROCEDURE spGetBSESchemeDetails @Type, @BSEAMCCode, @UniqueNo, @Amount, @ConsiderPrevDayNav = 0 AS
SELECT SCHEME_CODE, SchemeName, UNIQUE_NO, MinAmount FROM BSESchemeMast
WHERE TranType = @Type AND AMCCode = @BSEAMCCode AND UNIQUE_NO = CAST(@UniqueNo AS INTEGER) AND MinAmount <= CAST(@Amount AS REAL)
    AND (MaxAmount IS NULL OR CAST(@Amount AS REAL) <= MaxAmount)
ORDER BY SchemeID;
GO
CREATE PROCEDURE SpGetBSEFundUniqID @SchemeName, @AMCCode AS
SELECT UNIQUE_NO FROM BSESchemeMast WHERE SchemeName = @SchemeName AND AMCCode = @AMCCode ORDER BY SchemeID LIMIT 1;
GO
-- Purchase orders. InsertPurchaseOrder writes the header of an order and gives back its id and
-- client order id (the id as text, the number sent to BSE); InsertPurchaseDetails writes one
-- scheme line of it. The customer confirms the order (ClieOrderStatus, 1 confirmed), BSE answers
-- each line (BSEStatus, BSEOrderID, BSERemark), BSE's order status report and payment status
-- follow on the line by BSE order number. Customers are BSECustRegi (registration.sql).
CREATE TABLE PurchaseOrder (OrderID INTEGER PRIMARY KEY, ClieOrderID VARCHAR(12), CustRegiID INT, CreaBy INT, ModiBy INT, EUIN VARCHAR(100),
    PurchaseType INT, OrderSource INT, Mode VARCHAR(2), LogiDetaID INT, BankAccountNo VARCHAR(20), ClieOrderStatus INT, CreaDate DATETIME);
CREATE TABLE PurchaseDetails (OrderDetaID INTEGER PRIMARY KEY, OrderID INT, CustRegiID INT, CreaBy INT, ModiBy INT, AMCID VARCHAR(100), FundID INT,
    DiviOptionID INT, FoliNumb VARCHAR(100), SweepFundID INT, AmountInvested DECIMAL(18,2), SchemeCode VARCHAR(100), EUIN VARCHAR(100), PurchaseType INT,
    Units DECIMAL(18,4), OldSchemeName VARCHAR(1000), AllRedeem BIT, UniqNo INT, SaleChanID INT, DistID INT, EditedSubBrokCode VARCHAR(1000),
    EditedSubBrokARN VARCHAR(1000), PrevDayNav BIT, BSEStatus INT, BSEOrderID VARCHAR(30), BSERemark VARCHAR(800), OrderStatus VARCHAR(5000),
    SettNo VARCHAR(100), SettType VARCHAR(100), SubBrCode VARCHAR(100), SubBrokerARNCode VARCHAR(100), SubOrderType VARCHAR(100), OrderRemarks VARCHAR(5000),
    PaymentStatus VARCHAR(5), PaymentRemarks VARCHAR(500));
GO
-- The lines of orders with their header and customer, named as SavePuchaseDetails takes them back.
CREATE VIEW PurchaseLines AS
SELECT o.OrderID, o.ClieOrderID, d.OrderDetaID, o.CustRegiID, c.ClieCode, c.MembID, c.GrouID, o.CreaBy, o.ModiBy, o.EUIN, o.PurchaseType, o.OrderSource,
    o.Mode, o.LogiDetaID, o.BankAccountNo AS BankAccNo, o.ClieOrderStatus, o.CreaDate, d.AMCID, d.FundID, d.FoliNumb AS FolioNo, d.SweepFundID,
    d.AmountInvested, d.SchemeCode AS SCHEME_CODE, d.OldSchemeName AS Scheme, d.Units, d.AllRedeem, d.UniqNo, d.SaleChanID, d.DistID,
    d.EditedSubBrokCode, d.EditedSubBrokARN, d.PrevDayNav, d.BSEStatus, d.BSEOrderID, d.BSERemark, d.OrderStatus, d.SettNo, d.SettType, d.SubBrCode,
    d.SubBrokerARNCode, d.SubOrderType, d.OrderRemarks, d.PaymentStatus, d.PaymentRemarks
FROM PurchaseOrder o JOIN PurchaseDetails d ON d.OrderID = o.OrderID LEFT JOIN BSECustRegi c ON c.CustRegiID = o.CustRegiID;
GO
CREATE PROCEDURE InsertPurchaseOrder @OrderID = NULL OUTPUT, @CreaBy, @ModiBy, @CustRegiID, @EUIN, @PurchaseType, @ClieOrderId = NULL OUTPUT, @OrderSource, @Mode, @LogiDetaID, @BankAccountNo AS
INSERT INTO PurchaseOrder (CustRegiID, CreaBy, ModiBy, EUIN, PurchaseType, OrderSource, Mode, LogiDetaID, BankAccountNo, CreaDate)
VALUES (@CustRegiID, @CreaBy, @ModiBy, @EUIN, @PurchaseType, @OrderSource, @Mode, @LogiDetaID, @BankAccountNo, datetime('now', 'localtime'));
SET @OrderID = last_insert_rowid();
SET @ClieOrderId = CAST(@OrderID AS TEXT);
UPDATE PurchaseOrder SET ClieOrderID = @ClieOrderId WHERE OrderID = @OrderID;
GO
CREATE PROCEDURE DelecteRecordsByCustID @OrderID AS
DELETE FROM PurchaseDetails WHERE OrderID = @OrderID;
GO
CREATE PROCEDURE InsertPurchaseDetails @OrderID, @CustRegiID, @CreaBy, @ModiBy, @OrderDetaID, @AMCID, @FundID, @DiviOptionID, @FoliNumb, @SweepFundID,
    @AmountInvested, @SchemeCode, @EUIN, @PurchaseType, @ClieOrderId = NULL OUTPUT, @Units, @OldSchemeName, @AllRedeem = NULL, @UniqNo, @SaleChanID, @DistID,
    @EditedSubBrokCode, @EditedSubBrokARN, @PrevDayNav AS
INSERT INTO PurchaseDetails (OrderID, CustRegiID, CreaBy, ModiBy, AMCID, FundID, DiviOptionID, FoliNumb, SweepFundID, AmountInvested, SchemeCode, EUIN,
    PurchaseType, Units, OldSchemeName, AllRedeem, UniqNo, SaleChanID, DistID, EditedSubBrokCode, EditedSubBrokARN, PrevDayNav)
VALUES (@OrderID, @CustRegiID, @CreaBy, @ModiBy, @AMCID, @FundID, @DiviOptionID, @FoliNumb, @SweepFundID, @AmountInvested, @SchemeCode, @EUIN,
    @PurchaseType, @Units, @OldSchemeName, @AllRedeem, @UniqNo, @SaleChanID, @DistID, @EditedSubBrokCode, @EditedSubBrokARN, @PrevDayNav);
SET @ClieOrderId = (SELECT ClieOrderID FROM PurchaseOrder WHERE OrderID = @OrderID);
GO
-- The lines of a member's customer; GroupID, when given, is the customer's group.
CREATE PROCEDURE GetPurchaseDetails @CustRegiId, @MembiD, @CallFrom, @GroupID = NULL AS
SELECT * FROM PurchaseLines WHERE CustRegiID = @CustRegiId AND MembID = @MembiD AND (@GroupID IS NULL OR GrouID = @GroupID)
ORDER BY OrderID, OrderDetaID;
GO
CREATE PROCEDURE GetPurchaseDetailsWmpro @CustRegiId, @MembiD, @CallFrom, @GroupID, @ClieCode AS
SELECT * FROM PurchaseLines WHERE CustRegiID = @CustRegiId AND MembID = @MembiD AND GrouID = @GroupID AND ClieCode = @ClieCode
ORDER BY OrderID, OrderDetaID;
GO
CREATE PROCEDURE GetPurchaseDetailsByOrderID @OrderID AS
SELECT * FROM PurchaseLines WHERE OrderID = @OrderID ORDER BY OrderDetaID;
GO
-- OrderId 0 gives every order of the member's customer.
CREATE PROCEDURE GetPurchaseDetailsHistory @CustRegiID, @MembiD, @OrderId AS
SELECT * FROM PurchaseLines WHERE CustRegiID = @CustRegiID AND MembID = @MembiD AND (@OrderId = 0 OR OrderID = @OrderId)
ORDER BY OrderID, OrderDetaID;
GO
-- A page (from 1) of the orders of a member's customers; an empty date is no bound.
CREATE PROCEDURE GetPurchaseOrderList @MembID, @StartPage, @PageSize, @FromDate, @Todate AS
SELECT o.OrderID, o.ClieOrderID, o.CustRegiID, c.ClieCode, o.PurchaseType, o.Mode, o.ClieOrderStatus, o.CreaDate,
    (SELECT SUM(d.AmountInvested) FROM PurchaseDetails d WHERE d.OrderID = o.OrderID) AS Amount
FROM PurchaseOrder o JOIN BSECustRegi c ON c.CustRegiID = o.CustRegiID
WHERE c.MembID = @MembID AND (@FromDate = '' OR date(o.CreaDate) >= @FromDate) AND (@Todate = '' OR date(o.CreaDate) <= @Todate)
ORDER BY o.OrderID LIMIT @PageSize OFFSET (@StartPage - 1) * @PageSize;
GO
-- Orderby names the column to sort on (Scheme, AmountInvested or OrderID); others keep line order.
CREATE PROCEDURE GetPurchaseDetailsTableView @MembID, @CustRegiId, @Orderby AS
SELECT * FROM PurchaseLines WHERE MembID = @MembID AND CustRegiID = @CustRegiId
ORDER BY CASE @Orderby WHEN 'Scheme' THEN Scheme WHEN 'AmountInvested' THEN AmountInvested WHEN 'OrderID' THEN OrderID END, OrderDetaID;
GO
CREATE PROCEDURE spDeletePurchaseDetailsByOrderID @OrderId AS
DELETE FROM PurchaseDetails WHERE OrderID = @OrderId;
DELETE FROM PurchaseOrder WHERE OrderID = @OrderId;
GO
CREATE PROCEDURE spGetBSEOrderData @ClientorderID AS
SELECT * FROM PurchaseLines WHERE ClieOrderID = @ClientorderID ORDER BY OrderDetaID;
GO
-- Type, when given, is the purchase type.
CREATE PROCEDURE spBSEOrderGet @GroupID, @MembID, @Status, @Type = NULL AS
SELECT * FROM PurchaseLines WHERE GrouID = @GroupID AND MembID = @MembID AND ClieOrderStatus = @Status AND (@Type IS NULL OR PurchaseType = @Type)
ORDER BY OrderID, OrderDetaID;
GO
-- The lines of a group's orders numbered from 1, those from fromPage to tillPage. The caller's
-- filter text (" AND ...") joins the WHERE and its order-by text orders the numbers (order and
-- line ids when empty), in the SELECT that the procedure builds.
CREATE PROCEDURE spGetBSEOrderByInvestor @GrouID, @fromPage, @tillPage, @FilertCondition = NULL, @Orderbyclause = NULL AS
EXEC ('SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY ' || COALESCE(NULLIF(TRIM(@Orderbyclause), ''), 'OrderID, OrderDetaID')
    || ') AS RowNo, * FROM PurchaseLines WHERE GrouID = @GrouID' || COALESCE(@FilertCondition, '')
    || ') WHERE RowNo BETWEEN @fromPage AND @tillPage ORDER BY RowNo');
GO
CREATE PROCEDURE spGetBSEOrderStatus @ClientOrderNo AS
SELECT ClieOrderID, OrderDetaID, ClieOrderStatus, BSEStatus, BSEOrderID, BSERemark, OrderStatus, PaymentStatus FROM PurchaseLines
WHERE ClieOrderID = @ClientOrderNo ORDER BY OrderDetaID;
GO
CREATE PROCEDURE spUpdateClieOrderConfirmation @ClieOrderNo, @ClieOrderStatus AS
UPDATE PurchaseOrder SET ClieOrderStatus = @ClieOrderStatus WHERE ClieOrderID = @ClieOrderNo;
GO
CREATE PROCEDURE spUpdateBSEOrderStatus @ClientorderID, @Status, @BSEOrderID, @Remark, @OrderDetailId AS
UPDATE PurchaseDetails SET BSEStatus = @Status, BSEOrderID = @BSEOrderID, BSERemark = @Remark
WHERE OrderDetaID = @OrderDetailId AND OrderID = (SELECT OrderID FROM PurchaseOrder WHERE ClieOrderID = @ClientorderID);
GO
CREATE PROCEDURE spUpdateBSEOrderStatus_OrderAgain @ClientorderID, @Status, @BSEOrderID, @Remark, @OrderDetailId AS
UPDATE PurchaseDetails SET BSEStatus = @Status, BSEOrderID = @BSEOrderID, BSERemark = @Remark
WHERE OrderDetaID = @OrderDetailId AND OrderID = (SELECT OrderID FROM PurchaseOrder WHERE ClieOrderID = @ClientorderID);
GO
-- OrdeID: the order ids, one a row.
CREATE PROCEDURE Usp_UpdateClieOrderStatus @Status, @OrdeID AS
UPDATE PurchaseOrder SET ClieOrderStatus = @Status WHERE OrderID IN (SELECT c1 FROM OrdeID);
GO
-- Confirmation and payment follow from BSE by its order number and the client code.
CREATE PROCEDURE spUpdateOrderStatus @OrderNo, @OrderStatus, @ClientCode, @SettNo, @SettType, @SubBrCode, @SubBrokerARNCode, @SubOrderType, @OrderRemarks AS
UPDATE PurchaseDetails SET OrderStatus = @OrderStatus, SettNo = @SettNo, SettType = @SettType, SubBrCode = @SubBrCode, SubBrokerARNCode = @SubBrokerARNCode,
    SubOrderType = @SubOrderType, OrderRemarks = @OrderRemarks
WHERE BSEOrderID = @OrderNo AND CustRegiID IN (SELECT CustRegiID FROM BSECustRegi WHERE ClieCode = @ClientCode);
GO
CREATE PROCEDURE spUpdateBSEPaymentStatus @Clientcode, @OrderNo, @Status, @Remarks, @OrderRemark AS
UPDATE PurchaseDetails SET PaymentStatus = @Status, PaymentRemarks = @Remarks, OrderRemarks = @OrderRemark
WHERE BSEOrderID = @OrderNo AND CustRegiID IN (SELECT CustRegiID FROM BSECustRegi WHERE ClieCode = @Clientcode);
GO
-- Orders the customer has confirmed that BSE has not yet answered.
CREATE PROCEDURE spGetBSEPendingOrderList AS
SELECT * FROM PurchaseLines WHERE ClieOrderStatus = 1 AND BSEStatus IS NULL ORDER BY OrderID, OrderDetaID;
GO
-- A member's orders that wait for the customer's confirmation.
CREATE PROCEDURE spBSEPendingOrdersGet @MembiD AS
SELECT * FROM PurchaseLines WHERE MembID = @MembiD AND ClieOrderStatus IS NULL ORDER BY OrderID, OrderDetaID;
GO
-- BSE's order report as logged, one row a BSE order number (a later report replaces it).
CREATE TABLE BseOrderLog (LogID INTEGER PRIMARY KEY, ALLUnits VARCHAR(100), Amount FLOAT, BuySell VARCHAR(100), BuySellType VARCHAR(100), ClientCode VARCHAR(100),
    ClientName VARCHAR(200), DPC VARCHAR(200), DPFolioNo VARCHAR(200), DPTrans VARCHAR(100), Date VARCHAR(200), EUIN VARCHAR(500), EUINDecl VARCHAR(500),
    EntryBy VARCHAR(500), FirstOrder VARCHAR(500), FolioNo VARCHAR(500), ISIN VARCHAR(500), InternalRefNo VARCHAR(500), KYCFlag VARCHAR(500),
    MINRedeemFlag VARCHAR(500), MemberCode VARCHAR(500), MemberRemarks VARCHAR(500), OrderNumber VARCHAR(500) UNIQUE, OrderRemarks VARCHAR(500),
    OrderStatus VARCHAR(500), OrderType VARCHAR(500), SIPRegnDate VARCHAR(200), SIPRegnNo VARCHAR(20), SchemeCode VARCHAR(100), SchemeName VARCHAR(500),
    SettNo VARCHAR(100), SettType VARCHAR(100), SubBrCode VARCHAR(100), SubBrokerARNCode VARCHAR(100), SubOrderType VARCHAR(100), Time VARCHAR(100), Units FLOAT);
-- UPI payment results, one row a call.
CREATE TABLE BSEUPIDetails (UPIID INTEGER PRIMARY KEY, TranType VARCHAR(100), OrderNumber VARCHAR(100), ResponseMes VARCHAR(100), VPAID VARCHAR(100),
    ClientCode VARCHAR(100), AccountNumber VARCHAR(100), UPIStatus INT);
GO
CREATE PROCEDURE spInsertUpdateBseOrderLog @ALLUnits, @Amount, @BuySell, @BuySellType, @ClientCode, @ClientName, @DPC, @DPFolioNo, @DPTrans, @Date, @EUIN,
    @EUINDecl, @EntryBy, @FirstOrder, @FolioNo, @ISIN, @InternalRefNo, @KYCFlag, @MINRedeemFlag, @MemberCode, @MemberRemarks, @OrderNumber, @OrderRemarks,
    @OrderStatus, @OrderType, @SIPRegnDate, @SIPRegnNo, @SchemeCode, @SchemeName, @SettNo, @SettType, @SubBrCode, @SubBrokerARNCode, @SubOrderType, @Time, @Units AS
REPLACE INTO BseOrderLog (ALLUnits, Amount, BuySell, BuySellType, ClientCode, ClientName, DPC, DPFolioNo, DPTrans, Date, EUIN, EUINDecl, EntryBy, FirstOrder,
    FolioNo, ISIN, InternalRefNo, KYCFlag, MINRedeemFlag, MemberCode, MemberRemarks, OrderNumber, OrderRemarks, OrderStatus, OrderType, SIPRegnDate,
    SIPRegnNo, SchemeCode, SchemeName, SettNo, SettType, SubBrCode, SubBrokerARNCode, SubOrderType, Time, Units)
VALUES (@ALLUnits, @Amount, @BuySell, @BuySellType, @ClientCode, @ClientName, @DPC, @DPFolioNo, @DPTrans, @Date, @EUIN, @EUINDecl, @EntryBy, @FirstOrder,
    @FolioNo, @ISIN, @InternalRefNo, @KYCFlag, @MINRedeemFlag, @MemberCode, @MemberRemarks, @OrderNumber, @OrderRemarks, @OrderStatus, @OrderType, @SIPRegnDate,
    @SIPRegnNo, @SchemeCode, @SchemeName, @SettNo, @SettType, @SubBrCode, @SubBrokerARNCode, @SubOrderType, @Time, @Units);
GO
-- A page (from 1) of a member's logged orders; an empty text is no filter (FiltCondition: the
-- order status), page size 0 is every row. Dates compare as the text BSE reports them in.
CREATE PROCEDURE spGetBseLogOrder @FromDate, @Todate, @FiltCondition, @pageSize, @currentPage, @MemberCode AS
SELECT * FROM BseOrderLog
WHERE (@FromDate = '' OR Date >= @FromDate) AND (@Todate = '' OR Date <= @Todate) AND (@FiltCondition = '' OR OrderStatus = @FiltCondition)
    AND (@MemberCode = '' OR MemberCode = @MemberCode)
ORDER BY LogID LIMIT CASE WHEN @pageSize > 0 THEN @pageSize ELSE -1 END OFFSET (@currentPage - 1) * @pageSize;
GO
CREATE PROCEDURE spUpdateUPIDetails @TranType, @OrderNumber, @ResponseMes, @vpaid, @Clientcode, @accountnumber, @UPIStatus AS
INSERT INTO BSEUPIDetails (TranType, OrderNumber, ResponseMes, VPAID, ClientCode, AccountNumber, UPIStatus)
VALUES (@TranType, @OrderNumber, @ResponseMes, @vpaid, @Clientcode, @accountnumber, @UPIStatus);
SELECT * FROM BSEUPIDetails WHERE UPIID = last_insert_rowid();
GO
-- A BSE child order of an XSIP registration: the logged order gets its registration number.
CREATE PROCEDURE spUpdateChildOrder @RegNo, @OrderNumber AS
UPDATE BseOrderLog SET SIPRegnNo = @RegNo WHERE OrderNumber = @OrderNumber;
SELECT * FROM BseOrderLog WHERE OrderNumber = @OrderNumber;
GO
-- Schemes and funds. The AMCs BSE offers: the AMC (AMCMast) each BSE AMC code stands for and
-- its registrar's code. The BSE SIP and STP masters: for each scheme (unique number) and
-- frequency (in any case, as SQL Server compares) the dates, minimum and maximum amount and
-- least number of instalments. NSE SIP dates by AMC and product.
CREATE TABLE BSEAMCMast (BSEAMCID INTEGER PRIMARY KEY, AMCID INT, AMCCode VARCHAR(100), AMCName VARCHAR(200), RegiCode VARCHAR(20));
CREATE TABLE BSESIPMast (SIPMastID INTEGER PRIMARY KEY, PlanType VARCHAR(5), AMCCode VARCHAR(100), SCHEME_CODE VARCHAR(50), UNIQUE_NO INT, Frequency VARCHAR(50) COLLATE NOCASE,
    SIPDates VARCHAR(200), MinAmount DECIMAL(18,2), MaxAmount DECIMAL(18,2), MinInstallments INT);
CREATE TABLE NSESIPDates (SIPDateID INTEGER PRIMARY KEY, AMC_Code VARCHAR(50), Product_Code VARCHAR(50), SIPDates VARCHAR(200));
GO
-- CallFrom is the transaction type (P, R, I) the AMC must have schemes for.
CREATE PROCEDURE SpGetBSEAMCList @CallFrom, @DistID, @ClieCode = NULL AS
SELECT AMCID, AMCCode, AMCName FROM BSEAMCMast WHERE AMCCode IN (SELECT AMCCode FROM BSESchemeMast WHERE TranType = @CallFrom) ORDER BY AMCName;
GO
CREATE PROCEDURE SpGetBSEAMCListMyWealth @CallFrom, @DistID, @ClieCode = NULL, @MembId AS
SELECT AMCID, AMCCode, AMCName FROM BSEAMCMast WHERE AMCCode IN (SELECT AMCCode FROM BSESchemeMast WHERE TranType = @CallFrom) ORDER BY AMCName;
GO
CREATE PROCEDURE spGetAmcWithRegicode AS
SELECT AMCID, AMCCode, AMCName, RegiCode FROM BSEAMCMast WHERE IFNULL(RegiCode, '') <> '' ORDER BY AMCName;
GO
CREATE PROCEDURE spGetBSEAMCid @amccode AS
SELECT BSEAMCID, AMCCode FROM BSEAMCMast WHERE AMCID = @amccode;
GO
CREATE PROCEDURE spGetBSEAMCCode @AMCID AS
SELECT AMCCode FROM BSEAMCMast WHERE AMCID = @AMCID;
GO
-- The purchase schemes of that name whose amount range holds the amount.
CREATE PROCEDURE Sp_GetBSESchemeCode @SchemeName, @SchemeAmount AS
SELECT SCHEME_CODE, SchemeName, UNIQUE_NO, MinAmount, MaxAmount FROM BSESchemeMast
WHERE TranType = 'P' AND SchemeName = @SchemeName AND MinAmount <= @SchemeAmount AND (MaxAmount IS NULL OR @SchemeAmount <= MaxAmount) ORDER BY SchemeID;
GO
CREATE PROCEDURE spGetFundMaxMinAmount @SchemeCode AS
SELECT SCHEME_CODE, MinAmount, MaxAmount FROM BSESchemeMast WHERE SCHEME_CODE = @SchemeCode;
GO
-- The least amount a purchase of the fund's scheme takes.
CREATE PROCEDURE spGetFundMinAmt @FundID, @Unique_No AS
SELECT MinAmount FROM BSESchemeMast WHERE TranType = 'P' AND FundID = @FundID AND UNIQUE_NO = @Unique_No ORDER BY MinAmount LIMIT 1;
GO
CREATE PROCEDURE spGetBSESIPMinAmt @Frequency, @Unique_No AS
SELECT MinAmount FROM BSESIPMast WHERE PlanType = 'SIP' AND UNIQUE_NO = @Unique_No AND Frequency = @Frequency;
GO
CREATE PROCEDURE spGetBSESTPMinAmt @Frequency, @Unique_No AS
SELECT MinAmount FROM BSESIPMast WHERE PlanType = 'STP' AND UNIQUE_NO = @Unique_No AND Frequency = @Frequency;
GO
CREATE PROCEDURE spGetSipFundDetails @Unique_No, @Frequency, @FundID AS
SELECT SCHEME_CODE, UNIQUE_NO, Frequency, SIPDates, MinAmount, MaxAmount, MinInstallments FROM BSESIPMast
WHERE PlanType = 'SIP' AND UNIQUE_NO = @Unique_No AND Frequency = @Frequency
    AND UNIQUE_NO IN (SELECT UNIQUE_NO FROM BSESchemeMast WHERE FundID = @FundID);
GO
-- fundid 0 and an empty Frequency are no filter.
CREATE PROCEDURE spGetSipDays @AmcId, @fundid, @Frequency AS
SELECT SCHEME_CODE, UNIQUE_NO, Frequency, SIPDates FROM BSESIPMast
WHERE PlanType = 'SIP' AND AMCCode IN (SELECT AMCCode FROM BSEAMCMast WHERE AMCID = @AmcId)
    AND (@fundid = 0 OR UNIQUE_NO IN (SELECT UNIQUE_NO FROM BSESchemeMast WHERE FundID = @fundid)) AND (@Frequency = '' OR Frequency = @Frequency)
ORDER BY SIPMastID;
GO
CREATE PROCEDURE spGetSTPDays @AmcId, @fundid, @Frequency AS
SELECT SCHEME_CODE, UNIQUE_NO, Frequency, SIPDates FROM BSESIPMast
WHERE PlanType = 'STP' AND AMCCode IN (SELECT AMCCode FROM BSEAMCMast WHERE AMCID = @AmcId)
    AND (@fundid = 0 OR UNIQUE_NO IN (SELECT UNIQUE_NO FROM BSESchemeMast WHERE FundID = @fundid)) AND (@Frequency = '' OR Frequency = @Frequency)
ORDER BY SIPMastID;
GO
CREATE PROCEDURE spGetNSESIPDates @AMC_CODE, @PRODUCT_CODE AS
SELECT AMC_Code, Product_Code, SIPDates FROM NSESIPDates WHERE AMC_Code = @AMC_CODE AND Product_Code = @PRODUCT_CODE;
GO
-- The BSE scheme name of a fund with that registrar's scheme code and dividend flag.
CREATE PROCEDURE spGetBSEFundName @FundID, @FundRegiCode, @DivedentFlag, @FundName = NULL OUTPUT AS
SET @FundName = (SELECT SchemeName FROM BSESchemeMast WHERE FundID = @FundID AND RTASchemeCode = @FundRegiCode AND DiviReinvFlag = @DivedentFlag ORDER BY SchemeID LIMIT 1);
GO
CREATE PROCEDURE GetReinvesttag @fundname AS
SELECT SCHEME_CODE, DiviReinvFlag FROM BSESchemeMast WHERE SchemeName = @fundname ORDER BY SchemeID;
GO
CREATE PROCEDURE SP_GetISINDetails @FundID AS
SELECT FundID, SCHEME_CODE, SchemeName, ISIN FROM BSESchemeMast WHERE FundID = @FundID ORDER BY SchemeID;
GO
CREATE PROCEDURE GETFundNAV @FundID AS
SELECT FundID, NAV, NAVDate FROM FundLastNAV WHERE FundID = @FundID;
GO
-- The return over the year to the latest NAV, in per cent.
CREATE PROCEDURE spGetFundReturnValue @FundID AS
SELECT n.FundID, n.NAV, n.NAVDate, p.NAV AS YearAgoNAV, p.NAVDate AS YearAgoNAVDate, ROUND((n.NAV * 1.0 / p.NAV - 1) * 100, 2) AS OneYearReturn
FROM FundLastNAV n LEFT JOIN FundNAV p ON p.FundID = n.FundID
    AND p.NAVDate = (SELECT MAX(NAVDate) FROM FundNAV WHERE FundID = n.FundID AND NAVDate <= datetime(n.NAVDate, '-1 year'))
WHERE n.FundID = @FundID;
GO
CREATE PROCEDURE spFundData @FundId AS
SELECT f.FundID, f.FundName, n.NAV, n.NAVDate FROM FundMast f LEFT JOIN FundLastNAV n ON n.FundID = f.FundID WHERE f.FundID = @FundId;
GO
CREATE PROCEDURE spGetMarketValue @FundID, @FoliID, @ClieCode = NULL AS
SELECT ff.FoliID, ff.FundID, ff.Units, n.NAV, n.NAVDate, ff.Units * n.NAV AS MarketValue
FROM FolioFund ff LEFT JOIN FundLastNAV n ON n.FundID = ff.FundID WHERE ff.FundID = @FundID AND ff.FoliID = @FoliID;
GO
-- Tables of other areas that these procedures read: NSE orders are in nse.sql; funds, their NAVs
-- and the units a folio holds are in site.sql.
-- An NSE order placed online, its lines with it.
CREATE PROCEDURE spDeleteNSEPurchaseDetails @NSEOrderID AS
DELETE FROM NSE_OrderDeta WHERE NSEOrderID = @NSEOrderID;
DELETE FROM NSE_OrderMast WHERE NSEOrderID = @NSEOrderID;
