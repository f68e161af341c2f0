// Stand-in for Sharpnado.Presentation.Forms' tabs: a tab strip whose tapped tab sets SelectedIndex,
// a switcher that shows the child at SelectedIndex, and views built on their first show.
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Sharpnado.Presentation.Forms.CustomViews
{
    public abstract class LazyView : ContentView
    {
        public static readonly BindableProperty UseActivityIndicatorProperty =
            BindableProperty.Create(nameof(UseActivityIndicator), typeof(bool), typeof(LazyView), false);

        /// <summary>
        /// Stored but never read in this stub, so no activity indicator shows while a lazy view
        /// builds, unlike Sharpnado, which can show one.
        /// </summary>
        public bool UseActivityIndicator
        {
            get => (bool)GetValue(UseActivityIndicatorProperty);
            set => SetValue(UseActivityIndicatorProperty, value);
        }

        public bool IsLoaded { get; protected set; }

        public abstract void LoadView();
    }

    /// <summary>
    /// Builds its TView the first time it is shown; the view takes this view's BindingContext.
    /// </summary>
    public class LazyView<TView> : LazyView where TView : View, new()
    {
        public override void LoadView()
        {
            if (!IsLoaded)
            {
                IsLoaded = true;
                Content = new TView { BindingContext = BindingContext };
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Content != null)
            {
                Content.BindingContext = BindingContext;
            }
        }
    }
}

namespace Sharpnado.Presentation.Forms.CustomViews.Tabs
{
    public enum ShadowType
    {
        None,
        Top,
        Bottom
    }

    public enum TabType
    {
        Fixed,
        Scrollable
    }

    public class UnderlinedTabItem : ContentView
    {
        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(UnderlinedTabItem), propertyChanged: (b, o, n) => ((UnderlinedTabItem)b)._label.Text = (string)n);

        public static readonly BindableProperty LabelSizeProperty =
            BindableProperty.Create(nameof(LabelSize), typeof(double), typeof(UnderlinedTabItem), 14d, propertyChanged: (b, o, n) => ((UnderlinedTabItem)b)._label.FontSize = (double)n);

        /// <summary>
        /// SelectedTabColor, UnselectedLabelColor and UnderlineAllTab are stored but never applied,
        /// so tabs draw no underline or selection color here, unlike Sharpnado's underlined tabs.
        /// </summary>
        public static readonly BindableProperty SelectedTabColorProperty =
            BindableProperty.Create(nameof(SelectedTabColor), typeof(Color), typeof(UnderlinedTabItem), Color.Default);

        public static readonly BindableProperty UnselectedLabelColorProperty =
            BindableProperty.Create(nameof(UnselectedLabelColor), typeof(Color), typeof(UnderlinedTabItem), Color.Default);

        public static readonly BindableProperty UnderlineAllTabProperty =
            BindableProperty.Create(nameof(UnderlineAllTab), typeof(bool), typeof(UnderlinedTabItem), true);

        private readonly Label _label = new Label();

        public UnderlinedTabItem()
        {
            Content = _label;
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public double LabelSize
        {
            get => (double)GetValue(LabelSizeProperty);
            set => SetValue(LabelSizeProperty, value);
        }

        public Color SelectedTabColor
        {
            get => (Color)GetValue(SelectedTabColorProperty);
            set => SetValue(SelectedTabColorProperty, value);
        }

        public Color UnselectedLabelColor
        {
            get => (Color)GetValue(UnselectedLabelColorProperty);
            set => SetValue(UnselectedLabelColorProperty, value);
        }

        public bool UnderlineAllTab
        {
            get => (bool)GetValue(UnderlineAllTabProperty);
            set => SetValue(UnderlineAllTabProperty, value);
        }

        /// <summary>
        /// Whether this is the selected tab of its host.
        /// </summary>
        public bool IsSelected { get; internal set; }
    }

    public class TabHostView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(TabHostView), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((TabHostView)b).MarkSelected());

        private readonly StackLayout _strip = new StackLayout { Orientation = StackOrientation.Horizontal };

        public TabHostView()
        {
            Tabs.CollectionChanged += (s, e) =>
            {
                _strip.Children.Clear();
                foreach (var tab in Tabs)
                {
                    var tapped = new TapGestureRecognizer();
                    tapped.Tapped += (sender, args) => SelectedIndex = Tabs.IndexOf(tab);
                    tab.GestureRecognizers.Add(tapped);
                    _strip.Children.Add(tab);
                }

                MarkSelected();
            };
            Content = _strip;
        }

        public ObservableCollection<UnderlinedTabItem> Tabs { get; } = new ObservableCollection<UnderlinedTabItem>();

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>
        /// ShadowType, TabType and ShowScrollbar have no effect in this stub, unlike Sharpnado,
        /// where they draw a shadow and can make the tab strip scroll.
        /// </summary>
        public ShadowType ShadowType { get; set; }

        public TabType TabType { get; set; }

        public bool ShowScrollbar { get; set; }

        private void MarkSelected()
        {
            foreach (var tab in Tabs)
            {
                tab.IsSelected = Tabs.IndexOf(tab) == SelectedIndex;
            }
        }
    }

    /// <summary>
    /// Shows only the child at SelectedIndex, building a lazy child when it is first shown.
    /// </summary>
    public class ViewSwitcher : Grid
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(ViewSwitcher), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ViewSwitcher)b).ShowSelected());

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>
        /// Ignored in this stub, so the switch between children is immediate, unlike Sharpnado,
        /// which can animate it.
        /// </summary>
        public bool Animate { get; set; }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            ShowSelected();
        }

        private void ShowSelected()
        {
            foreach (var child in Children)
            {
                child.IsVisible = Children.IndexOf(child) == SelectedIndex;
                if (child.IsVisible && child is LazyView lazy)
                {
                    lazy.LoadView();
                }
            }
        }
    }
}
