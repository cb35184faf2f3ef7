/*
 * Checks that navigating by view model type opens the matching page with that view model as its
 * binding context. This includes DouaneAdviceViewModel, whose page is TravelAdvicePage rather than
 * a page named after it.
 */
using FENVOVEL.Pages;
using FENVOVEL.ViewModels;
using NavigationType = FENVOVEL.Models.Enums.NavigationType;

namespace FENVOVEL.Tests;

public class NavigationTests
{
    [Fact]
    public void ViewModelsFindTheirPages()
    {
        using var app = new TestApp();
        app.OpenMainTabs(returningUser: true);

        // The main tabs are already open, so each push puts the new page on top and makes it the
        // current page.
        app.Navigate(nav => nav.NavigateAsync<ConversionViewModel>(NavigationType.Push));
        Assert.IsType<ConversionPage>(app.Host.CurrentPage);
        Assert.IsType<ConversionViewModel>(app.Host.CurrentPage.BindingContext);

        // The one view model whose page has another name.
        app.Navigate(nav => nav.NavigateAsync<DouaneAdviceViewModel>(NavigationType.Push));
        Assert.IsType<TravelAdvicePage>(app.Host.CurrentPage);
        Assert.IsType<DouaneAdviceViewModel>(app.Host.CurrentPage.BindingContext);
    }
}
