/*
 * Subclass of the dentists page that adds no behavior; its constructor body is empty.
 */
namespace SelveRen.App.Views
{
    public class DentistsPageOfficeTransferFlow : DentistsPage
    {
        public DentistsPageOfficeTransferFlow()
        {
        }
    }
}
