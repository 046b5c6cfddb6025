/*
 * Loads sentiment records once and turns them into three parallel stacked-chart series, one per
 * feedback class, with one point per region. Happy_Closed values are summed per class and per
 * shortened region name. If the first record carries an errorCode, nothing is added and all three
 * collections stay empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace SimpleSample
{
	public class ViewModel
	{
		/// <summary>
		/// Professional Excellence points. StackData2 and StackData3 hold technical and
		/// swift-response points for the same regions, in the same order.
		/// </summary>
		public ObservableCollection<ChartData> StackData1 { get; set; }
		public ObservableCollection<ChartData> StackData2 { get; set; }
		public ObservableCollection<ChartData> StackData3 { get; set; }

		public ViewModel()
		{
			// These must exist before GetData runs, because it only adds to them and never
			// replaces them.
			StackData1 = new ObservableCollection<ChartData>();
			StackData2 = new ObservableCollection<ChartData>();
			StackData3 = new ObservableCollection<ChartData>();
			GetData();
		}

		/// <summary>
		/// Runs from the constructor without being awaited; the series collections exist from the
		/// start and are filled when the fetch completes, so a bound view follows their changes.
		/// </summary>
		public async void GetData()
		{
			Dictionary<string, ObservableCollection<ChartData>> returnData = new Dictionary<string, ObservableCollection<ChartData>>();
			WebClient client = new WebClient();
			List<CSATClientSentiment> clientSentiment = await client.getCSATClientSentimentDataAsync();
			if (!string.IsNullOrEmpty(clientSentiment[0].errorCode))
			{
				//Error occur
			}
			else
			{
				ObservableCollection<ChartData> legend = new ObservableCollection<ChartData>();
				Dictionary<string, double> doughnutData = new Dictionary<string, double>();
				// The three tables start with the same five region keys and are always extended
				// together. This lets every key of the first table be looked up in the other two
				// when points are built.
				Dictionary<string, double> profBarData = new Dictionary<string, double>
				{
					{ "AM", 0 },
					{ "AP", 0 },
					{ "AU", 0 },
					{ "EU", 0 },
					{ "MEA", 0 }
				};
				Dictionary<string, double> techBarData = new Dictionary<string, double>
				{
					{ "AM", 0 },
					{ "AP", 0 },
					{ "AU", 0 },
					{ "EU", 0 },
					{ "MEA", 0 }
				};
				Dictionary<string, double> swiftBarData = new Dictionary<string, double>
				{
					{ "AM", 0 },
					{ "AP", 0 },
					{ "AU", 0 },
					{ "EU", 0 },
					{ "MEA", 0 }
				};
				double totalFeedback = 0;
				int i = 0;
				foreach (var data in clientSentiment)
				{
					totalFeedback += data.Feedback_Closed;
					// Records with an empty Class add nothing, and records with an empty
					// RegionName add nothing to the region tables.
					if (!string.IsNullOrEmpty(data.Class))
					{
						if (doughnutData.ContainsKey(data.Class))
						{
							doughnutData[data.Class] += data.Happy_Closed;
						}
						else
						{
							doughnutData[data.Class] = data.Happy_Closed;

						}
						if (!string.IsNullOrEmpty(data.RegionName))
						{
							// A region name outside the five known ones comes back unshortened and
							// gets its own zero entry in all three tables, so it shows as a region too.
							string shortRegion = shortenRegionNames(data.RegionName);
							if (!profBarData.ContainsKey(shortRegion))
							{
								profBarData[shortRegion] = 0;
								techBarData[shortRegion] = 0;
								swiftBarData[shortRegion] = 0;
							}
							// Other class names add to no table. For example, Class "Technical
							// Excellence", RegionName "Europe" and Happy_Closed 4 add 4 to
							// techBarData["EU"].
							switch (data.Class)
							{
								case "Professional Excellence":
									profBarData[shortRegion] += data.Happy_Closed;
									break;
								case "Technical Excellence":
									techBarData[shortRegion] += data.Happy_Closed;
									break;
								case "Swift response":
									swiftBarData[shortRegion] += data.Happy_Closed;
									break;
							}
						}
					}
				}
				ObservableCollection<ChartData> DoughnutChartData = new ObservableCollection<ChartData>();
				Xamarin.Forms.Color profColor = Xamarin.Forms.Color.FromHex("0071BB");
				Xamarin.Forms.Color techColor = Xamarin.Forms.Color.FromHex("FED431");
				Xamarin.Forms.Color swiftColor = Xamarin.Forms.Color.FromHex("61C0FF");

				List<Xamarin.Forms.Color> chartColor = new List<Xamarin.Forms.Color>();
				chartColor.Add(profColor);
				chartColor.Add(techColor);
				chartColor.Add(swiftColor);

				foreach (string region in profBarData.Keys)
				{
					double total = profBarData[region] + techBarData[region] + swiftBarData[region];
					ChartData pData = new ChartData();
					ChartData tData = new ChartData();
					ChartData sData = new ChartData();
					pData.XValue = region;
					tData.XValue = region;
					sData.XValue = region;
					pData.YValue = profBarData[region];
					tData.YValue = techBarData[region];
					sData.YValue = swiftBarData[region];
					// A region whose three sums are all zero gets no point in any series, which
					// keeps the series aligned. For example, EU with 2, 4 and 0 gives points 2, 4
					// and 0, while AU with 0, 0 and 0 is left out.
					if (total > 0)
					{
						StackData1.Add(pData);
						StackData2.Add(tData);
						StackData3.Add(sData);
					}
				}
			}
		}

		/// <summary>
		/// Matches the full region name exactly and case-sensitively.
		/// </summary>
		public string shortenRegionNames(string region)
		{
			Dictionary<string, string> regionNameMapping = new Dictionary<string, string>
			{
				{ "Americas", "AM" },
				{ "Asia Pacific", "AP" },
				{ "Australia", "AU" },
				{ "Europe", "EU" },
				{ "Middle East Africa", "MEA" }
			};
			if (regionNameMapping.ContainsKey(region))
			{
				return regionNameMapping[region];
			}
			else return region;
		}
	}

	/// <summary>
	/// XValue is the region code and YValue is the summed Happy_Closed value for one class.
	/// </summary>
	public class ChartData
	{
		public string XValue { get; set; }
		public double YValue { get; set; }
	}
}
