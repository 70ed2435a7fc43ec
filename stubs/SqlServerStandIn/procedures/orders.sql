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
