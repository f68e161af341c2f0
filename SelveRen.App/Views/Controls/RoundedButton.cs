/*
 * Button whose corner radius follows its height on every layout.
 */
using System;
using Xamarin.Forms;

namespace SelveRen.App.Views.Controls
{
    public class RoundedButton : Button
    {
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Half the height, rounded up (45 gives 23); a non-positive height argument falls back
            // to Height.
            CornerRadius = height > 0 ? (int)Math.Ceiling(height / 2) : (int)Math.Ceiling(Height / 2);
        }
    }
}
