/*
 * Shows the first welcome popup page, which acts as its own binding context and offers a command
 * that closes it and opens the second page. When it opens with VoiceOver on, it uses reflection to
 * find the title label inside the native popup and moves screen reader focus there.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Extensions;
using FENVOVEL.Models;
using FENVOVEL.Services.Implementations;
using FENVOVEL.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Pages.Popups
{
    public partial class WelcomePopupPageOne
    {
        public ICommand NextCommand
        {
            get => next;
            private set
            {
                // Re-assigning the same command raises no change notification.
                if(object.Equals(next, value))
                    return;
            
                next = value;
                OnPropertyChanged();
            }
        }

        private ICommand next;
        
        private readonly IA11yService _a11YService;

        public WelcomePopupPageOne()
        {
            InitializeComponent();
            NextCommand = new Command(Next);
            // NextCommand is set first, so bindings already see it when they resolve.
            BindingContext = this;
            _a11YService = App.Services.GetRequiredService<IA11yService>();
        }

        private void Next()
        {
            IsOpen = false;
            new WelcomePopupPageTwo().Show();
        }

        private void SfPopupLayout_Opened(object sender, EventArgs e)
        {
            try
            {
                if (BraroNix.SystemInfo.SystemInfo.IsVoiceOver)
                {
                    // Any missing member or failed cast here raises an exception, which the catch
                    // below swallows.
                    var nativeObj = GetType().GetRuntimeProperties().FirstOrDefault(x => x.Name.Equals("NativeObject")).GetValue(this);
                    var title = (nativeObj.GetType().GetRuntimeFields().FirstOrDefault(x => x.Name.Equals("formsPopupViewContentTemplate")).GetValue(nativeObj) as Grid).FindByName<Label>("popUpTitle");
                    // The new page is announced before focus moves to the title.
                    _a11YService.NotifyForNewPage();
                    _a11YService.SetFocus(title);
                }
            }
            catch 
            {
                // ignored
            }
        }
    }
}
