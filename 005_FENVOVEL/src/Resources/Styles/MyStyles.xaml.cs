/*
 * Builds the shared app resources in code. The template dictionaries must be added before the
 * selector, because its templates are then fetched from them by key.
 */
using System.Reflection;
using Microsoft.Maui.Controls.Internals;
using FENVOVEL.Controls.DataTemplateSelectors;
using FENVOVEL.Elements;
using FENVOVEL.Utils;
using FENVOVEL.Utils.Converters;

namespace FENVOVEL.Resources.Styles
{
    public partial class MyStyles : ResourceDictionary
    {
        public MyStyles()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var assembly = typeof(MyStyles).Assembly;

            // The dictionary that MAUI compiled from the XAML file at this path of the assembly.
            ResourceDictionary Load(string path) => (ResourceDictionary)Activator.CreateInstance(assembly.GetCustomAttributes<XamlResourceIdAttribute>().First(x => x.Path == path).Type)!;

            object StaticResource(string key) =>
                TryGetValue(key, out var value) ? value : Application.Current!.Resources[key];

            const string baseStylesPath = "Resources/Styles/Base/BaseStyles.xaml";
            MergedDictionaries.Add(Load(baseStylesPath));

            Add("LegendControlGrid", new OnPlatform<int>
            {
                Platforms =
                {
                    new On { Platform = new List<string> { "Android" }, Value = 1 },
                    new On { Platform = new List<string> { "iOS" }, Value = 1 }
                }
            });

            Add("FontFamilyHtmlLabel", new OnPlatform<string>
            {
                Platforms =
                {
                    new On { Platform = new List<string> { "iOS" }, Value = "Draberex-Regular" },
                    new On { Platform = new List<string> { "Android" }, Value = "Draberex-Regular" }
                }
            });

            Add("MapImageHeight", new OnIdiom<double> { Tablet = 340d, Phone = 240d });

            Add(new Style(typeof(CustomNavigationPage))
            {
                Setters =
                {
                    new Setter { Property = NavigationPage.BarBackgroundColorProperty, Value = new DynamicResource("NavigationBarBackgroundColor") },
                    new Setter { Property = NavigationPage.BarTextColorProperty, Value = new DynamicResource("NavigationBarTextColor") }
                }
            });

            Add(new Style(typeof(SearchBar))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                    new Setter { Property = SearchBar.FontFamilyProperty, Value = StaticResource("RegularFont") },
                    new Setter { Property = SearchBar.FontSizeProperty, Value = new DynamicResource("FontSizeMedium") },
                    new Setter { Property = SearchBar.FontAutoScalingEnabledProperty, Value = new DynamicResource("FontAutoScalingEnabled") },
                    new Setter { Property = SearchBar.TextColorProperty, Value = new DynamicResource("PrimaryTextColor") },
                    new Setter { Property = InputView.IsSpellCheckEnabledProperty, Value = false }
                }
            });

            Add("LinkLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = StaticResource("BoldFont") },
                    new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("FontSizeMedium") },
                    new Setter { Property = Label.FontAutoScalingEnabledProperty, Value = new DynamicResource("FontAutoScalingEnabled") },
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("LinkLabelColor") }
                }
            });

            Add("HeaderStyle", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = StaticResource("RegularFont") },
                    new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("FontSizeLarge") },
                    new Setter { Property = Label.FontAutoScalingEnabledProperty, Value = new DynamicResource("FontAutoScalingEnabled") },
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("PrimaryTextColor") },
                    new Setter { Property = SemanticProperties.HeadingLevelProperty, Value = SemanticHeadingLevel.Level2 }
                }
            });

            Add("SubHeaderStyle", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = StaticResource("BoldFont") },
                    new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("FontSizeMedium") },
                    new Setter { Property = Label.FontAutoScalingEnabledProperty, Value = new DynamicResource("FontAutoScalingEnabled") },
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("PrimaryTextColor") }
                }
            });

            Add("ChooseWorldMapStyle", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = StaticResource("BoldFont") },
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("PrimaryTextColor") },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
                    new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) },
                    new Setter { Property = VisualElement.MinimumHeightRequestProperty, Value = 44d }
                }
            });

            Add("PageContentHeaderBlockStyle", new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("BlockBackgroundColor") },
                    new Setter { Property = Layout.PaddingProperty, Value = new Thickness(16d, 16d, 16d, 0d) },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 8d, 0d, 0d) },
                    new Setter { Property = VisualElement.MinimumHeightRequestProperty, Value = 56d }
                }
            });

            Add("PageContentListItemBlockStyle", new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("BlockBackgroundColor") }
                }
            });

            Add("PageContentBlockStyle", new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("BlockBackgroundColor") },
                    new Setter { Property = Layout.PaddingProperty, Value = new Thickness(16d) },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 8d, 0d, 0d) }
                }
            });

            Add("PageContentBlockStyleFrame", new Style(typeof(Frame))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("BlockBackgroundColor") },
                    new Setter { Property = Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, Value = new Thickness(16d) },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 8d, 0d, 0d) }
                }
            });

            Add("SettingsLabelInfo", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("SecondaryTextColor") },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(16d, 0d, 16d, 8d) }
                }
            });

            Add("PinButtonStyleText", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("BlockBackgroundColor") },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 0 },
                    new Setter { Property = Button.FontFamilyProperty, Value = StaticResource("RegularFont") },
                    new Setter { Property = Button.FontSizeProperty, Value = 35d },
                    new Setter { Property = Button.FontAutoScalingEnabledProperty, Value = true },
                    new Setter { Property = Button.TextColorProperty, Value = new DynamicResource("PrimaryTextColor") }
                }
            });

            Add("boolToImageConverter", new BoolToImageConverter());
            Add("byteSizeConverter", new ByteSizeConverter());
            Add("contentBlockListEnumToBoolConverter", new ContentBlockListEnumToBoolConverter());
            Add("favoriteCountryAccessibilityConversion", new FavoriteCountryAccessibilityConversion());
            Add("fileTypeToImageConverter", new FileTypeToImageConverter());
            Add("hyperlinkTypeToIconConverter", new HyperlinkTypeToIconConverter());
            Add("htmlStyleConverter", new HtmlStyleConverter());
            Add("imageFileToImageSourceConverter", new ImageFileToImageSourceConverter());
            Add("FilePathToMemoryStreamConverter", new FilePathToMemoryStreamConverter());
            Add("inverseBoolConverter", new InverseBoolConverter());
            Add("nullOrEmptyToBoolConverter", new NullOrEmptyToBoolConverter());
            Add("nullToBoolConverter", new NullToBoolConverter());
            Add("contentBlockListEnumToIconColorConverter", new ContentBlockListEnumToIconColorConverter());
            Add("contentBlockListEnumToTextConverter", new ContentBlockListEnumToTextConverter());
            Add("themeTypeConverter", new ThemeTypeConverter());
            Add("visibilityConverter", new VisibilityConverter());
            Add("preferredLanguageEnumToStringConverter", new PreferredLanguageEnumToStringConverter());
            Add("preferredLanguageEnumToBoolConverter", new PreferredLanguageEnumToBoolConverter());

            string[] templateNames =
            {
                "ChooseCountryTemplate",
                "CountryHeaderTemplate",
                "CountryItemTemplate",
                "CountryDetailsBlockTemplate",
                "CountryEmptyTemplate",
                "MapImageTemplate",
                "ReceiptItemTemplate",
                "DouaneBarTemplate",
                "MarginBarTemplate",
                "ContentHeaderTemplate",
                "ContentSubHeaderTemplate",
                "ContentParagraphTemplate",
                "ContentListTemplate",
                "ContentListItemTemplate",
                "EmbassyMapTemplate",
                "EmbassyItemTemplate",
                "DefaultItemTemplate",
                "HyperlinkItemTemplate",
                "NewsItemTemplate",
                "ContentButtonTemplate",
                "ContentSpacerTemplate",
                "ContentBlockTemplate",
                "WorldMapButtonTemplate",
                "EmbassyListTemplate",
                "BzCountryContentBlockTemplate",
                "DouaneCountryContentBlockTemplate",
                "ContentBlockCarouselTemplate",
                "InformationServiceTemplate",
                "CarouselViewTemplate"
            };

            foreach (var templateName in templateNames)
            {
                var templatePath = $"Controls/DataTemplateSelectors/DataTemplates/{templateName}.xaml";
                var templateDictionary = Load(templatePath);
                Add(templateDictionary);
            }

            Add("ContentSelector", new GenericDataTemplateSelector
            {
                ChooseCountryButtonTemplate = (DataTemplate)StaticResource("ChooseCountryTemplate"),
                CountryHeaderTemplate = (DataTemplate)StaticResource("CountryHeaderTemplate"),
                CountryItemTemplate = (DataTemplate)StaticResource("CountryItemTemplate"),
                CountryDetailsBlockTemplate = (DataTemplate)StaticResource("CountryDetailsBlockTemplate"),
                CountryEmptyTemplate = (DataTemplate)StaticResource("CountryEmptyTemplate"),
                MapImageTemplate = (DataTemplate)StaticResource("MapImageTemplate"),
                DouaneBarTemplate = (DataTemplate)StaticResource("DouaneBarTemplate"),
                MarginBarTemplate = (DataTemplate)StaticResource("MarginBarTemplate"),
                ContentHeaderTemplate = (DataTemplate)StaticResource("ContentHeaderTemplate"),
                ContentSubHeaderTemplate = (DataTemplate)StaticResource("ContentSubHeaderTemplate"),
                ContentParagraphTemplate = (DataTemplate)StaticResource("ContentParagraphTemplate"),
                ContentListTemplate = (DataTemplate)StaticResource("ContentListTemplate"),
                ContentListItemTemplate = (DataTemplate)StaticResource("ContentListItemTemplate"),
                EmbassyMapTemplate = (DataTemplate)StaticResource("EmbassyMapTemplate"),
                EmbassyItemTemplate = (DataTemplate)StaticResource("EmbassyItemTemplate"),
                DefaultItemTemplate = (DataTemplate)StaticResource("DefaultItemTemplate"),
                HyperlinkItemTemplate = (DataTemplate)StaticResource("HyperlinkItemTemplate"),
                NewsItemTemplate = (DataTemplate)StaticResource("NewsItemTemplate"),
                ContentButtonTemplate = (DataTemplate)StaticResource("ContentButtonTemplate"),
                ContentSpacerTemplate = (DataTemplate)StaticResource("ContentSpacerTemplate"),
                ContentBlockTemplate = (DataTemplate)StaticResource("ContentBlockTemplate"),
                WorldMapButtonTemplate = (DataTemplate)StaticResource("WorldMapButtonTemplate"),
                EmbassyListTemplate = (DataTemplate)StaticResource("EmbassyListTemplate"),
                BzCountryContentBlockTemplate = (DataTemplate)StaticResource("BzCountryContentBlockTemplate"),
                DouaneCountryContentBlockTemplate = (DataTemplate)StaticResource("DouaneCountryContentBlockTemplate"),
                ContentBlockCarouselTemplate = (DataTemplate)StaticResource("ContentBlockCarouselTemplate"),
                InformationServiceTemplate = (DataTemplate)StaticResource("InformationServiceTemplate"),
                CarouselViewTemplate = (DataTemplate)StaticResource("CarouselViewTemplate")
            });
        }
    }
}
