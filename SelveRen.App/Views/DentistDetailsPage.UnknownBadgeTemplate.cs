/*
 * Builds the visual tree for one badge in code: a padded outer stack holds a styled frame, and the
 * frame's horizontal row shows an icon bound to "Icon" and a label bound to "Description". Both
 * bindings resolve against the binding context given to the returned layout.
 */
using SelveRen.App.Views.Controls;
using Xamarin.Forms;

namespace SelveRen.App.Views
{
	public partial class DentistDetailsPage : ContentPage
	{
		private sealed partial class UnknownHandicapBadgeTemplate
		{
			internal object LoadDataTemplate()
			{
				StackLayout stackLayout = new StackLayout();
				// Thickness(0, 1) means no horizontal padding and 1 unit above and below, which
				// separates stacked badges.
				stackLayout.Padding = new Thickness(0.0, 1.0);

				Frame frame = new Frame();
				frame.HasShadow = false;
				// The styles and color used here must exist in the application resources, or the
				// lookup throws when the template loads.
				frame.Style = (Style)Application.Current.Resources["HandicapBadgeFrameStyle"];

				StackLayout content = new StackLayout();
				content.Margin = new Thickness(12.0, 4.0);
				content.Orientation = StackOrientation.Horizontal;
				content.Spacing = 5.0;

				FontIcon icon = new FontIcon();
				icon.SetValue(Label.FontSizeProperty, 14.0);
				icon.SetBinding(FontIcon.IconProperty, "Icon");
				icon.TextColor = (Color)Application.Current.Resources["PrimaryColor"];
				icon.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
				content.Children.Add(icon);

				Label label = new Label();
				label.Style = (Style)Application.Current.Resources["HandicapBadgeLabelStyle"];
				label.SetBinding(Label.TextProperty, "Description");
				content.Children.Add(label);

				frame.Content = content;
				stackLayout.Children.Add(frame);
				return stackLayout;
			}
		}
	}
}
