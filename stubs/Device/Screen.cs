// Part of the phone stand-in: prints what the screen shows (title bar and toolbar, tabs, the page's
// visible views, popups, dialogs, what the phone opened) and finds what a command taps or types into.
// Elements with an exported renderer get it built when they first show, as on a phone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Host;
using Lottie.Forms;
using Rg.Plugins.Popup.Services;
using SelveRen.App.Views.Controls;
using Sharpnado.Presentation.Forms.CustomViews.Tabs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;

namespace Device
{
    public class Screen
    {
        private readonly ConditionalWeakTable<VisualElement, object> _renderers = new ConditionalWeakTable<VisualElement, object>();
        private readonly List<(Type Target, Type Handler)> _exports;

        private static int _requests;

        /// <summary>
        /// Counts requests in flight from HttpClient's diagnostic start and stop events, so that
        /// Settle holds back the printed screen until their answers are in, which a phone never
        /// waits for.
        /// </summary>
        static Screen()
        {
            // The app's requests in flight, so that the screen is printed once their answers are in.
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                    {
                        if (e.Key.EndsWith("HttpRequestOut.Start"))
                        {
                            Interlocked.Increment(ref _requests);
                        }
                        else if (e.Key.EndsWith("HttpRequestOut.Stop"))
                        {
                            Interlocked.Decrement(ref _requests);
                        }
                    }));
                }
            }));
        }

        private class Observer<T> : IObserver<T>
        {
            private readonly Action<T> _next;

            public Observer(Action<T> next)
            {
                _next = next;
            }

            public void OnNext(T value) => _next(value);

            public void OnError(Exception error)
            {
            }

            public void OnCompleted()
            {
            }
        }

        public Screen()
        {
            _exports = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetCustomAttributesData())
                .Where(a => a.AttributeType == typeof(ExportRendererAttribute))
                .Select(a => ((Type)a.ConstructorArguments[0].Value, (Type)a.ConstructorArguments[1].Value))
                .ToList();
        }

        /// <summary>
        /// A line of the screen and what tapping it, or typing into it, does.
        /// </summary>
        private class Hit
        {
            public string Text;
            public Action Activate;
            public InputView Input;
            public string Label;
        }

        public void OnUi(Action action) => Phone.Ui.InvokeAsync(action).GetAwaiter().GetResult();

        /// <summary>
        /// Waits until the UI thread has had nothing to do, and no request was in flight, for half a
        /// second.
        /// </summary>
        public void Settle()
        {
            var quiet = Stopwatch.StartNew();
            var total = Stopwatch.StartNew();
            while (quiet.ElapsedMilliseconds < 500 && total.ElapsedMilliseconds < 15000)
            {
                Thread.Sleep(20);
                if (!Phone.Ui.IsIdle || Volatile.Read(ref _requests) > 0)
                {
                    quiet.Restart();
                }
            }
        }

        public void WaitFor(string text, TimeSpan timeout)
        {
            var clock = Stopwatch.StartNew();
            while (!Render(false).Contains(text, StringComparison.OrdinalIgnoreCase))
            {
                if (clock.Elapsed > timeout)
                {
                    throw new TimeoutException($"'{text}' did not show");
                }

                Thread.Sleep(200);
            }
        }

        public void Print()
        {
            Console.WriteLine(Render(true));
            Console.WriteLine("=== end of screen ===");
            Console.Out.Flush();
        }

        public string Render(bool takeOpened)
        {
            var text = "";
            OnUi(() => text = string.Join("\n", Hits().Select(h => h.Text)));
            var opened = Phone.Opened(takeOpened);
            return opened.Count == 0 ? text : text + "\n" + string.Join("\n", opened.Select(o => "opened: " + o));
        }

        public void Tap(string text)
        {
            // Taps find views by their text, not by a position on the screen; a match bounded by
            // brackets, spaces, asterisks or a colon wins, so "tap save" picks "[Save]" even over
            // an earlier "Saved".
            var candidates = Hits(topLayerOnly: true).Where(h => h.Activate != null && h.Text.Contains(text, StringComparison.OrdinalIgnoreCase)).ToList();
            var hit = candidates.FirstOrDefault(h => Regex.IsMatch(h.Text, $@"(^|[\[\s*:]){Regex.Escape(text)}($|[\]\s*])", RegexOptions.IgnoreCase))
                ?? candidates.FirstOrDefault()
                ?? throw new InvalidOperationException($"nothing to tap shows '{text}'");
            hit.Activate();
        }

        public void Type(string field, string text)
        {
            var hit = Hits(topLayerOnly: true).FirstOrDefault(h => h.Input != null && (h.Label ?? "").Contains(field, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException($"no field '{field}'");
            hit.Input.Text = text;
        }

        public void Answer(string button)
        {
            Dialog dialog;
            lock (Phone.Dialogs)
            {
                dialog = Phone.Dialogs.LastOrDefault() ?? throw new InvalidOperationException("no dialog shows");
            }

            dialog.Answer(dialog.Buttons.FirstOrDefault(b => b.Equals(button, StringComparison.OrdinalIgnoreCase))
                ?? dialog.Buttons.FirstOrDefault(b => b.Contains(button, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException($"the dialog has no '{button}'"));
        }

        /// <summary>
        /// The back button: the top popup, then the top modal page, then the page's own handling.
        /// </summary>
        public void Back()
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            var main = Application.Current.MainPage;
            var modal = main.Navigation.ModalStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            else if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                {
                    main.Navigation.PopModalAsync();
                }
            }
            else if (!main.SendBackButtonPressed())
            {
                // A phone closes the activity when nothing handles back. Here the home screen is
                // only noted as opened, and this method makes no pause or finish call on the
                // activity.
                Phone.Open("home screen");
            }
        }

        private List<Hit> Hits(bool topLayerOnly = false)
        {
            var hits = new List<Hit>();
            var main = Application.Current?.MainPage;
            if (main == null)
            {
                hits.Add(new Hit { Text = "(blank)" });
                return hits;
            }

            var popups = PopupNavigation.Instance.PopupStack.ToList();
            var dialogs = new List<Dialog>();
            lock (Phone.Dialogs)
            {
                dialogs.AddRange(Phone.Dialogs);
            }

            if (!topLayerOnly || popups.Count == 0)
            {
                var shown = main.Navigation.ModalStack.LastOrDefault() ?? main;
                FormsAppCompatActivity.EnablePlatform(shown);
                PageHits(shown, hits);
            }

            foreach (var popup in popups.Skip(topLayerOnly ? popups.Count - 1 : 0))
            {
                hits.Add(new Hit { Text = "--- popup ---" });
                Walk(popup.Content, null, hits);
            }

            foreach (var dialog in dialogs)
            {
                hits.Add(new Hit { Text = $"--- dialog: {dialog.Title} ---" });
                if (!string.IsNullOrEmpty(dialog.Message))
                {
                    hits.Add(new Hit { Text = dialog.Message });
                }

                hits.Add(new Hit { Text = string.Join(" ", dialog.Buttons.Select(b => $"({b})")) });
            }

            return hits;
        }

        private void PageHits(Page root, List<Hit> hits)
        {
            var page = root;
            TabbedPage tabs = null;
            while (page is NavigationPage || page is TabbedPage)
            {
                tabs = page as TabbedPage ?? tabs;
                page = (page as NavigationPage)?.CurrentPage ?? ((TabbedPage)page).CurrentPage;
            }

            hits.Add(new Hit { Text = $"[{page.Title}]" });
            foreach (var item in page.ToolbarItems.Where(i => !string.IsNullOrEmpty(i.Text) || i.IconImageSource != null))
            {
                hits.Add(new Hit { Text = $"toolbar: {item.Text ?? (item.IconImageSource as FileImageSource)?.File}", Activate = ((IMenuItemController)item).Activate });
            }

            if (tabs != null)
            {
                foreach (var tab in tabs.Children)
                {
                    var title = tab.Title ?? (tab as NavigationPage)?.CurrentPage.Title;
                    hits.Add(new Hit { Text = tab == tabs.CurrentPage ? $"tab: *{title}*" : $"tab: {title}", Activate = () => tabs.CurrentPage = tab });
                }
            }

            if (page is ContentPage contentPage)
            {
                Walk(contentPage.Content, null, hits);
            }
        }

        private void Walk(Element element, Action tapAncestor, List<Hit> hits)
        {
            // Hidden and fully transparent views are skipped along with all their children. Every
            // other view is listed, with no check that it lies within the screen's visible area.
            if (element == null || element is VisualElement visual && (!visual.IsVisible || visual.Opacity == 0))
            {
                return;
            }

            if (element is VisualElement ve)
            {
                EnsureRenderer(ve);
            }

            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            var view = element as View;
            Action activate = tap != null && view.IsEnabled ? () => tap.SendTapped(view) : tapAncestor;
            switch (element)
            {
                case FontIcon icon:
                    if (!string.IsNullOrEmpty(icon.Icon))
                    {
                        hits.Add(new Hit { Text = $"[icon {icon.Icon}]", Activate = activate });
                    }

                    return;
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    text = label.TextType == TextType.Html ? StripTags(text) : text;
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        hits.Add(new Hit { Text = (element is UnderlinedTabItem t && t.IsSelected ? "*" : "") + text.Trim(), Activate = activate });
                    }

                    return;
                case UnderlinedTabItem tabItem:
                    hits.Add(new Hit { Text = tabItem.IsSelected ? $"*{tabItem.Label}*" : tabItem.Label, Activate = activate });
                    return;
                case Button button:
                    var caption = button is FontIconButton iconButton ? $"[icon {iconButton.Icon}]" : $"[{button.Text}]";
                    hits.Add(new Hit { Text = caption + (button.IsEnabled ? "" : " (disabled)"), Activate = button.IsEnabled ? ((IButtonController)button).SendClicked : (Action)null });
                    return;
                case Entry entry:
                    hits.Add(new Hit { Text = $"<{entry.Placeholder}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}>", Input = entry, Label = $"{LastText(hits)} {entry.Placeholder}" });
                    return;
                case Editor editor:
                    hits.Add(new Hit { Text = $"<{editor.Placeholder}: {editor.Text}>", Input = editor, Label = $"{LastText(hits)} {editor.Placeholder}" });
                    return;
                case Xamarin.Forms.Switch toggle:
                    hits.Add(new Hit { Text = $"[switch {(toggle.IsToggled ? "on" : "off")}]", Activate = () => toggle.IsToggled = !toggle.IsToggled });
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                    {
                        hits.Add(new Hit { Text = "(busy)" });
                    }

                    return;
                case Image image:
                    hits.Add(new Hit { Text = $"[image {(image.Source as FileImageSource)?.File}]", Activate = activate });
                    return;
                case AnimationView animation:
                    hits.Add(new Hit { Text = $"[animation {animation.Animation}]" });
                    return;
                case Map map:
                    hits.Add(new Hit { Text = $"[map{string.Concat(map.Pins.Select(p => $" pin {p.Label} at {p.Position.Latitude:0.####},{p.Position.Longitude:0.####}"))}]" });
                    return;
                case WebView web:
                    var loaded = _renderers.TryGetValue(web, out var renderer) ? renderer.GetType().GetProperty("Control")?.GetValue(renderer) as Android.Webkit.WebView : null;
                    hits.Add(new Hit { Text = web.Source is HtmlWebViewSource html ? StripTags(html.Html) : $"[web view {loaded?.Url ?? (web.Source as UrlWebViewSource)?.Url}]" });
                    return;
                case ListView list:
                    Walk(list.Header as Element, activate, hits);
                    ListRows(list, hits);
                    Walk(list.Footer as Element, activate, hits);
                    return;
            }

            // A tappable view that is disabled, such as a menu tile, shows as disabled, as buttons do.
            var childHits = tap != null && !view.IsEnabled ? new List<Hit>() : hits;
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Walk(child, activate, childHits);
            }

            if (childHits != hits)
            {
                childHits.ForEach(h => h.Text += " (disabled)");
                hits.AddRange(childHits);
            }
        }

        /// <summary>
        /// Each item gets a freshly built cell on every call, where a phone builds rows only as
        /// they scroll into view. Without grouping, the whole source is one group, so row taps
        /// report group 0 and the item's index.
        /// </summary>
        private void ListRows(ListView list, List<Hit> hits)
        {
            var groups = list.IsGroupingEnabled
                ? (list.ItemsSource ?? new object[0]).Cast<object>().ToList()
                : new List<object> { list.ItemsSource ?? new object[0] };
            for (var g = 0; g < groups.Count; g++)
            {
                if (list.IsGroupingEnabled)
                {
                    hits.Add(new Hit { Text = $"== {groups[g].GetType().GetProperty("Key")?.GetValue(groups[g]) ?? groups[g]} ==" });
                }

                var items = ((IEnumerable)groups[g]).Cast<object>().ToList();
                for (var i = 0; i < items.Count; i++)
                {
                    var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(items[i], list) : list.ItemTemplate;
                    var cell = template?.CreateContent() as Cell ?? new TextCell { Text = items[i]?.ToString() };
                    cell.BindingContext = items[i];
                    cell.Parent = list;
                    var group = g;
                    var index = i;
                    Action row = () => list.NotifyRowTapped(group, index, cell);
                    var rowHits = new List<Hit>();
                    if (cell is ViewCell viewCell)
                    {
                        Walk(viewCell.View, row, rowHits);
                    }
                    else if (cell is TextCell textCell)
                    {
                        rowHits.Add(new Hit { Text = textCell.Text, Activate = row });
                    }

                    rowHits.ForEach(h => h.Text = "- " + h.Text);
                    hits.AddRange(rowHits);
                }
            }
        }

        /// <summary>
        /// Each element gets at most one renderer, from the export whose target type is the most
        /// derived (Depth counts base types). It is drawn once here and not redrawn when the view
        /// changes, as it would be on a phone.
        /// </summary>
        private void EnsureRenderer(VisualElement element)
        {
            var handler = _exports.Where(e => e.Target.IsInstanceOfType(element)).OrderByDescending(e => Depth(e.Target)).Select(e => e.Handler).FirstOrDefault();
            if (handler == null || _renderers.TryGetValue(element, out _))
            {
                return;
            }

            var context = Android.App.Application.Context;
            var renderer = handler.GetConstructor(new[] { typeof(Android.Content.Context) }) != null
                ? Activator.CreateInstance(handler, context)
                : Activator.CreateInstance(handler);
            _renderers.Add(element, renderer);
            ((IVisualElementRenderer)renderer).SetElement(element);
            ((Android.Views.View)renderer).Draw(new Android.Graphics.Canvas(null));
        }

        private static int Depth(Type type) => type.BaseType == null ? 0 : 1 + Depth(type.BaseType);

        private static string LastText(List<Hit> hits) => hits.LastOrDefault(h => h.Input == null)?.Text;

        private static string StripTags(string html) =>
            Regex.Replace(Regex.Replace(html ?? "", "<[^>]+>", " "), @"\s+", " ").Trim();
    }
}
