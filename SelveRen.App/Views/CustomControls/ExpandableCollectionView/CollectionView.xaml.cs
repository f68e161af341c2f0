/*
 * Renders each item of a bound sequence as a view built from ItemTemplate, stacked vertically with
 * no spacing, so that child order matches item order. Assigning ItemsSource moves the
 * collection-change subscription from the old collection to the new one and rebuilds every child.
 * After that, change notifications from an observable collection reset, remove or insert children
 * in place, using the event's indexes directly as stack positions. Both paths then call
 * UpdateChildrenLayout and InvalidateLayout.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace SelveRen.App.Views.CustomControls.ExpandableCollectionView
{
    public class CollectionView : ContentView
    {
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CollectionView),
                                    propertyChanged: null, validateValue: ValidateTemplate);

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<object>), typeof(CollectionView),
                                    propertyChanged: OnItemSourceChanged);

        private readonly StackLayout _stack;

        public CollectionView()
        {
            _stack = new StackLayout()
            {
                Spacing = 0
            };

            Content = _stack;
        }


        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public IEnumerable<object> ItemsSource
        {
            get { return (IEnumerable<object>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }


        private static bool ValidateTemplate(BindableObject bindable, object value)
        {
            if (value == null)
                return true;

            var dataTemplate = (DataTemplate)value;
            // Validation builds a throwaway instance of the template's content to test it, so a
            // template whose content is not a View makes SetValue reject the value.
            return dataTemplate.CreateContent() is View;
        }

        private static void OnItemSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CollectionView cv = (CollectionView)bindable;

            // A sequence that does not raise change notifications gives null here and skips
            // subscription, so it is rendered only once, when it is assigned.
            var oldCollection = oldValue as INotifyCollectionChanged;

            if (oldCollection != null)
                oldCollection.CollectionChanged -= cv.OnItemsSourceCollectionChanged;

            var newCollection = newValue as INotifyCollectionChanged;

            if (newCollection != null)
                newCollection.CollectionChanged += cv.OnItemsSourceCollectionChanged;

            // Children are rebuilt from scratch rather than diffed against the old sequence.
            cv._stack.Children.Clear();

            if (newValue != null)
            {
                foreach (var item in (IEnumerable<object>)newValue)
                {
                    var view = cv.CreateView(item);
                    cv._stack.Children.Add(view);
                }
            }

            cv.UpdateChildrenLayout();
            cv.InvalidateLayout();
        }

        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var updateLayout = false;

            // A Reset rebuilds every child from the current ItemsSource rather than from the
            // event's item lists.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                _stack.Children.Clear();

                if (ItemsSource != null)
                {
                    foreach (var item in ItemsSource)
                        _stack.Children.Add(CreateView(item));
                }

                updateLayout = true;
            }

            // Removal runs before insertion so Replace and Move events work. For example, moving
            // an item from index 3 to 1 first removes child 3, then inserts the new view at 1.
            if (e.OldItems != null)
            {
                // One child is removed per old item, all from the same starting index.
                for (int i = 0; i < e.OldItems.Count; i++)
                    _stack.Children.RemoveAt(e.OldStartingIndex);

                updateLayout = true;
            }

            if (e.NewItems != null)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    var item = e.NewItems[i];
                    var view = CreateView(item);
                    // New views take consecutive positions from NewStartingIndex, so two items
                    // added at index 4 land at 4 and 5.
                    _stack.Children.Insert(i + e.NewStartingIndex, view);
                }

                updateLayout = true;
            }

            if (updateLayout)
            {
                UpdateChildrenLayout();
                InvalidateLayout();
            }
        }

        private View CreateView(object item)
        {
            var view = ItemTemplate.CreateContent() as View;

            if (view != null)
            {
                // A template that sets its own BindingContext keeps it, and only views without one
                // are bound to the item.
                if (view.BindingContext == null)
                    view.BindingContext = item;

                view.Parent = this;
            }

            return view;
        }
    }
}
