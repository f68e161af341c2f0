/*
 * Subclass of the find-dentist page that adds no behavior; its constructor body is empty.
 */
namespace SelveRen.App.Views
{
    public class FindDentistPageOfficeTransferFlow : FindDentistPage
    {
        public FindDentistPageOfficeTransferFlow()
        {
        }
    }
}
