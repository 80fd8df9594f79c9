using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using BelneVel.Measurement;
using Xunit;
using Plugin = BelneVel.Measurement.Measurement;
using static Tests.Poses;

namespace Tests
{
	/// <summary>
	/// Keys 21, 26 (tool XYZ by reference tool / calibration plate), 22, 23 and 27 (tool ABC by
	/// 2 points / world / calibration plate), driven as the panel does. The poses fed to $POS_ACT are
	/// built around a known tool, R = Rz(A)*Ry(B)*Rx(C), flange = child of world.
	/// </summary>
	public class ToolOrientationJobsTests
	{
		/// <summary>A tool with its X axis pointing down and its Y along world -Y: Rx(180)*Ry(-90).</summary>
		private static readonly double[,] XDown = { { 0, 0, -1 }, { 0, -1, 0 }, { -1, 0, 0 } };
		private static readonly double[,] ZDown = { { 1, 0, 0 }, { 0, -1, 0 }, { 0, 0, -1 } };

		[Fact]
		public void Key21ToolXYZRefSavesTheToolPointThatTouchesTheReferenceTip()
		{
			double[] tool = { 15, -25, 160 }, tip = { 900, 150, 400 };
			using (Harness h = new Harness("21"))
			{
				ChooseTool(h, 3);
				h.Press(Plugin.Sk.Continue);
				h.Type("txtVal3", "250");
				h.Press(Plugin.Sk.Continue);
				Assert.Equal(250, h.Double("REF_TOOL.Z"));
				Measure(h, tip, 0, 180, 0);
				Measure(h, Flange(tool, tip, 30, 20, 170), 30, 20, 170);
				h.Press(Plugin.Sk.Save);
				AssertTool(h, 3, "XYZ", tool);
				Assert.Contains(h.Log, e => e.Key == LanguageKey.LOG_TOOL_XYZREF && e.Parameters[0] == "3");
				Assert.True(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Key22ToolABC2PointSavesTheOrientationAndKeepsXYZ()
		{
			double[] xyz = { 12.5, -3, 185 }, abc = { 40, -30, 60 }, r = { 800, 200, 300 };
			double[,] t = Rot(abc[0], abc[1], abc[2]);
			using (Harness h = new Harness("22"))
			{
				h.Press(Plugin.Sk.Continue);
				Measure(h, Flange(xyz, r, 0, 90, 0), 0, 90, 0);
				Measure(h, Flange(Add(xyz, Col(t, 0, 50)), r, 20, 80, 10), 20, 80, 10);
				Measure(h, Flange(Add(Add(xyz, Col(t, 0, 20)), Col(t, 1, 40)), r, -20, 70, 0), -20, 70, 0);
				h.Press(Plugin.Sk.Save);
				AssertTool(h, 1, "XYZABC", xyz.Concat(abc).ToArray());
				Assert.Contains(h.Log, e => e.Key == LanguageKey.LOG_TOOL && e.Parameters.SequenceEqual(new[] { "1", "40.000", "-30.000", "60.000" }));
			}
		}

		[Fact]
		public void Key23ToolABCWorld6DSavesTheToolWhoseXAxisPointsDown()
		{
			double[] abc = { 30, -20, 45 };
			// 6D: the tool in world is XDown, so the flange is XDown * T^T
			double[] flange = Abc(Mul(XDown, Transpose(Rot(abc[0], abc[1], abc[2]))));
			using (Harness h = new Harness("23"))
			{
				ChooseTool(h, 1);
				h.Press(Plugin.Sk.Continue);
				((ComboBox)h.Find("cmbDimension")).SelectedIndex = 1;
				h.Press(Plugin.Sk.Continue);
				Measure(h, new double[] { 700, 100, 600 }, flange[0], flange[1], flange[2]);
				h.Enter();
				AssertTool(h, 1, "XYZABC", new double[] { 12.5, -3, 185 }.Concat(abc).ToArray());
				Assert.Contains(h.Log, e => e.Key == LanguageKey.LOG_TOOL_ABCW && e.Parameters[0] == "1");
			}
		}

		[Fact]
		public void Key23ToolABCWorldOffersZWhenTheControllerHasItAndSavesTheToolWhoseZAxisPointsDown()
		{
			const string option = @"SOFTWARE\LANDALIA Roboter GmbH\LANDALIA BOF\OCX Control's\Tool";
			double[] abc = { -35, 15, 50 };
			// the tool in world is ZDown (Z down, X along world X), so the flange is ZDown * T^T
			double[] flange = Abc(Mul(ZDown, Transpose(Rot(abc[0], abc[1], abc[2]))));
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(option))
				key.SetValue("DirectionZ", "1");
			try
			{
				using (Harness h = new Harness("23"))
				{
					ChooseTool(h, 1);
					h.Press(Plugin.Sk.Continue);
					((ComboBox)h.Find("cmbDimension")).SelectedIndex = 1;
					((ComboBox)h.Find("cmbWorkingDirection")).SelectedIndex = 1;
					h.Press(Plugin.Sk.Continue);
					Measure(h, new double[] { 700, 100, 600 }, flange[0], flange[1], flange[2]);
					h.Press(Plugin.Sk.Save);
					AssertTool(h, 1, "XYZABC", new double[] { 12.5, -3, 185 }.Concat(abc).ToArray());
				}
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\LANDALIA Roboter GmbH\LANDALIA BOF");
			}
		}

		[Fact]
		public void Key26ToolXYZCalPlateSavesAndItsSoftkeyGoesOnToABCCalPlateForTheSameTool()
		{
			double[] tool = { -5, 10, 120 }, refPoint = { 600, -300, 250 };
			using (Harness h = new Harness("26"))
			{
				ChooseTool(h, 4);
				h.Press(Plugin.Sk.Continue);
				h.Type("txtVal1", "30");
				h.Press(Plugin.Sk.Continue);
				Assert.Equal(30, h.Double("REF_TOOL.X"));
				Measure(h, refPoint, 0, 0, 180);
				Measure(h, Flange(tool, refPoint, -60, 10, 160), -60, 10, 160);
				Assert.Equal(Plugin.SK_CALPLATEORI_LOAD_PTS_BACK_SAVE_CANCEL, h.Bar);
				h.Press(Plugin.Sk.ABCCalPlate);
				AssertTool(h, 4, "XYZ", tool);
				Assert.Contains(h.Log, e => e.Key == LanguageKey.LOG_TOOL_XYZREF && e.Parameters[0] == "4");
				Assert.Equal("4", h.Find("txtItem1Index").Text);
				Assert.Equal(Plugin.SK_MEASURE_BACK_CONTINUE_CANCEL, h.Bar);
				Assert.False(h.Measurement.IsClosed);
			}
		}

		[Fact]
		public void Key27ToolABCCalPlateMeasures5DWithTheTurnAboutXLeftAtZero()
		{
			double[] abc = { -50, 25, 0 };
			// the tool turned 70 degrees about its X axis (down): 5D does not see it
			double[] flange = Abc(Mul(Mul(XDown, Rot(0, 0, 70)), Transpose(Rot(abc[0], abc[1], abc[2]))));
			using (Harness h = new Harness("27"))
			{
				ChooseTool(h, 1);
				h.Press(Plugin.Sk.Continue);
				Measure(h, new double[] { 500, 0, 500 }, flange[0], flange[1], flange[2]);
				h.Press(Plugin.Sk.Save);
				AssertTool(h, 1, "XYZABC", new double[] { 12.5, -3, 185 }.Concat(abc).ToArray());
				Assert.Contains(h.Log, e => e.Key == LanguageKey.LOG_TOOL_ABCW && e.Parameters[0] == "1");
			}
		}

		[Fact]
		public void Key22TooCloseAndPointsInALineShowTheirErrorAndBackMeasuresAgain()
		{
			double[] xyz = { 12.5, -3, 185 }, abc = { -70, 15, 100 }, r = { 800, 200, 300 };
			double[,] t = Rot(abc[0], abc[1], abc[2]);
			using (Harness h = new Harness("22"))
			{
				h.Press(Plugin.Sk.Continue);
				Measure(h, Flange(xyz, r, 0, 90, 0), 0, 90, 0);
				// the reference point only 5 mm out along X: the tips are closer than ToolMinDist 8
				Measure(h, Flange(Add(xyz, Col(t, 0, 5)), r, 10, 80, 0), 10, 80, 0);
				Assert.Equal(LanguageKey.MEASURED_POINT_DIST_ERROR, h.Find("lblErrorMsg").Text);
				Assert.Equal("5.000", h.Find("lblCurrentValue").Text);
				Assert.False(h.ButtonEnabled("CONTINUE_MEASURE"));
				h.Press(Plugin.Sk.Back);
				Measure(h, Flange(Add(xyz, Col(t, 0, 50)), r, 10, 80, 0), 10, 80, 0);
				// the third point on the X axis too: no XY plane
				Measure(h, Flange(Add(xyz, Col(t, 0, 80)), r, -10, 70, 0), -10, 70, 0);
				Assert.Equal(LanguageKey.POINTS_IN_A_LINE, h.Find("lblErrorMsg").Text);
				h.Press(Plugin.Sk.Back);
				Measure(h, Flange(Add(xyz, Col(t, 1, 40)), r, -10, 70, 0), -10, 70, 0);
				h.Press(Plugin.Sk.Save);
				AssertTool(h, 1, "XYZABC", xyz.Concat(abc).ToArray());
			}
		}

		[Fact]
		public void Key22MoveToPointDrivesBackToTheMeasuredPoseOnlyInT1()
		{
			using (Harness h = new Harness("22"))
			{
				h.Press(Plugin.Sk.Continue);
				Measure(h, new double[] { 800, 200, 100 }, 0, 90, 0);
				h.Press(Plugin.Sk.Back);
				Assert.Equal(Plugin.SK_MEASURE_MOVETO_BACK_CONTINUE_CANCEL, h.Bar);
				h.SetVar("$POS_ACT", "{X 0,Y 0,Z 900}");
				h.Press(Plugin.Sk.MoveToPoint);
				Assert.Equal(800, h.Double("$POS_ACT.X"));
				Assert.Equal(90, h.Double("$POS_ACT.B"));
				h.SetVar("$MODE_OP", "#T2");
				h.SetVar("$POS_ACT", "{X 0,Y 0,Z 900}");
				h.Press(Plugin.Sk.MoveToPoint);
				Assert.Equal(0, h.Double("$POS_ACT.X"));
				Assert.Equal("ErrorNotT1Mode", h.Messages.Last().Key);
			}
		}

		// ---- helpers ---------------------------------------------------------------------

		/// <summary>Steps the tool number with the parameter key from the active tool 1.</summary>
		private static void ChooseTool(Harness h, int n)
		{
			h.Find("txtItem1Index").Select();
			for (int i = 1; i < n; i++)
				h.ParamKey(true);
			Assert.Equal(n.ToString(), h.Find("txtItem1Index").Text);
		}

		/// <summary>The robot stands at the pose; Measure, then Continue.</summary>
		private static void Measure(Harness h, double[] xyz, double a, double b, double c)
		{
			h.SetVar("$POS_ACT", Krl(xyz[0], xyz[1], xyz[2], a, b, c));
			h.Press(Plugin.Sk.MeasurePoint);
			h.Press(Plugin.Sk.Continue);
		}

		private static void AssertTool(Harness h, int n, string members, double[] expected)
		{
			for (int i = 0; i < expected.Length; i++)
				Assert.Equal(expected[i], h.Double("TOOL_DATA[" + n + "]." + members[i]), 3);
		}

		/// <summary>Column j of r, scaled by f: an axis of the tool in flange coordinates.</summary>
		private static double[] Col(double[,] r, int j, double f)
		{
			return new[] { r[0, j] * f, r[1, j] * f, r[2, j] * f };
		}

		private static double[] Add(double[] u, double[] v)
		{
			return new[] { u[0] + v[0], u[1] + v[1], u[2] + v[2] };
		}
	}
}
