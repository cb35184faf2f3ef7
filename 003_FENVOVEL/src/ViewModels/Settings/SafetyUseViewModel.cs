/*
 * Fills the safety-use page: Prepare sets the translated title and loads the page content list
 * from an embedded JSON resource.
 */
using System.Collections.Generic;

using FENVOVEL.Constants;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Utils.Json;

namespace FENVOVEL.ViewModels.Settings
{
    public class SafetyUseViewModel : BaseViewModel
    {
        #region Properties
        public IList<IContentItem> Content
        {
            get => _content;
            set
            {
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

            Title = Translate("SafetyUse_Title");

            string fileName = "FENVOVEL.Resources.Json.SafetyUse.json";
            // Raises a change notification only when the converter returns a different list
            // instance from the current one.
            Content = JsonToObjectConverter.GetObjectFromJsonFileName<IList<IContentItem>>(fileName);
        }
        #endregion
    }
}
