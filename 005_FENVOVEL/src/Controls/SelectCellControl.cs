using FENVOVEL.Models.Enums;

namespace FENVOVEL.Controls;

/// <summary>
/// A cell for one choice of a list (theme, language): the default cell with a radio button that
/// shows IsSelected; a tap runs Command with CommandParameter.
/// </summary>
public class SelectCellControl : DefaultCellControl
{
    public SelectCellControl()
    {
        SelectionType = SelectionType.Radio;
    }
}
