/*
 * Declares a web view that carries a PDF address and header rules as bindable properties, and a
 * wrapper that lays a busy indicator over it in one grid cell. The wrapper forwards its own Uri
 * and AdditionalHeaderRules to the inner view by bindings to itself, and hides the indicator when
 * the inner view raises LoadingFinished. Nothing here loads the page; RaiseLoadingFinished is the
 * hook that code outside the view calls when loading ends.
 */
using System;
using System.Collections.Generic;
using SelveRen.App.Models;
using Xamarin.Forms;

namespace SelveRen.App.Views.Controls
{
    /// <summary>
    /// Shows the PDF at Uri (through the Android renderer's PDF viewer), adding the header rules'
    /// headers to the requests they match.
    /// </summary>
    public class PDFWebView : WebView
    {
        /// <summary>
        /// Only stored here; nothing in this class reads Uri or the header rules.
        /// </summary>
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(nameof(Uri), typeof(string), typeof(PDFWebView));

        public static readonly BindableProperty AdditionalHeaderRulesProperty =
            BindableProperty.Create(nameof(AdditionalHeaderRules), typeof(IEnumerable<HttpHeaderRule>), typeof(PDFWebView));

        public event EventHandler LoadingFinished;

        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        public IEnumerable<HttpHeaderRule> AdditionalHeaderRules
        {
            get => (IEnumerable<HttpHeaderRule>)GetValue(AdditionalHeaderRulesProperty);
            set => SetValue(AdditionalHeaderRulesProperty, value);
        }

        /// <summary>
        /// Public because C# lets only the declaring class invoke an event; sender and arguments
        /// pass through unchanged.
        /// </summary>
        public void RaiseLoadingFinished(object sender, EventArgs e) => LoadingFinished?.Invoke(sender, e);
    }

    /// <summary>
    /// A PDF web view with a busy indicator that hides once the document has loaded.
    /// </summary>
    public class PDFWebViewWithActivityIndicator : ContentView
    {
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(nameof(Uri), typeof(string), typeof(PDFWebViewWithActivityIndicator));

        public static readonly BindableProperty AdditionalHeaderRulesProperty =
            BindableProperty.Create(nameof(AdditionalHeaderRules), typeof(IEnumerable<HttpHeaderRule>), typeof(PDFWebViewWithActivityIndicator));

        /// <summary>
        /// True by default, so the indicator shows while the document loads.
        /// </summary>
        public static readonly BindableProperty IsVisibleActivityIndicatorProperty =
            BindableProperty.Create(nameof(IsVisibleActivityIndicator), typeof(bool), typeof(PDFWebViewWithActivityIndicator), true);

        public PDFWebViewWithActivityIndicator()
        {
            var webView = new PDFWebView { VerticalOptions = LayoutOptions.FillAndExpand };
            webView.SetBinding(PDFWebView.UriProperty, new Binding(nameof(Uri), source: this));
            webView.SetBinding(PDFWebView.AdditionalHeaderRulesProperty, new Binding(nameof(AdditionalHeaderRules), source: this));
            var indicator = new ActivityIndicator { IsRunning = true };
            indicator.SetBinding(IsVisibleProperty, new Binding(nameof(IsVisibleActivityIndicator), source: this));
            // BeginInvokeOnMainThread queues the hide on the UI thread, whichever thread raises
            // the event.
            webView.LoadingFinished += (s, e) => Device.BeginInvokeOnMainThread(() => indicator.IsVisible = false);
            // Both children share the grid's single cell; the indicator, added last, draws over
            // the web view.
            Content = new Grid { Children = { webView, indicator } };
        }

        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        public IEnumerable<HttpHeaderRule> AdditionalHeaderRules
        {
            get => (IEnumerable<HttpHeaderRule>)GetValue(AdditionalHeaderRulesProperty);
            set => SetValue(AdditionalHeaderRulesProperty, value);
        }

        public bool IsVisibleActivityIndicator
        {
            get => (bool)GetValue(IsVisibleActivityIndicatorProperty);
            set => SetValue(IsVisibleActivityIndicatorProperty, value);
        }
    }
}
