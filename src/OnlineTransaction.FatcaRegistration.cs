/*
 * Saves a table of tax-registration rows to the database, one stored procedure call per row, and
 * reads back a mandate list for a group. SaveFatcaRegistration walks the rows and copies 72 named
 * columns of each row into SqlParameter objects. It passes them to dataLibrary.ExecuteNonQuery
 * against spSaveBSEFatcaDetails. GetMandateListForEcr builds a command text that names
 * spBseMandateDetails with the group id appended, and returns whatever dataLibrary.GetDataTable
 * yields for it. Both methods build the procedure name from dataLibrary.DBInUse and
 * DBSettings.DBObjectOwner, so both target the database and owner those values give. Neither
 * method keeps state between calls.
 */
using System;
using System.Data;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using System.Data.SqlClient;


namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MFWE
{
    public partial class OnlineTransaction : IOnlineTransactionDAL
    {

/// <summary>
/// Returns true whenever no exception escapes, including when the table is null or has no rows, so
/// true means only that nothing failed, not that anything was written. The table must carry every
/// column read below, spelled exactly as written. The DataRow indexer throws for a missing column
/// name, and that aborts the call from that row on.
/// </summary>
public Boolean SaveFatcaRegistration(DataTable customeFatcaDetails)
        {
            #region Input Parameter

         
            // Any exception raised inside, whether from a missing column, a failed value
            // conversion or the database call, is caught below and thrown on to the caller, so the
            // method never returns false.
            try
            {
                #region Procedure Call
              
                // A null table is treated like an empty one: nothing is sent and the method still
                // falls through to return true.
                if (customeFatcaDetails != null)
                {
                   
                    // With zero rows the loop below would do nothing anyway, so this check only
                    // skips straight to the true result.
                    if (customeFatcaDetails.Rows.Count > 0)
                    {

                        // Each row is sent in its own ExecuteNonQuery call. The method opens no
                        // transaction around the loop itself, so rows sent before a failing row
                        // have already been passed to the database when the exception leaves the
                        // loop.
                        foreach (DataRow dr in customeFatcaDetails.Rows)
                        {
                            IDbDataParameter[] commandParameterlist =null;
                              // A fresh array is built for every row, so parameter objects are
                              // never reused across calls. Slots 0 to 71 are each filled below.
                              // Adding a parameter means raising this size and using the next free
                              // index, or the assignment throws IndexOutOfRangeException.
                              commandParameterlist = new IDbDataParameter[72];
                              // Parameter names on the left and column names on the right often
                              // differ, for example @TaxStatID is filled from TaxStatus and
                              // @PlacOfBirt from PO_BIR_INC. Renaming either side means changing
                              // the matching string here.
                              commandParameterlist[0] = new SqlParameter("@MembId", System.Data.SqlDbType.Int);
                              // Every value is passed as a string from ToString(). A DBNull cell
                              // becomes an empty string, and SqlClient converts the string to the
                              // declared SqlDbType when the command runs. For Int parameters like
                              // this one, the cell must therefore hold digit text such as "1042";
                              // an empty or non-numeric cell makes the conversion throw during the
                              // call.
                              commandParameterlist[0].Value = dr["MembID"].ToString();
                              commandParameterlist[0].Direction = System.Data.ParameterDirection.Input;

                              // Same string-to-Int rule as @MembId: the TaxStatus column must hold
                              // integer text.
                              commandParameterlist[1] = new SqlParameter("@TaxStatID", System.Data.SqlDbType.Int);
                              commandParameterlist[1].Value = dr["TaxStatus"].ToString();
                              commandParameterlist[1].Direction = System.Data.ParameterDirection.Input;
                                
                              // VarChar parameters declared with size 50 send at most 50
                              // characters of the value to the server, so longer column text is
                              // cut at that length.
                              commandParameterlist[2] = new SqlParameter("@PlacOfBirt", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[2].Value = dr["PO_BIR_INC"].ToString();
                              commandParameterlist[2].Direction = System.Data.ParameterDirection.Input;
                              
                              commandParameterlist[3] = new SqlParameter("@CounOfBirt", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[3].Value = dr["CO_BIR_INC"].ToString();
                              commandParameterlist[3].Direction = System.Data.ParameterDirection.Input;
                              

                              // The first tax-residency set comes from the CounOfTaxResi, TaxRefID
                              // and TaxRefIDType columns. Sets 2 and 3 follow at slots 12 to 17
                              // and set 4 at slots 66 to 68.
                              commandParameterlist[4] = new SqlParameter("@CounOfTaxResi", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[4].Value = dr["CounOfTaxResi"].ToString();
                              commandParameterlist[4].Direction = System.Data.ParameterDirection.Input;


                              commandParameterlist[5] = new SqlParameter("@TaxRefID", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[5].Value = dr["TaxRefID"].ToString();
                              commandParameterlist[5].Direction = System.Data.ParameterDirection.Input;
                             
                              commandParameterlist[6] = new SqlParameter("@TaxRefIDType", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[6].Value = dr["TaxRefIDType"].ToString();
                              commandParameterlist[6].Direction = System.Data.ParameterDirection.Input;
                             
                              
                              // The NET_WORTH column goes in as text under a VarChar type, so no
                              // numeric conversion happens on this side.
                              commandParameterlist[7] = new SqlParameter("@NetWort", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[7].Value = dr["NET_WORTH"].ToString();
                              commandParameterlist[7].Direction = System.Data.ParameterDirection.Input;
                              
                              // NW_DATE feeds two parameters: this Date one and @NW_DATE at slot
                              // 21 as DateTime. Unlike UBO_DOB, there is no empty-string check
                              // here, so the column must hold text convertible to a date.
                              commandParameterlist[8] = new SqlParameter("@NetWortAson", System.Data.SqlDbType.Date);
                              commandParameterlist[8].Value = dr["NW_DATE"].ToString();
                              commandParameterlist[8].Direction = System.Data.ParameterDirection.Input;
                             
                              
                              commandParameterlist[9] = new SqlParameter("@IsPoliExpo", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[9].Value = dr["IsPoliExpo"].ToString();
                              commandParameterlist[9].Direction = System.Data.ParameterDirection.Input;
                              

                              // @Incsou is filled from the SRCE_WEAL column; the names do not
                              // match, so keep both strings in step when renaming.
                              commandParameterlist[10] = new SqlParameter("@Incsou", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[10].Value = dr["SRCE_WEAL"].ToString();
                              commandParameterlist[10].Direction = System.Data.ParameterDirection.Input;
                             

                              // Another Int parameter, so IncSlab must hold integer text for the
                              // conversion to succeed.
                              commandParameterlist[11] = new SqlParameter("@IncSlab", System.Data.SqlDbType.Int);
                              commandParameterlist[11].Value = dr["IncSlab"].ToString();
                              commandParameterlist[11].Direction = System.Data.ParameterDirection.Input;

                              // Second tax-residency set, in the order ID, ID type, country; the
                              // fourth set at slots 66 to 68 is laid out country first.
                              commandParameterlist[12] = new SqlParameter("@TaxRefID2", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[12].Value = dr["TaxRefID2"].ToString();
                              commandParameterlist[12].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[13] = new SqlParameter("@TaxRefIDType2", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[13].Value = dr["TaxRefIDType2"].ToString();
                              commandParameterlist[13].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[14] = new SqlParameter("@CounTaxResi2", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[14].Value = dr["CounTaxResi2"].ToString();
                              commandParameterlist[14].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[15] = new SqlParameter("@TaxRefID3", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[15].Value = dr["TaxRefID3"].ToString();
                              commandParameterlist[15].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[16] = new SqlParameter("@TaxRefIDType3", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[16].Value = dr["TaxRefIDType3"].ToString();
                              commandParameterlist[16].Direction = System.Data.ParameterDirection.Input;
                             
                              commandParameterlist[17] = new SqlParameter("@CounTaxResi3", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[17].Value = dr["CounTaxResi3"].ToString();
                              commandParameterlist[17].Direction = System.Data.ParameterDirection.Input;
                              // From here to slot 65, the parameter names repeat the column names
                              // as-is, apart from @OccuCode and @OccuType, which read OCC_CODE and
                              // OCC_TYPE.
                              commandParameterlist[18] = new SqlParameter("@DATA_SRC", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[18].Value = dr["DATA_SRC"].ToString();
                              commandParameterlist[18].Direction = System.Data.ParameterDirection.Input;
                              commandParameterlist[19] = new SqlParameter("@ADDR_TYPE", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[19].Value = dr["ADDR_TYPE"].ToString();
                              commandParameterlist[19].Direction = System.Data.ParameterDirection.Input;
                              commandParameterlist[20] = new SqlParameter("@CORP_SERVS", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[20].Value = dr["CORP_SERVS"].ToString();
                              commandParameterlist[20].Direction = System.Data.ParameterDirection.Input;
                              // The same NW_DATE text as slot 8, sent again, this time typed as
                              // DateTime.
                              commandParameterlist[21] = new SqlParameter("@NW_DATE", System.Data.SqlDbType.DateTime);
                              commandParameterlist[21].Value = dr["NW_DATE"].ToString();
                              commandParameterlist[21].Direction = System.Data.ParameterDirection.Input;
                              // The parameter names here differ from the column names OCC_CODE and
                              // OCC_TYPE, unlike the slots around them.
                              commandParameterlist[22] = new SqlParameter("@OccuCode", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[22].Value = dr["OCC_CODE"].ToString();
                              commandParameterlist[22].Direction = System.Data.ParameterDirection.Input;
                              commandParameterlist[23] = new SqlParameter("@OccuType", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[23].Value = dr["OCC_TYPE"].ToString();
                              commandParameterlist[23].Direction = System.Data.ParameterDirection.Input;
                              commandParameterlist[24] = new SqlParameter("@EXEMP_CODE", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[24].Value = dr["EXEMP_CODE"].ToString();
                              commandParameterlist[24].Direction = System.Data.ParameterDirection.Input;
                              commandParameterlist[25] = new SqlParameter("@FFI_DRNFE", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[25].Value = dr["FFI_DRNFE"].ToString();
                              commandParameterlist[25].Direction = System.Data.ParameterDirection.Input;
                              commandParameterlist[26] = new SqlParameter("@GIIN_NO", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[26].Value = dr["GIIN_NO"].ToString();
                              commandParameterlist[26].Direction = System.Data.ParameterDirection.Input;
                              commandParameterlist[27] = new SqlParameter("@SPR_ENTITY", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[27].Value = dr["SPR_ENTITY"].ToString();
                              commandParameterlist[27].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[28] = new SqlParameter("@GIIN_NA", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[28].Value = dr["GIIN_NA"].ToString();
                              commandParameterlist[28].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[29] = new SqlParameter("@GIIN_EXEMC", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[29].Value = dr["GIIN_EXEMC"].ToString();
                              commandParameterlist[29].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[30] = new SqlParameter("@NFFE_CATG", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[30].Value = dr["NFFE_CATG"].ToString();
                              commandParameterlist[30].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[31] = new SqlParameter("@ACT_NFE_SC", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[31].Value = dr["ACT_NFE_SC"].ToString();
                              commandParameterlist[31].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[32] = new SqlParameter("@NATURE_BUS", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[32].Value = dr["NATURE_BUS"].ToString();
                              commandParameterlist[32].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[33] = new SqlParameter("@REL_LISTED", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[33].Value = dr["REL_LISTED"].ToString();
                              commandParameterlist[33].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[34] = new SqlParameter("@EXCH_NAME", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[34].Value = dr["EXCH_NAME"].ToString();
                              commandParameterlist[34].Direction = System.Data.ParameterDirection.Input;

                              // The UBO_ columns from slot 35 to slot 62 are all passed through
                              // the same way, as VarChar(50) text, apart from the date at slot 52.
                              commandParameterlist[35] = new SqlParameter("@UBO_APPL", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[35].Value = dr["UBO_APPL"].ToString();
                              commandParameterlist[35].Direction = System.Data.ParameterDirection.Input;

                              // UBO_COUNT is sent as text under VarChar, even though the name
                              // suggests a count, so no integer conversion happens on this side.
                              commandParameterlist[36] = new SqlParameter("@UBO_COUNT", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[36].Value = dr["UBO_COUNT"].ToString();
                              commandParameterlist[36].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[37] = new SqlParameter("@UBO_NAME", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[37].Value = dr["UBO_NAME"].ToString();
                              commandParameterlist[37].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[38] = new SqlParameter("@UBO_PAN", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[38].Value = dr["UBO_PAN"].ToString();
                              commandParameterlist[38].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[39] = new SqlParameter("@UBO_NATION", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[39].Value = dr["UBO_NATION"].ToString();
                              commandParameterlist[39].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[40] = new SqlParameter("@UBO_ADD1", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[40].Value = dr["UBO_ADD1"].ToString();
                              commandParameterlist[40].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[41] = new SqlParameter("@UBO_ADD2", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[41].Value = dr["UBO_ADD2"].ToString();
                              commandParameterlist[41].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[42] = new SqlParameter("@UBO_ADD3", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[42].Value = dr["UBO_ADD3"].ToString();
                              commandParameterlist[42].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[43] = new SqlParameter("@UBO_CITY", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[43].Value = dr["UBO_CITY"].ToString();
                              commandParameterlist[43].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[44] = new SqlParameter("@UBO_PIN", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[44].Value = dr["UBO_PIN"].ToString();
                              commandParameterlist[44].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[45] = new SqlParameter("@UBO_STATE", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[45].Value = dr["UBO_STATE"].ToString();
                              commandParameterlist[45].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[46] = new SqlParameter("@UBO_CNTRY", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[46].Value = dr["UBO_CNTRY"].ToString();
                              commandParameterlist[46].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[47] = new SqlParameter("@UBO_ADD_TY", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[47].Value = dr["UBO_ADD_TY"].ToString();
                              commandParameterlist[47].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[48] = new SqlParameter("@UBO_CTR", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[48].Value = dr["UBO_CTR"].ToString();
                              commandParameterlist[48].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[49] = new SqlParameter("@UBO_TIN", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[49].Value = dr["UBO_TIN"].ToString();
                              commandParameterlist[49].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[50] = new SqlParameter("@UBO_ID_TY", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[50].Value = dr["UBO_ID_TY"].ToString();
                              commandParameterlist[50].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[51] = new SqlParameter("@UBO_COB", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[51].Value = dr["UBO_COB"].ToString();
                              commandParameterlist[51].Direction = System.Data.ParameterDirection.Input;

                              // This is the only parameter whose empty value is mapped to DBNull.
                              // An empty or DBNull cell therefore reaches the procedure as SQL
                              // NULL, instead of an empty string that would fail conversion to
                              // DateTime.
                              commandParameterlist[52] = new SqlParameter("@UBO_DOB", System.Data.SqlDbType.DateTime);
                              // DBNull.ToString() returns an empty string, so this one comparison
                              // covers both a DBNull cell and a cell holding an empty string.
                              if (dr["UBO_DOB"].ToString() == "")
                              {
                                  commandParameterlist[52].Value = System.DBNull.Value;
                              }
                              else
                              {
                                  // Non-empty text is left for SqlClient to convert to DateTime
                                  // when the command runs, so it must be in a form that conversion
                                  // accepts.
                                  commandParameterlist[52].Value = dr["UBO_DOB"].ToString();
                              }
                              commandParameterlist[52].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[53] = new SqlParameter("@UBO_GENDER", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[53].Value = dr["UBO_GENDER"].ToString();
                              commandParameterlist[53].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[54] = new SqlParameter("@UBO_FR_NAM", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[54].Value = dr["UBO_FR_NAM"].ToString();
                              commandParameterlist[54].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[55] = new SqlParameter("@UBO_OCC", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[55].Value = dr["UBO_OCC"].ToString();
                              commandParameterlist[55].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[56] = new SqlParameter("@UBO_OCC_TY", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[56].Value = dr["UBO_OCC_TY"].ToString();
                              commandParameterlist[56].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[57] = new SqlParameter("@UBO_TEL", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[57].Value = dr["UBO_TEL"].ToString();
                              commandParameterlist[57].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[58] = new SqlParameter("@UBO_MOBILE", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[58].Value = dr["UBO_MOBILE"].ToString();
                              commandParameterlist[58].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[59] = new SqlParameter("@UBO_CODE", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[59].Value = dr["UBO_CODE"].ToString();
                              commandParameterlist[59].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[60] = new SqlParameter("@UBO_HOL_PC", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[60].Value = dr["UBO_HOL_PC"].ToString();
                              commandParameterlist[60].Direction = System.Data.ParameterDirection.Input;
                              
                              // SDF_FLAG is sent as VarChar(50) text, unlike StatFlag at slot 71,
                              // which is an Int.
                              commandParameterlist[61] = new SqlParameter("@SDF_FLAG", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[61].Value = dr["SDF_FLAG"].ToString();
                              commandParameterlist[61].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[62] = new SqlParameter("@UBO_DF", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[62].Value = dr["UBO_DF"].ToString();
                              commandParameterlist[62].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[63] = new SqlParameter("@AADHAAR_RP", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[63].Value = dr["AADHAAR_RP"].ToString();
                              commandParameterlist[63].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[64] = new SqlParameter("@NEW_CHANGE", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[64].Value = dr["NEW_CHANGE"].ToString();
                              commandParameterlist[64].Direction = System.Data.ParameterDirection.Input;

                              // The LOG_NAME column travels with each row, so every row in the
                              // table can carry its own value.
                              commandParameterlist[65] = new SqlParameter("@LOG_NAME", System.Data.SqlDbType.VarChar, 50);
                              commandParameterlist[65].Value = dr["LOG_NAME"].ToString();
                              commandParameterlist[65].Direction = System.Data.ParameterDirection.Input;
                          
                              // The fourth tax-residency set is filled in the order country, type,
                              // ID, the reverse of sets 2 and 3. The names, not the slot numbers,
                              // tie each value to its column.
                              commandParameterlist[66] = new SqlParameter("@CounTaxResi4", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[66].Value = dr["CounTaxResi4"].ToString();
                              commandParameterlist[66].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[67] = new SqlParameter("@TaxRefIDType4", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[67].Value = dr["TaxRefIDType4"].ToString();
                              commandParameterlist[67].Direction = System.Data.ParameterDirection.Input;

                              commandParameterlist[68] = new SqlParameter("@TaxRefID4", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[68].Value = dr["TaxRefID4"].ToString();
                              commandParameterlist[68].Direction = System.Data.ParameterDirection.Input; 

                              commandParameterlist[69] = new SqlParameter("@IndiType", System.Data.SqlDbType.VarChar,50);
                              commandParameterlist[69].Value = dr["IndiType"].ToString();
                              commandParameterlist[69].Direction = System.Data.ParameterDirection.Input;

                              // This is the only text parameter sized 1000, so up to 1000
                              // characters of the ResponseMessage column are sent, against 50
                              // everywhere else.
                              commandParameterlist[70] = new SqlParameter("@RespMess", System.Data.SqlDbType.VarChar,1000);
                              commandParameterlist[70].Value = dr["ResponseMessage"].ToString();
                              commandParameterlist[70].Direction = System.Data.ParameterDirection.Input;

                              // The last slot, index 71, fills the array declared with 72 entries.
                              // StatFlag must hold integer text for the Int conversion.
                              commandParameterlist[71] = new SqlParameter("@StatusFlag", System.Data.SqlDbType.Int);
                              commandParameterlist[71].Value = dr["StatFlag"].ToString();
                              commandParameterlist[71].Direction = System.Data.ParameterDirection.Input;
                              

                              // The name is built as database.owner.procedure from
                              // dataLibrary.DBInUse and DBSettings.DBObjectOwner. For example,
                              // "Gold" and "dbo" give "Gold.dbo.spSaveBSEFatcaDetails". It is
                              // rebuilt on every row with the same result.
                              string spName = dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spSaveBSEFatcaDetails";
                                                        
                              // The procedure runs once per row with that row's 72 parameters. No
                              // return value or output parameter is read, because every parameter
                              // is Input.
                              dataLibrary.ExecuteNonQuery(CommandType.StoredProcedure, spName, commandParameterlist);
                          }
                        }
                    }
                
            #endregion
                #endregion
            }
            catch (Exception exc)
            {
                 #region Handle Exception
              
                // Passes the exception on to the caller unchanged in type, so callers see the
                // data-layer or conversion error rather than a false result.
                throw exc;
                
                #endregion
            }
            finally
            {
            }
            // Reached for a null table, an empty table, or after every row has been sent without
            // an exception.
            return true;
        }

/// <summary>
/// Returns the table produced by spBseMandateDetails for one group id. Nothing is filtered or
/// shaped here, so the columns are whatever the procedure returns.
/// </summary>
public DataTable GetMandateListForEcr(int GroupID)
        {
            try
            {
               
                // Declared inside the try, so it is only in scope for the success path that
                // returns it.
                DataTable dtResult;
                // The group id is appended to the procedure name as plain command text rather than
                // as a parameter. For GroupID 12 with "Gold" and "dbo" the text is
                // "Gold.dbo.spBseMandateDetails 12". Because GroupID is an int, the appended part
                // is only digits with an optional leading minus sign.
                dtResult = dataLibrary.GetDataTable(dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spBseMandateDetails " + GroupID.ToString());
                return dtResult;
            }
            catch
            {
                // A bare throw keeps the original exception and its stack trace, so errors from
                // GetDataTable reach the caller as they were raised.
                throw;
            }
        }
    }
}
