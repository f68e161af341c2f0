/*
 * Shows a header with a body below it that expands or collapses with animation whenever IsExpanded
 * changes. Tapping the header view or the Fonticon element raises events and then flips
 * IsExpanded, and the property-changed callback starts Toggle. Header and ExpandableContent pass
 * straight through to HeaderContainer and ContentContainer, and the body holds at most one child.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SelveRen.App.Views.Controls;
using SelveRen.App.Views.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views.CustomControls.ExpandableCollectionView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpandableView : ContentView
    {
        /// <summary>
        /// The callback runs only when the value actually changes. It discards Toggle's Task, so
        /// the animation runs without being awaited.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(ExpandableView), false, BindingMode.OneWay, null, (b, o, n) => (b as ExpandableView).Toggle((bool)n));

        public event EventHandler HeaderTapped;

        public event EventHandler FonticonTapped;

        public ExpandableView()
        {
            InitializeComponent();

            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += OnFonticonTapped;
            Fonticon.GestureRecognizers.Add(tapGesture);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public View Header
        {
            get => HeaderContainer.Content;
            set
            {
                // The tap recognizer is attached to the assigned header view itself, not to
                // HeaderContainer.
                if (value != null)
                {
                    TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                    tapGesture.Tapped += OnHeaderTapped;
                    value.GestureRecognizers.Add(tapGesture);
                }
                HeaderContainer.Content = value;
            }
        }

        public View ExpandableContent
        {
            get => ContentContainer.Children.FirstOrDefault();
            set
            {
                // Clearing first keeps at most one child, so the getter's FirstOrDefault returns
                // the current content, and assigning null leaves the body empty.
                if (ContentContainer.Children.Any())
                {
                    ContentContainer.Children.Clear();
                }

                if (value != null)
                {
                    ContentContainer.Children.Add(value);
                }
            }
        }

        private async Task Toggle(bool expand)
        {
            if (expand)
            {
                await ContentContainer.Expand(true);
            }
            else
            {
                await ContentContainer.Collapse(true);
            }
        }

        private void OnHeaderTapped(object sender, EventArgs e)
        {
            HeaderTapped?.Invoke(this, e);
            // Subscribers run before the flip, so during HeaderTapped they still see the old
            // IsExpanded value.
            IsExpanded = !IsExpanded;
        }

        private void OnFonticonTapped(object sender, EventArgs e)
        {
            // A chevron tap raises FonticonTapped and HeaderTapped too, then toggles.
            FonticonTapped?.Invoke(this, e);
            HeaderTapped?.Invoke(this, e);
            IsExpanded = !IsExpanded;
        }
    }
}
