using System.Globalization;
using BelneVel.Measurement;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Plugin = BelneVel.Measurement.Measurement;
using static Tests.Poses;

namespace Tests
{
	public class BaseAndFixedToolJobsTests
	{
		// Base 3-point: origin, X axis and XY plane touched with reference tool 1; the base they span is saved.
		[Fact]
		public void Base3PointSavesTheFrameThePointsSpan()
		{
			double[] b = { 800, -200, 150, 30, 10, -20 };
			using (Harness h = new Harness("30"))
			{
				h.Type("txtItem1Index", "2");
				h.Type("txtName", "Pallet");
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Continue); // reference tool 1
				foreach (double[] p in new[] { new double[] { 0, 0, 0 }, new double[] { 300, 0, 0 }, new double[] { 100, 200, 0 } })
				{
					MeasureAt(h, Mul(b, new[] { p[0], p[1], p[2], 0, 0, 0 }));
					h.Press(Plugin.Sk.Continue);
				}
				h.Press(Plugin.Sk.Save);
				AssertFrame(b, "BASE_DATA[2]", h);
				Assert.Equal("Pallet", h.Get("BASE_NAME[2,]").Trim('"', ' '));
				Assert.Equal("#BASE", h.Get("BASE_TYPE[2]"));
				Assert.True(h.Measurement.IsClosed);
				Assert.Contains("LogBase3P: 2, 800.000, -200.000, 150.000, 30.000, 10.000, -20.000", Logbook(h));
			}
		}

		// Base 3-point: a point taken with another reference tool must be taken again; a point
		// nearer than BaseMinDist and a third point on the X axis line are refused with their
		// error screens (the angle error logged); after Back and measuring again the points
		// already taken still give the right base.
		[Fact]
		public void Base3PointRefusesTooCloseAndInLinePointsAndRecovers()
		{
			double[] b = { 800, -200, 150, 30, 10, -20 };
			using (Harness h = new Harness("30"))
			{
				h.Type("txtItem1Index", "2");
				h.Type("txtName", "Pallet");
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Continue);
				MeasureAt(h, Mul(b, new double[] { 0, 0, 0, 0, 0, 0 }));
				h.Press(Plugin.Sk.Back);
				h.Type("txtItem1Index", "2");
				h.Press(Plugin.Sk.Continue);
				Assert.False(h.ButtonEnabled("CONTINUE_MEASURE"));
				Assert.Equal(h.Get("TOOL_DATA[2]"), h.Get("$TOOL"));
				MeasureAt(h, Mul(b, new double[] { 0, 0, 0, 0, 0, 0 }));
				h.Press(Plugin.Sk.Continue);
				MeasureAt(h, Mul(b, new double[] { 30, 0, 0, 0, 0, 0 }));
				h.Press(Plugin.Sk.Continue);
				Assert.Equal("LabelErrorPointsTooClose 30.000 50.000", ErrorShown(h));
				Assert.False(h.ButtonEnabled("CONTINUE_MEASURE"));
				h.Press(Plugin.Sk.Back);
				MeasureAt(h, Mul(b, new double[] { 300, 0, 0, 0, 0, 0 }));
				h.Press(Plugin.Sk.Continue);
				MeasureAt(h, Mul(b, new double[] { 600, 10, 0, 0, 0, 0 }));
				h.Press(Plugin.Sk.Continue);
				Assert.StartsWith("LabelErrorPointsInALine 0.95", ErrorShown(h));
				Assert.Contains("LogBaseAngleError", Logbook(h));
				h.Press(Plugin.Sk.Back);
				MeasureAt(h, Mul(b, new double[] { 100, 200, 0, 0, 0, 0 }));
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Save);
				AssertFrame(b, "BASE_DATA[2]", h);
			}
		}

		// Base indirect: four points of known base coordinates, typed and touched; the fitted base is saved.
		[Fact]
		public void BaseIndirectSavesTheFittedFrame()
		{
			double[] b = { 1200, 300, -50, -45, 5, 170 };
			using (Harness h = new Harness("31"))
			{
				h.Type("txtItem1Index", "3");
				h.Type("txtName", "Fixture");
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Continue);
				foreach (double[] p in Known4)
				{
					MeasureAt(h, Mul(b, new[] { p[0], p[1], p[2], 0, 0, 0 }));
					TypeXyz(h, p);
					h.Press(Plugin.Sk.Continue);
				}
				h.Press(Plugin.Sk.Save);
				AssertFrame(b, "BASE_DATA[3]", h);
				Assert.Equal("#BASE", h.Get("BASE_TYPE[3]"));
				Assert.Contains("LogBaseIndirect: 3, 1200.000, 300.000, -50.000, -45.000, 5.000, 170.000", Logbook(h));
			}
		}

		// Base indirect: typed points too close to each other, four points in a line and a fit
		// above MaxError are refused with their error screens; the corrected fourth point fits.
		[Fact]
		public void BaseIndirectRefusesBadPointsUntilTheyFit()
		{
			double[] b = { 1200, 300, -50, -45, 5, 170 };
			double[][] known = { new double[] { 0, 0, 0 }, new double[] { 150, 0, 0 }, new double[] { 300, 0, 0 }, new double[] { 450, 0, 0 } };
			using (Harness h = new Harness("31"))
			{
				h.Type("txtName", "Fixture");
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Continue);
				for (int i = 0; i < 4; i++)
				{
					MeasureAt(h, Mul(b, new[] { known[i][0], known[i][1], known[i][2], 0, 0, 0 }));
					TypeXyz(h, i == 1 ? new double[] { 5, 0, 0 } : known[i]);
					h.Press(Plugin.Sk.Continue);
					if (i == 1)
					{
						Assert.Equal("LabelErrorInputPointDist 5.000 8.000", ErrorShown(h));
						h.Press(Plugin.Sk.Back);
						TypeXyz(h, known[1]);
						h.Press(Plugin.Sk.Continue);
					}
				}
				Assert.Equal("LabelErrorPointsInPlane", ErrorShown(h));
				h.Press(Plugin.Sk.Back);
				MeasureAt(h, Mul(b, new double[] { 140, 200, 0, 0, 0, 0 }));
				TypeXyz(h, new double[] { 100, 200, 0 });
				h.Press(Plugin.Sk.Continue);
				Assert.Equal("LabelMeasureError 18.152 5.000", ErrorShown(h));
				Assert.Contains("LogBaseMeasureError", Logbook(h));
				h.Press(Plugin.Sk.Back);
				TypeXyz(h, new double[] { 140, 200, 0 });
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Save);
				AssertFrame(b, "BASE_DATA[1]", h);
			}
		}

		// Base numeric entry: the typed frame is saved as typed.
		[Fact]
		public void BaseNumEntrySavesTheTypedFrame()
		{
			using (Harness h = new Harness("32"))
			{
				h.Type("txtItem1Index", "4");
				h.Type("txtName", "Jig");
				h.Press(Plugin.Sk.Continue);
				string[] v = { "10.5", "-20", "30", "90", "-45", "1.25" };
				for (int i = 0; i < 6; i++)
					h.Type("txtVal" + (i + 1), v[i]);
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Save);
				AssertFrame(new[] { 10.5, -20, 30, 90, -45, 1.25 }, "BASE_DATA[4]", h);
				Assert.Equal("Jig", h.Get("BASE_NAME[4,]").Trim('"', ' '));
				Assert.Equal("#BASE", h.Get("BASE_TYPE[4]"));
				Assert.Contains("LogBaseNumEntry: 4, 10.500", Logbook(h));
			}
		}

		// The base and value screens keep the operator until the input is right: a base number
		// above MAX_BASE, a name another base has and a value that is no number are refused with
		// their messages; Cancel then leaves the controller as it was.
		[Fact]
		public void BaseNumEntryRefusesBadNumberNameAndValueAndCancelKeepsTheBase()
		{
			using (Harness h = new Harness("32"))
			{
				string before = h.Get("BASE_DATA[4]");
				h.Type("txtItem1Index", "33");
				h.Press(Plugin.Sk.Continue);
				Assert.Contains("ErrorRangeOverflow: LabelBaseNum, 1, 32", Said(h));
				Assert.Equal("LabelToDoBaseNumToChange", ToDo(h));
				h.Type("txtItem1Index", "4");
				h.Type("txtName", "table");
				h.Press(Plugin.Sk.Continue);
				Assert.Contains("ErrorNameExists: table", Said(h));
				Assert.Equal("LabelToDoBaseNumToChange", ToDo(h));
				Assert.Equal("Table", h.Get("BASE_NAME[1,]").Trim('"', ' '));
				h.Type("txtName", "Jig");
				h.Press(Plugin.Sk.Continue);
				h.Type("txtVal2", "-");
				h.Press(Plugin.Sk.Continue);
				Assert.Contains("ErrorOnlyDigits", Said(h));
				Assert.Equal("LabelToDoBaseNumeric", ToDo(h));
				h.Press(Plugin.Sk.Cancel);
				Assert.True(h.Measurement.IsClosed);
				Assert.Equal(before, h.Get("BASE_DATA[4]"));
				Assert.DoesNotContain("Jig", h.Get("BASE_NAME[4,]"));
			}
		}

		// Workpiece direct: the robot holds the workpiece, its origin, X axis and XY plane are
		// brought to the fixed tool's TCP; the workpiece frame (in the flange) is saved as a #TCP tool.
		[Fact]
		public void WorkpieceDirectSavesTheWorkpieceAsTcpTool()
		{
			double[] w = { 50, -80, 240, 20, -30, 175 };
			using (Harness h = FixedToolHarness("40"))
			{
				h.Type("txtItem1Index", "4");
				h.Type("txtName", "Housing");
				h.Press(Plugin.Sk.Continue);
				h.Type("txtItem1Index", "5");
				h.Press(Plugin.Sk.Continue);
				double[][] pts = { new double[] { 0, 0, 0 }, new double[] { 250, 0, 0 }, new double[] { 60, 180, 0 } };
				for (int i = 0; i < 3; i++)
				{
					MeasureAt(h, TcpModePose(w, pts[i], new double[] { 0, 0, 0, 10 * i, 20, 180 - 15 * i }));
					h.Press(Plugin.Sk.Continue);
				}
				h.Press(Plugin.Sk.Save);
				AssertFrame(w, "TOOL_DATA[4]", h);
				Assert.Equal("#TCP", h.Get("TOOL_TYPE[4]"));
				Assert.Equal("Housing", h.Get("TOOL_NAME[4,]").Trim('"', ' '));
				Assert.Contains("MSR 18 LogWorkpiece: LabelWorkpieceNum, 4, 50.000, -80.000, 240.000, 20.000, -30.000, 175.000", Logbook(h));
			}
		}

		// Workpiece direct: a third point in line with the first two is refused and logged as a
		// workpiece angle error; measured again off the line, the workpiece comes out right.
		[Fact]
		public void WorkpieceDirectRefusesPointsInALine()
		{
			double[] w = { 50, -80, 240, 20, -30, 175 };
			double[] ori = { 0, 0, 0, 0, 20, 180 };
			using (Harness h = FixedToolHarness("40"))
			{
				h.Type("txtName", "Housing");
				h.Press(Plugin.Sk.Continue);
				h.Type("txtItem1Index", "5");
				h.Press(Plugin.Sk.Continue);
				foreach (double[] p in new[] { new double[] { 0, 0, 0 }, new double[] { 250, 0, 0 }, new double[] { 500, 5, 0 } })
				{
					MeasureAt(h, TcpModePose(w, p, ori));
					h.Press(Plugin.Sk.Continue);
				}
				Assert.StartsWith("LabelErrorPointsInALine 0.57", ErrorShown(h));
				Assert.Contains("MSR 18 LogWorkpieceAngleError", Logbook(h));
				h.Press(Plugin.Sk.Back);
				MeasureAt(h, TcpModePose(w, new double[] { 60, 180, 0 }, ori));
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Save);
				AssertFrame(w, "TOOL_DATA[1]", h);
			}
		}

		// Workpiece indirect: four points of known workpiece coordinates brought to the fixed TCP;
		// the fitted workpiece frame is saved as a #TCP tool.
		[Fact]
		public void WorkpieceIndirectSavesTheFittedWorkpiece()
		{
			double[] w = { -30, 120, 310, 100, 15, -160 };
			using (Harness h = FixedToolHarness("41"))
			{
				h.Type("txtItem1Index", "6");
				h.Type("txtName", "Panel");
				h.Press(Plugin.Sk.Continue);
				h.Type("txtItem1Index", "5");
				h.Press(Plugin.Sk.Continue);
				for (int i = 0; i < 4; i++)
				{
					MeasureAt(h, TcpModePose(w, Known4[i], new double[] { 0, 0, 0, -20 * i, 30, 170 }));
					TypeXyz(h, Known4[i]);
					h.Press(Plugin.Sk.Continue);
				}
				h.Press(Plugin.Sk.Save);
				AssertFrame(w, "TOOL_DATA[6]", h);
				Assert.Equal("#TCP", h.Get("TOOL_TYPE[6]"));
				Assert.Contains("MSR 19 LogWorkpiece: LabelWorkpieceNum, 6, -30.000, 120.000, 310.000", Logbook(h));

				// the four points stand for the whole frame: position and orientation
				h.Show("70");
				for (int i = 1; i < 6; i++)
					h.ParamKey(true);
				Assert.Equal(new[] { LanguageKey.WORKPIECE_INDIRECT, LanguageKey.WORKPIECE_INDIRECT }, h.Find<ListBox>("lstMeasurementMethod").Items.Cast<string>());
			}
		}

		// Workpiece indirect: a fit above MaxError is refused and logged as a measure error of the
		// workpiece; nothing is saved.
		[Fact]
		public void WorkpieceIndirectRefusesAFitAboveMaxError()
		{
			double[] w = { -30, 120, 310, 100, 15, -160 };
			using (Harness h = FixedToolHarness("41"))
			{
				string before = h.Get("TOOL_DATA[1]");
				h.Press(Plugin.Sk.Continue);
				h.Type("txtItem1Index", "5");
				h.Press(Plugin.Sk.Continue);
				for (int i = 0; i < 4; i++)
				{
					MeasureAt(h, TcpModePose(w, Known4[i], new double[] { 0, 0, 0, 0, 30, 170 }));
					TypeXyz(h, i < 3 ? Known4[i] : new double[] { 200, 100, 170 });
					h.Press(Plugin.Sk.Continue);
				}
				Assert.Equal("LabelMeasureError 14.592 5.000", ErrorShown(h));
				Assert.Contains("MSR 19 LogToolMeasureError", Logbook(h));
				h.Press(Plugin.Sk.Cancel);
				Assert.Equal(before, h.Get("TOOL_DATA[1]"));
			}
		}

		// Fixed tool 6D, working direction X: its TCP touched with reference tool 1, then the
		// flange set against its axes; saved into BASE_DATA[n] with type #TCP.
		[Fact]
		public void FixedToolSavesTcpAndOrientationAsTcpBase()
		{
			double[] ft = { 1500, -400, 700, 60, -20, 35 };
			using (Harness h = new Harness("42"))
			{
				h.Type("txtItem1Index", "7");
				h.Type("txtName", "Spindle");
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Continue); // reference tool 1
				h.Find<ComboBox>("cmbDimension").SelectedIndex = 1; // 6D
				h.Press(Plugin.Sk.Continue);
				MeasureAt(h, new[] { ft[0], ft[1], ft[2], 0, 90, 0 });
				h.Press(Plugin.Sk.Continue);
				// flange = FT * Ry(90) * Rx(180): the fixed tool's X axis points at the flange (along -Z)
				MeasureAt(h, Mul(ft, new double[] { -300, 0, 0, 0, 90, 180 }));
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Save);
				AssertFrame(ft, "BASE_DATA[7]", h);
				Assert.Equal("#TCP", h.Get("BASE_TYPE[7]"));
				Assert.Equal("Spindle", h.Get("BASE_NAME[7,]").Trim('"', ' '));
				Assert.Contains("LogFixedToolWithOptions: 7, 1500.000, -400.000, 700.000, 60.000, -20.000, 35.000", Logbook(h));
			}
		}

		// VW: a fixed tool saved while its base number is the active one is set again under that number.
		[Fact]
		public void FixedToolForVWIsSetAgainWhenItsBaseIsTheActiveOne()
		{
			double[] ft = { 1500, -400, 700, 0, 0, 0 };
			using (Harness h = new Harness())
			{
				h.Measurement.UnitTest_SetCustomerVW();
				h.SetVar("TOOL_TYPE[7]", "#TCP");
				h.SetVar("$ACT_BASE", "7");
				h.Show("42");
				h.Type("txtItem1Index", "7");
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Continue); // reference tool 1
				h.Press(Plugin.Sk.Continue); // 5D
				MeasureAt(h, new[] { ft[0], ft[1], ft[2], 0, 90, 0 });
				h.Press(Plugin.Sk.Continue);
				MeasureAt(h, Mul(ft, new double[] { -300, 0, 0, 0, 90, 180 }));
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Save);
				AssertFrame(ft, "BASE_DATA[7]", h);
				Assert.Equal(h.Get("BASE_DATA[7]"), h.Get("$BASE"));
				Assert.Equal("#TCP", h.Get("$IPO_MODE"));
			}
		}

		// The poses are read in the frames the measure screens set: the workpiece jobs read the
		// flange against the fixed tool's base, the fixed tool job its TCP with the reference tool
		// in the world and then the bare flange.
		[Fact]
		public void MeasureScreensSetTheToolAndBaseThePosesAreReadIn()
		{
			using (Harness h = FixedToolHarness("40"))
			{
				h.Press(Plugin.Sk.Continue);
				h.Type("txtItem1Index", "5");
				h.Press(Plugin.Sk.Continue);
				Assert.Equal(NullFrame, h.Get("$TOOL"));
				Assert.Equal(h.Get("BASE_DATA[5]"), h.Get("$BASE"));
			}
			using (Harness h = new Harness("42"))
			{
				h.Type("txtName", "Spindle");
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Continue);
				Assert.Equal(h.Get("TOOL_DATA[1]"), h.Get("$TOOL"));
				Assert.Equal(NullFrame, h.Get("$BASE"));
				MeasureAt(h, new double[] { 1000, 0, 500, 0, 0, 0 });
				h.Press(Plugin.Sk.Continue);
				MeasureAt(h, new double[] { 900, 0, 500, 0, 90, 180 });
				Assert.Equal(NullFrame, h.Get("$TOOL"));
				Assert.Equal("-1", h.Get("$ACT_TOOL"));
			}
		}

		// Fixed tool on external kinematic 2 (the turntable, MACHINE_DEF[3]), 5D: measured in the
		// base on the turntable's flange, saved into its base BASE_DATA[18] with the machine link.
		[Fact]
		public void FixedToolOnExternalKinematicSavesTheOffsetWithTheMachineLink()
		{
			double[] ft = { 120, -35, 60, 25, -40, 0 }; // 5D X: no turn about the X axis
			using (Harness h = new Harness("43"))
			{
				h.ParamKey(true); // external kinematic 1 -> 2
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Continue); // reference tool 1
				h.Press(Plugin.Sk.Continue); // 5D, X
				Assert.StartsWith("{X 1500.0,Y 800.0,Z 400.0", h.Get("$BASE")); // the turntable's flange
				MeasureAt(h, new[] { ft[0], ft[1], ft[2], 0, 0, 0 });
				h.Press(Plugin.Sk.Continue);
				// turned 33 degrees about the working axis, which 5D leaves free
				MeasureAt(h, Mul(Mul(ft, new double[] { 0, 0, 0, 0, 0, 33 }), new double[] { -300, 0, 0, 0, 90, 180 }));
				Assert.Equal(NullFrame, h.Get("$TOOL")); // the bare flange is read
				h.Press(Plugin.Sk.Continue);
				h.Press(Plugin.Sk.Save);
				AssertFrame(ft, "BASE_DATA[18]", h);
				Assert.Equal("#TCP", h.Get("BASE_TYPE[18]"));
				Assert.Equal("3", h.Get("MACHINE_FRAME_DAT[18].MACH_DEF_INDEX"));
				Assert.Equal("Turntable", h.Get("MACHINE_FRAME_DAT[18].PARENT[]").Trim('"', ' '));
				Assert.Contains("LogFixedToolExtKin: LabelExtKinNum, 2, 120.000, -35.000, 60.000, 25.000, -40.000, 0.000", Logbook(h));
			}
		}

		// Fixed tool on an external kinematic: a number above the six kinematics is refused, and
		// so is kinematic 1, whose machine has no root point (not measured).
		[Fact]
		public void FixedToolOnExternalKinematicRefusesUnknownAndUncalibratedMachines()
		{
			using (Harness h = new Harness("43"))
			{
				h.Type("txtItem1Index", "7");
				h.Press(Plugin.Sk.Continue);
				Assert.Contains("ErrorRangeOverflow", Said(h));
				h.Type("txtItem1Index", "1");
				h.Press(Plugin.Sk.Continue);
				Assert.Contains("ErrorMachineNotCal", Said(h));
				Assert.Equal("LabelToDoRefExtKinNum", ToDo(h));
			}
		}

		// Fixed tool numeric entry: the typed frame is saved into BASE_DATA[n] with type #TCP.
		[Fact]
		public void FixedToolNumEntrySavesTheTypedFrameAsTcpBase()
		{
			using (Harness h = new Harness("44"))
			{
				h.Type("txtItem1Index", "9");
				h.Type("txtName", "Deburrer");
				h.Press(Plugin.Sk.Continue);
				string[] v = { "900", "-250.25", "1100", "-90", "0", "180" };
				for (int i = 0; i < 6; i++)
					h.Type("txtVal" + (i + 1), v[i]);
				h.Press(Plugin.Sk.Continue);
				h.Enter(); // Enter saves on the last screen
				AssertFrame(new[] { 900, -250.25, 1100, -90, 0, 180 }, "BASE_DATA[9]", h);
				Assert.Equal("#TCP", h.Get("BASE_TYPE[9]"));
				Assert.Equal("Deburrer", h.Get("BASE_NAME[9,]").Trim('"', ' '));
				Assert.Contains("LogFixedTool: 9, 900.000, -250.250, 1100.000", Logbook(h));
				Assert.True(h.Measurement.IsClosed);
			}
		}

		/// <summary>
		/// The fixed tool FT: BASE_DATA[5], type #TCP.
		/// </summary>
		private static readonly double[] FT = { 1400, 600, 900, 0, 45, 0 };

		private static Harness FixedToolHarness(string key)
		{
			Harness h = new Harness();
			h.SetVar("BASE_DATA[5]", Krl(FT));
			h.SetVar("BASE_TYPE[5]", "#TCP");
			h.SetVar("BASE_NAME[5,]", "\"Glue nozzle\"");
			h.Show(key);
			return h;
		}

		/// <summary>
		/// $POS_ACT in IPO mode #TCP with $TOOL = $NULLFRAME and $BASE = the fixed tool: the fixed
		/// TCP in the flange, when the flange (orientation given) brings point p of the held
		/// workpiece w to the fixed TCP.
		/// </summary>
		private static double[] TcpModePose(double[] w, double[] p, double[] flangeOri)
		{
			double[] wp = Mul(w, new[] { p[0], p[1], p[2], 0, 0, 0 });
			double[] f = Mul(new[] { FT[0], FT[1], FT[2], flangeOri[3], flangeOri[4], flangeOri[5] }, Inv(new[] { wp[0], wp[1], wp[2], 0, 0, 0 }));
			return Mul(Inv(f), FT);
		}

		private const string NullFrame = "{X 0.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0}";

		private static readonly double[][] Known4 = { new double[] { 0, 0, 0 }, new double[] { 400, 0, 0 }, new double[] { 0, 300, 0 }, new double[] { 200, 100, 150 } };

		/// <summary>
		/// The error screen: message, current and limit value as far as shown.
		/// </summary>
		private static string ErrorShown(Harness h)
		{
			return string.Join(" ", new[] { "lblErrorMsg", "lblCurrentValue", "lblLimitValue" }
				.SelectMany(n => h.All().Where(c => c.Name == n && c.Visible)).Select(c => c.Text));
		}

		private static string ToDo(Harness h)
		{
			return h.Find("lblToDo").Text;
		}

		private static string Said(Harness h)
		{
			return string.Join("\n", h.Messages);
		}

		private static string Logbook(Harness h)
		{
			return string.Join("\n", h.Log);
		}

		private static void MeasureAt(Harness h, double[] pose)
		{
			h.SetVar("$POS_ACT", Krl(pose));
			h.Press(Plugin.Sk.MeasurePoint);
		}

		private static void TypeXyz(Harness h, double[] p)
		{
			for (int i = 0; i < 3; i++)
				h.Type("txtVal" + (i + 1), p[i].ToString(CultureInfo.InvariantCulture));
		}
	}
}
