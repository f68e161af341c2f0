/*
 * Lays out one templated tile per item of ItemsSource in a grid and supplies HomeMenuItem, an
 * icon-over-text tile. Build clears and refills the grid whenever ItemsSource or NumberOfColumns
 * is set again; adding to or removing from the same collection does not call it. Each tile is made
 * from ItemTemplate and gets its item as BindingContext.
 */
using System.Collections;
using Xamarin.Forms;

namespace SelveRen.App.Views.Controls
{
    /// <summary>
    /// A grid of tiles, one per item, NumberOfColumns wide, each built from ItemTemplate.
    /// </summary>
    public class Springboard : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Springboard), propertyChanged: (b, o, n) => ((Springboard)b).Build());

        public static readonly BindableProperty NumberOfColumnsProperty =
            BindableProperty.Create(nameof(NumberOfColumns), typeof(int), typeof(Springboard), 1, propertyChanged: (b, o, n) => ((Springboard)b).Build());

        /// <summary>
        /// One value sets both row and column spacing; it does not rebuild the tiles.
        /// </summary>
        public static readonly BindableProperty SpacingProperty =
            BindableProperty.Create(nameof(Spacing), typeof(double), typeof(Springboard), 0d, propertyChanged: (b, o, n) => ((Springboard)b).RowSpacing = ((Springboard)b).ColumnSpacing = (double)n);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// A plain property, not bindable: changing it triggers no Build, so it must be set before
        /// ItemsSource or NumberOfColumns for tiles to appear.
        /// </summary>
        public DataTemplate ItemTemplate { get; set; }

        public int NumberOfColumns
        {
            get => (int)GetValue(NumberOfColumnsProperty);
            set => SetValue(NumberOfColumnsProperty, value);
        }

        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        private void Build()
        {
            // Clearing first means every rebuild replaces all tiles; a null source or missing
            // template leaves the grid empty.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }

            var index = 0;
            foreach (var item in ItemsSource)
            {
                var tile = (View)ItemTemplate.CreateContent();
                tile.BindingContext = item;
                // Tiles fill row by row: with 3 columns, index 4 goes to column 1 (4 % 3) of row 1
                // (4 / 3).
                Children.Add(tile, index % NumberOfColumns, index / NumberOfColumns);
                index++;
            }
        }
    }

    /// <summary>
    /// A springboard tile: an icon (by name) over a text; a tap runs Command with CommandParameter.
    /// </summary>
    public class HomeMenuItem : ContentView
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(System.Windows.Input.ICommand), typeof(HomeMenuItem));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(HomeMenuItem));

        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(string), typeof(HomeMenuItem));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(HomeMenuItem));

        public HomeMenuItem()
        {
            var icon = new FontIcon { FontSize = 32, HorizontalOptions = LayoutOptions.Center };
            icon.SetBinding(FontIcon.IconProperty, new Binding(nameof(Image), source: this));
            var text = new Label { HorizontalTextAlignment = TextAlignment.Center };
            text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // Comparing with true also covers a null Command, so a tap with no command, on a
                // disabled tile or refused by CanExecute does nothing.
                if (IsEnabled && Command?.CanExecute(CommandParameter) == true)
                {
                    Command.Execute(CommandParameter);
                }
            };
            GestureRecognizers.Add(tap);
            Content = new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { icon, text } };
        }

        public System.Windows.Input.ICommand Command
        {
            get => (System.Windows.Input.ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public string Image
        {
            get => (string)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }
}
