using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelneVel.Measurement;
using Microsoft.Win32;
using Xunit;
using Plugin = BelneVel.Measurement.Measurement;
using static Tests.Poses;

namespace Tests
{
	/// <summary>
	/// External machine (keys 50 to 53) and linear track (54, 55) with the point update. Without the
	/// registry options the plug-in runs EK-only: index 1 is the linear track $EX_KIN.ET1, index 2
	/// the turntable $EX_KIN.ET2, that is MACHINE_DEF[3], with BASE_DATA[2 + 16] for a base on it.
	/// </summary>
	public class MachineAndTrackJobsTests
	{
		private static readonly double[] Root = { 1500, 800, 400, 30, 5, -10 };
		private static readonly double[] RefPt = { 300, 50, 250 };

		[Fact]
		public void Key50FitsTheTurntableRootFromFourTouchedPoses()
		{
			using (Harness h = new Harness("50"))
			{
				StartRootMeasurement(h);
				foreach (double angle in new double[] { 0, 90, 180, 270 })
					TouchRefPt(h, angle, 0);
				Assert.Equal(Plugin.SK_PTS_BACK_SAVE_CANCEL, h.Bar);
				h.Press(Plugin.Sk.Save);
				AssertFrame(Root, "MACHINE_DEF[3].ROOT", h);
				Assert.Equal(LanguageKey.LOG_EXTKIN_ROOT, Assert.Single(h.Log).Key);
				Assert.True(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Key50RefusesTheTrackAStandingMachineAndAFitAboveMaxError()
		{
			using (Harness h = new Harness("50"))
			{
				h.Press(Plugin.Sk.Continue); // index 1, the track
				Assert.Equal("ErrorExtMachRootNotPossibleForErsysOrNone", h.Messages.Last().Key);
				Assert.Equal(LanguageKey.TODO_EXTKIN_NUM, h.Find("lblToDo").Text);
				StartRootMeasurement(h);
				TouchRefPt(h, 0, 0);
				TouchRefPt(h, 0, 0);
				Assert.Equal(LanguageKey.EXT_MACH_NOT_MOVED, h.Find("lblErrorMsg").Text);
				h.Press(Plugin.Sk.Back);
				TouchRefPt(h, 90, 0);
				TouchRefPt(h, 180, 0);
				TouchRefPt(h, 270, 20);
				Assert.Equal(LanguageKey.MEASURE_MAX_ERROR, h.Find("lblErrorMsg").Text);
				Assert.Equal(LanguageKey.LOG_MACHINE_MEASURE_ERROR, Assert.Single(h.Log).Key);
				Assert.Equal(1500, h.Double("MACHINE_DEF[3].ROOT.X"));
			}
		}

		[Fact]
		public void Key50WithRobotToRobotFitsTheRootWithTheReferenceTool()
		{
			WithRobotToRobot(h =>
			{
				h.Show("50");
				h.ParamKey(true);
				h.ParamKey(true); // machine 3, the turntable
				h.Press(Plugin.Sk.Continue);
				h.Type("txtItem1Index", "2"); // reference tool 2, measuring tool 1
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Continue);
				foreach (double angle in new double[] { 0, 90, 180, 270 })
					TouchRefPt(h, angle, 0);
				h.Press(Plugin.Sk.Save);
				AssertFrame(Root, "MACHINE_DEF[3].ROOT", h);
				Assert.Equal(LanguageKey.LOG_EXTMACH_ROOT, Assert.Single(h.Log).Key);
			});
		}

		[Fact]
		public void Key51SavesTheTypedRootOfTheTurntable()
		{
			double[] root = { 1600, -700, 350, -20, 0, 3 };
			using (Harness h = new Harness("51"))
			{
				h.ParamKey(true);
				h.Press(Plugin.Sk.Continue);
				TypeValues(h, root);
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Save);
				AssertFrame(root, "MACHINE_DEF[3].ROOT", h);
				Assert.Equal(LanguageKey.LOG_EXTKIN_ROOT, Assert.Single(h.Log).Key);
				Assert.True(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Key52FitsTheBaseOnTheTurntableFlangeFromThreePoints()
		{
			double[] offset = { 100, -50, 20, 45, 0, 10 };
			using (Harness h = new Harness("52"))
			{
				h.ParamKey(true);
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Continue);
				foreach (double[] p in new[] { new double[] { 0, 0, 0 }, new double[] { 200, 0, 0 }, new double[] { 50, 150, 0 } })
					MeasureOnFlange(h, Apply(offset, p));
				h.Press(Plugin.Sk.Save);
				AssertFrame(offset, "BASE_DATA[18]", h);
				Assert.Equal(3, h.Double("MACHINE_FRAME_DAT[18].MACH_DEF_INDEX"));
				Assert.Equal("\"Turntable\"", h.Get("MACHINE_FRAME_DAT[18].PARENT[]"));
				Assert.Equal(LanguageKey.LOG_EXTKIN_OFFSET, Assert.Single(h.Log).Key);
				Assert.True(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Key52RefusesAnUndefinedMachineAndPointsInALine()
		{
			using (Harness h = new Harness("52"))
			{
				h.SetVar("MACHINE_DEF[3].ROOT", "$NULLFRAME");
				h.ParamKey(true);
				h.Press(Plugin.Sk.Continue);
				Assert.Equal("ErrorMachineNotCal", h.Messages.Last().Key);
				h.SetVar("MACHINE_DEF[3].ROOT", Krl(Root));
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Continue);
				MeasureOnFlange(h, new double[] { 0, 0, 0 });
				MeasureOnFlange(h, new double[] { 200, 0, 0 });
				MeasureOnFlange(h, new double[] { 100, 2, 0 });
				Assert.Equal(LanguageKey.POINTS_IN_A_LINE, h.Find("lblErrorMsg").Text);
				Assert.Equal(LanguageKey.LOG_EXTKIN_OFFSET_ANGLE_ERROR, Assert.Single(h.Log).Key);
			}
		}

		[Fact]
		public void Key52WithRobotToRobotRefusesAMachineOfAnotherControllerWithoutFrameOnRobot()
		{
			WithRobotToRobot(h =>
			{
				h.SetVar("MACHINE_DEF[4]", "{NAME[] \"Partner\",COOP_KRC_INDEX 2,ROOT {X 3000.0},MECH_TYPE #ROBOT}");
				h.Show("52");
				h.Press(Plugin.Sk.Continue);
				h.ParamKey(true);
				h.ParamKey(true);
				h.ParamKey(true); // machine 4
				h.Press(Plugin.Sk.Continue);
				Assert.Equal("ErrorOptionNotEnabled", h.Messages.Last().Key);
				Assert.Equal(LanguageKey.TODO_REF_MACHINE_NUM, h.Find("lblToDo").Text);
			});
		}

		[Fact]
		public void Key53SavesTheTypedBaseWithItsTurntableLink()
		{
			double[] offset = { 10, 20, 30, 0, 0, 90 };
			using (Harness h = new Harness("53"))
			{
				h.ParamKey(true);
				h.Press(Plugin.Sk.Continue);
				TypeValues(h, offset);
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Save);
				AssertFrame(offset, "BASE_DATA[18]", h);
				Assert.Equal(3, h.Double("MACHINE_FRAME_DAT[18].MACH_DEF_INDEX"));
				Assert.Equal(LanguageKey.LOG_EXTKIN_OFFSET, Assert.Single(h.Log).Key);
				Assert.True(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Key54CorrectsTheTrackAndRewritesTheWorldPointsOfThePrograms()
		{
			using (Harness h = new Harness("54"))
			{
				try
				{
					string[] dats = WriteProgram(h);
					h.Press(Plugin.Sk.Continue);
					h.Press(Plugin.Sk.Continue); // direction plus: right
					MeasureTrack(h, 1.5, 0, 400, 800);
					h.Press(Plugin.Sk.Save);
					// the point update's worker thread runs with a decimal comma culture
					CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
					AnswerDialog(h, 0);
					AssertFrame(new double[] { 0, -400, 0, 0, 1.5, 90 }, "$ET1_TFLA3", h);
					Assert.Equal(1, h.Double("$AXIS_DIR[7]"));
					Assert.Equal(LanguageKey.LOG_LINEAR_TRACK, Assert.Single(h.Log).Key);
					AssertProgramUpdated(h, dats, 1.5);
				}
				finally
				{
					CultureInfo.DefaultThreadCurrentCulture = null;
					Environment.SetEnvironmentVariable("KRC_ROOT_DIR", null);
				}
			}
		}

		[Fact]
		public void Key54RefusesAStandingTrackAndATiltAboveTheMaxAngle()
		{
			using (Harness h = new Harness("54"))
			{
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Continue);
				MeasureTrack(h, 4, 0, 0);
				Assert.Equal(LanguageKey.EXT_MACH_NOT_MOVED, h.Find("lblErrorMsg").Text);
				h.Press(Plugin.Sk.Back);
				MeasureTrack(h, 4, 400, 800);
				Assert.Equal(LanguageKey.MAX_ANGLE_ERROR_EXCEEDED, h.Find("lblErrorMsg").Text);
				Assert.Equal(LanguageKey.LOG_LINEAR_TRACK_ANGLE_ERROR, Assert.Single(h.Log).Key);
				Assert.Equal(90, h.Double("$ET1_TFLA3.C"));
			}
		}

		[Fact]
		public void Key54WithMinusDirectionInvertsTheAxisAndWithoutUpdateEnds()
		{
			using (Harness h = new Harness("54"))
			{
				h.Press(Plugin.Sk.Continue);
				h.ParamKey(false); // minus: the direction is wrong
				h.Press(Plugin.Sk.Continue);
				MeasureTrack(h, 1.5, 0, 400, 800);
				h.Press(Plugin.Sk.Save);
				AnswerDialog(h, 1);
				Assert.Equal(-1, h.Double("$AXIS_DIR[7]"));
				Assert.Equal(1.5, h.Double("$ET1_TFLA3.B"), 3);
				Assert.True(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Key55SavesTheTypedTrackWithMinusDirectionAndRewritesTheWorldPointsOfThePrograms()
		{
			using (Harness h = new Harness())
			{
				try
				{
					string[] dats = WriteProgram(h);
					SetTrack(h);
					h.Show("55");
					h.ParamKey(false); // minus: the direction is wrong
					h.Press(Plugin.Sk.Continue);
					Assert.Equal(90, double.Parse(h.Find("txtVal6").Text, CultureInfo.InvariantCulture));
					TypeValues(h, new double[] { 0, -400, 0, 0, 1.5, 90 });
					h.Press(Plugin.Sk.Continue);
					h.Press(Plugin.Sk.Save);
					AnswerDialog(h, 0);
					AssertFrame(new double[] { 0, -400, 0, 0, 1.5, 90 }, "$ET1_TFLA3", h);
					Assert.Equal(-1, h.Double("$AXIS_DIR[7]"));
					Assert.Equal(LanguageKey.LOG_LINEAR_TRACK, Assert.Single(h.Log).Key);
					AssertProgramUpdated(h, dats, 1.5);
				}
				finally
				{
					Environment.SetEnvironmentVariable("KRC_ROOT_DIR", null);
				}
			}
		}

		/// <summary>
		/// Runs body on a harness started with the Robot-to-Robot option (not EK-only), which is
		/// removed again afterwards.
		/// </summary>
		private static void WithRobotToRobot(Action<Harness> body)
		{
			RegistryKey options = Registry.LocalMachine.CreateSubKey(@"Software\LANDALIA Roboter GmbH\Options\Tool");
			options.SetValue("Robot-to-Robot", "1");
			try
			{
				using (Harness h = new Harness())
				{
					Assert.False(h.Measurement.IsEKOnly);
					body(h);
				}
			}
			finally
			{
				options.DeleteValue("Robot-to-Robot");
			}
		}

		/// <summary>
		/// Turntable (index 2) with $ET2_TPINFL = RefPt, tool 1, the reference point confirmed.
		/// </summary>
		private static void StartRootMeasurement(Harness h)
		{
			h.SetVar("$ET2_TPINFL", Krl(RefPt[0], RefPt[1], RefPt[2], 0, 0, 0));
			h.ParamKey(true);
			h.Press(Plugin.Sk.Continue);
			h.Press(Plugin.Sk.Continue);
			Assert.Equal(RefPt[0], double.Parse(h.Find("txtVal1").Text, CultureInfo.InvariantCulture));
			h.Press(Plugin.Sk.Continue);
		}

		/// <summary>
		/// The turntable turned by angle: the controller gives the reference point in the machine
		/// root as $BASE_C, the TCP on it is Root * $BASE_C in world, lifted by dz.
		/// </summary>
		private static void TouchRefPt(Harness h, double angle, double dz)
		{
			double[] onTable = Apply(new double[] { 0, 0, 0, angle, 0, 0 }, RefPt);
			double[] world = Apply(Root, onTable);
			h.SetVar("$BASE_C", Krl(onTable[0], onTable[1], onTable[2], angle, 0, 0));
			h.SetVar("$POS_ACT", Krl(world[0], world[1], world[2] + dz, 0, 90, 0));
			h.Press(Plugin.Sk.MeasurePoint);
			h.Press(Plugin.Sk.Continue);
		}

		/// <summary>
		/// The TCP at a point of the turntable flange; $BASE is the machine's flange then.
		/// </summary>
		private static void MeasureOnFlange(Harness h, double[] p)
		{
			h.SetVar("$POS_ACT", Krl(p[0], p[1], p[2], 0, 90, 0));
			h.Press(Plugin.Sk.MeasurePoint);
			h.Press(Plugin.Sk.Continue);
		}

		/// <summary>
		/// The track runs along world Y (ERSYSROOT:TA1KR = Rx(-90)); $ET1_TFLA3 = Rx(90) puts the robot
		/// root upright at Z 400. The real carriage is tilted by Ry(tilt) on the left of TFLA3, so the
		/// robot root stands turned by Rz(-tilt): with the TCP on one fixed point, the controller
		/// reports root + Rz(tilt) * (point - root). The right TFLA3 is then Ry(tilt) * Rx(90).
		/// </summary>
		private static void MeasureTrack(Harness h, double tilt, params double[] e1)
		{
			SetTrack(h);
			double[] point = { 1200, 100, 300 };
			foreach (double e in e1)
			{
				double[] root = { 200, -300 + e, 400, tilt, 0, 0 };
				double[] seen = Apply(root, point.Select((v, i) => v - root[i]).ToArray());
				h.SetVar("$ROBROOT_C", Krl(root[0], root[1], root[2], 0, 0, 0));
				h.SetVar("$POS_ACT", Krl(seen[0], seen[1], seen[2], 0, 90, 0));
				h.Press(Plugin.Sk.MeasurePoint);
				h.Press(Plugin.Sk.Continue);
			}
		}

		private static void SetTrack(Harness h)
		{
			h.SetVar("$ERSYSROOT", Krl(200, -300, 0, 0, 0, 0));
			h.SetVar("$ET1_TA1KR", Krl(0, 0, 0, 0, 0, -90));
			h.SetVar("$ET1_TFLA3", Krl(0, -400, 0, 0, 0, 90));
		}

		private const string WorldPoint = "{X 1200.0,Y 100.0,Z 300.0,A 10.0,B 20.0,C 30.0,S 2,T 10,E1 400.0,E2 15.5,E3 0.0,E4 0.0,E5 -7.25,E6 42.0}";
		private const string BasePoint = "{X 50.0,Y 60.0,Z 70.0,A 0.0,B 0.0,C 0.0,S 2,T 10,E1 400.0,E2 0.0,E3 0.0,E4 0.0,E5 0.0,E6 0.0}";

		/// <summary>
		/// Two programs in the controller's folder, which KRC_ROOT_DIR puts below the harness's
		/// settings folder, each with its own XP1 and XP2: in track.dat XP1 is taught in world and
		/// XP2 in base 1, in handle.dat the other way round.
		/// </summary>
		private static string[] WriteProgram(Harness h)
		{
			Environment.SetEnvironmentVariable("KRC_ROOT_DIR", h.ConfigDir);
			string[] dats = { Path.Combine(h.ConfigDir, "R1", "Program", "track.dat"), Path.Combine(h.ConfigDir, "R1", "Cell", "handle.dat") };
			for (int world = 1; world <= 2; world++)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(dats[world - 1]));
				File.WriteAllLines(dats[world - 1], new[] { "DEFDAT " + Path.GetFileNameWithoutExtension(dats[world - 1]),
					"DECL E6POS XP1=" + (world == 1 ? WorldPoint : BasePoint),
					"DECL FDAT FP1={TOOL_NO 1,BASE_NO " + (world == 1 ? 0 : 1) + ",IPO_FRAME #BASE,POINT2[] \" \"}",
					"DECL E6POS XP2=" + (world == 2 ? WorldPoint : BasePoint),
					"DECL FDAT FP2={TOOL_NO 1,BASE_NO " + (world == 2 ? 0 : 1) + ",IPO_FRAME #BASE,POINT2[] \" \"}",
					"ENDDAT" });
			}
			return dats;
		}

		/// <summary>
		/// Answers the dialog as on the panel: its message window takes the focus for the answer and
		/// gives it back to the plug-in's page.
		/// </summary>
		private static void AnswerDialog(Harness h, int answer)
		{
			Control page = h.All().First(c => c.Focused);
			TextBox messageWindow = new TextBox();
			h.Measurement.FindForm().Controls.Add(messageWindow);
			messageWindow.Focus();
			h.Dialog.AnswerWith(answer);
			page.Focus();
		}

		/// <summary>
		/// Waits for the point update to end, then expects each file's world point (at E1 400, robot
		/// root (200, 100, 400)) as the robot really stood with the old track, turned by Rz(-tilt)
		/// about the root, with its E1 to E6; its base point as it was. Close ends the job.
		/// </summary>
		private static void AssertProgramUpdated(Harness h, string[] dats, double tilt)
		{
			for (int i = 0; i < 200 && h.Bar != Plugin.SK_CLOSE; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(25);
			}
			Assert.Equal(Plugin.SK_CLOSE, h.Bar);
			double[] moved = Apply(new double[] { 200, 100, 400, -tilt, 0, 0 }, new double[] { 1000, 0, -100 });
			double[] expected = { moved[0], moved[1], moved[2], 10 - tilt, 20, 30, 400, 15.5, 0, 0, -7.25, 42 };
			string[] keys = { "X", "Y", "Z", "A", "B", "C", "E1", "E2", "E3", "E4", "E5", "E6" };
			for (int world = 1; world <= 2; world++)
			{
				string[] lines = File.ReadAllLines(dats[world - 1]);
				string line = lines.Single(l => l.StartsWith("DECL E6POS XP" + world + "="));
				var p = line.Substring(line.IndexOf('{') + 1).TrimEnd('}').Split(',').Select(v => v.Split(' '))
					.ToDictionary(v => v[0], v => double.Parse(v[1], CultureInfo.InvariantCulture));
				for (int i = 0; i < keys.Length; i++)
					Assert.True(Math.Abs(expected[i] - p[keys[i]]) < 1e-3, line);
				Assert.Contains("DECL E6POS XP" + (3 - world) + "=" + BasePoint, lines);
			}
			h.Press(Plugin.Sk.Cancel);
			Assert.True(h.Measurement.IsClosed);
		}

		private static void TypeValues(Harness h, double[] v)
		{
			for (int i = 0; i < 6; i++)
				h.Type("txtVal" + (i + 1), v[i].ToString(CultureInfo.InvariantCulture));
		}
	}
}
