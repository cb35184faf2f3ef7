/*
 * Bundles one carousel page: HTML body, title with a hide flag, position text, previous and next
 * commands with their enabled flags, and a share URL, all freely settable.
 */
using System.Windows.Input;

namespace FENVOVEL.Models.DataTemplate
{
    public class CarouselViewData : IDataTemplate
    {
        public string Html { get; set; }

        public string Title { get; set; }

        public bool HideTitle { get; set; }

        public string PositionText { get; set; }

        public bool IsPreviousEnabled { get; set; }

        public bool IsNextEnabled { get; set; }

        public ICommand PreviousCommand { get; set; }

        public ICommand NextCommand { get; set; }

        public string ShareUrl { get; set; }
    }
}
