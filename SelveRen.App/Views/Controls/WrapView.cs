using System.Collections;
using SelveRen.App.Layouts;
using Xamarin.Forms;

namespace SelveRen.App.Views.Controls
{
    /// <summary>
    /// Children are rebuilt only when a new ItemsSource or ItemTemplate is assigned; nothing here
    /// subscribes to change notifications from the list itself.
    /// </summary>
    public class WrapView : WrapLayout
    {
        /// <summary>
        /// Each assignment runs OnItemSourceChanged, which rebuilds all children from the new
        /// value.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IEnumerable),
            typeof(WrapView),
            default(IEnumerable),
            BindingMode.OneWay,
            propertyChanged: OnItemSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate),
            typeof(DataTemplate),
            typeof(WrapView),
            default(DataTemplate),
            BindingMode.OneWay,
            propertyChanged: OnItemTemplateChanged);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        protected static void OnItemSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // ItemsSource is typed IEnumerable, so the value is a list or null; null clears the children.
            (bindable as WrapView).PopulateWith(newValue as IEnumerable);
        }

        protected static void OnItemTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as WrapView;
            // A template change re-reads the current ItemsSource, so the existing items are
            // rebuilt with the new template.
            view.PopulateWith(view.ItemsSource);
        }

        private void PopulateWith(IEnumerable items)
        {
            // Clearing first means each rebuild replaces the previous views rather than appending
            // to them.
            Children.Clear();

            if (items == null)
                return;

            foreach (var item in items)
            {
                View view;

                // The selector check must come first: DataTemplateSelector derives from
                // DataTemplate, so the plain-template branch would otherwise catch it.
                if (ItemTemplate is DataTemplateSelector selector)
                {
                    // The item picks its own template; null is passed as the container.
                    var template = selector.SelectTemplate(item, null);
                    view = template.CreateContent() as View;
                    view.BindingContext = item;
                }
                else if (ItemTemplate != null)
                {
                    view = ItemTemplate.CreateContent() as View;
                    view.BindingContext = item;
                }
                else
                {
                    // With no template at all, each item becomes a Label showing its ToString
                    // text; for example, the integer 5 appears as "5".
                    view = new Label { Text = item.ToString() };
                }

                Children.Add(view);
            }
        }
    }
}
