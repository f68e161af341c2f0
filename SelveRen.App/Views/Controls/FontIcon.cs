using Xamarin.Forms;

namespace SelveRen.App.Views.Controls
{
    /// <summary>
    /// Shows an icon by its "fas-", "far-" or "fal-" name: the glyph from FontIconCollections in
    /// the font of that weight.
    /// </summary>
    public class FontIcon : Label
    {
        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(string), typeof(FontIcon), propertyChanged: (b, o, n) => Apply((Label)b, (string)n));

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// Puts the icon's glyph and font on a label or button; an unknown name shows nothing.
        /// </summary>
        internal static void Apply(BindableObject view, string icon)
        {
            var prefix = icon?.Split('-')[0];
            var table = prefix == "fas" ? FontIconCollections.FontAwesomeSolidIcons
                : prefix == "far" ? FontIconCollections.FontAwesomeRegularIcons
                : FontIconCollections.FontAwesomeLightIcons;
            var glyph = icon != null && table.TryGetValue(icon, out var character) ? character.ToString() : null;
            var family = prefix == "fas" ? "FontAwesomeSolid" : prefix == "far" ? "FontAwesomeRegular" : "FontAwesomeLight";
            view.SetValue(view is Button ? Button.TextProperty : Label.TextProperty, glyph);
            view.SetValue(view is Button ? Button.FontFamilyProperty : Label.FontFamilyProperty, family);
        }
    }

    /// <summary>
    /// A button showing an icon by its name.
    /// </summary>
    public class FontIconButton : Button
    {
        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(string), typeof(FontIconButton), propertyChanged: (b, o, n) => FontIcon.Apply((Button)b, (string)n));

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }
    }

    /// <summary>
    /// A button whose background is set through Color, so styles and visual states can colour it.
    /// </summary>
    public class AdvancedButton : Button
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(AdvancedButton), Color.Default, propertyChanged: (b, o, n) => ((Button)b).BackgroundColor = (Color)n);

        public static readonly BindableProperty IconSizeProperty =
            BindableProperty.Create(nameof(IconSize), typeof(double), typeof(AdvancedButton), 16d);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double IconSize
        {
            get => (double)GetValue(IconSizeProperty);
            set => SetValue(IconSizeProperty, value);
        }
    }

    /// <summary>
    /// An HTML text label.
    /// </summary>
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {
            TextType = TextType.Html;
        }
    }

    /// <summary>
    /// An editor that can draw rounded corners (see the Android renderer).
    /// </summary>
    public class CustomEditorControl : Editor
    {
        public static readonly BindableProperty HasRoundedCornerProperty =
            BindableProperty.Create(nameof(HasRoundedCorner), typeof(bool), typeof(CustomEditorControl), false);

        public bool HasRoundedCorner
        {
            get => (bool)GetValue(HasRoundedCornerProperty);
            set => SetValue(HasRoundedCornerProperty, value);
        }
    }

    /// <summary>
    /// A vertical gradient from TopColor to BottomColor (drawn by the Android renderer).
    /// </summary>
    public class GradientView : View
    {
        public static readonly BindableProperty TopColorProperty =
            BindableProperty.Create(nameof(TopColor), typeof(Color), typeof(GradientView), Color.Default);

        public static readonly BindableProperty BottomColorProperty =
            BindableProperty.Create(nameof(BottomColor), typeof(Color), typeof(GradientView), Color.Default);

        public Color TopColor
        {
            get => (Color)GetValue(TopColorProperty);
            set => SetValue(TopColorProperty, value);
        }

        public Color BottomColor
        {
            get => (Color)GetValue(BottomColorProperty);
            set => SetValue(BottomColorProperty, value);
        }
    }
}
