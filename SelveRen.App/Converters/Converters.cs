/*
 * Collects the XAML value converters used for display, each turning a bound value into a bool,
 * text, color, size or web view source, with a fixed fallback when the value is empty or of the
 * wrong type. Most of them derive from OneWayConverter, which leaves only Convert to implement and
 * makes ConvertBack throw, so they work only in one-way bindings. AcceptingNewPatientsConverter
 * alone implements both directions, mapping a bool to a segment index and back.
 */
using System;
using System.Globalization;
using SelveRen.App.Core.Models;
using SelveRen.App.Models;
using SelveRen.App.Models.Service;
using Xamarin.Forms;

namespace SelveRen.App.Converters
{
    /// <summary>
    /// Base of the one-way converters below.
    /// </summary>
    public abstract class OneWayConverter : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        /// <summary>
        /// Throws NotSupportedException on any write-back; a subclass can override it to support
        /// two-way bindings.
        /// </summary>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class InverseBoolConverter : OneWayConverter
    {
        /// <summary>
        /// Anything that is not a true bool, including null or a value of another type, yields
        /// true.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }

    public class ObjectToBoolConverter : OneWayConverter
    {
        /// <summary>
        /// False only for null and the empty string; whitespace, zero or false still give true.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null && !(value is string s && s.Length == 0);
    }

    /// <summary>
    /// Shows the converter parameter (e.g. "N/A") in place of an empty text.
    /// </summary>
    public class EmptyStringConverter : OneWayConverter
    {
        /// <summary>
        /// The as cast yields null for non-string values, so those are also replaced by the
        /// parameter.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.IsNullOrEmpty(value as string) ? parameter : value;
    }

    /// <summary>
    /// Keeps a label's line even when its text is empty.
    /// </summary>
    public class EnsureNotEmptyStringConverter : OneWayConverter
    {
        /// <summary>
        /// A single space keeps the label from collapsing to zero height; null and non-string
        /// values are replaced too.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.IsNullOrEmpty(value as string) ? " " : value;
    }

    public class CheckIconColorConverter : OneWayConverter
    {
        public Color SelectedColor { get; set; }
        public Color NotSelectedColor { get; set; }

        /// <summary>
        /// Null and non-bool values get NotSelectedColor.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool selected && selected ? SelectedColor : NotSelectedColor;
    }

    public class ProfileIconItemSizeConverter : OneWayConverter
    {
        public double SmallSize { get; set; }
        public double NormalSize { get; set; }

        /// <summary>
        /// Only ProfileItemIconSize.Small gives SmallSize; every other size, or a value of another
        /// type, gives NormalSize.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is ProfileItemIconSize size && size == ProfileItemIconSize.Small ? SmallSize : NormalSize;
    }

    public class StringToHTMLWebViewConverter : OneWayConverter
    {
        /// <summary>
        /// A null or non-string value becomes an empty page instead of a null source.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            new HtmlWebViewSource { Html = value as string ?? string.Empty };
    }

    /// <summary>
    /// "used of available" for a counter, e.g. "1 of 2", with its unit value when it has one.
    /// </summary>
    public class UtilizationCounterUnitsToStringConverter : OneWayConverter
    {
        /// <summary>
        /// Example: used "1", available "2", unit value "" gives "1 of 2 " and Trim leaves "1 of
        /// 2"; a unit value such as "visits" gives "1 of 2 visits".
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is UtilizationCounter counter ? $"{counter.UnitsUsed} of {counter.UnitsAvailable} {counter.UnitValue}".Trim() : null;
    }

    /// <summary>
    /// Red once every available unit is used, green before.
    /// </summary>
    public class UnitsUsedColorConverter : OneWayConverter
    {
        /// <summary>
        /// Both counts are parsed with the current culture; if either one fails to parse, such as
        /// "N/A", the color is green. Example: used 2 and available 2 gives red, while used 1 and
        /// available 2 gives green.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is UtilizationCounter counter && decimal.TryParse(counter.UnitsUsed, out var used) && decimal.TryParse(counter.UnitsAvailable, out var available) && used >= available
                ? Color.FromHex("#EB5757")
                : Color.FromHex("#27AE60");
    }

    public class UtilizationDetailItemUnitsToStringConverter : OneWayConverter
    {
        /// <summary>
        /// A null item or an empty Value both show "N/A".
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is UtilizationDetailItem item && !string.IsNullOrEmpty(item.Value) ? item.Value : "N/A";
    }

    public class CircleLabelFontSizeConverter : OneWayConverter
    {
        /// <summary>
        /// Example: a width of 40 gives a font size of 16; a zero, negative or non-double width
        /// gives 14.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is double width && width > 0 ? width / 2.5 : 14d;
    }

    public class CircleFrameRadiusSizeConverter : OneWayConverter
    {
        /// <summary>
        /// Returns a float because Frame.CornerRadius is a float. Example: a height of 50 gives 25,
        /// making the frame a circle.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is double height && height > 0 ? (float)(height / 2) : 0f;
    }

    /// <summary>
    /// Accepting new patients is segment 0, all dentists segment 1.
    /// </summary>
    public class AcceptingNewPatientsConverter : IValueConverter
    {
        /// <summary>
        /// Null or false maps to segment 1.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool accepting && accepting ? 0 : 1;

        /// <summary>
        /// Only segment 0 gives true; any other index, or null, gives false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is int segment && segment == 0;
    }
}
