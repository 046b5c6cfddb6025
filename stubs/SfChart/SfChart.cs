// Stand-in for the Syncfusion chart (not served here, and a paid licence): only the types and
// members that SimpleSample's MainPage uses. It draws nothing. In the size the chart is given it
// reads the series' points, stacks them, raises the value axis' ActualRangeChanged and each data
// label's DataMarkerLabelCreated where a renderer would, keeps what the handlers set, and turns a
// screen position back into an axis value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    [ContentProperty(nameof(Series))]
    public class SfChart : View
    {
        public SfChart()
        {
            Series.CollectionChanged += (sender, e) =>
            {
                foreach (StackingColumnSeries series in e.NewItems)
                    series.Chart = this;
                Refresh();
            };
        }

        public Thickness ChartPadding { get; set; }
        public CategoryAxis PrimaryAxis { get; set; }
        public NumericalAxis SecondaryAxis { get; set; }
        /// <summary>
        /// Series holds only StackingColumnSeries in this stub, whereas Syncfusion's chart takes
        /// any ChartSeries in a ChartSeriesCollection.
        /// </summary>
        public ObservableCollection<StackingColumnSeries> Series { get; } = new ObservableCollection<StackingColumnSeries>();

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            Refresh();
        }

        /// <summary>
        /// Stacks the series in their order, one column a category (X value), from 0 up.
        /// </summary>
        internal void Refresh()
        {
            var points = Series.Select(series => series.Points()).ToList();
            var categories = points.SelectMany(p => p).Select(p => p.Key).Distinct().ToList();
            if (Height <= 0 || categories.Count == 0)
                return;

            var stacks = categories.ToDictionary(category => category, category => 0.0);
            var tops = points.Select(p => p.Select(point => stacks[point.Key] += point.Value).ToList()).ToList();
            SecondaryAxis.SetRange(Math.Min(0, stacks.Values.Min()), stacks.Values.Max(), Height);

            double step = Width / categories.Count;
            for (int k = 0; k < Series.Count; k++)
            {
                if (Series[k].DataMarker?.ShowLabel != true)
                    continue;
                for (int i = 0; i < points[k].Count; i++)
                {
                    var label = new ChartDataMarkerLabel
                    {
                        Label = points[k][i].Value.ToString(),
                        XPosition = step * (categories.IndexOf(points[k][i].Key) + 0.5),
                        YPosition = SecondaryAxis.ValueToPoint(tops[k][i]),
                    };
                    Series[k].OnLabelCreated(points[k][i].Key, label);
                }
            }
        }
    }

    public class StackingColumnSeries
    {
        object itemsSource;
        internal SfChart Chart;

        /// <summary>
        /// The label text of each category's point, as the DataMarkerLabelCreated handlers left it.
        /// </summary>
        internal readonly Dictionary<object, string> Labels = new Dictionary<object, string>();

        /// <summary>
        /// EnableAnimation, AnimationDuration, Color, Width and Spacing are only stored in this
        /// stub, whereas Syncfusion's series uses them to animate and draw its columns.
        /// </summary>
        public bool EnableAnimation { get; set; }
        public double AnimationDuration { get; set; }
        public Color Color { get; set; }
        public double Width { get; set; }
        public double Spacing { get; set; }
        public ChartDataMarker DataMarker { get; set; }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }

        public event EventHandler<ChartDataMarkerLabelCreatedEventArgs> DataMarkerLabelCreated;

        public object ItemsSource
        {
            get => itemsSource;
            set
            {
                if (itemsSource is INotifyCollectionChanged old)
                    old.CollectionChanged -= ItemsChanged;
                itemsSource = value;
                if (value is INotifyCollectionChanged items)
                    items.CollectionChanged += ItemsChanged;
                Chart?.Refresh();
            }
        }

        void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Chart?.Refresh();

        internal List<KeyValuePair<object, double>> Points() =>
            XBindingPath == null || YBindingPath == null || !(ItemsSource is IEnumerable items)
                ? new List<KeyValuePair<object, double>>()
                : items.Cast<object>().Select(item => new KeyValuePair<object, double>(
                    item.GetType().GetProperty(XBindingPath).GetValue(item),
                    Convert.ToDouble(item.GetType().GetProperty(YBindingPath).GetValue(item)))).ToList();

        internal void OnLabelCreated(object category, ChartDataMarkerLabel label)
        {
            DataMarkerLabelCreated?.Invoke(this, new ChartDataMarkerLabelCreatedEventArgs { DataMarkerLabel = label });
            Labels[category] = label.Label;
        }
    }

    public class ChartAxis
    {
        public bool ShowMajorGridLines { get; set; }
        public ChartAxisLabelStyle LabelStyle { get; set; }
        public ChartLineStyle AxisLineStyle { get; set; }
    }

    public class CategoryAxis : ChartAxis
    {
    }

    public class NumericalAxis : ChartAxis
    {
        double minimum, maximum, length;

        /// <summary>
        /// RangePadding is stored but never applied in this stub, so the axis spans the stacks' own
        /// range, whereas Syncfusion pads the range according to this setting.
        /// </summary>
        public NumericalPadding RangePadding { get; set; }
        public bool ShowMinorGridLines { get; set; }
        public ChartAxisTickStyle MajorTickStyle { get; set; }

        public event EventHandler<ActualRangeChangedEventArgs> ActualRangeChanged;

        /// <summary>
        /// Offers the data's range to the handlers and shows what they leave, over the given height.
        /// </summary>
        internal void SetRange(double min, double max, double height)
        {
            var e = new ActualRangeChangedEventArgs { ActualMinimum = min, ActualMaximum = max, VisibleMaximum = max };
            ActualRangeChanged?.Invoke(this, e);
            minimum = e.ActualMinimum;
            maximum = e.VisibleMaximum;
            length = height;
        }

        internal double ValueToPoint(double value) => (maximum - value) / (maximum - minimum) * length;

        public double PointToValue(Point point) => maximum - point.Y / length * (maximum - minimum);
    }

    /// <summary>
    /// This stub has only Auto and None, whereas Syncfusion's NumericalPadding offers further
    /// padding modes.
    /// </summary>
    public enum NumericalPadding { Auto, None }

    public enum LabelAlignment { Start, Center, End }

    public enum DataMarkerLabelPosition { Auto, Inner, Center, Outer }

    public class ActualRangeChangedEventArgs : EventArgs
    {
        public double ActualMinimum { get; set; }
        public double ActualMaximum { get; set; }
        public double VisibleMaximum { get; set; }
    }

    public class ChartDataMarkerLabel
    {
        public double XPosition { get; set; }
        public double YPosition { get; set; }
        public string Label { get; set; }
    }

    public class ChartDataMarkerLabelCreatedEventArgs : EventArgs
    {
        public ChartDataMarkerLabel DataMarkerLabel { get; set; }
    }

    public class ChartAxisLabelStyle
    {
        public string FontFamily { get; set; }
        public double FontSize { get; set; }
        public Font Font { get; set; }
        public Thickness Margin { get; set; }
        public LabelAlignment WrappedLabelAlignment { get; set; }
    }

    public class ChartLineStyle
    {
        public Color StrokeColor { get; set; }
        public double[] StrokeDashArray { get; set; }
    }

    public class ChartAxisTickStyle
    {
        public double TickSize { get; set; }
    }

    public class ChartDataMarker
    {
        public bool ShowLabel { get; set; }
        public DataMarkerLabelStyle LabelStyle { get; set; }
    }

    public class DataMarkerLabelStyle : BindableObject
    {
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DataMarkerLabelStyle), Color.Default);

        public DataMarkerLabelPosition LabelPosition { get; set; }
        public Color BackgroundColor { get; set; }
        public string FontFamily { get; set; }
        public double FontSize { get; set; }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }
    }
}
