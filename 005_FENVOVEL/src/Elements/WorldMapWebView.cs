/*
 * A web view that exposes a bindable UriPath string and a CountryTappedCommand, both null by
 * default and two-way. It also has a ClearZoomLevel event that TriggerClearZoomLevel raises on
 * request. Within this class, the path and command are only stored.
 */
using System;
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace FENVOVEL.Elements
{
    public class WorldMapWebView : WebView
    {
        #region -- Public Bindable Properties --

        public static readonly BindableProperty UriPathProperty =
            BindableProperty.Create(
                propertyName: nameof(UriPath),
                returnType: typeof(string),
                declaringType: typeof(WorldMapWebView),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CountryTappedCommandProperty =
            BindableProperty.Create(
                propertyName: nameof(CountryTappedCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(WorldMapWebView),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);
        #endregion

        #region -- Public Properties --

        public string UriPath
        {
            get => (string)GetValue(UriPathProperty);
            set => SetValue(UriPathProperty, value);
        }

        public ICommand CountryTappedCommand
        {
            get => (ICommand)GetValue(CountryTappedCommandProperty);
            set => SetValue(CountryTappedCommandProperty, value);
        }
        #endregion

        #region -- Methods --
        /// <summary>
        /// Forwards the caller's sender and arguments unchanged and does nothing when there are no
        /// subscribers; its EventHandler-shaped signature lets it be subscribed directly to another
        /// event.
        /// </summary>
        public void TriggerClearZoomLevel(object sender, EventArgs e)
        {
            ClearZoomLevel?.Invoke(sender, e);
        }

        #endregion

        #region -- Events --
        /// <summary>
        /// Within this class, raised only through TriggerClearZoomLevel.
        /// </summary>
        public event EventHandler ClearZoomLevel;
        #endregion
    }
}
