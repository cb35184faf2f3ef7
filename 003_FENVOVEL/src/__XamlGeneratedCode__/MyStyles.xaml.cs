/*
 * Builds the shared resource dictionary of styles, value converters and data templates.
 * InitializeComponent hands off to runtime XAML loading when a resource loader or XAML file
 * provider can supply content. Otherwise it merges the base styles, adds styles assembled with
 * CreateStyle and CreateSetter, and registers converters. It then merges each template dictionary
 * and wires the templates into a GenericDataTemplateSelector. Lookups such as this["RegularFont"]
 * and the template casts need their keys to exist already, so the merges run before them.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace __XamlGeneratedCode__ {
    public partial class __Type8265561e653542cd8c5617219665df37 : global::Xamarin.Forms.ResourceDictionary {
        /// <summary>
        /// Each file must define a key with its own name, because the selector later reads that key
        /// back by cast, and a missing key throws.
        /// </summary>
        private static readonly string[] DataTemplateFiles = {
            "ChooseCountryTemplate",
            "CountryHeaderTemplate",
            "CountryItemTemplate",
            "CountryContentBlockTemplate",
            "CountryEmptyTemplate",
            "MapImageTemplate",
            "ReceiptItemTemplate",
            "ContentBlockCarouselTemplate",
            "DouaneBarTemplate",
            "ContentBlockCarouselItemTemplate",
            "MarginBarTemplate",
            "ContentHeaderTemplate",
            "ContentSubHeaderTemplate",
            "ContentParagraphTemplate",
            "ContentListTemplate",
            "ContentListItemTemplate",
            "EmbassyMapTemplate",
            "EmbassyItemTemplate",
            "DefaultItemTemplate",
            "InformationServiceTemplate",
            "HyperlinkItemTemplate",
            "NewsItemTemplate",
            "ContentButtonTemplate",
            "ContentSpacerTemplate",
            "WorldMapButtonTemplate"
        };

        /// <summary>
        /// When runtime loading is possible, __InitComponentRuntime runs and the method returns, so
        /// none of the hand-built resources are added.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            {
                if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled)
                {
                    var __resourceLoadingQuery = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery();
                    __resourceLoadingQuery.AssemblyName = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(__Type8265561e653542cd8c5617219665df37)).Assembly.GetName();
                    __resourceLoadingQuery.ResourcePath = "Resources/Styles/MyStyles.xaml";
                    __resourceLoadingQuery.Instance = this;
                    if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(__resourceLoadingQuery))
                    {
                        __InitComponentRuntime();
                        return;
                    }
                }
                if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null)
                {
                    __InitComponentRuntime();
                    return;
                }
            }

            LoadSource(this, "Resources/Styles/Base/BaseStyles.xaml");

            Add("LegendControlGrid", new OnPlatform<int> { Android = 1, iOS = 1 });
            Add("MapImageHeight", new OnIdiom<double> { Tablet = 200d, Phone = 200d });

            Add(CreateStyle(typeof(FENVOVEL.Elements.CustomNavigationPage),
                CreateSetter(NavigationPage.BarBackgroundColorProperty, new DynamicResource("NavigationBarBackgroundColor")),
                CreateSetter(NavigationPage.BarTextColorProperty, new DynamicResource("NavigationBarTextColor"))));

            Add("WelcomePopupStyle", CreateStyle(typeof(Syncfusion.XForms.PopupLayout.PopupView),
                CreateSetter(VisualElement.BackgroundColorProperty, Color.White),
                CreateSetter(View.HorizontalOptionsProperty, ForIdiom(LayoutOptions.FillAndExpand, LayoutOptions.Center)),
                CreateSetter(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand),
                CreateSetter(VisualElement.WidthRequestProperty, ForIdiom(-1d, 400d)),
                CreateSetter(VisualElement.HeightRequestProperty, ForIdiom(-1d, 500d))));

            Add(CreateStyle(typeof(SearchBar),
                CreateSetter(SearchBar.FontFamilyProperty, this["RegularFont"]),
                CreateSetter(SearchBar.FontSizeProperty, PlatformFontSize()),
                CreateSetter(SearchBar.TextColorProperty, new DynamicResource("PrimaryTextColor"))));

            Add(CreateStyle(typeof(Forms9Patch.Label),
                CreateSetter(Label.FontFamilyProperty, "FENVOVEL.Resources.Fonts.DraberexSansTextTT-Regular_2_0.ttf"),
                CreateSetter(Label.FontSizeProperty, PlatformFontSize()),
                CreateSetter(Label.TextColorProperty, new DynamicResource("PrimaryTextColor")),
                CreateSetter(Label.LineHeightProperty, 1.1)));

            Add("LinkLabel", CreateStyle(typeof(Label),
                CreateSetter(Label.FontFamilyProperty, this["BoldFont"]),
                CreateSetter(Label.FontSizeProperty, PlatformFontSize()),
                CreateSetter(Label.TextColorProperty, new DynamicResource("LinkLabelColor"))));

            Add("HeaderStyle", CreateStyle(typeof(Label),
                CreateSetter(Label.FontFamilyProperty, this["RegularFont"]),
                CreateSetter(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Large, typeof(Label)))));

            Add("SubHeaderStyle", CreateStyle(typeof(Label),
                CreateSetter(Label.FontFamilyProperty, this["BoldFont"]),
                CreateSetter(Label.FontSizeProperty, PlatformFontSize())));

            Add("ChooseWorldMapStyle", CreateStyle(typeof(Label),
                CreateSetter(Label.FontFamilyProperty, this["BoldFont"]),
                CreateSetter(Label.TextColorProperty, Color.White),
                CreateSetter(View.MarginProperty, new Thickness(0d)),
                CreateSetter(Label.PaddingProperty, new Thickness(0d)),
                CreateSetter(VisualElement.MinimumHeightRequestProperty, 44d)));

            Add("PageContentHeaderBlockStyle", CreateStyle(typeof(Grid),
                CreateSetter(VisualElement.BackgroundColorProperty, new DynamicResource("BlockBackgroundColor")),
                CreateSetter(Layout.PaddingProperty, new Thickness(16d, 16d, 16d, 0d)),
                CreateSetter(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand),
                CreateSetter(View.MarginProperty, new Thickness(0d, 8d, 0d, 0d)),
                CreateSetter(VisualElement.MinimumHeightRequestProperty, 56d)));

            Add("PageContentListItemBlockStyle", CreateStyle(typeof(Grid),
                CreateSetter(VisualElement.BackgroundColorProperty, new DynamicResource("BlockBackgroundColor")),
                CreateSetter(Layout.PaddingProperty, new Thickness(16d, 16d, 16d, 0d)),
                CreateSetter(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand),
                CreateSetter(VisualElement.MinimumHeightRequestProperty, 56d)));

            Add("PageContentBlockStyle", CreateStyle(typeof(Grid),
                CreateSetter(VisualElement.BackgroundColorProperty, new DynamicResource("BlockBackgroundColor")),
                CreateSetter(Layout.PaddingProperty, new Thickness(16d)),
                CreateSetter(View.VerticalOptionsProperty, LayoutOptions.Start),
                CreateSetter(View.MarginProperty, new Thickness(0d, 8d, 0d, 0d))));

            Add("PageContentBlockStyleFrame", CreateStyle(typeof(Frame),
                CreateSetter(VisualElement.BackgroundColorProperty, new DynamicResource("BlockBackgroundColor")),
                CreateSetter(Layout.PaddingProperty, new Thickness(16d)),
                CreateSetter(View.VerticalOptionsProperty, LayoutOptions.Start),
                CreateSetter(View.MarginProperty, new Thickness(0d, 8d, 0d, 0d))));

            Add("SettingsLabelInfo", CreateStyle(typeof(Label),
                CreateSetter(Label.TextColorProperty, new DynamicResource("SettingsInfoTextColor")),
                CreateSetter(View.MarginProperty, new Thickness(16d, 0d, 16d, 8d))));

            Add("PinButtonStyleText", CreateStyle(typeof(Button),
                CreateSetter(VisualElement.BackgroundColorProperty, Color.White),
                CreateSetter(Button.CornerRadiusProperty, 0),
                CreateSetter(Button.FontFamilyProperty, this["RegularFont"]),
                CreateSetter(Button.FontSizeProperty, 35d),
                CreateSetter(Button.TextColorProperty, Color.Black)));

            Add("boolToImageConverter", new FENVOVEL.Utils.Converters.BoolToImageConverter());
            Add("byteSizeConverter", new FENVOVEL.Utils.Converters.ByteSizeConverter());
            Add("contentBlockListEnumToBoolConverter", new FENVOVEL.Utils.Converters.ContentBlockListEnumToBoolConverter());
            Add("favoriteCountryAccessibilityConversion", new FENVOVEL.Utils.Converters.FavoriteCountryAccessibilityConversion());
            Add("fileTypeToImageConverter", new FENVOVEL.Utils.Converters.FileTypeToImageConverter());
            Add("hyperlinkTypeToIconConverter", new FENVOVEL.Utils.Converters.HyperlinkTypeToIconConverter());
            Add("htmlStyleConverter", new FENVOVEL.Utils.Converters.HtmlStyleConverter());
            Add("imageFileToImageSourceConverter", new FENVOVEL.Utils.Converters.ImageFileToImageSourceConverter());
            Add("inverseBoolConverter", new FENVOVEL.Utils.Converters.InverseBoolConverter());
            Add("nullOrEmptyToBoolConverter", new FENVOVEL.Utils.Converters.NullOrEmptyToBoolConverter());
            Add("nullToBoolConverter", new FENVOVEL.Utils.Converters.NullToBoolConverter());

            Add(CreateHiddenFromAccessibilityStyle(typeof(Image)));
            Add(CreateHiddenFromAccessibilityStyle(typeof(FENVOVEL.Elements.ImageTintView)));
            Add(CreateHiddenFromAccessibilityStyle(typeof(FFImageLoading.Forms.CachedImage)));
            Add(CreateHiddenFromAccessibilityStyle(typeof(StackLayout)));
            Add(CreateHiddenFromAccessibilityStyle(typeof(Frame)));
            Add(CreateHiddenFromAccessibilityStyle(typeof(Grid)));

            foreach (var templateFile in DataTemplateFiles)
                Add(LoadSource(new ResourceDictionary(), "Controls/DataTemplateSelectors/DataTemplates/" + templateFile + ".xaml"));

            var contentSelector = new FENVOVEL.Controls.DataTemplateSelectors.GenericDataTemplateSelector {
                ChooseCountryButtonTemplate = (DataTemplate)this["ChooseCountryTemplate"],
                CountryHeaderTemplate = (DataTemplate)this["CountryHeaderTemplate"],
                CountryItemTemplate = (DataTemplate)this["CountryItemTemplate"],
                CountryContentBlockTemplate = (DataTemplate)this["CountryContentBlockTemplate"],
                CountryEmptyTemplate = (DataTemplate)this["CountryEmptyTemplate"],
                MapImageTemplate = (DataTemplate)this["MapImageTemplate"],
                ContentBlockCarouselTemplate = (DataTemplate)this["ContentBlockCarouselTemplate"],
                DouaneBarTemplate = (DataTemplate)this["DouaneBarTemplate"],
                MarginBarTemplate = (DataTemplate)this["MarginBarTemplate"],
                ContentHeaderTemplate = (DataTemplate)this["ContentHeaderTemplate"],
                ContentSubHeaderTemplate = (DataTemplate)this["ContentSubHeaderTemplate"],
                ContentParagraphTemplate = (DataTemplate)this["ContentParagraphTemplate"],
                ContentListTemplate = (DataTemplate)this["ContentListTemplate"],
                ContentListItemTemplate = (DataTemplate)this["ContentListItemTemplate"],
                EmbassyMapTemplate = (DataTemplate)this["EmbassyMapTemplate"],
                EmbassyItemTemplate = (DataTemplate)this["EmbassyItemTemplate"],
                DefaultItemTemplate = (DataTemplate)this["DefaultItemTemplate"],
                InformationServiceTemplate = (DataTemplate)this["InformationServiceTemplate"],
                HyperlinkItemTemplate = (DataTemplate)this["HyperlinkItemTemplate"],
                NewsItemTemplate = (DataTemplate)this["NewsItemTemplate"],
                ContentButtonTemplate = (DataTemplate)this["ContentButtonTemplate"],
                ContentSpacerTemplate = (DataTemplate)this["ContentSpacerTemplate"],
                WorldMapButtonTemplate = (DataTemplate)this["WorldMapButtonTemplate"]
            };
            Add("ContentSelector", contentSelector);
        }

        private static ResourceDictionary LoadSource(ResourceDictionary dictionary, string resourcePath) {
            // Builds a "/path;assembly=FENVOVEL" URI so the XAML is resolved from this assembly's
            // embedded resources.
            var source = new Uri("/" + resourcePath + ";assembly=FENVOVEL", UriKind.RelativeOrAbsolute);
            // Returning the same dictionary lets a newly created one be loaded and passed to Add
            // in a single expression.
            dictionary.SetAndLoadSource(source, resourcePath, typeof(__Type8265561e653542cd8c5617219665df37).GetTypeInfo().Assembly, null);
            return dictionary;
        }

        private static Setter CreateSetter(BindableProperty property, object value) {
            return new Setter { Property = property, Value = value };
        }

        private static Style CreateStyle(Type targetType, params Setter[] setters) {
            var style = new Style(targetType);
            foreach (var setter in setters)
                style.Setters.Add(setter);
            return style;
        }

        private static Style CreateHiddenFromAccessibilityStyle(Type targetType) {
            // The property is a nullable bool, so the value is boxed as bool? rather than bool.
            return CreateStyle(targetType, CreateSetter(AutomationProperties.IsInAccessibleTreeProperty, (bool?)false));
        }

        private static T ForIdiom<T>(T phone, T tablet) {
            // Every idiom other than Tablet gets the phone value; for example, ForIdiom(-1d, 400d)
            // gives 400 on a tablet and -1, meaning no size request, elsewhere.
            return Device.Idiom == TargetIdiom.Tablet ? tablet : phone;
        }

        private static double PlatformFontSize() {
            // iOS uses the Body named size and all other platforms use Medium, both measured for
            // Label.
            return Device.GetNamedSize(Device.RuntimePlatform == Device.iOS ? NamedSize.Body : NamedSize.Medium, typeof(Label));
        }
    }
}
