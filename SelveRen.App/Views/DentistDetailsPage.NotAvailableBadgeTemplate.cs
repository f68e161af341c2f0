/*
 * Builds in code the visual tree for one badge row: a padded stack holding a styled frame, whose
 * horizontal row shows an icon and description bound from the row's data plus a fixed gray cross
 * mark. FindResource supplies the styles and color by searching the resources of each parentValues
 * element in order, then the application resources. If parentValues is null, only application
 * resources are searched. TemplateScope just carries parent values and the root page.
 */
using System.Collections.Generic;
using SelveRen.App.Views.Controls;
using Xamarin.Forms;

namespace SelveRen.App.Views
{
	public partial class DentistDetailsPage : ContentPage
	{
		private sealed partial class NotAvailableHandicapBadgeTemplate
		{
			internal object[] parentValues;

			internal object LoadDataTemplate()
			{
				var layout = new StackLayout
				{
					Padding = new Thickness(0.0, 1.0)
				};

				var frame = new Frame
				{
					HasShadow = false
				};
				// If the key exists in neither parent nor application resources, FindResource
				// throws KeyNotFoundException, so building the template fails.
				frame.Style = (Style)FindResource("HandicapBadgeFrameStyle");

				var content = new StackLayout
				{
					Margin = new Thickness(12.0, 4.0),
					Orientation = StackOrientation.Horizontal,
					Spacing = 5.0
				};

				var icon = new FontIcon
				{
					FontSize = 14.0
				};
				// The path is resolved against the icon's binding context rather than a fixed
				// value.
				icon.SetBinding(FontIcon.IconProperty, "Icon");
				icon.TextColor = (Color)FindResource("PrimaryColor");
				icon.VerticalTextAlignment = TextAlignment.Center;
				content.Children.Add(icon);

				var description = new Label();
				description.Style = (Style)FindResource("HandicapBadgeLabelStyle");
				description.SetBinding(Label.TextProperty, "Description");
				content.Children.Add(description);

				var crossIcon = new FontIcon
				{
					Margin = new Thickness(0.0, 3.0, 0.0, 0.0),
					FontSize = 14.0,
					TextColor = Color.Gray,
					VerticalTextAlignment = TextAlignment.Center
				};
				// Set once rather than bound, so every row shows the same cross mark whatever the
				// item.
				crossIcon.SetValue(FontIcon.IconProperty, "fal-times");
				content.Children.Add(crossIcon);

				frame.Content = content;
				layout.Children.Add(frame);
				return layout;
			}

			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (object parent in parentValues)
					{
						// The first parent whose resources contain the key wins, so earlier
						// entries shadow later ones, and entries that aren't VisualElements are
						// skipped.
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
						{
							return value;
						}
					}
				}

				// Reached only when no parent held the key, including when parentValues is null.
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
				{
					return applicationValue;
				}

				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}

		private sealed partial class TemplateScope
		{
			internal object[] parentValues;

			internal DentistDetailsPage root;

			public TemplateScope()
			{
			}
		}
	}
}
