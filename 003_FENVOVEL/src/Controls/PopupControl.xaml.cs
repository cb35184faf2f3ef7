/*
 * Ties a Syncfusion popup layout to a bound Popup model: assigning a model wraps it in a content
 * template and shows the popup without animation, and assigning null dismisses it. When the popup
 * opens with VoiceOver active, reflection reaches into the native renderer to find the title label
 * and moves accessibility focus onto it.
 */
using FENVOVEL.Models;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.PopupLayout;
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupControl : SfPopupLayout
    {
        private readonly IA11yService _a11YService;

        public PopupControl()
        {
            InitializeComponent();
            // GetRequiredService throws if no IA11yService is registered in App.Services.
            _a11YService = App.Services.GetRequiredService<IA11yService>();
        }

        public static readonly BindableProperty PopupProperty = BindableProperty.Create(
           "Popup",
           typeof(Popup),
           typeof(PopupControl), null,
           BindingMode.OneWay, null, PopupChanged);
        public Popup Popup
        {
            get => (Popup)GetValue(PopupProperty);
            set
            {
                // An equal value returns before SetValue, so no extra Popup change notification is
                // raised.
                if (Equals(Popup, value))
                {
                    return;
                }
                SetValue(PopupProperty, value);
                OnPropertyChanged("Popup");
            }
        }

        private static void PopupChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var self = bindable as PopupControl;

            var popup = newValue as Popup;
            if (newValue == null)
            {
                self.Dismiss();
                return;
            }

            // The template factory captures this model, so every view it creates wraps the same
            // Popup.
            self.PopupView.ContentTemplate = new DataTemplate(() => { return new PopupContentView(popup); });
            self.Show(false);
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            try
            {
                if (BraroNix.SystemInfo.SystemInfo.IsVoiceOver)
                {
                    // Members are looked up by private name; if any is absent, the exception is
                    // swallowed below and focus stays unchanged.
                    var renderer = GetType().GetRuntimeProperties().FirstOrDefault(x => x.Name.Equals("NativeObject")).GetValue(this);
                    var field = renderer.GetType().GetRuntimeFields().FirstOrDefault(x => x.Name.Equals("formsPopupViewContentTemplate"));
                    var scrollView = field.GetValue(renderer) as ScrollView;
                    var label = scrollView.FindByName<Label>("popUpTitle");
                    _a11YService.NotifyForNewPage();
                    _a11YService.SetFocus(label);
                }
            }
            catch
            {
            }
        }
    }
}
