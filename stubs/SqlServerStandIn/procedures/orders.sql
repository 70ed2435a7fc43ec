-- BSE lump-sum orders, order confirmation and status, schemes and funds.
-- The BSE scheme master: one row per scheme code, the transaction type it serves (P purchase,
-- R redemption, I SIP and systematic plans), its AMC, its unique number and minimum amount.
CREATE TABLE BSESchemeMast (SchemeID INTEGER PRIMARY KEY, SCHEME_CODE VARCHAR(50), SchemeName VARCHAR(500), TranType VARCHAR(10), AMCCode VARCHAR(100), UNIQUE_NO INT, MinAmount DECIMAL(18,2));
GO
CREATE PROCEDURE spGetBSESchemeDetails @Type, @BSEAMCCode, @UniqueNo, @Amount, @ConsiderPrevDayNav = 0 AS
SELECT SCHEME_CODE, SchemeName, UNIQUE_NO, MinAmount FROM BSESchemeMast
WHERE TranType = @Type AND AMCCode = @BSEAMCCode AND UNIQUE_NO = CAST(@UniqueNo AS INTEGER) AND MinAmount <= CAST(@Amount AS REAL)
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
CREATE PROCEDURE InsertPurchaseOrder @OrderID OUTPUT, @CreaBy, @ModiBy, @CustRegiID, @EUIN, @PurchaseType, @ClieOrderId OUTPUT, @OrderSource, @Mode, @LogiDetaID, @BankAccountNo AS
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
    @AmountInvested, @SchemeCode, @EUIN, @PurchaseType, @ClieOrderId OUTPUT, @Units, @OldSchemeName, @AllRedeem = NULL, @UniqNo, @SaleChanID, @DistID,
    @EditedSubBrokCode, @EditedSubBrokARN, @PrevDayNav AS
INSERT INTO PurchaseDetails (OrderID, CustRegiID, CreaBy, ModiBy, AMCID, FundID, DiviOptionID, FoliNumb, SweepFundID, AmountInvested, SchemeCode, EUIN,
    PurchaseType, Units, OldSchemeName, AllRedeem, UniqNo, SaleChanID, DistID, EditedSubBrokCode, EditedSubBrokARN, PrevDayNav)
VALUES (@OrderID, @CustRegiID, @CreaBy, @ModiBy, @AMCID, @FundID, @DiviOptionID, @FoliNumb, @SweepFundID, @AmountInvested, @SchemeCode, @EUIN,
    @PurchaseType, @Units, @OldSchemeName, @AllRedeem, @UniqNo, @SaleChanID, @DistID, @EditedSubBrokCode, @EditedSubBrokARN, @PrevDayNav);
SET @ClieOrderId = (SELECT ClieOrderID FROM PurchaseOrder WHERE OrderID = @OrderID);
GO
CREATE PROCEDURE GetPurchaseDetails @CustRegiId, @MembiD, @CallFrom, @GroupID = NULL AS
SELECT * FROM PurchaseLines WHERE CustRegiID = @CustRegiId ORDER BY OrderID, OrderDetaID;
GO
CREATE PROCEDURE GetPurchaseDetailsWmpro @CustRegiId, @MembiD, @CallFrom, @GroupID, @ClieCode AS
SELECT * FROM PurchaseLines WHERE CustRegiID = @CustRegiId AND ClieCode = @ClieCode ORDER BY OrderID, OrderDetaID;
GO
CREATE PROCEDURE GetPurchaseDetailsByOrderID @OrderID AS
SELECT * FROM PurchaseLines WHERE OrderID = @OrderID ORDER BY OrderDetaID;
GO
-- OrderId 0 gives every order of the customer.
CREATE PROCEDURE GetPurchaseDetailsHistory @CustRegiID, @MembiD, @OrderId AS
SELECT * FROM PurchaseLines WHERE CustRegiID = @CustRegiID AND (@OrderId = 0 OR OrderID = @OrderId) ORDER BY OrderID, OrderDetaID;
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
-- The lines of a group's orders numbered from 1, those from fromPage to tillPage. The filter and
-- order-by texts are SQL Server text the stand-in does not run.
CREATE PROCEDURE spGetBSEOrderByInvestor @GrouID, @fromPage, @tillPage, @FilertCondition, @Orderbyclause AS
SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY OrderID, OrderDetaID) AS RowNo, * FROM PurchaseLines WHERE GrouID = @GrouID)
WHERE RowNo BETWEEN @fromPage AND @tillPage ORDER BY RowNo;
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
