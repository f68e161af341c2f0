/*
 * Hides and shows a StackLayout by animating its height and opacity together, restoring the height
 * it reported on its first measure. Attaching it to a parent collapses it at once.
 */
using System;
using System.Threading.Tasks;
using SelveRen.App.Extensions;
using Xamarin.Forms;

namespace SelveRen.App.Views.CustomControls.ExpandableCollectionView
{
    public class ExpandableStackLayout : StackLayout
    {
        public double? OriginalHeight { get; private set; }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var size = base.OnMeasure(widthConstraint, heightConstraint);

            // Only the first measure is kept, so later measures made while collapsed never
            // overwrite the height to restore.
            if (!OriginalHeight.HasValue)
                OriginalHeight = size.Request.Height;

            return size;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // With animate false, Collapse sets values synchronously, so the returned task need
            // not be awaited.
            Collapse(false);
        }

        public async Task Expand(bool animate)
        {
            if(animate)
                await Task.WhenAny(this.FadeTo(1, 300, Easing.CubicInOut), this.AnimateHeight(OriginalHeight.Value, 300, Easing.CubicInOut));
            this.Opacity = 1;
            this.HeightRequest = OriginalHeight.Value;
        }

        public async Task Collapse(bool animate)
        {
            if (animate)
                await Task.WhenAny(this.FadeTo(0, 300, Easing.CubicInOut), this.AnimateHeight(0, 300, Easing.CubicInOut));
            this.Opacity = 0;
            this.HeightRequest = 0;
        }
    }
}
