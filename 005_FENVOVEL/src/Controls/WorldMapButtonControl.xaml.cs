/*
 * A map button view that keeps its binding context as button data and, when tapped, runs that
 * data's command on the main thread without a parameter.
 */
using FENVOVEL.Elements;
using FENVOVEL.Models.DataTemplate;

namespace FENVOVEL.Controls;

public partial class WorldMapButtonControl : ContentView
{
    public WorldMapButtonControl()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // A binding context of any other type sets this to null.
        WorldMapData = BindingContext as WorldMapButtonData;
    }

    private WorldMapButtonData WorldMapData { get; set; }

    private void Tapped(object sender, EventArgs e)
    {
        if (WorldMapData.Command is not null)
        {
            // The command is queued to run later on the UI thread.
            MainThread.BeginInvokeOnMainThread(() => { WorldMapData.Command.Execute(null); });
        }
    }
}
