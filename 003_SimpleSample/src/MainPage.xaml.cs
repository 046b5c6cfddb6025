/*
 * Binds three chart series to the view model's three collections, reading each point's XValue and
 * YValue, after InitializeComponent has created the series. One handler relabels data markers with
 * the rounded secondary-axis value at each label's position. Another raises the axis maximum by
 * 15% of its span, leaving headroom above the top point.
 */
using System;
using Xamarin.Forms;
using Syncfusion.SfChart.XForms;
namespace SimpleSample
{
	public partial class MainPage : ContentPage
	{
		public MainPage()
		{
			InitializeComponent();
			ViewModel viewModel = new ViewModel();
			

			ClientSentimentProfColumn.ItemsSource = viewModel.StackData1;
			ClientSentimentProfColumn.XBindingPath = "XValue";
			ClientSentimentProfColumn.YBindingPath = "YValue";



			ClientSentimentTechColumn.ItemsSource = viewModel.StackData2;
			ClientSentimentTechColumn.XBindingPath = "XValue";
			ClientSentimentTechColumn.YBindingPath = "YValue";

			ClientSentimentSwiftColumn.ItemsSource = viewModel.StackData3;
			ClientSentimentSwiftColumn.XBindingPath = "XValue";
			ClientSentimentSwiftColumn.YBindingPath = "YValue";
		}

		void Series3_DataMarkerLabelCreated(object sender, ChartDataMarkerLabelCreatedEventArgs e)
		{
			if (Device.RuntimePlatform == "UWP")
			{
				var point = new Point(e.DataMarkerLabel.XPosition, e.DataMarkerLabel.YPosition);
				// Converts the label's screen position back to an axis value, so 42.6 becomes
				// "43".
				e.DataMarkerLabel.Label = Math.Round(chart.SecondaryAxis.PointToValue(point)).ToString();
			}
			else
			{
				var point = new Point(e.DataMarkerLabel.XPosition, e.DataMarkerLabel.YPosition);
				e.DataMarkerLabel.Label = Math.Round(chart.SecondaryAxis.PointToValue(point)).ToString();
			}
		}

		private void columnRegionNumericAxis_ActualRangeChanged(object sender, ActualRangeChangedEventArgs e)
		{

			var delta = (double) e.ActualMaximum - (double) e.ActualMinimum;

			// For a range of 0 to 100, delta is 100, so both the actual and visible maximum become
			// 115.
			e.ActualMaximum = e.VisibleMaximum = (double)e.ActualMaximum + 0.15 * delta;
		}

	}
}
