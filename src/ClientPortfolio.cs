/*
 * Reads client portfolio figures from SQL Server stored procedures and returns them as DataTables.
 * Each query method builds a command string of the form database.owner.procedure followed by
 * comma-separated integer arguments, passes it to the shared DataLib, and returns the table it
 * gets back. The three-argument GetClientPortfolioData calls ten of the total methods in a fixed
 * order and turns the first row of each result into one row of a ten-row summary table. The only
 * shared state is the DataLib reference set in the constructor, so an instance must be built with
 * a working DataLib before any query is made.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Bralerio.Shared.VMGold.Common;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    /// <summary>
    /// Every member reads from the database through dataLibrary, and no method keeps results
    /// between calls, so each call runs its procedure again.
    /// </summary>
    public class ClientPortfolio : IClientPortfolioDAL
    {
        /// <summary>
        /// Stays null until the constructor runs. If null is passed in, each query method throws
        /// NullReferenceException when it calls GetDataTable.
        /// </summary>
        DataLib dataLibrary = null;

        #region Constructor
        /// <summary>
        /// Only stores the given DataLib. The catch rethrows unchanged, so a failure here reaches
        /// the caller as it was.
        /// </summary>
        public ClientPortfolio(DataLib datalib)
        {
            try
            {
                dataLibrary = datalib;
            }
            catch
            {
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Gets the client portfolio of a group.
        /// </summary>
        /// <param name="dbName">string</param>
        /// <param name="grouID">int</param>
        /// <returns>data table</returns>

        public DataTable GetClientPortfolioData(string dbName, int grouID)
        {
            try
            {
                // With dbName "ClientDB", an owner of "dbo" and grouID 5, the text sent is
                // "ClientDB.dbo.spWEClientPortfolio 5". The procedure name and argument are parts
                // of one string, not a parameter collection.
                DataTable dt = dataLibrary.GetDataTable(dbName + "." + DBSettings.DBObjectOwner + ".spWEClientPortfolio " + grouID.ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught and thrown back to the caller. Other exception types
                // pass through without being caught.
                throw ex;
            }
        }
        public DataTable GetAMCData(string dbName, int foliID)
        {
            try
            {
                // Unlike the other queries, this one is keyed by a single folio id rather than by
                // group and member.
                DataTable dt = dataLibrary.GetDataTable(dbName + "." + DBSettings.DBObjectOwner + ".spAMCGet " + foliID.ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }

        public DataTable GetMembData(string dbName, int grouID)
        {
            try
            {
                // Passes only the group id. With dbName "ClientDB", owner "dbo" and group 5, the
                // text is "ClientDB . dbo.spMemberIDGet 5".
                DataTable dt = dataLibrary.GetDataTable(dbName + " . " + DBSettings.DBObjectOwner + ".spMemberIDGet " + grouID.ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }

        public DataTable GetFolioData(string dbName, int grouID, int membID)
        {
            try
            {
                // Group id comes first and member id second, separated by " , ". For example,
                // group 5 and member 12 give "... spCustFolioID 5 , 12".
                DataTable dt = dataLibrary.GetDataTable(dbName + " . " + DBSettings.DBObjectOwner + ".spCustFolioID " + grouID.ToString() + " , " + membID.ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }

        public DataTable GetFundData(string dbName, int grouID, int foliID)
        {
            try
            {
                // Arguments go in group-then-folio order. Swapping them would pass the folio id
                // where the procedure expects the group.
                DataTable dt = dataLibrary.GetDataTable(dbName + " . " + DBSettings.DBObjectOwner + ".spFundGet " + grouID.ToString() + "," + foliID.ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }

        public DataTable GetMutualFundPortfolio(string dbName, int groupID, int membID)
        {
            try
            {
                // Each total query from here on takes group id then member id. The summary method
                // reads column 0 of the first row as the amount and column 1 as the as-on date.
                DataTable dt = dataLibrary.GetDataTable(dbName + "." + DBSettings.DBObjectOwner + ".spGetMutualFundPortfolioInfo " + groupID.ToString() + "," + membID.ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }

        public DataTable GetLifeInsurancePortfolio(string dbName, int groupID, int membID)
        {
            try
            {
                // The summary method reads the amount from the "Total" column of this result's
                // first row.
                DataTable dt = dataLibrary.GetDataTable(dbName + "." + DBSettings.DBObjectOwner + ".spGetLifeInsuPolicySum " + groupID.ToString() + "," + membID.ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Get NL health insurance 
        /// </summary>

        public DataTable GetHealthInsurancePortfolio(string dbName, int groupID, int membID)
        {
            try
            {
                // Like the life-insurance query, its result is read by the "Total" column name,
                // not by position.
                DataTable dt = dataLibrary.GetDataTable(dbName + "." + DBSettings.DBObjectOwner + ".spNLHealthTotalLifeCoverGet " + groupID.ToString() + "," + membID.ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Get NL other insurance 
        /// </summary>

        public DataTable GetOtherInsurancePortfolio(string dbName, int groupID, int membID)
        {
            try
            {
                // The summary reads only the "Total" column of the first row here, and no date.
                DataTable dt = dataLibrary.GetDataTable(dbName + "." + DBSettings.DBObjectOwner + ".spNLOtherInsuTotalLifeCoverGet " + groupID.ToString() + "," + membID.ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }

        public DataTable GetInvestmentTypeWiseTotal(string dbName, int groupID, int membID, InvestmentType investmentType)
        {
            try
            {
                // Convert.ToInt32 sends the enum's underlying integer, so the procedure receives
                // the number behind the InvestmentType member, not its name. The summary calls
                // this twice, for FixedDepositAndBonds and RecurringDeposits.
                DataTable dt = dataLibrary.GetDataTable(dbName + "." + DBSettings.DBObjectOwner + ".spOtherInvestmentTypeWiseTotalGet " + groupID.ToString() + "," + membID.ToString() + "," + Convert.ToInt32(investmentType).ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }

        public DataTable GetPPFTotal(string dbName, int groupID, int membID)
        {
            try
            {
                // The summary reads the amount by the "Total" column name and the date from column
                // index 1.
                DataTable dt = dataLibrary.GetDataTable(dbName + "." + DBSettings.DBObjectOwner + ".spPPFTotalGet " + groupID.ToString() + "," + membID.ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }

        public DataTable GetBullionTotal(string dbName, int groupID, int membID)
        {
            try
            {
                // Its result is read the same way as the PPF total: amount from "Total", date from
                // column index 1.
                DataTable dt = dataLibrary.GetDataTable(dbName + "." + DBSettings.DBObjectOwner + ".spBullionTotalGet " + groupID.ToString() + "," + membID.ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }

        public DataTable GetUlipFundTotal(string dbName, int groupID, int membID)
        {
            try
            {
                // The summary expects the amount in column 0 and a date-convertible value in
                // column 1.
                DataTable dt = dataLibrary.GetDataTable(dbName + "." + DBSettings.DBObjectOwner + ".spUlipFundValueTotalGet " + groupID.ToString() + "," + membID.ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }

        public DataTable GetStockMarketValueTotal(string dbName, int groupID, int membID)
        {
            try
            {
                // The first row should hold the market value in column 0 and the date it refers to
                // in column 1.
                DataTable dt = dataLibrary.GetDataTable(dbName + "." + DBSettings.DBObjectOwner + ".spStockTotalMarketValueGet " + groupID.ToString() + "," + membID.ToString());
                return dt;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds a fixed summary with exactly ten rows in this order: stocks, mutual funds, ULIP,
        /// bullion, PPF, FDs and bonds, recurring deposits, life, health, other insurance. A row is
        /// added even when its procedure returns nothing. Such a row keeps its ID, description and
        /// Type, and leaves AsOn and Amount as DBNull.
        /// </summary>
        public DataTable GetClientPortfolioData(string dbName, int groupID, int membID)
        {
            // Declared outside the try so the table can be returned after it. The catch only
            // rethrows, so a caller never receives a partly filled table.
            DataTable dtClientPortfolio = null;
            DataTable dtTemp = null;
            try
            {
                // Column names and types set the shape callers read. Amount is double and Type is
                // char, so values assigned later are converted to these types.
                dtClientPortfolio = new DataTable();
                dtClientPortfolio.Columns.Add("AssetClassID", typeof(int));
                dtClientPortfolio.Columns.Add("AssetClassDesc", typeof(string));
                dtClientPortfolio.Columns.Add("AsOn", typeof(string));
                dtClientPortfolio.Columns.Add("Amount", typeof(double));
                dtClientPortfolio.Columns.Add("Type", typeof(char));

                DataRow dsRow = dtClientPortfolio.NewRow();
                //Stocks.
                dtTemp = GetStockMarketValueTotal(dbName, groupID, membID);
                // Each block follows the same steps: run one query, create a new row, set the
                // fixed ID and label, copy values from the first result row if there is one, then
                // add the row.
                dsRow = dtClientPortfolio.NewRow();
                dsRow["AssetClassID"] = AssetClassID.Stock;
                dsRow["AssetClassDesc"] = "Value of Stocks";
                // Only Rows[0] is read. Any further rows the procedure returns are ignored.
                if (dtTemp.Rows.Count > 0)
                {
                    // A DBNull cell turns into an empty string through ToString, so null dates and
                    // amounts are skipped instead of reaching Convert. A non-date value that is
                    // not empty would make Convert.ToDateTime throw FormatException. "dd-MMM-yyyy"
                    // gives a two-digit day, a month abbreviation from the current culture and a
                    // four-digit year, all wrapped as "(as on ...)".
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0][1].ToString()))
                    {
                        dsRow["AsOn"] = "(as on " + Convert.ToDateTime(dtTemp.Rows[0][1]).ToString("dd-MMM-yyyy") + ")";
                    }
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0][0].ToString()))
                    {
                        // A non-empty value that cannot be parsed as a number throws
                        // FormatException here and ends the whole summary.
                        dsRow["Amount"] = Convert.ToDouble(dtTemp.Rows[0][0]);
                    }
                }
                // The first seven rows carry 'W' and the three insurance rows carry 'I'. Callers
                // can split the table on this column.
                dsRow["Type"] = 'W';
                dtClientPortfolio.Rows.Add(dsRow);
                // Empties the fetched table after its values are copied. The next query assigns
                // dtTemp a new table in any case.
                dtTemp.Rows.Clear();
                dsRow = null;

                //Mutual Fund Portfolio.
                dtTemp = GetMutualFundPortfolio(dbName, groupID, membID);
                dsRow = dtClientPortfolio.NewRow();
                dsRow["AssetClassID"] = AssetClassID.MutualFund;
                dsRow["AssetClassDesc"] = "Fund Value of Mutual Fund Portfolio";
                if (dtTemp.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0][1].ToString()))
                    {
                        dsRow["AsOn"] = "(as on " + Convert.ToDateTime(dtTemp.Rows[0][1]).ToString("dd-MMM-yyyy") + ")";
                    }
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0][0].ToString()))
                    {
                        dsRow["Amount"] = Convert.ToDouble(dtTemp.Rows[0][0]);
                    }
                }
                dsRow["Type"] = 'W';
                dtClientPortfolio.Rows.Add(dsRow);
                dtTemp.Rows.Clear();
                dsRow = null;

                //Ulip Fund Portfolio.
                dtTemp = GetUlipFundTotal(dbName, groupID, membID);
                dsRow = dtClientPortfolio.NewRow();
                dsRow["AssetClassID"] = AssetClassID.ULIPPolicies;
                dsRow["AssetClassDesc"] = "Fund Value of ULIP policies";
                if (dtTemp.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0][1].ToString()))
                    {
                        dsRow["AsOn"] = "(as on " + Convert.ToDateTime(dtTemp.Rows[0][1]).ToString("dd-MMM-yyyy") + ")";
                    }
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0][0].ToString()))
                    {
                        dsRow["Amount"] = Convert.ToDouble(dtTemp.Rows[0][0]);
                    }
                }
                dsRow["Type"] = 'W';
                dtClientPortfolio.Rows.Add(dsRow);
                dtTemp.Rows.Clear();
                dsRow = null;

                //Bullion.
                dtTemp = GetBullionTotal(dbName, groupID, membID);
                dsRow = dtClientPortfolio.NewRow();
                dsRow["AssetClassID"] = AssetClassID.Bullion;
                dsRow["AssetClassDesc"] = "Estimated Value of Bullion";
                if (dtTemp.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0][0].ToString()))
                    {
                        // The null check looks at column index 0, but the amount is read by the
                        // column name "Total".
                        dsRow["Amount"] = Convert.ToDouble(dtTemp.Rows[0]["Total"]);
                    }
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0][1].ToString()))
                    {
                        dsRow["AsOn"] = "(as on " + Convert.ToDateTime(dtTemp.Rows[0][1]).ToString("dd-MMM-yyyy") + ")";
                    }
                }
                dsRow["Type"] = 'W';
                dtClientPortfolio.Rows.Add(dsRow);
                dtTemp.Rows.Clear();
                dsRow = null;

                //PPF Total.
                dtTemp = GetPPFTotal(dbName, groupID, membID);
                dsRow = dtClientPortfolio.NewRow();
                dsRow["AssetClassID"] = AssetClassID.PPF;
                dsRow["AssetClassDesc"] = "Balance in PPF Account";
                if (dtTemp.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0][0].ToString()))
                    {
                        // Same read pattern as bullion: a positional check, then the value read by
                        // name, then the date from column 1.
                        dsRow["Amount"] = Convert.ToDouble(dtTemp.Rows[0]["Total"]);
                    }
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0][1].ToString()))
                    {
                        dsRow["AsOn"] = "(as on " + Convert.ToDateTime(dtTemp.Rows[0][1]).ToString("dd-MMM-yyyy") + ")";
                    }
                }
                dsRow["Type"] = 'W';
                dtClientPortfolio.Rows.Add(dsRow);
                dtTemp.Rows.Clear();
                dsRow = null;

                //Fixed Deposits and Bonds. 
                dtTemp = GetInvestmentTypeWiseTotal(dbName, groupID, membID, InvestmentType.FixedDepositAndBonds);
                dsRow = dtClientPortfolio.NewRow();
                dsRow["AssetClassID"] = AssetClassID.FDANDBonds;
                dsRow["AssetClassDesc"] = "Investments in FDs, Bonds etc";
                // Type is set before the row check here, unlike the earlier blocks, but it is
                // still always set.
                dsRow["Type"] = 'W';
                if (dtTemp.Rows.Count > 0)
                {
                    // AsOn gets fixed text instead of a date, and it is set whenever the procedure
                    // returned at least one row, even if Total is null.
                    dsRow["AsOn"] = "(Purchase value)";
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Total"].ToString()))
                    {
                        dsRow["Amount"] = Convert.ToDouble(dtTemp.Rows[0]["Total"]);
                    }
                }
                dtClientPortfolio.Rows.Add(dsRow);
                dsRow = null;

                //Recurring Deposits.
                dtTemp = GetInvestmentTypeWiseTotal(dbName, groupID, membID, InvestmentType.RecurringDeposits);
                dsRow = dtClientPortfolio.NewRow();
                dsRow["AssetClassID"] = AssetClassID.RecurringDeposit;
                dsRow["AssetClassDesc"] = "Savings in Recurring Deposits";
                dsRow["Type"] = 'W';
                if (dtTemp.Rows.Count > 0)
                {
                    // Follows the same rule as the FD row, with a different fixed label. An empty
                    // result leaves AsOn as DBNull.
                    dsRow["AsOn"] = "(Invested amount)";
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Total"].ToString()))
                    {
                        dsRow["Amount"] = Convert.ToDouble(dtTemp.Rows[0]["Total"]);
                    }
                }
                dtClientPortfolio.Rows.Add(dsRow);
                dsRow = null;


                //LifeInsurance
                dtTemp = GetLifeInsurancePortfolio(dbName, groupID, membID);
                dsRow = dtClientPortfolio.NewRow();
                dsRow["AssetClassID"] = AssetClassID.LifeInsurance;
                dsRow["AssetClassDesc"] = "Life Insurance Cover";
                // Insurance rows never set AsOn, so that column stays DBNull for all three.
                dsRow["Type"] = 'I';
                if (dtTemp.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Total"].ToString()))
                    {
                        dsRow["Amount"] = Convert.ToDouble(dtTemp.Rows[0]["Total"]);
                    }
                }
                dtClientPortfolio.Rows.Add(dsRow);
                dsRow = null;

                //Health Insurance
                dtTemp = GetHealthInsurancePortfolio(dbName, groupID, membID);
                dsRow = dtClientPortfolio.NewRow();
                dsRow["AssetClassID"] = AssetClassID.HealthInsuranceCover;
                dsRow["AssetClassDesc"] = "Health Insurance Cover";
                dsRow["Type"] = 'I';
                if (dtTemp.Rows.Count > 0)
                {
                    // A null Total leaves Amount as DBNull rather than zero, so readers of this
                    // table must handle DBNull.
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Total"].ToString()))
                    {
                        dsRow["Amount"] = Convert.ToDouble(dtTemp.Rows[0]["Total"]);
                    }
                }
                dtClientPortfolio.Rows.Add(dsRow);
                dsRow = null;

                //Other Insurance
                dtTemp = GetOtherInsurancePortfolio(dbName, groupID, membID);
                dsRow = dtClientPortfolio.NewRow();
                dsRow["AssetClassID"] = AssetClassID.OtherInsurance;
                dsRow["AssetClassDesc"] = "Other Insurance Cover";
                dsRow["Type"] = 'I';
                if (dtTemp.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Total"].ToString()))
                    {
                        // Same read as the life and health rows. Only the "Total" value of the
                        // first row counts.
                        dsRow["Amount"] = Convert.ToDouble(dtTemp.Rows[0]["Total"]);
                    }
                }
                dtClientPortfolio.Rows.Add(dsRow);
                dsRow = null;
            }
            catch
            {
                // Any exception from a query method or a conversion is rethrown unchanged, and the
                // table built so far is dropped.
                throw;
            }
            // Reached only when all ten queries and conversions succeed, so the returned table
            // always has all ten rows in the order they were added.
            return dtClientPortfolio;
        }
    }
}
