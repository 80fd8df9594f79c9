/*
 * Drives the plug-in's tool and base jobs through a Harness as the panel does: each test opens a
 * job by its key, types into named controls, presses softkeys, then reads controller variables,
 * messages and log entries back. Softkey presses a key only if the bar shown, as listed in
 * SoftKeyBars.txt, holds it, so each step also checks the bar. Measure sets $POS_ACT and takes the
 * point. The poses come from Poses.Flange, built so that Tool on every flange pose lands on Tip,
 * which makes each expected result exact.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.Pages;
using BelneVel.PlugIn;
using Xunit;
using Plugin = BelneVel.Measurement.Measurement;
using static Tests.Poses;

namespace Tests
{
	/// <summary>
	/// Keys 10, 15, 16, 20, 24 and 25: current tool/base, tool and base names, tool XYZ 4-point,
	/// tool numeric entry and tool load.
	/// </summary>
	public class ToolJobsTests
	{
		// Tool 3 is to be found: its point in flange coordinates, the point it touches in world, and
		// four flange orientations (A, B, C) to touch it from.
		private static readonly double[] Tool = { 12.0, -7.0, 150.0 };
		private static readonly double[] Tip = { 900.0, 150.0, 400.0 };
		/// <summary>
		/// Four differing orientations, since the 4-point method needs the same world point
		/// approached at different angles; Flange(Tool, Tip, abc) turns each into one flange pose.
		/// </summary>
		private static readonly double[][] Abc = { new[] { 0.0, 0, 180 }, new[] { 30.0, 20, 170 }, new[] { -40.0, -25, 160 }, new[] { 90.0, 10, -150 } };

		[Fact]
		public void Key10SetsTheChosenToolBaseAndIpoModeAndLogsIt()
		{
			using (Harness h = new Harness("10"))
			{
				// One step up from the active tool 1 gives tool 2, which the asserts below expect.
				h.ParamKey(true);
				// Base 0 is the world: $BASE then equals $WORLD.
				h.Type("txtBaseIndex", "0");
				// Each IPO softkey writes $IPO_MODE at once, before OK; the last one pressed wins.
				Softkey(h, Plugin.Sk.SetIPOtoTCP);
				Assert.Equal("#TCP", h.Get("$IPO_MODE"));
				Softkey(h, Plugin.Sk.SetIPOtoBase);
				Assert.Equal("#BASE", h.Get("$IPO_MODE"));
				Softkey(h, Plugin.Sk.OK);

				Assert.Equal(h.Get("TOOL_DATA[2]"), h.Get("$TOOL"));
				Assert.Equal("2", h.Get("$ACT_TOOL"));
				Assert.Equal(h.Get("$WORLD"), h.Get("$BASE"));
				Assert.Equal("0", h.Get("$ACT_BASE"));
				// Log entry 1 carries the new tool number as its first parameter.
				Assert.Equal("2", h.Log.Single(l => l.Id == 1).Parameters[0]);
				Assert.True(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Key10ForVWTakesOneNumberAndSetsBaseAndIpoModeFromTheToolType()
		{
			using (Harness h = new Harness())
			{
				// Preset to #TCP so that #BASE after OK proves the job changed it.
				h.SetVar("$IPO_MODE", "#TCP");
				// Set before Show, so key 10 opens as the VW page.
				h.Measurement.UnitTest_SetCustomerVW();
				h.Show("10");
				h.Find<PageSetCurrentToolVW>();
				Assert.False(h.All().Single(c => c.Name == "txtBaseIndex").Visible);
				Softkey(h, Plugin.Sk.OK);

				// tool 1 is a #STANDARD tool of type #BASE: no base, IPO mode #BASE
				Assert.Equal("1", h.Get("$ACT_TOOL"));
				Assert.Equal("0", h.Get("$ACT_BASE"));
				Assert.Equal("#BASE", h.Get("$IPO_MODE"));
				Assert.True(h.Measurement.IsClosed);

				// the highest tool, not standard: its base name is shown
				h.SetVar("ADV_TOOL[16]", "#TOOL_BASE");
				h.Show("10");
				// 20 lies above the top tool number 16.
				h.Type("txtToolIndex", "20");
				h.ParamKey(true); // clamped to 16
				Assert.Equal("16", h.Find("txtToolIndex").Text);
				Assert.True(h.All().Single(c => c.Name == "lblBaseNameValue").Visible);
			}
		}

		[Fact]
		public void Key10RefusesAnUndefinedToolBaseOrMachine()
		{
			using (Harness h = new Harness())
			{
				// base 5 is on external kinematic 3, whose machine has no mechanics
				h.SetVar("BASE_TYPE[5]", "#BASE");
				// Base 5 leads through its machine frame entry to machine definition 4.
				h.SetVar("MACHINE_FRAME_DAT[5].MACH_DEF_INDEX", "4");
				h.SetVar("MACHINE_DEF[4].MECH_TYPE", "#NONE");
				h.Show("10");
				// Tool 3 is not defined in the harness data.
				h.Type("txtToolIndex", "3");
				Softkey(h, Plugin.Sk.OK);
				Assert.Equal("ErrorToolNotDefined", h.Messages.Last().Key);

				h.Type("txtToolIndex", "1");
				h.Type("txtBaseIndex", "4");
				Softkey(h, Plugin.Sk.OK);
				Assert.Equal("ErrorBaseNotDefined", h.Messages.Last().Key);

				h.Type("txtBaseIndex", "5");
				Softkey(h, Plugin.Sk.OK);
				Assert.Equal("ErrorExtKinNotDefined", h.Messages.Last().Key);
				Assert.Equal("3", h.Messages.Last().Parameters[0]);

				// After three refusals nothing changed: tool stays 1, nothing logged, the job
				// stays open.
				Assert.Equal("1", h.Get("$ACT_TOOL"));
				Assert.Empty(h.Log);
				Assert.False(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Keys15And16SaveAChangedNameAndLogIt()
		{
			// Both keys share the flow; each row names the variable the name goes to and the log
			// id expected.
			foreach (var job in new[] { new { Key = "15", Name = "TOOL_NAME[3,]", Log = 4u }, new { Key = "16", Name = "BASE_NAME[3,]", Log = 5u } })
				using (Harness h = new Harness(job.Key))
				{
					// Row 2 is entry 3, as the logged number shows.
					h.Find<ListView>("lstTypes").Items[2].Selected = true;
					Softkey(h, Plugin.Sk.ChangeName);
					h.Type("txtName", "Welder");
					Softkey(h, Plugin.Sk.OK);
					// The first OK only closes the name editor and updates the list; the second OK
					// writes to the controller.
					Assert.Equal("Welder", h.Find<ListView>("lstTypes").Items[2].SubItems[2].Text);
					Softkey(h, Plugin.Sk.OK);

					Assert.Equal("\"Welder\"", h.Get(job.Name));
					Assert.Equal("3", h.Log.Single(l => l.Id == job.Log).Parameters[0]);
					Assert.True(h.Measurement.IsClosed);
				}
		}

		[Fact]
		public void Key15RefusesANameAnotherToolHasAndCancelKeepsTheOldName()
		{
			using (Harness h = new Harness("15"))
			{
				h.Find<ListView>("lstTypes").Items[2].Selected = true;
				Softkey(h, Plugin.Sk.ChangeName);
				// Another tool already holds this name.
				h.Type("txtName", "gripper");
				Softkey(h, Plugin.Sk.OK);
				Assert.Equal("ErrorNameExists", h.Messages.Last().Key);
				Assert.True(h.Find("txtName").Visible);

				// The first Cancel leaves the editor, the second closes the job without saving.
				Softkey(h, Plugin.Sk.Cancel);
				Assert.False(h.Measurement.IsClosed);
				Softkey(h, Plugin.Sk.Cancel);
				Assert.True(h.Measurement.IsClosed);
				Assert.Equal("\"\"", h.Get("TOOL_NAME[3,]"));
				Assert.Empty(h.Log);
			}
		}

		[Fact]
		public void Key20SavesTheToolPointThatFourFlangePosesTouch()
		{
			using (Harness h = new Harness("20"))
			{
				// A preset orientation, to show the XYZ method keeps A, B and C.
				h.SetVar("TOOL_DATA[3]", "{A 10.0,B 20.0,C 30.0}");
				h.ParamKey(true);
				h.ParamKey(true);
				h.Enter();
				Measure(h, Abc.Select(abc => Krl(Flange(Tool, Tip, abc))).ToArray());
				// The poses are exact, so the fitted error is zero.
				Assert.Equal("0.000", h.Find("txtError").Text);
				Softkey(h, Plugin.Sk.Save);

				Assert.Equal(Tool[0], h.Double("TOOL_DATA[3].X"), 3);
				Assert.Equal(Tool[1], h.Double("TOOL_DATA[3].Y"), 3);
				Assert.Equal(Tool[2], h.Double("TOOL_DATA[3].Z"), 3);
				Assert.Equal(10.0, h.Double("TOOL_DATA[3].A"));
				// Log 10 holds the tool number and X, Y, Z to three decimals.
				Assert.Equal(new[] { "3", "12.000", "-7.000", "150.000" }, h.Log.Single(l => l.Id == 10).Parameters);
				Assert.True(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Key20ShowsThePointsAndMovesBackToAMeasuredPoseOnlyInT1()
		{
			using (Harness h = new Harness("20"))
			{
				string[] poses = Abc.Select(abc => Krl(Flange(Tool, Tip, abc))).ToArray();
				Softkey(h, Plugin.Sk.Continue);
				Measure(h, poses);
				Softkey(h, Plugin.Sk.MeasPoints);
				string[] shown = h.Find<PageMeasurementPointsSimple>().Controls.Find("ctrlPointsData", false)[0].Controls.Cast<Control>().Select(c => c.Text).ToArray();
				// First pose (0, 0, 180): R = diag(1, -1, -1), R * Tool = (12, 7, -150), so X =
				// 900 - 12 = 888.
				Assert.Contains("888.000", shown);
				// Fourth pose (90, 10, -150): row 0 of R is (0, 0.866, -0.5), giving R * Tool X =
				// -81.062, so X = 900 + 81.062.
				Assert.Contains("981.062", shown);
				// Two Backs reach a page whose bar holds MoveToPoint, which Softkey checks.
				Softkey(h, Plugin.Sk.Back);
				Softkey(h, Plugin.Sk.Back);

				// A pose far from any measured one, so a move shows.
				h.SetVar("$POS_ACT", "{X 0.0,Y 0.0,Z 1500.0,A 0.0,B 0.0,C 0.0}");
				h.SetVar("$MODE_OP", "#T2");
				Softkey(h, Plugin.Sk.MoveToPoint);
				// Refused outside T1: the robot stays at Z 1500.
				Assert.Equal("ErrorNotT1Mode", h.Messages.Last().Key);
				Assert.Equal(1500.0, h.Double("$POS_ACT.Z"));
				h.SetVar("$MODE_OP", "#T1");
				Softkey(h, Plugin.Sk.MoveToPoint);
				// The move goes to the fourth measured pose: 981.062 from above, and Z = 400 +
				// 126.567 from row 2 of R, (-0.174, -0.492, -0.853).
				Assert.Equal(981.062, h.Double("$POS_ACT.X"), 3);
				Assert.Equal(526.567, h.Double("$POS_ACT.Z"), 3);
				Assert.Equal(-150.0, h.Double("$POS_ACT.C"), 3);
			}
		}

		[Fact]
		public void Key20FinishSoftkeysSaveTheToolAndStartTheNextMethodForIt()
		{
			// Each row: the finish softkey, the bar the next method shows and the control holding
			// its tool number.
			foreach (var next in new[] {
				new { Sk = Plugin.Sk.ABC2Point, Bar = Plugin.SK_MEASURE_BACK_CONTINUE_CANCEL, Field = "txtItem1Index" },
				new { Sk = Plugin.Sk.ABCWorld, Bar = Plugin.SK_BACK_CONTINUE_CANCEL, Field = "lblItem1Index" },
				new { Sk = Plugin.Sk.ToolLoad, Bar = Plugin.SK_DEFAULT_BACK_SAVE_CANCEL, Field = "txtIndex" },
				new { Sk = Plugin.Sk.ABCCalPlate, Bar = Plugin.SK_MEASURE_BACK_CONTINUE_CANCEL, Field = "txtItem1Index" } })
				using (Harness h = new Harness("20"))
				{
					h.ParamKey(true);
					h.ParamKey(true);
					Softkey(h, Plugin.Sk.Continue);
					Measure(h, Abc.Select(abc => Krl(Flange(Tool, Tip, abc))).ToArray());
					// ABC calibration plate is offered on the finish bar of key 26, not of key 20
					if (next.Sk == Plugin.Sk.ABCCalPlate)
						h.Press(next.Sk);
					else
						Softkey(h, next.Sk);

					// The tool is saved before the next method starts.
					Assert.Equal(Tool[2], h.Double("TOOL_DATA[3].Z"), 3);
					Assert.Equal(next.Bar, h.Bar);
					Assert.Equal("3", h.Find(next.Field).Text);
					Assert.False(h.Measurement.IsClosed);
				}
		}

		[Fact]
		public void Key20RefusesAToolNumberOutOfRangeAndAPointTooCloseToAnother()
		{
			using (Harness h = new Harness("20"))
			{
				// 17 lies above the top tool number 16; the bar stays on the number page.
				h.Type("txtItem1Index", "17");
				Softkey(h, Plugin.Sk.Continue);
				Assert.Equal("ErrorRangeOverflow", h.Messages.Last().Key);
				Assert.Equal(Plugin.SK_BACK_CONTINUE_CANCEL, h.Bar);

				h.Type("txtItem1Index", "1");
				Softkey(h, Plugin.Sk.Continue);
				// Same orientation and a tip 3 mm off in X, so the two flange poses are exactly 3
				// mm apart.
				Measure(h, Krl(Flange(Tool, Tip, Abc[0])), Krl(Flange(Tool, new[] { 903.0, 150, 400 }, Abc[0])));
				Assert.Equal("LabelErrorPointsTooClose", h.Find("lblErrorMsg").Text);
				Assert.False(h.ButtonEnabled("CONTINUE_MEASURE"));

				// After Back, a pose from another orientation is accepted and the measure bar
				// returns.
				Softkey(h, Plugin.Sk.Back);
				Measure(h, Krl(Flange(Tool, Tip, Abc[1])));
				Assert.Equal(Plugin.SK_MEASURE_BACK_CONTINUE_CANCEL, h.Bar);
			}
		}

		[Fact]
		public void Key20RefusesPointsInAPlaneWithoutSolutionOrAboveTheStoredMaxError()
		{
			// Plane: all four flange origins lie at Z 500. NaN: all four share one orientation, so
			// the tool point can't be solved. Error: the fourth pose touches a point 2 mm off,
			// above MaxError.
			var cases = new[] {
				new { Error = "LabelErrorPointsInPlane", Poses = new[] { Krl(800, 0, 500, 0, 0, 180), Krl(900, 0, 500, 30, 20, 170), Krl(800, 100, 500, -40, -25, 160), Krl(900, 100, 500, 90, 10, -150) } },
				new { Error = "LabelErrorNaN", Poses = new[] { Krl(800, 0, 500, 0, 0, 180), Krl(900, 0, 500, 0, 0, 180), Krl(800, 100, 500, 0, 0, 180), Krl(800, 0, 600, 0, 0, 180) } },
				new { Error = "LabelMeasureError", Poses = Abc.Select((abc, i) => Krl(Flange(Tool, new[] { Tip[0] + (i == 3 ? 2 : 0), Tip[1], Tip[2] }, abc))).ToArray() } };
			foreach (var c in cases)
				using (Harness h = new Harness("20"))
				{
					// Stored before measuring, so the job checks the fit against 0.5.
					new UserConfigSerializer().Serialize(h.Measurement, new ToleranceData { MaxError = 0.5 });
					Softkey(h, Plugin.Sk.Continue);
					Measure(h, c.Poses);

					Assert.Equal(c.Error, h.Find("lblErrorMsg").Text);
					Assert.False(h.ButtonEnabled("CONTINUE_MEASURE"));
					// Only the max-error case logs.
					Assert.Equal(c.Error == "LabelMeasureError", h.Log.Any(l => l.Key == "LogToolMeasureError"));
				}
		}

		[Fact]
		public void Key24SavesTheValuesAsTypedAfterRefusingANonNumericOne()
		{
			using (Harness h = new Harness("24"))
			{
				h.ParamKey(true);
				h.ParamKey(true);
				h.Type("txtName", "Welder");
				Softkey(h, Plugin.Sk.Continue);
				string[] typed = { "1.5", "-2.25", "130", "10", "-20", "45" };
				for (int i = 0; i < 6; i++)
					h.Type("txtVal" + (i + 1), typed[i]);
				// "1-2" is not a number.
				h.Type("txtVal2", "1-2");
				Softkey(h, Plugin.Sk.Continue);
				Assert.Equal("ErrorOnlyDigits", h.Messages.Last().Key);
				// Focus returns to the refused field.
				Assert.True(h.Find("txtVal2").Focused);

				h.Type("txtVal2", "-2.25");
				Softkey(h, Plugin.Sk.Continue);
				Softkey(h, Plugin.Sk.Save);

				// Values are stored as typed; whole numbers gain ".0".
				Assert.Equal("{X 1.5,Y -2.25,Z 130.0,A 10.0,B -20.0,C 45.0}", h.Get("TOOL_DATA[3]"));
				Assert.Equal("\"Welder\"", h.Get("TOOL_NAME[3,]"));
				Assert.Equal("#BASE", h.Get("TOOL_TYPE[3]"));
				// Log 14 carries the tool number as its second parameter.
				Assert.Equal("3", h.Log.Single(l => l.Id == 14).Parameters[1]);
				Assert.True(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Key24ForVWSetsTheSavedToolAgainWhenItIsTheActiveOne()
		{
			using (Harness h = new Harness())
			{
				h.Measurement.UnitTest_SetCustomerVW();
				h.Show("24");
				Softkey(h, Plugin.Sk.Continue);
				// Only Z is changed.
				h.Type("txtVal3", "190");
				Softkey(h, Plugin.Sk.Continue);
				Softkey(h, Plugin.Sk.Save);

				Assert.Equal(185 + 5, h.Double("TOOL_DATA[1].Z"));
				// Tool 1 is active, so $TOOL receives the saved frame and log 1, as key 10 writes,
				// is added.
				Assert.Equal(h.Get("TOOL_DATA[1]"), h.Get("$TOOL"));
				Assert.Equal("1", h.Log.Single(l => l.Id == 1).Parameters[0]);
			}
		}

		[Fact]
		public void Key25SavesTheLoadWithTheDefaultsFilledIn()
		{
			using (Harness h = new Harness("25"))
			{
				h.ParamKey(true);
				h.ParamKey(true);
				Softkey(h, Plugin.Sk.Continue);
				// DefaultLoad fills the load fields, here the centre of mass Z 80.
				Softkey(h, Plugin.Sk.DefaultLoad);
				Assert.Equal("80.000", h.Find("txtZ").Text);
				// Only the mass is typed; the others keep their defaults.
				h.Type("txtMass", "7.25");
				Softkey(h, Plugin.Sk.Continue);
				Softkey(h, Plugin.Sk.Save);

				Assert.Equal("{M 7.25,CM {X 0.0,Y 0.0,Z 80.0,A 0.0,B 0.0,C 0.0},J {X 0.04,Y 0.04,Z 0.02}}", h.Get("LOAD_DATA[3]"));
				// Log 8 holds the tool number, mass and J to three decimals.
				Assert.Equal(new[] { "3", "7.250", "0.040", "0.040", "0.020" }, h.Log.Single(l => l.Id == 8).Parameters);
				Assert.True(h.Measurement.IsClosed);
			}
		}

		/// <summary>
		/// Presses a softkey that the bar the plug-in named (src/SoftKeyBars.txt) holds, as the
		/// operator can only press those.
		/// </summary>
		private static void Softkey(Harness h, Plugin.Sk sk)
		{
			// Read from the build output at each call.
			string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SoftKeyBars.txt"));
			// A bar's lines follow its "[n]" header up to a blank line or the next header.
			var bar = lines.SkipWhile(l => !l.StartsWith("[" + h.Bar + "]")).Skip(1).TakeWhile(l => l.Trim() != "" && !l.StartsWith("["));
			// The first word of each line is the softkey's number.
			Assert.True(bar.Any(l => l.Split(' ')[0] == ((int)sk).ToString()), sk + " is not on the bar " + h.Bar);
			h.Press(sk);
		}

		/// <summary>
		/// For each pose: the robot stands there ($POS_ACT), Measure, Continue.
		/// </summary>
		private static void Measure(Harness h, params string[] poses)
		{
			foreach (string pose in poses)
			{
				// Each key goes through Softkey, so MeasurePoint and Continue must be on the bar
				// at each pose.
				h.SetVar("$POS_ACT", pose);
				Softkey(h, Plugin.Sk.MeasurePoint);
				Softkey(h, Plugin.Sk.Continue);
			}
		}
	}
}
