/*
 * Builds a list row whose child views are all bound back to this control's own properties, so a
 * page sets Title, Icon and the rest on the row and the labels and icons made in the constructor
 * follow. Each property is registered through one helper that fills in a zero default for value
 * types. Both taps read their command only when tapped, so a command bound after construction is
 * still the one that runs, and a tap with no command set does nothing.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace SelveRen.App.Views.Controls
{
    /// <summary>
    /// A list row: an icon, a title over its description and a second line, and a trailing icon.
    /// A tap on the row runs Command; a tap on the trailing icon runs CallCommand when there is one.
    /// </summary>
    public class FonticonSimpleListItem : ContentView
    {
        public static readonly BindableProperty TitleProperty = Create(nameof(Title), typeof(string));
        public static readonly BindableProperty DescriptionProperty = Create(nameof(Description), typeof(string));
        public static readonly BindableProperty SecondaryDescriptionProperty = Create(nameof(SecondaryDescription), typeof(string));
        public static readonly BindableProperty IconProperty = Create(nameof(Icon), typeof(string));
        public static readonly BindableProperty SecondaryIconProperty = Create(nameof(SecondaryIcon), typeof(string));
        public static readonly BindableProperty SecondaryIconColorProperty = Create(nameof(SecondaryIconColor), typeof(Color), Color.Default);
        /// <summary>
        /// The leading icon's FontSize is bound to this, so it starts at 26 until set.
        /// </summary>
        public static readonly BindableProperty IconSizeProperty = Create(nameof(IconSize), typeof(double), 26d);
        /// <summary>
        /// True by default; false hides the description label through its IsVisible binding, while
        /// the second line stays.
        /// </summary>
        public static readonly BindableProperty IsDescriptionVisibleProperty = Create(nameof(IsDescriptionVisible), typeof(bool), true);
        public static readonly BindableProperty CommandProperty = Create(nameof(Command), typeof(ICommand));
        public static readonly BindableProperty CallCommandProperty = Create(nameof(CallCommand), typeof(ICommand));

        public FonticonSimpleListItem()
        {
            var icon = new FontIcon { VerticalOptions = LayoutOptions.Center };
            // Each binding names this row as its source, so it reads the row's property rather
            // than whatever BindingContext the child inherits.
            icon.SetBinding(FontIcon.IconProperty, new Binding(nameof(Icon), source: this));
            icon.SetBinding(Label.FontSizeProperty, new Binding(nameof(IconSize), source: this));
            var title = new Label();
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            var description = new Label();
            description.SetBinding(Label.TextProperty, new Binding(nameof(Description), source: this));
            description.SetBinding(IsVisibleProperty, new Binding(nameof(IsDescriptionVisible), source: this));
            var secondaryDescription = new Label();
            secondaryDescription.SetBinding(Label.TextProperty, new Binding(nameof(SecondaryDescription), source: this));
            // EndAndExpand takes up the spare width, pushing this icon and the call icon to the
            // row's end.
            var trailing = new FontIcon { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.EndAndExpand };
            trailing.SetBinding(FontIcon.IconProperty, new Binding(nameof(SecondaryIcon), source: this));
            trailing.SetBinding(Label.TextColorProperty, new Binding(nameof(SecondaryIconColor), source: this));
            // The "fal" prefix makes FontIcon.Apply take the light table and font for this fixed
            // phone glyph.
            var call = new FontIcon { Icon = "fal-phone", VerticalOptions = LayoutOptions.Center };
            // Whether the phone icon shows follows CallCommand through ObjectToBoolConverter.
            call.SetBinding(IsVisibleProperty, new Binding(nameof(CallCommand), source: this, converter: new Converters.ObjectToBoolConverter()));
            call.GestureRecognizers.Add(Tap(() => CallCommand));
            GestureRecognizers.Add(Tap(() => Command));
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(16, 8),
                Children = { icon, new StackLayout { Spacing = 2, Children = { title, description, secondaryDescription } }, trailing, call }
            };
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string Description { get => (string)GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }
        public string SecondaryDescription { get => (string)GetValue(SecondaryDescriptionProperty); set => SetValue(SecondaryDescriptionProperty, value); }
        public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public string SecondaryIcon { get => (string)GetValue(SecondaryIconProperty); set => SetValue(SecondaryIconProperty, value); }
        public Color SecondaryIconColor { get => (Color)GetValue(SecondaryIconColorProperty); set => SetValue(SecondaryIconColorProperty, value); }
        public double IconSize { get => (double)GetValue(IconSizeProperty); set => SetValue(IconSizeProperty, value); }
        public bool IsDescriptionVisible { get => (bool)GetValue(IsDescriptionVisibleProperty); set => SetValue(IsDescriptionVisibleProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public ICommand CallCommand { get => (ICommand)GetValue(CallCommandProperty); set => SetValue(CallCommandProperty, value); }

        /// <summary>
        /// Without a given default, a value type gets its zero value from Activator.CreateInstance
        /// (false, 0 or a zeroed Color) and a reference type gets null; SecondaryIconColor and
        /// IconSize pass their own defaults, Color.Default and 26.
        /// </summary>
        private static BindableProperty Create(string name, System.Type type, object defaultValue = null) =>
            BindableProperty.Create(name, type, typeof(FonticonSimpleListItem), defaultValue ?? (type.IsValueType ? System.Activator.CreateInstance(type) : null));

        /// <summary>
        /// Takes a delegate instead of the command so the property is read at each tap; the command
        /// runs with a null parameter and CanExecute is never asked.
        /// </summary>
        private static TapGestureRecognizer Tap(System.Func<ICommand> command)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => command()?.Execute(null);
            return tap;
        }
    }
}
