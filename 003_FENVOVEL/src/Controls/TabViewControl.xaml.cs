/*
 * A MAUI view that shows a row of tappable tab headers in a grid above a carousel holding each
 * tab's content. Every TabItem in ItemSource, whether present when the collection is assigned or
 * added later through CollectionChanged, gets a new grid column with a TabItemView header. A tap
 * on a header goes through OnSelectedTabItem, which moves the IsCurrent flag, writes
 * SelectedTabIndex and scrolls the carousel. Setting SelectedTabIndex from outside takes a similar
 * path in OnSelectedTabIndexChanged. ContentHeight and TabBarHeight resize the carousel and the
 * header row, and the control's binding context is pushed down into each tab's content.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls;

namespace FENVOVEL.Controls
{
    public partial class TabViewControl : ContentView
    {
        /// <summary>
        /// Assigning a collection runs OnItemSourceChanged, which moves the CollectionChanged
        /// handler from the old collection to the new one and adds a header for each non-null tab
        /// already in it.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty =
            BindableProperty.Create(nameof(ItemSource), typeof(ObservableCollection<TabItem>), typeof(TabViewControl), new ObservableCollection<TabItem>(), propertyChanged: OnItemSourceChanged, defaultBindingMode: BindingMode.Default);

        /// <summary>
        /// TwoWay, so an index written after a header tap flows back to a bound source; the change
        /// handler moves IsCurrent and scrolls the carousel.
        /// </summary>
        public static readonly BindableProperty SelectedTabIndexProperty =
            BindableProperty.Create(nameof(SelectedTabIndex), typeof(int), typeof(TabViewControl), 0, propertyChanged: OnSelectedTabIndexChanged, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Copied into the carousel's HeightRequest whenever it changes.
        /// </summary>
        public static readonly BindableProperty ContentHeightProperty =
            BindableProperty.Create(nameof(ContentHeight), typeof(double), typeof(TabViewControl), 200.0, propertyChanged: ContentHeightChanged, defaultBindingMode: BindingMode.Default);

        /// <summary>
        /// Written into the header row's height whenever it changes.
        /// </summary>
        public static readonly BindableProperty TabBarHeightProperty =
            BindableProperty.Create(nameof(TabBarHeight), typeof(double), typeof(TabViewControl), 80.0, propertyChanged: TabBarHeightChanged, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Read only inside AddTabToView, so a change affects just the tabs added after it.
        /// </summary>
        public static readonly BindableProperty IsEqualTabWidthProperty =
            BindableProperty.Create(nameof(IsEqualTabWidth), typeof(bool), typeof(TabViewControl), true, defaultBindingMode: BindingMode.Default);

        public TabViewControl()
        {
            // Must run before ItemSource is assigned, because adding tabs uses TabViewGrid and
            // TabViewCarousel, which are created from the XAML.
            InitializeComponent();
            // Tabs are added through CollectionChanged; OnItemSourceChanged attaches the handler
            // to every collection assigned, including this one.
            ItemSource = new ObservableCollection<TabItem>();
        }

        public ObservableCollection<TabItem> ItemSource
        {
            get => (ObservableCollection<TabItem>)GetValue(ItemSourceProperty);
            set
            {
                // Assigning the same instance returns early, skipping SetValue and the extra
                // PropertyChanged notification.
                if (Equals(ItemSource, value))
                {
                    return;
                }
                SetValue(ItemSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public int SelectedTabIndex
        {
            get => (int)GetValue(SelectedTabIndexProperty);
            set
            {
                if (SelectedTabIndex == value)
                {
                    return;
                }
                SetValue(SelectedTabIndexProperty, value);
                OnPropertyChanged();
            }
        }

        public double ContentHeight
        {
            get => (double)GetValue(ContentHeightProperty);
            set
            {
                if (ContentHeight == value)
                {
                    return;
                }
                SetValue(ContentHeightProperty, value);
                OnPropertyChanged();
            }
        }

        public double TabBarHeight
        {
            get => (double)GetValue(TabBarHeightProperty);
            set
            {
                if (TabBarHeight == value)
                {
                    return;
                }
                SetValue(TabBarHeightProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsEqualTabWidth
        {
            get => (bool)GetValue(IsEqualTabWidthProperty);
            set
            {
                if (IsEqualTabWidth == value)
                {
                    return;
                }
                SetValue(IsEqualTabWidthProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only tabs present at this moment get the new context, and a null context leaves their
        /// content unchanged.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null)
            {
                foreach (var tabItem in ItemSource)
                {
                    if (tabItem != null)
                    {
                        tabItem.Content.BindingContext = BindingContext;
                    }
                }
            }
        }

        /// <summary>
        /// Only NewItems are read, so each added TabItem gets a column and header appended at the
        /// end of the grid, whatever index it was inserted at.
        /// </summary>
        private void OnItemsSourceModified(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems)
                {
                    if (newItem is TabItem tabItem)
                    {
                        AddTabToView(tabItem);
                    }
                }
            }
        }

        private static void OnItemSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is TabViewControl tabViewControl)
            {
                // Unhooking the replaced collection stops it from adding headers to this control
                // later.
                if (oldValue is ObservableCollection<TabItem> oldItems)
                {
                    oldItems.CollectionChanged -= tabViewControl.OnItemsSourceModified;
                }
                if (newValue is ObservableCollection<TabItem> newItems)
                {
                    newItems.CollectionChanged += tabViewControl.OnItemsSourceModified;
                    // Items already in the collection need headers now, because CollectionChanged
                    // only reports later additions.
                    foreach (var tabItem in newItems)
                    {
                        if (tabItem != null)
                        {
                            tabViewControl.AddTabToView(tabItem);
                        }
                    }
                }
            }
        }

        private static void OnSelectedTabIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is TabViewControl tabViewControl)
            {
                var position = (int)newValue;
                var items = tabViewControl.ItemSource;
                // Skips the work when the carousel already shows the requested page or the tab
                // is already current.
                if (items != null && tabViewControl.TabViewCarousel.Position != position
                    && position >= 0 && position < items.Count && !items[position].IsCurrent)
                {
                    // Example with three tabs: changing the index from 0 to 2 clears tab 0, marks
                    // tab 2 current and scrolls to page 2. An index of 5 passes none of the
                    // checks, so the property holds 5 while nothing else changes.
                    var oldPosition = (int)oldValue;
                    if (oldPosition >= 0 && oldPosition < items.Count)
                    {
                        items[oldPosition].IsCurrent = false;
                    }
                    items[position].IsCurrent = true;
                    tabViewControl.TabViewCarousel.ScrollTo(position, animate: true);
                }
            }
        }

        private static void ContentHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is TabViewControl tabViewControl && tabViewControl.TabViewCarousel != null)
            {
                // The carousel is checked for null because this can run before its XAML element
                // exists.
                tabViewControl.TabViewCarousel.HeightRequest = (double)newValue;
            }
        }

        private static void TabBarHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is TabViewControl tabViewControl)
            {
                // The double converts implicitly to an absolute GridLength.
                tabViewControl.TabViewGridRowDefinitions.Height = (double)newValue;
            }
        }

        /// <summary>
        /// Called from header taps with the tapped header's index. For example, with tab 0
        /// selected, tapping the third header clears tab 0, marks tab 2 current, sets the index to
        /// 2 and scrolls the carousel.
        /// </summary>
        private void OnSelectedTabItem(int position, bool initialRun = false)
        {
            if (SelectedTabIndex == position && !initialRun)
            {
                return;
            }

            var currentSelectedTabIndex = SelectedTabIndex;
            if (currentSelectedTabIndex != position)
            {
                // When initialRun is true, the range check is skipped and the previous tab is left
                // unchanged.
                if ((position >= 0 && position < ItemSource.Count) || initialRun)
                {
                    if (currentSelectedTabIndex < ItemSource.Count && initialRun == false)
                    {
                        ItemSource[currentSelectedTabIndex].IsCurrent = false;
                    }
                    ItemSource[position].IsCurrent = true;
                    // Writing the index re-enters OnSelectedTabIndexChanged, which stops because
                    // the tab is already current.
                    SelectedTabIndex = position;
                    // The re-entered handler returned before scrolling, so the scroll happens
                    // here.
                    TabViewCarousel.ScrollTo(position, animate: true);
                }
            }
        }

        [SuppressMessage("ReSharper", "AccessToModifiedClosure")]
        private void AddTabToView(TabItem tab)
        {
            // Star columns share the bar width equally; Auto columns fit their header.
            var width = IsEqualTabWidth ? new GridLength(1, GridUnitType.Star) : GridLength.Auto;
            TabViewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = width });
            // Only a tab that lands in the first column starts as current. For example, the third
            // tab makes the count 3, and 3 - 1 == 0 is false.
            tab.IsCurrent = TabViewGrid.ColumnDefinitions.Count - 1 == 0;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                // The index is looked up from the header's position among the grid's children at
                // tap time, rather than captured when the tab was added.
                var tabIndex = TabViewGrid.Children.IndexOf((View)s);
                OnSelectedTabItem(tabIndex);
            };
            var view = new TabItemView { BindingContext = tab };
            view.GestureRecognizers.Add(tapGestureRecognizer);
            TabViewGrid.Add(view, TabViewGrid.ColumnDefinitions.Count - 1, 0);
            // The source and template are set again on every added tab. Each page is a ContentView
            // whose Content is bound by name to the tab item's Content.
            TabViewCarousel.ItemsSource = ItemSource;
            TabViewCarousel.ItemTemplate = new DataTemplate(() =>
            {
                var contentView = new ContentView();
                contentView.SetBinding(ContentProperty, "Content");
                return contentView;
            });
        }
    }
}
