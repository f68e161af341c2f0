/*
 * A navigation item that holds a title, an icon, a reason message and an asynchronous action, and
 * runs that action only while enabled. The constructor sets every value, and all of them can be
 * changed afterwards through their setters.
 */
using System;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Services;

namespace SelveRen.App.Core.Services
{
    public class CustomActionNavigationItem : INavigationItem
    {
        public CustomActionNavigationItem(string title, string icon, Func<Task> customAction, bool isEnabled = true, string reasonMessage = "")
        {
            Title = title;
            Icon = icon;
            CustomAction = customAction;
            IsEnabled = isEnabled;
            ReasonMessage = reasonMessage;
        }
        public string Title { get; set; }

        public string Icon { get; set; }

        public bool IsEnabled { get; set; }

        public Func<Task> CustomAction { get; set; }

        public string ReasonMessage { get; set; }

        /// <summary>
        /// While IsEnabled is false this returns a completed task without calling CustomAction.
        /// </summary>
        public async Task InvokeAsync()
        {
            if (IsEnabled)
            {
                await CustomAction.Invoke().ConfigureAwait(false);
            }
        }
    }
}
