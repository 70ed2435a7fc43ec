/*
 * Declares the data-access contract for saving a customer registration with its documents.
 */
namespace Bralerio.AppServices.DataAccess.IDAL.VMGold.MFWE
{
    using System.Data;

    public partial interface IOnlineTransactionDAL
    {
        string SaveRegistrationNew(DataTable CustomerDetails, DataTable Documents);
    }
}
