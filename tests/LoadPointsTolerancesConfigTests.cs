/*
 * Drives the plug-in's supplementary-load, measurement-point, tolerance and tool-configuration
 * screens through Harness as the panel would. Each test starts a fresh harness with its own
 * settings folder and robot, shows a key, types into fields by name, and presses softkeys or
 * Enter. It then checks robot variables in KRL notation, log parameters, message ids and whether
 * the plug-in closed. The point tests first run a tool, base or machine job under another key, so
 * the display key has stored points to show. The file tests put a folder or malformed XML where
 * StoredFile says the settings store keeps a type's data.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.MeasurementPointData;
using BelneVel.Measurement.Pages;
using BelneVel.Measurement.UserControls;
using Xunit;
using Msg = BelneVel.Measurement.Messages;
using Plugin = BelneVel.Measurement.Measurement;

namespace Tests
{
	/// <summary>
	/// Keys 60 (supplementary load), 70/71/72 (measurement points), 80 (tolerances), 90 (tool
	/// configuration) and unknown or missing keys, driven as the panel drives them.
	/// </summary>
	public class LoadPointsTolerancesConfigTests
	{
		/// <summary>
		/// Formats pose values with a decimal point whatever the machine's culture, both for the
		/// $POS_ACT literals in Measure and for the expected point texts.
		/// </summary>
		private static readonly CultureInfo En = CultureInfo.GetCultureInfo("en-US");
		/// <summary>
		/// The four tolerance fields in the order Tolerances reads them: tool minimum distance,
		/// base minimum distance, base minimum angle, maximum error. They are the same values the
		/// key-80 log reports as the old ones (8, 50, 2.5, 5).
		/// </summary>
		private static readonly string[] DefaultTolerances = { "8.00", "50.00", "2.50", "5.00" };

		[Fact]
		public void Key60SavesTheLoadOfTheChosenAxisAndLogsIt()
		{
			using (Harness h = new Harness("60"))
			{
				// The axis field opens at 3; typing 2 and pressing Enter moves to the entry screen
				// for axis 2, whose mass shows -1.000 before anything is typed.
				Assert.Equal("3", h.Find("txtIndex").Text);
				h.Type("txtIndex", "2");
				h.Enter();
				Assert.Equal("-1.000", h.Find("txtMass").Text);
				// The entry screen goes on to the save screen; a Save softkey here closed without saving.
				Assert.Equal(new[] { Plugin.Sk.DefaultLoad, Plugin.Sk.Back, Plugin.Sk.Continue, Plugin.Sk.Cancel }, BarCommands(h));
				h.Type("txtMass", "12.5");
				h.Type("txtX", "-100");
				h.Type("txtZ", "50");
				h.Type("txtJY", "0.3");
				h.Press(Plugin.Sk.Continue);
				// After Continue the bar changes to back/save/cancel; the DefaultLoad key is no
				// longer offered.
				Assert.Equal(Plugin.SK_BACK_SAVE_CANCEL, h.Bar);
				h.Press(Plugin.Sk.Save);
				// The fields left untyped (Y, A, B, C, JX, JZ) are written as 0.0 in the saved
				// load.
				Assert.Equal("{M 12.5,CM {X -100.0,Y 0.0,Z 50.0,A 0.0,B 0.0,C 0.0},J {X 0.0,Y 0.3,Z 0.0}}", h.Get("LOAD_A2_DATA"));
				// The single log entry holds the axis label and number, the mass with three
				// decimals, then JX, JY and JZ (0.000, 0.300, 0.000).
				Assert.Equal(new[] { LanguageKey.AXIS_NUM, "2", "12.500", "0.000", "0.300", "0.000" }, h.Log.Single().Parameters);
				Assert.True(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Key60KeepsBadEntriesOnTheirScreenAndFillsTheDefaultLoadOfTheAxis()
		{
			using (Harness h = new Harness("60"))
			{
				h.Type("txtIndex", "4");
				h.Enter();
				// Axis 4 is out of range, so the error is raised and the axis screen with its
				// back/continue/cancel bar stays.
				Assert.Equal((int)Msg.ErrorRangeOverflow, h.Messages.Last().Id);
				Assert.Equal(Plugin.SK_BACK_CONTINUE_CANCEL, h.Bar);
				h.Type("txtIndex", "3");
				h.Enter();
				h.Press(Plugin.Sk.DefaultLoad);
				// Axis 3's default load fills all six shown fields; the expected values are read
				// back from the fields.
				Assert.Equal(new[] { "10.000", "-150.000", "120.000", "0.300", "0.500", "0.400" }, Texts(h, "txtMass", "txtX", "txtZ", "txtJX", "txtJY", "txtJZ"));
				h.Type("txtMass", "1.2.3");
				h.Press(Plugin.Sk.Continue);
				// A text with two decimal points is refused: the screen stays and the bar is still
				// the load entry bar.
				Assert.Equal((int)Msg.ErrorOnlyDigits, h.Messages.Last().Id);
				Assert.Equal(Plugin.SK_DEFAULT_BACK_SAVE_CANCEL, h.Bar);
				h.Press(Plugin.Sk.Back);
				h.Type("txtIndex", "1");
				h.Enter();
				Assert.Equal("-1.000", h.Find("txtMass").Text);
				h.Press(Plugin.Sk.DefaultLoad);
				// Axis 1's default load is all zeros.
				Assert.Equal(new[] { "0.000", "0.000", "0.000" }, Texts(h, "txtMass", "txtZ", "txtJY"));
				h.Press(Plugin.Sk.Cancel);
				// Cancel writes nothing: axis 3 keeps its mass of -1 and no log entry is made.
				Assert.Equal(-1, h.Double("LOAD_A3_DATA.M"));
				Assert.Empty(h.Log);
			}
		}

		[Fact]
		public void Key70ShowsThePointsOfTheChosenToolPerMethod()
		{
			using (Harness h = new Harness("20"))
			{
				// The tool tip offset that the four poses below must reproduce; TOOL_DATA[3].X is
				// later checked against its X of 10.
				double[] tool = { 10, 20, 150 };
				// All four flange poses put the tip on the same point (1000, 0, 500) from
				// different orientations, so the tool job can fit the tip offset.
				double[][] poses = new[] { new double[] { 0, 0, 0 }, new double[] { 0, 30, 0 }, new double[] { 90, 0, 30 }, new double[] { -45, 20, -20 } }
					.Select(abc => FlangeTouching(tool, 1000, 0, 500, abc[0], abc[1], abc[2])).ToArray();
				// Two plus steps from index 1 select tool 3, as the index check after key 70
				// confirms.
				h.ParamKey(true);
				h.ParamKey(true);
				h.Enter();
				foreach (double[] pose in poses)
					Measure(h, pose);
				h.Press(Plugin.Sk.ABCWorld);
				h.Enter();
				Measure(h, new double[] { 900, 50, 700, 0, 90, 0 });
				h.Press(Plugin.Sk.Save);
				Assert.Equal(10, h.Double("TOOL_DATA[3].X"), 3);

				h.Show("70");
				// Before an index is chosen, the list shows only NOT_MEASURED.
				Assert.Equal(new[] { LanguageKey.NOT_MEASURED }, Methods(h));
				h.ParamKey(true);
				h.ParamKey(true);
				Assert.Equal("3", h.Find("txtIndex").Text);
				Assert.Equal(new[] { LanguageKey.TOOL_XYZ4P, LanguageKey.TOOL_ABC_WORLD }, Methods(h));
				// Each pose value is cast to float before formatting, so the expected text matches
				// a value held at single precision and printed with three decimals.
				Assert.Equal(poses.SelectMany(p => p).Select(v => ((float)v).ToString("F3", En)), ShownPoints(h));
				// Selecting the second method switches the grid to the single ABC-world pose.
				h.Find<ListBox>("lstMeasurementMethod").SelectedIndex = 1;
				Assert.Equal(new[] { "900.000", "50.000", "700.000", "0.000", "90.000", "0.000" }, ShownPoints(h));
				h.Press(Plugin.Sk.Cancel);
				Assert.True(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Key71ShowsThePointsOfTheChosenBase()
		{
			using (Harness h = new Harness("30"))
			{
				// One plus step selects base 2. The three points give the origin, a point on the X
				// direction and a point in the plane.
				h.ParamKey(true);
				h.Enter();
				h.Enter();
				Measure(h, new double[] { 1000, 0, 500, 0, 0, 0 });
				Measure(h, new double[] { 1200, 0, 500, 0, 0, 0 });
				Measure(h, new double[] { 1000, 300, 500, 0, 0, 0 });
				h.Press(Plugin.Sk.Save);
				// The saved base origin is the first point's X of 1000.
				Assert.Equal(1000, h.Double("BASE_DATA[2].X"), 3);

				h.Show("71");
				Assert.Equal(new[] { LanguageKey.NOT_MEASURED }, Methods(h));
				h.ParamKey(true);
				Assert.Equal(new[] { LanguageKey.BASE_3P }, Methods(h));
				// The grid lists six values per point; i % 6 < 3 keeps X, Y and Z of each point.
				Assert.Equal(new[] { "1000.000", "0.000", "500.000", "1200.000", "0.000", "500.000", "1000.000", "300.000", "500.000" },
					ShownPoints(h).Where((v, i) => i % 6 < 3));
			}
		}

		[Fact]
		public void Key72ShowsTheMethodOfTheChosenExternalKinematic()
		{
			using (Harness h = new Harness("51"))
			{
				// One plus step, Enter, then a typed root X makes the key-51 job write
				// MACHINE_DEF[3].ROOT.X.
				h.ParamKey(true);
				h.Enter();
				h.Type("txtVal1", "1600");
				h.Enter();
				h.Press(Plugin.Sk.Save);
				Assert.Equal(1600, h.Double("MACHINE_DEF[3].ROOT.X"));

				h.Show("72");
				Assert.Equal(new[] { LanguageKey.NOT_MEASURED }, Methods(h));
				h.ParamKey(true);
				Assert.Equal(new[] { LanguageKey.EXTKIN_ROOT_NUM_ENTRY }, Methods(h));
				// A typed entry stores no points, so the grid holds no values.
				Assert.Empty(ShownPoints(h));
			}
		}

		[Fact]
		public void PointsThatCannotBeWrittenOrReadAreReported()
		{
			using (Harness h = new Harness())
			{
				// Both files live under the harness's settings folder, so each test gets fresh
				// ones.
				string file = StoredFile(h, typeof(MeasurementPoints));
				Directory.CreateDirectory(file); // a folder where the file belongs: it can't be written
				h.Show("32");
				h.Enter();
				h.Type("txtVal1", "1600");
				h.Enter();
				h.Press(Plugin.Sk.Save);
				// The base variable is still written although the points file cannot be written;
				// only the message reports the failure.
				Assert.Equal(1600, h.Double("BASE_DATA[1].X"));
				Assert.Equal((int)Msg.ErrorWritingPoints, h.Messages.Last().Id);

				Directory.Delete(file);
				File.WriteAllText(file, "<MeasurementPoints><Bases>"); // malformed
				h.Show("71");
				Assert.Equal((int)Msg.ErrorReadingPoints, h.Messages.Last().Id);
				Assert.Equal(new[] { LanguageKey.NOT_MEASURED }, Methods(h));
			}
		}

		[Fact]
		public void Key80SavesAndLogsChangedTolerancesAndOffersTheDefaults()
		{
			using (Harness h = new Harness("80"))
			{
				Assert.Equal(DefaultTolerances, Tolerances(h));
				h.Type("txtToolMinDist", "12");
				h.Type("txtBaseMinDist", "60");
				h.Type("txtBaseMinAngle", "5");
				h.Type("txtMaxError", "3.5");
				h.Press(Plugin.Sk.OK);
				Assert.True(h.Measurement.IsClosed);
				// The single log entry has two parameters. The first lists the changed maximum
				// error and distances as "name old -> new" with three decimals. The second holds
				// the changed angle.
				Assert.Equal(new[] { "MaxError 5.000 -> 3.500, ToolMinDist 8.000 -> 12.000, BaseMinDist 50.000 -> 60.000", "BaseMinAngle 2.500 -> 5.000" },
					h.Log.Single().Parameters);

				h.Show("80");
				Assert.Equal(new[] { "12.00", "60.00", "5.00", "3.50" }, Tolerances(h));
				// DefaultTol only refills the fields; the Cancel that follows discards them, so
				// reopening shows the saved values again.
				h.Press(Plugin.Sk.DefaultTol);
				Assert.Equal(DefaultTolerances, Tolerances(h));
				h.Press(Plugin.Sk.Cancel);
				h.Show("80");
				Assert.Equal(new[] { "12.00", "60.00", "5.00", "3.50" }, Tolerances(h));
			}
		}

		[Fact]
		public void TheNextMeasurementChecksAgainstTheSavedTolerances()
		{
			using (Harness h = new Harness("80"))
			{
				h.Type("txtToolMinDist", "150");
				h.Press(Plugin.Sk.OK);
				h.Show("20");
				h.Enter();
				Measure(h, new double[] { 1000, 0, 500, 0, 0, 0 });
				// The two points are 100 mm apart, below the saved tool minimum of 150, so the
				// error page shows that limit.
				Measure(h, new double[] { 1100, 0, 500, 0, 30, 0 });
				h.Find<PageError>();
				Assert.Equal("150.000", h.Find("lblLimitValue").Text);
			}
		}

		[Fact]
		public void Key80RejectsBadTolerancesAndReportsFileFailures()
		{
			using (Harness h = new Harness())
			{
				string file = StoredFile(h, typeof(ToleranceData));
				// The fresh settings folder has no plug-in subfolder yet, so it must exist before
				// the malformed file can be written.
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, "<ToleranceData><MaxError>"); // malformed
				h.Show("80");
				Assert.Equal((int)Msg.ErrorReadingTolerances, h.Messages.Last().Id);
				Assert.Equal(DefaultTolerances, Tolerances(h));

				// Counts the messages so far, so only those raised by the next OK press are
				// compared.
				int before = h.Messages.Count;
				h.Type("txtToolMinDist", "250");
				h.Type("txtBaseMinAngle", "300");
				h.Type("txtMaxError", "-1");
				h.Press(Plugin.Sk.OK);
				// Exactly these two ids are raised, in this order, for the three values typed
				// above.
				Assert.Equal(new[] { (int)Msg.ErrorRangeMinToolDist, (int)Msg.ErrorRangeMaxToolErr }, h.Messages.Skip(before).Select(m => m.Id));
				h.Type("txtToolMinDist", "abc");
				h.Press(Plugin.Sk.OK);
				Assert.Equal((int)Msg.ErrorOnlyDigits, h.Messages.Last().Id);

				h.Type("txtToolMinDist", "20");
				h.Type("txtMaxError", "4");
				File.Delete(file);
				// Blocks the save with a folder at the file path. The plug-in then reports the
				// error, stays open and logs nothing.
				Directory.CreateDirectory(file); // a folder where the file belongs: it can't be written
				h.Press(Plugin.Sk.OK);
				Assert.Equal((int)Msg.ErrorWritingTolerances, h.Messages.Last().Id);
				Assert.False(h.Measurement.IsClosed);
				Assert.Empty(h.Log);
			}
		}

		[Fact]
		public void Key90SavesTheToolConfigurationInExpertMode()
		{
			using (Harness h = new Harness())
			{
				h.Model.UserMode = BelneVel.KRCModel.KRCModelUserMode.EXPERT;
				h.Show("90");
				Assert.Equal(Plugin.SK_SAVE_CANCEL, h.Bar);
				ComboBox config = h.Find<ComboBox>("cmbToolConfig");
				Assert.Equal(0, config.SelectedIndex);
				Assert.Equal("Gripper", h.Find("lblToolName").Text);
				// Focuses the combo box before changing it, as a click on the panel would.
				config.Select();
				config.SelectedIndex = 1;
				Assert.Equal("Table", h.Find("lblBaseName").Text);
				h.Press(Plugin.Sk.Save);
				Assert.Equal("#TOOL_BASE", h.Get("ADV_TOOL[1]"));
				Assert.Equal("#BASE", h.Get("TOOL_TYPE[1]"));
				// The first log entry gives the tool number, then the old configuration with the
				// tool name and "-", then the new one with the tool and base names.
				Assert.Equal(new[] { "1", LanguageKey.TOOL_ONLY, "Gripper", "-", LanguageKey.TOOL_AND_BASE, "Gripper", "Table" }, h.Log.First().Parameters);
				Assert.True(h.Measurement.IsClosed);

				// a tool above MAX_BASE has no base type and keeps its configurations
				h.SetVar("MAX_BASE", "1");
				h.Show("90");
				int offered = h.Find<ComboBox>("cmbToolConfig").Items.Count;
				h.ParamKey(true);
				Assert.Equal("2", h.Find("txtToolIndex").Text);
				Assert.Equal(offered, h.Find<ComboBox>("cmbToolConfig").Items.Count);
			}
		}

		[Fact]
		public void Key90IsReadOnlyOutsideExpertModeAndAsksBeforeLeavingAChange()
		{
			using (Harness h = new Harness())
			{
				// Gives tool 2 a configuration and name, so stepping to it shows combo index 2 and
				// the name Spindle.
				h.SetVar("BASE_TYPE[2]", "#TCP");
				h.SetVar("BASE_NAME[2,]", "\"Spindle\"");
				h.Show("90");
				Assert.Equal(Plugin.SK_CLOSE, h.Bar);
				Assert.False(h.Find<ComboBox>("cmbToolConfig").Enabled);
				h.ParamKey(true);
				Assert.Equal(2, h.Find<ComboBox>("cmbToolConfig").SelectedIndex);
				Assert.Equal("Spindle", h.Find("lblToolName").Text);
				h.Press(Plugin.Sk.Cancel);
				Assert.True(h.Measurement.IsClosed);

				h.Model.UserMode = BelneVel.KRCModel.KRCModelUserMode.EXPERT;
				h.Show("90");
				ComboBox config = h.Find<ComboBox>("cmbToolConfig");
				config.Select();
				config.SelectedIndex = 1;
				string advTool = h.Get("ADV_TOOL[1]");
				h.Enter(); // the method ignores Enter
				Assert.Equal(advTool, h.Get("ADV_TOOL[1]"));
				Assert.Empty(h.Log);
				// Focuses the index field, so the plus step below changes the tool index, which
				// asks about the unsaved change.
				h.Find("txtToolIndex").Select();
				h.ParamKey(true);
				Assert.Equal((int)Msg.ErrorSaveChanges, h.Dialog.Id);
				// Answer 0 saves the pending change for tool 1 and then moves on to index 2.
				h.Dialog.AnswerWith(0);
				Assert.Equal("#TOOL_BASE", h.Get("ADV_TOOL[1]"));
				Assert.Equal("2", h.Find("txtToolIndex").Text);

				h.Type("txtToolIndex", "17");
				// With index 17 typed, Save leaves the plug-in open and tool 2's type stays #TCP.
				h.Press(Plugin.Sk.Save);
				Assert.False(h.Measurement.IsClosed);
				Assert.Equal("#TCP", h.Get("TOOL_TYPE[2]"));
			}
		}

		[Fact]
		public void AMissingOrUnknownKeyShowsTheNotSupportedScreen()
		{
			using (Harness h = new Harness())
			{
				// A null key shows the not-supported page, whose Save just closes the plug-in.
				h.Show(null);
				h.Find<PageNotSupported>();
				Assert.Equal(Plugin.SK_SAVE_CANCEL, h.Bar);
				h.Press(Plugin.Sk.Save);
				Assert.True(h.Measurement.IsClosed);

				h.Show("80");
				// An unknown key replaces the page on show: no tolerances page is left among the
				// controls.
				h.Show("61");
				h.Find<PageNotSupported>();
				Assert.DoesNotContain(h.All(), c => c is PageTolerances);
			}
		}

		/// <summary>
		/// The flange pose (X, Y, Z, A, B, C) at which the tool tip t touches the point x, y, z:
		/// flange = point - R(A, B, C) t with R = Rz(A) Ry(B) Rx(C).
		/// </summary>
		private static double[] FlangeTouching(double[] t, double x, double y, double z, double a, double b, double c)
		{
			// Converts degrees to radians. With A = B = C = 0, R is the identity, so the tip (10,
			// 20, 150) at (1000, 0, 500) gives the flange (990, -20, 350).
			double ca = Math.Cos(a * Math.PI / 180), sa = Math.Sin(a * Math.PI / 180);
			double cb = Math.Cos(b * Math.PI / 180), sb = Math.Sin(b * Math.PI / 180);
			double cc = Math.Cos(c * Math.PI / 180), sc = Math.Sin(c * Math.PI / 180);
			// Each line subtracts one row of Rz(A)·Ry(B)·Rx(C) applied to t; the orientation is
			// passed through unchanged.
			return new[] {
				x - (ca * cb * t[0] + (ca * sb * sc - sa * cc) * t[1] + (ca * sb * cc + sa * sc) * t[2]),
				y - (sa * cb * t[0] + (sa * sb * sc + ca * cc) * t[1] + (sa * sb * cc - ca * sc) * t[2]),
				z - (-sb * t[0] + cb * sc * t[1] + cb * cc * t[2]),
				a, b, c };
		}

		/// <summary>
		/// Moves the robot to the pose, takes the point and goes on.
		/// </summary>
		private static void Measure(Harness h, double[] pose)
		{
			// A KRL frame literal; the doubled braces are literal braces in the format string.
			h.SetVar("$POS_ACT", string.Format(En, "{{X {0},Y {1},Z {2},A {3},B {4},C {5}}}", pose[0], pose[1], pose[2], pose[3], pose[4], pose[5]));
			h.Press(Plugin.Sk.MeasurePoint);
			h.Press(Plugin.Sk.Continue);
		}

		/// <summary>
		/// The softkeys of the bar the plug-in shows, as the panel lists them (src/SoftKeyBars.txt).
		/// </summary>
		private static Plugin.Sk[] BarCommands(Harness h)
		{
			// Reads the bar list copied to the test output folder. It skips to the "[name]" header
			// of the current bar and takes lines up to the first blank one. Each line's first
			// space-separated token is parsed as a byte and cast to Sk.
			return File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SoftKeyBars.txt"))
				.SkipWhile(l => !l.StartsWith("[" + h.Bar + "]")).Skip(1).TakeWhile(l => l.Trim().Length > 0)
				.Select(l => (Plugin.Sk)byte.Parse(l.Split(' ')[0])).ToArray();
		}

		/// <summary>
		/// The values of the points grid, point by point, X to C.
		/// </summary>
		private static string[] ShownPoints(Harness h)
		{
			// Only visible labels with a Fixed3D border count as values; other labels in the grid
			// are left out.
			return h.Find<CtrlPointsData>().Controls.OfType<Label>()
				.Where(l => l.Visible && l.BorderStyle == BorderStyle.Fixed3D).Select(l => l.Text).ToArray();
		}

		private static string[] Methods(Harness h)
		{
			// The items are language keys, compared with LanguageKey constants in the tests.
			return h.Find<ListBox>("lstMeasurementMethod").Items.Cast<string>().ToArray();
		}

		private static string[] Texts(Harness h, params string[] names)
		{
			return names.Select(n => h.Find(n).Text).ToArray();
		}

		private static string[] Tolerances(Harness h)
		{
			return Texts(h, "txtToolMinDist", "txtBaseMinDist", "txtBaseMinAngle", "txtMaxError");
		}

		/// <summary>
		/// Where the settings store keeps the plug-in's data of this type.
		/// </summary>
		private static string StoredFile(Harness h, Type type)
		{
			// ConfigDir/<plug-in type's full name>/<data type's full name>.xml, within the folder
			// that Harness sets through the environment variable.
			return Path.Combine(h.ConfigDir, typeof(Plugin).FullName, type.FullName + ".xml");
		}
	}
}
