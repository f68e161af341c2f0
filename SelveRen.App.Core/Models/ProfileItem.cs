using System.Windows.Input;
using Xamarin.Forms;

namespace SelveRen.App.Core.Models
{
    /// <summary>
    /// One row of the member's profile; rows with a CallCommand offer a call.
    /// </summary>
    public class ProfileItem
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public string Value { get; set; }
        public string SecondaryValue { get; set; }
        public bool IsDescriptionVisible { get; set; } = true;
        public string IconRight { get; set; }
        public Color IconRightColor { get; set; }
        public ProfileItemIconSize IconSize { get; set; } = ProfileItemIconSize.Normal;
        public ICommand Command { get; set; }
        public ICommand CallCommand { get; set; }
    }
}
