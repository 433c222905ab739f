using System;
using System.Collections;
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.Controls
{
    /// <summary>
    /// A ListView whose rows are the FlowItemsSource items, each shown with FlowColumnTemplate;
    /// tapping one raises FlowItemTapped.
    /// </summary>
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IEnumerable), typeof(FlowListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((FlowListView)bindable).ItemsSource = (IEnumerable)newValue);

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new ViewCell { View = (View)FlowColumnTemplate?.CreateContent() });
            ItemTapped += (sender, e) => FlowItemTapped?.Invoke(this, e);
        }

        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;

        public IEnumerable FlowItemsSource
        {
            get { return (IEnumerable)GetValue(FlowItemsSourceProperty); }
            set { SetValue(FlowItemsSourceProperty, value); }
        }

        public int FlowColumnCount { get; set; } = 1;
        public DataTemplate FlowColumnTemplate { get; set; }
        public DataTemplate FlowLoadingTemplate { get; set; }

        /// <summary>
        /// Called once at start-up, before the first list is built.
        /// </summary>
        public static void Init() { }
    }
}
