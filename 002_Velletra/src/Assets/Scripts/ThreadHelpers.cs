/*
 * Binds a setting so that each new value is handed to act on the main thread through the
 * scheduler, tagged with the calling member's name.
 */
using System;
using System.Runtime.CompilerServices;
using Velletra.Base.Settings;
using UnityEngine;

namespace Assets.Scripts
{
    public static class ThreadHelpers
    {
        public static IDisposable BindMainThread<T>(this IReadonlySetting<T> setting, Action<T> act, [CallerMemberName] string caller = null)
        {
            return setting.Bind((v) =>
            {
                Singletons.Scheduler().ExecInMainThread(() => act(v), caller);
            });
        }
    }
}
