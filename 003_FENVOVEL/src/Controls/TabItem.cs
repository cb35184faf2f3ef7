/*
 * Describes one tab as a bindable object holding the tab's content view, its header text and
 * whether it is current. Each setter ignores equal values, stores the value and raises a change
 * notification, and TriggerPropertyChange lets outside code raise one on demand.
 */
using System;
using Microsoft.Maui.Controls;

namespace FENVOVEL.Controls
{
    [ContentProperty(nameof(Content))]
    public class TabItem : BindableObject
    {
        #region Content property

        /// <summary>
        /// The default ContentView is created once in this static initializer, so every TabItem
        /// without its own Content shares that same instance.
        /// </summary>
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(TabItem), new ContentView());

        public View Content
        {
            get { return (View)GetValue(ContentProperty); }
            set
            {
                if (Equals(Content, value))
                    return;

                SetValue(ContentProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region HeaderText property

        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(TabItem), string.Empty);

        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set
            {
                // Ordinal comparison: headers differing only in case count as changes.
                if (string.Equals(HeaderText, value, StringComparison.Ordinal))
                    return;

                SetValue(HeaderTextProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region IsCurrent property

        public static readonly BindableProperty IsCurrentProperty = BindableProperty.Create(nameof(IsCurrent), typeof(bool), typeof(TabItem), false);

        public bool IsCurrent
        {
            get { return (bool)GetValue(IsCurrentProperty); }
            set
            {
                if (IsCurrent == value)
                    return;

                SetValue(IsCurrentProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// Public wrapper over the protected OnPropertyChanged; with no argument it raises the
        /// notification with a null name.
        /// </summary>
        public void TriggerPropertyChange(string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
