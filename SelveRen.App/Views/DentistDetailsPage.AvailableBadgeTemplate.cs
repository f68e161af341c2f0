/*
 * Builds a data template that shows each item as a horizontal badge inside a styled frame: a bound
 * icon, a bound description and a fixed green check mark. Styles and colors come from
 * FindStaticResource.
 */
using SelveRen.App.Views.Controls;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace SelveRen.App.Views
{
	public partial class DentistDetailsPage : ContentPage
	{
		DataTemplate CreateHandicapBadgeTemplate()
		{
			// The factory runs once per item, so each badge gets its own views, and the bindings
			// resolve against that item's Icon and Description properties.
			return new DataTemplate(() =>
			{
				var badgeFrame = new Frame
				{
					HasShadow = false,
					Style = (Style)FindStaticResource("HandicapBadgeFrameStyle")
				};

				var badgeIcon = new FontIcon
				{
					FontSize = 14,
					TextColor = (Color)FindStaticResource("PrimaryColor"),
					VerticalTextAlignment = TextAlignment.Center
				};
				badgeIcon.SetBinding(FontIcon.IconProperty, "Icon");

				var descriptionLabel = new Label
				{
					Style = (Style)FindStaticResource("HandicapBadgeLabelStyle")
				};
				descriptionLabel.SetBinding(Label.TextProperty, "Description");

				var checkIcon = new FontIcon
				{
					FontSize = 14,
					TextColor = Color.FromRgb(40, 153, 80),
					VerticalTextAlignment = TextAlignment.Center
				};
				// SetValue sets the check icon directly instead of binding it, so every badge
				// shows the same check.
				checkIcon.SetValue(FontIcon.IconProperty, "fal-check");

				badgeFrame.Content = new StackLayout
				{
					Margin = new Thickness(12, 4),
					Orientation = StackOrientation.Horizontal,
					Spacing = 5,
					Children = { badgeIcon, descriptionLabel, checkIcon }
				};

				// The outer stack's vertical padding of one unit on each side keeps consecutive
				// badges apart.
				return new StackLayout
				{
					Padding = new Thickness(0, 1),
					Children = { badgeFrame }
				};
			});
		}

		object FindStaticResource(string key)
		{
			// The page's own resources are searched first, so a key defined there takes precedence
			// over the same key in the application's resources.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}
	}
}
