/*
 * Shows a PDFWebView's Uri inside a bundled pdf.js viewer page and attaches an
 * AdditionalHeadersWebViewClient so the element's header rules apply to the PDF request. Attaching
 * an element sets up both the client and the page load. Later changes redo only the part tied to
 * the changed property.
 */
using SelveRen.App.Views.Controls;
using System;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(PDFWebView), typeof(SelveRen.App.Droid.Renderers.PDFWebViewRenderer))]



namespace SelveRen.App.Droid.Renderers
{
    public class PDFWebViewRenderer : WebViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            // A detached renderer has no element to load.
            if (e.NewElement == null) return;

            // The client goes in before the load, so the first request already passes through the
            // header rules.
            SetupWebClient();
            SetupUri();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == nameof(PDFWebView.Uri))
            {
                SetupUri();
            }
            else if (e.PropertyName == nameof(PDFWebView.AdditionalHeaderRules))
            {
                SetupWebClient();
            }
        }

        private void SetupWebClient()
        {
            // The callback re-reads Element when it fires, so it follows the current element and
            // does nothing once that is not a PDFWebView.
            var client = new AdditionalHeadersWebViewClient(() => (this.Element as PDFWebView)?.RaiseLoadingFinished(this, null));
            client.Rules = (this.Element as PDFWebView)?.AdditionalHeaderRules;

            // Each call replaces the previous client with a new one carrying the current rules.
            this.Control.SetWebViewClient(client);
        }

        private void SetupUri()
        {
            var element = this.Element as PDFWebView;

            // The viewer is a file URL that fetches the PDF from another origin, and this setting
            // allows that.
            Control.Settings.AllowUniversalAccessFromFileURLs = true;

            Control.LoadUrl("file:///android_asset/pdfjs/web/viewer.html?file=" + System.Net.WebUtility.UrlEncode(element.Uri));
        }
    }

}
