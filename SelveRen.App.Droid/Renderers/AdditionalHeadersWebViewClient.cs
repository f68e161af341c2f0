/*
 * Fetches resources itself for requests whose URL authority matches a header rule, sending the
 * rule's header, and hands the result back to the web view. Requests without a matching rule, and
 * matching requests that fail with an I/O error, use the web view's default loading. Rules can be
 * swapped at any time through the property, and a null rule set disables interception. Each
 * finished page triggers the callback supplied at construction.
 */
using Android.Webkit;
using OkHttp;
using System;
using System.Collections.Generic;
using System.Linq;

using SelveRen.App.Models;

namespace SelveRen.App.Droid.Renderers
{
    public class AdditionalHeadersWebViewClient : WebViewClient
    {
        private readonly Action _pageLoaded;

        public AdditionalHeadersWebViewClient(Action pageLoaded)
        {
            _pageLoaded = pageLoaded;
        }


        public IEnumerable<HttpHeaderRule> Rules { get; set; }

        public override WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request)
        {
            // The first rule whose authority equals the request's host (and port, if given) wins,
            // and a null Rules yields no rule.
            HttpHeaderRule rule = Rules?.FirstOrDefault(r => r.AuthorityOfInterest == request.Url.Authority);
            if(rule != null)
            {
                request.RequestHeaders.Add(rule.HeaderName, rule.HeaderValue);
                OkHttpClient client = new OkHttpClient();

                var httpRequest = new OkHttp.Request.Builder().Url(request.Url.ToString()).AddHeader(rule.HeaderName, rule.HeaderValue);

                // Copies every header the web view sent onto the OkHttp request, including the
                // rule header added to the request's map above.
                foreach(var additionalHeader in request.RequestHeaders)
                {
                    httpRequest.AddHeader(additionalHeader.Key, additionalHeader.Value);
                }

                Response httpResponse;
                try
                {
                    // Execute blocks until the response arrives, so this callback waits on the
                    // network.
                    httpResponse = client.NewCall(httpRequest.Build()).Execute();
                }
                catch (Java.IO.IOException)
                {
                    // No connection: the web view loads the resource itself and shows its own error.
                    return base.ShouldInterceptRequest(view, request);
                }

                // Encoding falls back to "utf-8" when the response has no content-encoding header,
                // but content-type has no fallback and can be null.
                var response = new WebResourceResponse(
                    mimeType: httpResponse.Header("content-type"),
                    encoding: httpResponse.Header("content-encoding", "utf-8"),
                    data: httpResponse.Body().ByteStream());

                return response;
            }

            return base.ShouldInterceptRequest(view, request);
        }

        /// <summary>
        /// The callback runs after the base handling, once per finished page.
        /// </summary>
        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            _pageLoaded?.Invoke();
        }
    }
}
