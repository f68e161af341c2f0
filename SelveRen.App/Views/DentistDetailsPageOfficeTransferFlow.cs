/*
 * Variant of the dentist details page whose only change is a different toolbar icon.
 */
using Xamarin.Forms;

namespace SelveRen.App.Views
{
    public class DentistDetailsPageOfficeTransferFlow : DentistDetailsPage
    {
        public DentistDetailsPageOfficeTransferFlow()
        {
            toolbarItem.IconImageSource = ImageSource.FromFile("officeTransferToolbarIcon.png");
        }
    }
}
