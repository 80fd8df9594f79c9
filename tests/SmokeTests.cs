using System;
using System.IO;
using System.Linq;
using BelneVel.Measurement.Pages;
using Xunit;
using Plugin = BelneVel.Measurement.Measurement;

namespace Tests
{
	public class SmokeTests
	{
		[Fact]
		public void UnsupportedKeyShowsTheNotSupportedScreen()
		{
			using (Harness h = new Harness("99"))
			{
				h.Find<PageNotSupported>();
				Assert.Equal(Plugin.SK_SAVE_CANCEL, h.Bar);
				Assert.False(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Key20ShowsToolNumberScreenWithItsSoftkeyBar()
		{
			using (Harness h = new Harness("20"))
			{
				h.Find<PageMeasurementData>();
				Assert.Equal(Plugin.SK_BACK_CONTINUE_CANCEL, h.Bar);
				Assert.False(h.ButtonEnabled("BACK_MEASURE"));
				h.Press(Plugin.Sk.Cancel);
				Assert.True(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void EveryNamedSoftkeyBarIsListed()
		{
			string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SoftKeyBars.txt"));
			foreach (var field in typeof(Plugin).GetFields().Where(f => f.Name.StartsWith("SK_")))
				Assert.Contains("[" + field.GetValue(null) + "] " + field.Name, text);
		}
	}
}
