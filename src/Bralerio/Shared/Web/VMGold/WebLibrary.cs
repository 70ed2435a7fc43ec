namespace Bralerio.Shared.Web.VMGold
{
    public class WebLibrary
    {
    }
}
