/*
 * A popup page that exposes a title, a command and a sequence of picker items as bindable
 * properties, so its XAML layout and callers can set or bind them; each CLR property only reads or
 * writes its bindable store.
 */
using System.Collections.Generic;
using System.Windows.Input;
using SelveRen.App.Models;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickerPopup : PopupPage
    {
        /// <summary>
        /// Registered with no default value, so Title, Command and Data read as null until they are
        /// set or bound.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            "Title",
            typeof(string),
            typeof(PickerPopup));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            "Command",
            typeof(ICommand),
            typeof(PickerPopup));

        public static readonly BindableProperty DataProperty = BindableProperty.Create(
            "Data",
            typeof(IEnumerable<PickerPopupItem>),
            typeof(PickerPopup));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }


        public IEnumerable<PickerPopupItem> Data
        {
            get => (IEnumerable<PickerPopupItem>)GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        public PickerPopup()
        {
            // Loads the compiled XAML layout, which must happen before any of the page's named
            // elements are used.
            InitializeComponent();
        }
    }
}
