/*
 * Runs Arrange twice: once from OnMeasure without placing anything, to get the total height, and
 * once from LayoutChildren to position each visible child. A child moves to a new line when it
 * would pass the width, and each line is as tall as its tallest child.
 */
using System;
using Xamarin.Forms;

namespace SelveRen.App.Layouts
{
    /// <summary>
    /// Lays its children out left to right, starting a new line when one does not fit.
    /// </summary>
    public class WrapLayout : Layout<View>
    {
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var height = Arrange(widthConstraint, false);
            // An unbounded width is reported as zero, since there is no finite width to return.
            return new SizeRequest(new Size(double.IsInfinity(widthConstraint) ? 0 : widthConstraint, height));
        }

        protected override void LayoutChildren(double x, double y, double width, double height) => Arrange(width, true, x, y);

        private double Arrange(double width, bool place, double left = 0, double top = 0)
        {
            double x = 0, y = 0, lineHeight = 0;
            foreach (var child in Children)
            {
                if (!child.IsVisible)
                {
                    continue;
                }

                var size = child.Measure(width, double.PositiveInfinity).Request;
                // x > 0 lets a child wider than the line sit alone on its line instead of leaving
                // an empty line before it.
                if (x > 0 && x + size.Width > width)
                {
                    x = 0;
                    y += lineHeight;
                    lineHeight = 0;
                }

                if (place)
                {
                    LayoutChildIntoBoundingRegion(child, new Rectangle(left + x, top + y, size.Width, size.Height));
                }

                x += size.Width;
                lineHeight = Math.Max(lineHeight, size.Height);
            }

            // Example: at a width of 150, children 60 wide with heights 20, 30 and 10 fill the
            // first line to 120. The third child wraps at y 30, so the total height is 40.
            return y + lineHeight;
        }
    }
}
