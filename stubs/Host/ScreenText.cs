// Stand-in for the phone's screen and touch: renders the current page as text (title, tabs, label
// and button texts, switches, inputs, and the items of lists through their templates), with the
// visible modal page or popup on top, and lets the run tap, type and toggle what is shown.
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

namespace FENVOVEL.Host;

public partial class AppHost
{
    /// <summary>The list item views the screen has realized, kept as long as their list shows the item.</summary>
    private static readonly ConditionalWeakTable<Element, Dictionary<object, View>> RealizedItems = new();

    /// <summary>The page the user sees: the top modal page, else the current tab's current page.</summary>
    public Page CurrentPage => MainLoop.Invoke(() => Visible(Window.Navigation.ModalStack.LastOrDefault() ?? Window.Page));

    public static Page Visible(Page page) => page switch
    {
        TabbedPage tabbed => Visible(tabbed.CurrentPage),
        NavigationPage navigation => Visible(navigation.CurrentPage),
        FlyoutPage flyout => Visible(flyout.Detail),
        _ => page
    };

    /// <summary>The screen as text.</summary>
    public string Screen() => MainLoop.Invoke(() =>
    {
        var text = new StringBuilder();
        if (Window.Page is TabbedPage tabbed)
        {
            text.AppendLine("Tabs: " + string.Join(" | ", tabbed.Children.Select(x => x == tabbed.CurrentPage ? $"[{x.Title}]" : x.Title)));
        }
        foreach (var page in new[] { Window.Page }.Concat(Window.Navigation.ModalStack).Select(Visible))
        {
            text.AppendLine($"== {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : $": {page.Title}")}" +
                string.Concat(page.ToolbarItems.Select(x => $" [{ToolbarText(x)}]")));
            Render(page, text, 1);
        }
        foreach (var popup in Popups)
        {
            text.AppendLine($"== popup {popup.GetType().Name}");
            Render(popup, text, 1);
        }
        return text.ToString();
    });

    private static string ToolbarText(ToolbarItem item) =>
        item.Text ?? SemanticProperties.GetDescription(item) ?? AutomationProperties.GetName(item) ?? (item.IconImageSource as FileImageSource)?.File;

    /// <summary>The text an element shows, or null; soft hyphens show only where a line breaks, so not here.</summary>
    private static string TextOf(Element element) => ShownText(element)?.Replace("\u00AD", "");

    private static string ShownText(Element element) => element switch
    {
        Label label => label.TextType == TextType.Html ? StripHtml(label.Text) : (label.FormattedText?.ToString() ?? label.Text)?.Trim(),
        Button button => $"[{button.Text}]",
        Switch toggle => $"({(toggle.IsToggled ? "on" : "off")})",
        InputView input => $"<{(string.IsNullOrEmpty(input.Text) ? (input as Entry)?.Placeholder ?? (input as SearchBar)?.Placeholder ?? (input as Editor)?.Placeholder : input.Text)}>",
        WebView web => web.Source is HtmlWebViewSource html ? StripHtml(html.Html) : (web.Source as UrlWebViewSource)?.Url,
        _ => null
    };

    private static void Render(Element element, StringBuilder text, int depth)
    {
        if (element is VisualElement { IsVisible: false })
        {
            return;
        }
        var shown = TextOf(element);
        if (!string.IsNullOrWhiteSpace(shown))
        {
            text.AppendLine(new string(' ', depth * 2) + shown);
        }
        foreach (var child in Children(element))
        {
            Render(child, text, depth + 1);
        }
    }

    /// <summary>What the element shows inside it: its visible children, and a list's items through its templates.</summary>
    private static IEnumerable<Element> Children(Element element)
    {
        if (element is VisualElement { IsVisible: false } or Label or Button or Switch or InputView or WebView)
        {
            return [];
        }
        switch (element)
        {
            case ItemsView items:
                var itemViews = Realize(items, items.ItemsSource?.Cast<object>(), items.ItemTemplate);
                return itemViews.Any() || items.EmptyView is not Element empty ? itemViews : [empty];
            case ListView list:
                return Realize(list, list.ItemsSource?.Cast<object>(), list.ItemTemplate);
        }
        return ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>();
    }

    private static List<Element> Realize(Element list, IEnumerable<object> items, DataTemplate template)
    {
        var realized = RealizedItems.GetOrCreateValue(list);
        var views = new List<Element>();
        foreach (var item in items ?? [])
        {
            if (!realized.TryGetValue(item, out var view))
            {
                var itemTemplate = template is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : template;
                var content = itemTemplate?.CreateContent();
                view = content is ViewCell cell ? cell.View : content as View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                // Bindings to the list (x:Reference, RelativeSource) resolve as they would on screen.
                view.Parent = list;
                realized[item] = view;
            }
            views.Add(view);
        }
        return views;
    }

    /// <summary>The popups shown over this app's pages, the top one last.</summary>
    public IReadOnlyList<CommunityToolkit.Maui.Views.Popup> Popups =>
        MainLoop.Invoke(() => CommunityToolkit.Maui.Views.Popup.Shown.Where(x => (x.Parent as Page)?.Window == Window).ToList());

    /// <summary>The visible elements of what the user can touch: the top popup, else the top page; depth first.</summary>
    private IEnumerable<Element> VisibleElements()
    {
        IEnumerable<Element> Walk(Element element) => new[] { element }.Concat(Children(element).SelectMany(Walk));
        return Walk((Element)Popups.LastOrDefault() ?? Visible(Window.Navigation.ModalStack.LastOrDefault() ?? Window.Page));
    }

    /// <summary>
    /// Taps what shows the text (a button, or the nearest tappable view around a label or image), as
    /// a finger would. Throws when nothing on the screen shows it.
    /// </summary>
    public void Tap(string shownText, int occurrence = 0)
    {
        MainLoop.Invoke(() =>
        {
            var page = Visible(Window.Navigation.ModalStack.LastOrDefault() ?? Window.Page);
            if (Popups.Count == 0 && page.ToolbarItems.FirstOrDefault(x => ToolbarText(x) == shownText) is { } toolbarItem)
            {
                ((IMenuItemController)toolbarItem).Activate();
                return;
            }
            // What shows the text, or what a screen reader names so (an icon button).
            string Shown(Element x) => TextOf(x) ?? SemanticProperties.GetDescription(x);
            var shown = VisibleElements().Where(x => Shown(x)?.Contains(shownText, StringComparison.OrdinalIgnoreCase) == true).ToList();
            // What shows exactly that text comes before what only contains it.
            var target = shown.Where(x => string.Equals(Shown(x), shownText, StringComparison.OrdinalIgnoreCase)).Concat(shown).Distinct().ElementAtOrDefault(occurrence)
                ?? throw new InvalidOperationException($"Nothing on the screen shows '{shownText}':\n{Screen()}");
            Tap(target);
        });
        Settle();
    }

    private static void Tap(Element target)
    {
        for (var element = target; element != null; element = element.Parent)
        {
            if (element is Button button)
            {
                ((IButtonController)button).SendClicked();
                return;
            }
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap)
            {
                typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)!
                    .Invoke(tap, [view, null]);
                return;
            }
            // A list that builds its own item views (SfListView) holds them in its layout.
            if (element.Parent?.Parent is { } ownList && ownList.GetType().GetMethod("TapItem") is { } tapItem && ownList.GetType().GetProperty("ItemViews")?.GetValue(ownList) is IList ownItems && ownItems.Contains(element))
            {
                tapItem.Invoke(ownList, [ownItems.IndexOf(element)]);
                return;
            }
            if (element.Parent is SelectableItemsView { SelectionMode: not SelectionMode.None } list && element.BindingContext is { } item && element is View)
            {
                list.SelectedItem = item;
                return;
            }
        }
        throw new InvalidOperationException($"'{TextOf(target)}' is not tappable");
    }

    /// <summary>Types the text into the input that shows the placeholder (or current text).</summary>
    public void Type(string shownText, string text)
    {
        MainLoop.Invoke(() => ((InputView)VisibleElements().First(x => x is InputView && TextOf(x).Contains(shownText, StringComparison.OrdinalIgnoreCase))).Text = text);
        Settle();
    }

    /// <summary>Toggles the switch at the position among the screen's switches.</summary>
    public void Toggle(int index = 0)
    {
        MainLoop.Invoke(() => VisibleElements().OfType<Switch>().ElementAt(index).IsToggled ^= true);
        Settle();
    }

    /// <summary>Pulls the visible list down to refresh it.</summary>
    public void PullToRefresh()
    {
        MainLoop.Invoke(() =>
        {
            var command = VisibleElements().Select(x => x switch
            {
                RefreshView refresh => refresh.Command,
                ListView { IsPullToRefreshEnabled: true } list => list.RefreshCommand,
                _ => null
            }).First(x => x != null);
            command.Execute(null);
        });
        Settle();
    }

    /// <summary>Goes back, as the system back button does: closes the top modal page, else pops the current tab's stack.</summary>
    public void Back()
    {
        MainLoop.InvokeAsync(async () =>
        {
            if (Popups.LastOrDefault() is { } popup)
            {
                popup.DismissFromOutside();
            }
            else if (Window.Navigation.ModalStack.Count > 0)
            {
                await Window.Navigation.PopModalAsync();
            }
            else if ((Window.Page as TabbedPage)?.CurrentPage is NavigationPage navigation && navigation.Navigation.NavigationStack.Count > 1)
            {
                await navigation.PopAsync();
            }
        });
        Settle();
    }

    /// <summary>Selects the tab with the title.</summary>
    public void SelectTab(string title)
    {
        MainLoop.Invoke(() =>
        {
            var tabbed = (TabbedPage)Window.Page;
            tabbed.CurrentPage = tabbed.Children.First(x => x.Title == title);
        });
        Settle();
    }

    private static string StripHtml(string html) =>
        Regex.Replace(Regex.Replace(System.Net.WebUtility.HtmlDecode(Regex.Replace(html ?? "", "<[^>]+>", " ")), @"[ \t]+", " "), @"\s*\n\s*", "\n").Trim();
}
