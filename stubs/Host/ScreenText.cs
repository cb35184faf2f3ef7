// Stand-in for the phone's screen: renders the current page as text (title, tabs, label and button
// texts, switches, inputs, and the items of lists through their templates), with the visible modal
// page or popup on top.
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

namespace FENVOVEL.Host;

public partial class AppHost
{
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
        var root = Window.Page;
        if (Visible(root) is { } current && root is TabbedPage tabs || root is NavigationPage { CurrentPage: TabbedPage })
        {
            var tabbed = root as TabbedPage ?? (TabbedPage)((NavigationPage)root).CurrentPage;
            text.AppendLine("Tabs: " + string.Join(" | ", tabbed.Children.Select(x => x == tabbed.CurrentPage ? $"[{x.Title}]" : x.Title)));
        }
        RenderPage(Visible(root), text);
        foreach (var modal in Window.Navigation.ModalStack)
        {
            text.AppendLine("--- on top:");
            RenderPage(Visible(modal), text);
        }
        return text.ToString();
    });

    private static void RenderPage(Page page, StringBuilder text)
    {
        if (page == null)
        {
            return;
        }
        text.AppendLine($"== {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : $": {page.Title}")}");
        Render(page, text, 1);
    }

    /// <summary>Renders the element and what it shows, indented by depth.</summary>
    public static void Render(Element element, StringBuilder text, int depth)
    {
        if (element is VisualElement { IsVisible: false })
        {
            return;
        }
        var indent = new string(' ', depth * 2);
        switch (element)
        {
            case Label label:
                var labelText = label.FormattedText?.ToString() ?? label.Text;
                if (!string.IsNullOrWhiteSpace(labelText))
                {
                    text.AppendLine(indent + (label.TextType == TextType.Html ? StripHtml(labelText) : labelText.Trim()));
                }
                return;
            case Button button:
                text.AppendLine($"{indent}[{button.Text}]");
                return;
            case Switch toggle:
                text.AppendLine($"{indent}({(toggle.IsToggled ? "on" : "off")})");
                return;
            case InputView input:
                var placeholder = (input as Entry)?.Placeholder ?? (input as SearchBar)?.Placeholder ?? (input as Editor)?.Placeholder;
                text.AppendLine($"{indent}<{(string.IsNullOrEmpty(input.Text) ? placeholder : input.Text)}>");
                return;
            case WebView web:
                var source = web.Source is HtmlWebViewSource html ? StripHtml(html.Html) : (web.Source as UrlWebViewSource)?.Url;
                if (!string.IsNullOrWhiteSpace(source))
                {
                    text.AppendLine(indent + source);
                }
                return;
            case CarouselView carousel:
                RenderItems(carousel.ItemsSource?.Cast<object>().Skip(carousel.Position).Take(1), carousel.ItemTemplate, carousel, text, depth);
                return;
            case ItemsView items:
                RenderItems(items.ItemsSource, items.ItemTemplate, items, text, depth);
                if (items.ItemsSource?.Cast<object>().Any() != true && items.EmptyView is { } empty)
                {
                    if (empty is Element emptyView) Render(emptyView, text, depth + 1);
                    else text.AppendLine($"{indent}  {empty}");
                }
                return;
            case ListView list:
                RenderItems(list.ItemsSource, list.ItemTemplate, list, text, depth);
                return;
        }
        var layoutTemplate = element is BindableObject bindable ? BindableLayout.GetItemTemplate(bindable) ?? BindableLayout.GetItemTemplateSelector(bindable) : null;
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
        {
            Render(child, text, depth + 1);
        }
        if (layoutTemplate == null)
        {
            // A list that builds its own item views (e.g. SfListView) shows them through its children.
            var itemViews = element.GetType().GetProperty("ItemViews")?.GetValue(element) as IEnumerable;
            foreach (var view in itemViews?.OfType<Element>() ?? [])
            {
                Render(view, text, depth + 1);
            }
        }
    }

    private static void RenderItems(IEnumerable items, DataTemplate template, BindableObject container, StringBuilder text, int depth)
    {
        foreach (var item in items?.Cast<object>() ?? [])
        {
            var itemTemplate = template is DataTemplateSelector selector ? selector.SelectTemplate(item, container) : template;
            var content = itemTemplate?.CreateContent();
            var view = content is ViewCell cell ? cell.View : content as View;
            if (view == null)
            {
                text.AppendLine($"{new string(' ', (depth + 1) * 2)}{item}");
                continue;
            }
            view.BindingContext = item;
            if (container is Element parent)
            {
                // Bindings to the list (x:Reference, RelativeSource) resolve as they would on screen.
                view.Parent = parent;
            }
            Render(view, text, depth + 1);
        }
    }

    private static string StripHtml(string html) =>
        Regex.Replace(Regex.Replace(System.Net.WebUtility.HtmlDecode(Regex.Replace(html ?? "", "<[^>]+>", " ")), @"[ \t]+", " "), @"\s*\n\s*", "\n").Trim();
}
