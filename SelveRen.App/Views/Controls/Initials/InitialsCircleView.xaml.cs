/*
 * Shows a circle holding up to two uppercase initials from the bindable Name, tinted with a color
 * from a fixed 19-color palette. Each Name change runs the callback below, which rewrites the
 * label text and then recomputes CircleColor. CircleColor raises its own change notification, so
 * the Circle element, whose binding context is this view, repaints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views.Controls.Initials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitialsCircleView : ContentView
    {
        public static readonly BindableProperty NameProperty =
            BindableProperty.Create(
                nameof(Name),
                typeof(string),
                typeof(InitialsCircleView),
                string.Empty,
                BindingMode.TwoWay,
                propertyChanged: (bindable, oldVal, newVal) =>
                {
                    if (bindable is InitialsCircleView view)
                    {
                        // newVal arrives as an object, so a null value passes through as null and
                        // is treated as empty.
                        view.UpdateTextWithName(newVal?.ToString());
                        view.SetCircleColor();
                    }
                });

        private Color _circleColor;

        /// <summary>
        /// Filled once by the static constructor, and its order decides which index maps to which
        /// color.
        /// </summary>
        public static IEnumerable<Color> Colors { get; set; }

        public string Name
        {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }

        public Color CircleColor
        {
            get => _circleColor;
            set
            {
                _circleColor = value;
                OnPropertyChanged(nameof(CircleColor));
            }
        }

        static InitialsCircleView()
        {
            var hexes = new List<string>
            {
                "#27ae60",
                "#d35400",
                "#3498db",
                "#2980b9",
                "#e74c3c",
                "#1abc9c",
                "#16a085",
                "#f1c478",
                "#f39c12",
                "#2ecc71",
                "#c0392b",
                "#9b59b6",
                "#34495e",
                "#7f8c8d",
                "#d870ad",
                "#f69785",
                "#9ba37e",
                "#b49255",
                "#a94136",
            };

            Colors = hexes.Select(hex => Color.FromHex(hex)).ToList();
        }

        public InitialsCircleView()
        {
            CircleColor = Color.White;
            this.InitializeComponent();
            // Makes bindings inside the circle element resolve CircleColor against this view
            // instead of an inherited binding context.
            Circle.BindingContext = this;
        }

        private void UpdateTextWithName(string name)
        {
            var initialsName = name ?? string.Empty;

            // Only spaces split words, and dropping empty entries means repeated, leading or
            // trailing spaces add no words.
            string[] words = initialsName.Split(new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            if (0 == words.Length)
            {
                InitialsLabel.Text = string.Empty;
            }
            else
            {
                var initials = words
                               .Select(word => word[0].ToString().ToUpper())
                               .ToArray();
                
                // Only the first and last words are kept, so "ada mae lovelace" gives A, M, L and
                // then "AL", while "cher" stays "C".
                if (initials.Length > 1)
                {
                    initials = new [] { initials.First(), initials.Last() };
                }
                
                var initialsText = string.Join(string.Empty, initials);

                InitialsLabel.Text = initialsText;
            }
        }

        private void SetCircleColor()
        {
            var name = Name?.Trim();
            if (!string.IsNullOrEmpty(name))
            {
                var hash = name.GetHashCode();
                
                // In an unchecked context the product can wrap and turn negative, so the remainder
                // lies in -18..18, and Abs maps it to 0..18, a valid index into the 19 palette
                // entries.
                var colorIndex = Math.Abs((hash * hash) % 19);

                var color = Colors.ElementAt(colorIndex);

                CircleColor = color;
            }
            else
            {
                // Blank or whitespace-only names get the same white the constructor sets.
                CircleColor = Color.White;
            }
        }
    }
}
