/*
 * Exposes the app's start, sleep and resume transitions as events for subscribers.
 */
using System;

namespace SelveRen.App.Abstractions.Services
{
    public interface IAppLifecycles
    {
        event EventHandler OnSleep;
        event EventHandler OnResume;
        event EventHandler OnStart;
    }
}
