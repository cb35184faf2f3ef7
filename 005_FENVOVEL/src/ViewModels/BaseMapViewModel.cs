/*
 * Shared base for map view models: it owns a legend that a command toggles open and closed.
 * Whenever the page appears or the display changes while in landscape, it closes the legend.
 * Orientation and legend changes are reported to analytics under the AnalyticsActionName a
 * subclass sets. LegendPressedCommand stays null until Prepare runs. The generic subclass adds a
 * typed Prepare overload that does nothing by default.
 */
#nullable enable

using Microsoft.Maui.Devices;

using Microsoft.Maui.Controls;

using FENVOVEL.Models.Enums;
using System.Windows.Input;

namespace FENVOVEL.ViewModels;

public abstract class BaseMapViewModel<T> : BaseMapViewModel, IViewModel<T>
{
    public virtual void Prepare(T parameters)
    {
    }
}

public abstract class BaseMapViewModel : BaseViewModel
{
    private ICommand? _legendPressedCommand;
    private ICommand? _navigateToLegendInformationPageCommand;
    private bool _isLegendShown;

    public ICommand? LegendPressedCommand
    {
        get => _legendPressedCommand;
        private set
        {
            _legendPressedCommand = value;
            OnPropertyChanged();
        }
    }

    public ICommand? NavigateToLegendInformationPageCommand
    {
        get => _navigateToLegendInformationPageCommand;
        set
        {
            _navigateToLegendInformationPageCommand = value;
            OnPropertyChanged();
        }
    }

    public bool IsLegendShown
    {
        get => _isLegendShown;
        private set
        {
            _isLegendShown = value;
            OnPropertyChanged();
        }
    }

    protected string? AnalyticsActionName { get; set; }

    public override void Prepare()
    {
        base.Prepare();
        // Created here rather than in a constructor, so bindings see a null command until Prepare
        // has run.
        LegendPressedCommand = new Command(() => ToggleLegend());
    }

    protected override void OnMainDisplayInfoChanged(object? sender, DisplayInfoChangedEventArgs e)
    {
        base.OnMainDisplayInfoChanged(sender, e);

        // AnalyticsActionName is null here unless the subclass has set it.
        AnalyticsService.TrackEvent("UX Vraagstuk", AnalyticsActionName, e.DisplayInfo.Orientation.ToString());

        // Reads the current display rather than e. Passing false flips the shown legend closed
        // without logging a second analytics event.
        if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape && IsLegendShown)
        {
            ToggleLegend(false);
        }
    }

    public override void OnViewAppearing()
    {
        base.OnViewAppearing();

        if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape && IsLegendShown)
        {
            ToggleLegend(false);
        }
    }

    protected override void TrackViewCreatedEvent()
    {
        base.TrackViewCreatedEvent();
        AnalyticsService.TrackEvent("UX Vraagstuk", AnalyticsActionName, DeviceDisplay.MainDisplayInfo.Orientation.ToString(), null, null);
    }

    public Task NavigateToLegendInformationAsync(string analyticsPageName)
    {
        GenericInformationViewModelParameters parameters = new GenericInformationViewModelParameters
        {
            Title = "Help",
            AnalyticsPageName = analyticsPageName,
            ResourceName = "Legenda"
        };

        return NavigationService.NavigateAsync<GenericInformationViewModel, GenericInformationViewModelParameters>(parameters, NavigationType.PushModal, true, true);
    }

    private void ToggleLegend(bool trackAnalyticsEvent = true)
    {
        // The event below reports the state after this flip; for example, a hidden legend becomes
        // shown and is logged as Omhoog.
        IsLegendShown = !IsLegendShown;

        if(trackAnalyticsEvent)
        {
            AnalyticsService.TrackEvent("UX Vraagstuk", AnalyticsActionName, $"Reisadvies Legenda {(IsLegendShown ? "Omhoog" : "Omlaag")}");
        }
    }
}
