/*
 * Reads the app's Android restrictions bundle through RestrictionsManager and exposes it as string
 * key/value pairs. The first bundle fetch, made by any public member including IsAvailable,
 * registers a receiver for the restrictions-changed broadcast, and that receiver raises Changed.
 * TryGetValue and GetAll throw NotSupportedException when the system returns no bundle, so callers
 * check IsAvailable first.
 */
using Android.App;
using Android.Content;
using System.Collections.Generic;
using static Android.Content.RestrictionsManager;

namespace BraroNix.AppConfig
{
    public static class AppConfig
    {
        /// <summary>
        /// Raised with a null sender and empty args on each restrictions-changed broadcast, but
        /// only after some member has fetched the bundle and registered the receiver.
        /// </summary>
        public static event System.EventHandler Changed;

        public static bool IsAvailable => GetIsAvailable();

        static bool _initialized;

        static Android.OS.Bundle GetRestrictions()
        {
            if (!_initialized)
            {
                // Set before registering, so later fetches never register a second receiver.
                _initialized = true;

                var filter = new IntentFilter("android.intent.action.APPLICATION_RESTRICTIONS_CHANGED");
                var receiver = new RestrictionsReceiver();

                Application.Context.RegisterReceiver(receiver, filter);
            }

            RestrictionsManager manager = (RestrictionsManager)Application.Context.GetSystemService(Context.RestrictionsService);
            return manager.ApplicationRestrictions;
        }

        static Android.OS.Bundle Require(Android.OS.Bundle bundle) =>
            bundle ?? throw new System.NotSupportedException("BundleNotFound");

        static bool GetIsAvailable() =>
            GetRestrictions() is not null;

        static bool TryGetNativeValue(string key, out string value)
        {
            var bundle = Require(GetRestrictions());
            if (bundle.ContainsKey(key))
            {
                // Each value is converted with ToString, so entries that are not strings come back
                // as their text form.
                value = bundle.Get(key).ToString();
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Because this is an iterator, the bundle is fetched only when enumeration starts, so a
        /// missing bundle throws on the first MoveNext rather than at the GetAll call.
        /// </summary>
        static IEnumerable<(string Key, string Value)> GetAllNative()
        {
            var bundle = Require(GetRestrictions());
            foreach (var key in bundle.KeySet())
            {
                yield return (key, bundle.Get(key).ToString());
            }
        }

        static void OnChanged() =>
            Changed?.Invoke(null, System.EventArgs.Empty);

        public static bool TryGetValue(string key, out string value) =>
            TryGetNativeValue(key, out value);

        public static IEnumerable<(string Key, string Value)> GetAll() =>
            GetAllNative();

        class RestrictionsReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent) =>
                AppConfig.OnChanged();
        }
    }
}
