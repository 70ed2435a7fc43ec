/*
 * Declares the online-transaction contract for orders, mandates, IINs and bank details.
 * Fixed-argument methods sit beside ones that take a DBParameters bag, whose values are named and
 * kept in the order they were added. Results come back as a DataTable or DataSet, saves return a
 * string or bool, and several status updates return nothing.
 */
namespace Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE
{
    using System.Data;
    using Bralerio.Shared;

    public interface IOnlineTransactionNSEDAL
    {
        string SaveData(Bralerio.Shared.DBParameters parameters);
        DataTable GetNSEAMCList( string callFrom, int distID);
        DataTable GetNSEMaster(int type);
        string SaveNSEOrderDeta(DataSet dsPurchaseDetail);
        DataSet GetNSECustomerMandateData(int mandateID);
        DataSet GetNSEPurchaseMasterRow(int membID, string nseOrderID,int GrouID);
        void UpDateNSECustomerDcoumentStaus(string nseIIN);
        DataSet GetDetailsData(Bralerio.Shared.DBParameters parameters);
        /// <summary>
        /// Callers that omit Isotp and Isvalidateotp pass 0 for both. The other
        /// UpdateNSEOrderStatus overload takes all of its values as a DBParameters instead.
        /// </summary>
        void UpdateNSEOrderStatus(string nseOrderID, string nseIIN, string nseStatus, string nseRefID,string nseRemark,string nseTranID,string nseOrderDetailID,string paymentURL,int Isotp=0, int Isvalidateotp = 0);
        bool SaveNSEMandateRegistration(DataTable CustomerDetails);
        bool UpdateNSECustomerOrderConfirmation(string OrderNo, int Status);
        bool UpdateNSEPaymentInfo(int orderID, int orderDetailID, string paymentRefNo);
        bool IsINNExists(string INN);
        DataTable GetNSEOrdersData(int groupID, int membID, string Status);
        DataSet GetNSEPurchaseDetails(Bralerio.Shared.DBParameters parameters);
        string UpdateNSEACHData(DBParameters parameters);
        DataSet GetNSEPlacedOrderDetail(int OrderID,int Trnstype);
        void UpdateNSEIINStatus(DBParameters parameters);
        void UpdateNSEOrderStatus(DBParameters parameters);
        DataTable GETIIN();
        DataTable GetNSEMinAmt(int groupID, int membID, string Product_Code, string Trxn_type, string Sub_trxn_type);
        void DeleteIIN(string NSECustRegiID);
        DataTable GetNsetaxstatus(string description);
        DataTable GetWMtaxstatus(string IINNO);
        bool UpdateNSETaxstatusid(string nseiin,int taxstatusid);
        DataTable SaveAdditionalBank(DBParameters dBParameters);
        DataSet GetNSEMembBankDetails(string BankNumber, string Bankifsccodes,int membids);
        bool SaveNSEIINBankDetails(DBParameters Parameters);
    }
}
