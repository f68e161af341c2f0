/*
 * Builds a form field from an Entry or Editor whose text, placeholder and dirty flag run through
 * this control's bindable properties, with a label of errors beneath it. The abstract base wires
 * the given input and an optional leading view on one line; the subclasses pick the input, and the
 * entry adds a leading icon whose visibility follows Icon through ObjectToBoolConverter. The
 * errors show only while IsValid is false and there is error text.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace SelveRen.App.Views.Controls
{
    /// <summary>
    /// A field bound to a Validatable: the text goes both ways, an edit marks it dirty, and its
    /// errors show under it while it is not valid.
    /// </summary>
    public abstract class ValidatableView : ContentView
    {
        /// <summary>
        /// Two-way by default, so what the user types goes back to the bound model.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ValidatableView), null, BindingMode.TwoWay);

        public static readonly BindableProperty ErrorsProperty =
            BindableProperty.Create(nameof(Errors), typeof(List<string>), typeof(ValidatableView), propertyChanged: (b, o, n) => ((ValidatableView)b).ShowErrors());

        /// <summary>
        /// Two-way by default, so the flag set on edit reaches the bound model.
        /// </summary>
        public static readonly BindableProperty IsDirtyProperty =
            BindableProperty.Create(nameof(IsDirty), typeof(bool), typeof(ValidatableView), false, BindingMode.TwoWay);

        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ValidatableView), true, propertyChanged: (b, o, n) => ((ValidatableView)b).ShowErrors());

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(ValidatableView));

        private readonly Label _errors = new Label { FontSize = 12, IsVisible = false };

        protected ValidatableView(InputView input, View leading = null)
        {
            input.SetBinding(InputView.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            // Entry and Editor each declare their own Placeholder property, so the one matching
            // the input's type is bound.
            input.SetBinding(input is Entry ? Entry.PlaceholderProperty : Editor.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            // TextChanged fires on every change of Text, so a value arriving through the Text
            // binding marks the field dirty as well as typing does.
            input.TextChanged += (s, e) => IsDirty = true;
            // A dynamic resource, so the error colour follows a change of the ErrorColor resource.
            _errors.SetDynamicResource(Label.TextColorProperty, "ErrorColor");
            var field = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { input } };
            input.HorizontalOptions = LayoutOptions.FillAndExpand;
            if (leading != null)
            {
                field.Children.Insert(0, leading);
            }

            Content = new StackLayout { Spacing = 0, Children = { field, _errors } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public List<string> Errors
        {
            get => (List<string>)GetValue(ErrorsProperty);
            set => SetValue(ErrorsProperty, value);
        }

        public bool IsDirty
        {
            get => (bool)GetValue(IsDirtyProperty);
            set => SetValue(IsDirtyProperty, value);
        }

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        private void ShowErrors()
        {
            // Each error takes a line: ["Required", "Too short"] gives two lines; null Errors
            // gives empty text.
            _errors.Text = string.Join("\n", Errors ?? Enumerable.Empty<string>());
            // Both Errors and IsValid call this, so the outcome does not depend on which of the
            // two is updated first.
            _errors.IsVisible = !IsValid && !string.IsNullOrEmpty(_errors.Text);
        }
    }

    public class ValidatableEntry : ValidatableView
    {
        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(string), typeof(ValidatableEntry));

        public ValidatableEntry() : this(new FontIcon { VerticalOptions = LayoutOptions.Center })
        {
        }

        /// <summary>
        /// The public constructor makes the icon so the same instance can go to the base as the
        /// leading view and then be bound here, after the base has built the layout.
        /// </summary>
        private ValidatableEntry(FontIcon icon) : base(new TransparentEntry(), icon)
        {
            icon.SetBinding(FontIcon.IconProperty, new Binding(nameof(Icon), source: this));
            icon.SetBinding(IsVisibleProperty, new Binding(nameof(Icon), source: this, converter: new Converters.ObjectToBoolConverter()));
        }

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }
    }

    public class ValidatableEditor : ValidatableView
    {
        public ValidatableEditor() : base(new CustomEditorControl { HeightRequest = 120, HasRoundedCorner = true })
        {
        }
    }
}
