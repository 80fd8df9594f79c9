/*
 * Checks that every public SK_ field of the plug-in class appears in SoftKeyBars.txt as "[value]
 * name", the bar list that softkey helpers read.
 */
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
		public void EveryNamedSoftkeyBarIsListed()
		{
			string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SoftKeyBars.txt"));
			foreach (var field in typeof(Plugin).GetFields().Where(f => f.Name.StartsWith("SK_")))
				Assert.Contains("[" + field.GetValue(null) + "] " + field.Name, text);
		}
	}
}
