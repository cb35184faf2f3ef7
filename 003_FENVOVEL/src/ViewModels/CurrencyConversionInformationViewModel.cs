/*
 * Backs a modal page of currency conversion information. Prepare sets the translated title,
 * creates the close command and loads the page content from an embedded JSON resource. The close
 * command dismisses the modal.
 */
using BraroNix.Forms.Command;
using FENVOVEL.Constants;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Utils.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace FENVOVEL.ViewModels
{
    public class CurrencyConversionInformationViewModel : BaseViewModel
    {
        #region Properties

        public ICommand ClosePageCommand
        {
            get => _closePageCommand;
            set
            {
                if (Equals(_closePageCommand, value))
                    return;

                _closePageCommand = value;
                OnPropertyChanged();
            }
        }
        private ICommand _closePageCommand;

        public IList<IContentItem> Content
        {
            get => _content;
            set
            {
                // Skips the change notification when the same instance, or null over null, is
                // assigned again.
                if (Equals(Content, value))
                    return;

                _content = value;
                OnPropertyChanged();
            }
        }
        private IList<IContentItem> _content;
        #endregion

        #region Methods
        public override void Prepare()
        {
            base.Prepare();

            Title = Translate("CurrencyConversionInformation_Title");

            ClosePageCommand = new AsyncCommand(ClosePage);

            // Dotted resource name that follows the Resources/Json folder path.
            string fileName = "FENVOVEL.Resources.Json.CurrencyConversionInformation.json";
            Content = JsonToObjectConverter.GetObjectFromJsonFileName<IList<IContentItem>>(fileName);
        }

        private async Task ClosePage()
        {
            await NavigationService.CloseModalAsync(true);
        }
        #endregion
    }
}
