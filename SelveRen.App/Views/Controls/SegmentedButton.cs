/*
 * Label subclass adding only a public parameterless constructor.
 */
using Xamarin.Forms;

namespace SelveRen.App.Views.Controls
{
    public class SegmentedButton : Label
    {
        public SegmentedButton() { }
    }
}
