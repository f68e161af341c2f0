/*
 * Relays app sleep, resume and start notifications, forwarding each Raise call's sender and
 * arguments to that event's subscribers.
 */
using SelveRen.App.Abstractions.Services;
using System;

namespace SelveRen.App.Services
{
   public class AppLifecycles : IAppLifecycles
   {
        public event EventHandler OnSleep;
        public event EventHandler OnResume;
        public event EventHandler OnStart;

        /// <summary>
        /// With no subscribers, ?.Invoke does nothing rather than throwing.
        /// </summary>
        public void RaiseOnSleep(object sender, EventArgs eventArgs) => OnSleep?.Invoke(sender, eventArgs);
        public void RaiseOnResume(object sender, EventArgs eventArgs) => OnResume?.Invoke(sender, eventArgs);
        public void RaiseOnStart(object sender, EventArgs eventArgs) => OnStart?.Invoke(sender, eventArgs);
   }
}
