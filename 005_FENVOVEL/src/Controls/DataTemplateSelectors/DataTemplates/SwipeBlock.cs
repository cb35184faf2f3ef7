namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates;

/// <summary>
/// Base of the template dictionaries whose items the list lets the user swipe. The list itself
/// holds the swipe threshold and offset (SfListView.SwipeThreshold, SwipeOffset); a template
/// dictionary keeps none of its own.
/// </summary>
public class SwipeBlock : ResourceDictionary
{
    /// <summary>
    /// Leaves the threshold to the list that shows the items.
    /// </summary>
    protected void HandleSwipeTreshold()
    {
    }
}
