using System;
using System.Globalization;

using CalcMeasurement;
using BelneVel.KrcFileLib;
using BelneVel.Measurement.Helpers;
using BelneVel.Measurement.MeasurementPointData;

namespace BelneVel.Measurement
{
	/// <summary>
	/// Log ids the measure states pass to the error loggers of MeasuredData. Each value is the
	/// MessageHelper.LogMessages id of the method, so the int handed over selects the log text.
	/// </summary>
	public enum ErrorKeyIndex
	{
		ERROR_WORKPIECE_DIRECT		= (int)MessageHelper.LogMessages.TextWorkpieceDirect,	// 18
		ERROR_WORKPIECE_INDIRECT	= (int)MessageHelper.LogMessages.TextWorkpieceIndirect,	// 19
		ERROR_LINEAR_TRACK			= (int)MessageHelper.LogMessages.TextLinearTrack		// 32
	}

	/// <summary>
	/// Datenträger einer Messung: what is measured, the frames of the run, the results and the
	/// writes into the controller, the point file and the logbook. One instance is created by each
	/// method and shared by all its states.
	/// </summary>
	public class MeasuredData
	{
		#region Constants
		/// <summary>
		/// MACHINE_DEF[].COOP_KRC_INDEX of a machine on this controller; 0 means no controller and
		/// values above 1 are cooperating controllers.
		/// </summary>
		public const int nLocalController = 1;

		/// <summary>
		/// Number of frame values X, Y, Z, A, B, C.
		/// </summary>
		private const int FRAME_VALUES = 6;

		/// <summary>
		/// Number of values of a typed-in point X, Y, Z.
		/// </summary>
		private const int POINT_VALUES = 3;

		/// <summary>
		/// Mechanism type of the robot's own root system; like #NONE it cannot be calibrated with
		/// the external machine methods.
		/// </summary>
		private const string MECH_TYPE_ERSYS = "#ERSYS";

		/// <summary>
		/// Component names of a frame literal in their order.
		/// </summary>
		private static readonly string[] astrFrameKeys = new string[] { KRLStrings.X, KRLStrings.Y, KRLStrings.Z,
																		  KRLStrings.A, KRLStrings.B, KRLStrings.C };
		#endregion

		#region Member Variables
		/// <summary>
		/// The measurement control, source of tolerances, point file and customer options.
		/// </summary>
		private Measurement measCtrl;

		/// <summary>
		/// IPO mode found by StorePrevIPO.
		/// </summary>
		private IPOMODE ePrevIPO = IPOMODE.BASE;

		/// <summary>
		/// Calibration tolerances; null until TolData is first read.
		/// </summary>
		private ToleranceData tolData = null;

		/// <summary>
		/// $ET1_TFLA3 as it was before SaveLinearTrack wrote the new value; null until then.
		/// </summary>
		private string strTFLA3BeforeSave = null;

		// --- what is measured -------------------------------------------------------------
		/// <summary>
		/// Kind of frame the method measures.
		/// </summary>
		public MeasureThing measuredItem;
		/// <summary>
		/// Number of points the method measures, one per measure step.
		/// </summary>
		public int nNumPoints;

		/// <summary>
		/// Tool (or workpiece) number and name; the old values are those before the change.
		/// </summary>
		public int nToolNum = 0;
		public int nOldToolNum = 0;
		public string strToolName = null;
		public string strOldToolName = null;

		/// <summary>
		/// Base (or fixed tool) number and name.
		/// </summary>
		public int nBaseNum = 0;
		public int nOldBaseNum = 0;
		public string strBaseName = null;
		public string strOldBaseName = null;

		/// <summary>
		/// Machine number (MACHINE_DEF index; in external-kinematic-only mode one above the number
		/// shown) and name.
		/// </summary>
		public int nMachineNum = 0;
		public string strMachineName = null;
		public string strOldMachineName = null;
		/// <summary>
		/// Kind of the machine chosen.
		/// </summary>
		public MachineType extMachine = MachineType.None;
		/// <summary>
		/// MACHINE_DEF[].COOP_KRC_INDEX of the machine chosen.
		/// </summary>
		public int nCoopKRCIndex = nLocalController;

		/// <summary>
		/// Axis number of a supplementary load.
		/// </summary>
		public int nAxisNum = 0;
		/// <summary>
		/// Reference tool of a machine measurement.
		/// </summary>
		public int nRefToolNum = 0;

		// --- frames of the run --------------------------------------------------------------
		/// <summary>
		/// Measured positions, one per step; unmeasured at the start.
		/// </summary>
		public CFrameWrapper[] frMeasured;
		/// <summary>
		/// $BASE_C read with each step (external machine root point).
		/// </summary>
		public CFrameWrapper[] frBaseC;
		/// <summary>
		/// $ROBROOT_C read with each step (linear track).
		/// </summary>
		public CFrameWrapper[] frRobRootC;
		/// <summary>
		/// Typed-in points X, Y, Z, one row per step.
		/// </summary>
		public double[][] frUserInput;
		/// <summary>
		/// Dimensions of the reference tool; null until they were entered.
		/// </summary>
		public CFrameWrapper frRefTool = null;

		/// <summary>
		/// Load: mass, centre of mass and inertia (X, Y, Z in the first three values), new and old.
		/// </summary>
		public double dMass = 0.0;
		public double dOldMass = 0.0;
		public CFrameWrapper frLoad;
		public CFrameWrapper frLoadInertia;
		public CFrameWrapper frOldLoad;
		public CFrameWrapper frOldLoadInertia;

		/// <summary>
		/// 5D (true) or 6D method, working direction X (true) or Z.
		/// </summary>
		public bool b5D = true;
		public bool bDirX = true;

		/// <summary>
		/// Set when the reference tool dimensions differ from the ones of an earlier entry.
		/// </summary>
		public bool bRefToolChanged = false;

		// --- linear track -------------------------------------------------------------------
		/// <summary>
		/// Answer of the track direction step.
		/// </summary>
		public bool bTrackDirCorrect = true;
		/// <summary>
		/// Answer of the question whether stored program points are to be updated.
		/// </summary>
		public bool bProgramsUpdated = false;
		/// <summary>
		/// Axis direction ($AXIS_DIR[7]) to save and as read; 0 while not known.
		/// </summary>
		public int nAxisDir = 0;
		public int nOldAxisDir = 0;
		/// <summary>
		/// $ET1_TA1KR to save and as read.
		/// </summary>
		public float[] dNewET1_TA1KR;
		public float[] dOldET1_TA1KR;
		/// <summary>
		/// Frames for the track calculation, filled by GetTrackDataInFrameWrappers: reference tool,
		/// $ERSYSROOT, $ET1_TA1KR, $ET1_TFLA3 and the adjustment the calculation returns.
		/// </summary>
		public FrameWrapper frToolData;
		public FrameWrapper frERSYSROOT;
		public FrameWrapper frET1_TA1KR;
		public FrameWrapper frET1_TFLA3;
		public FrameWrapper frAdjustment;

		// --- results ------------------------------------------------------------------------
		/// <summary>
		/// New and old frame values X, Y, Z, A, B, C.
		/// </summary>
		public float[] dNewData;
		public float[] dOldData;
		/// <summary>
		/// Error of the calculation, distance of two points too close to each other and angle of
		/// the error pages.
		/// </summary>
		public double dMeasureError = 0.0;
		public double dErrorDist = 0.0;
		public double dErrorAngle = 0.0;
		/// <summary>
		/// Indexes (from 0) of the two points an error page shows.
		/// </summary>
		public int nFrameErrorDistIndex1 = 0;
		public int nFrameErrorDistIndex2 = 0;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates the data of one run; all frames start unmeasured.
		/// </summary>
		/// <param name="measCtrl">the measurement control</param>
		/// <param name="measuredItem">the kind of frame measured</param>
		/// <param name="nNumPoints">number of points to measure</param>
		public MeasuredData(Measurement measCtrl, MeasureThing measuredItem, int nNumPoints)
		{
			this.measCtrl = measCtrl;
			this.measuredItem = measuredItem;
			this.nNumPoints = (nNumPoints > 0) ? nNumPoints : 0;

			frMeasured = CreateFrames(this.nNumPoints);
			frBaseC = CreateFrames(this.nNumPoints);
			frRobRootC = CreateFrames(this.nNumPoints);
			frUserInput = new double[this.nNumPoints][];
			for (int i = 0; i < this.nNumPoints; i++)
			{
				frUserInput[i] = new double[POINT_VALUES];
			}

			frLoad = new CFrameWrapper();
			frLoadInertia = new CFrameWrapper();
			frOldLoad = new CFrameWrapper();
			frOldLoadInertia = new CFrameWrapper();

			dNewData = new float[FRAME_VALUES];
			dOldData = new float[FRAME_VALUES];
			dNewET1_TA1KR = new float[FRAME_VALUES];
			dOldET1_TA1KR = new float[FRAME_VALUES];

			frToolData = new FrameWrapper();
			frERSYSROOT = new FrameWrapper();
			frET1_TA1KR = new FrameWrapper();
			frET1_TFLA3 = new FrameWrapper();
			frAdjustment = new FrameWrapper();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Calibration tolerances from measCtrl.GetTolerances(), defaults when there are none. They
		/// are read on first use, so methods that need no tolerances do not touch the tolerance
		/// file.
		/// </summary>
		public ToleranceData TolData
		{
			get
			{
				if (tolData == null)
				{
					tolData = GetTolerances();
				}
				return tolData;
			}
			set
			{
				tolData = value;
			}
		}

		/// <summary>
		/// IPO mode found by the last StorePrevIPO, to be set again after a measurement.
		/// </summary>
		public IPOMODE PrevIPO
		{
			get
			{
				return ePrevIPO;
			}
		}
		#endregion

		#region Results
		/// <summary>
		/// True when one of the new values is not a number.
		/// </summary>
		public bool IsNAN()
		{
			for (int i = 0; i < dNewData.Length; i++)
			{
				if (Single.IsNaN(dNewData[i]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The measured point of a step (from 0) as X, Y, Z, A, B, C.
		/// </summary>
		public double[] GetMeasuredPoint(int nIndex)
		{
			return CopyValues(frMeasured[nIndex].dFrValue, FRAME_VALUES);
		}

		/// <summary>
		/// The typed-in point of a step (from 0) as X, Y, Z.
		/// </summary>
		public double[] GetInputPoint(int nIndex)
		{
			return CopyValues(frUserInput[nIndex], POINT_VALUES);
		}

		/// <summary>
		/// $BASE_C read with a step (from 0) as X, Y, Z, A, B, C.
		/// </summary>
		public double[] GetMeasuredBaseC(int nIndex)
		{
			return CopyValues(frBaseC[nIndex].dFrValue, FRAME_VALUES);
		}

		/// <summary>
		/// $ROBROOT_C read with a step (from 0) as X, Y, Z, A, B, C.
		/// </summary>
		public double[] GetMeasuredRobRootC(int nIndex)
		{
			return CopyValues(frRobRootC[nIndex].dFrValue, FRAME_VALUES);
		}

		/// <summary>
		/// The new frame as KRL literal with the FRAME: prefix,
		/// e.g. {FRAME: X 1.5,Y 0.0,Z 120.0,A 0.0,B 0.0,C 0.0}.
		/// </summary>
		public string GetNewDataInString()
		{
			return GetNewDataInString(FramePrefix.WithFramePrefix);
		}

		/// <summary>
		/// The new frame as KRL literal, e.g. {X 1.5,Y 0.0,Z 120.0,A 0.0,B 0.0,C 0.0}, with or
		/// without the FRAME: prefix; numbers in the invariant culture.
		/// </summary>
		public string GetNewDataInString(FramePrefix ePrefix)
		{
			return BuildLiteral(ePrefix, astrFrameKeys, dNewData, 0, FRAME_VALUES);
		}

		/// <summary>
		/// X, Y and Z of the new frame as KRL literal with the FRAME: prefix; written to a frame it
		/// changes only these members.
		/// </summary>
		public string GetLocNewDataInString()
		{
			return GetLocNewDataInString(FramePrefix.WithFramePrefix);
		}

		/// <summary>
		/// X, Y and Z of the new frame as KRL literal, e.g. {X 1.5,Y 0.0,Z 120.0}.
		/// </summary>
		public string GetLocNewDataInString(FramePrefix ePrefix)
		{
			return BuildLiteral(ePrefix, astrFrameKeys, dNewData, 0, 3);
		}

		/// <summary>
		/// A, B and C of the new frame as KRL literal with the FRAME: prefix; written to a frame it
		/// changes only these members.
		/// </summary>
		public string GetOriNewDataInString()
		{
			return GetOriNewDataInString(FramePrefix.WithFramePrefix);
		}

		/// <summary>
		/// A, B and C of the new frame as KRL literal, e.g. {A 0.0,B 90.0,C 0.0}.
		/// </summary>
		public string GetOriNewDataInString(FramePrefix ePrefix)
		{
			return BuildLiteral(ePrefix, astrFrameKeys, dNewData, 3, 3);
		}
		#endregion

		#region Controller data
		/// <summary>
		/// Name of a tool, base or machine as stored in the controller (trimmed); "$NULLFRAME" for a
		/// number outside 1..nMax, as PageToolConfig names them. A failed read throws.
		/// </summary>
		/// <param name="nNum">tool, base or machine number</param>
		/// <param name="nMax">highest number (MAX_TOOL, MAX_BASE, ...)</param>
		/// <param name="eThing">kind of frame</param>
		public string GetName(int nNum, int nMax, MeasureThing eThing)
		{
			if (nNum < 1 || nNum > nMax)
			{
				return KRLStrings.NULLFRAME;
			}

			string strVar;
			switch (eThing)
			{
				case MeasureThing.Tool:
				case MeasureThing.Workpiece:
					strVar = string.Format(KRLStrings.TOOL_NAME, nNum);
					break;
				case MeasureThing.Base:
				case MeasureThing.FixedTool:
				case MeasureThing.RemoteTool:
				case MeasureThing.RemoteBase:
					strVar = string.Format(KRLStrings.BASE_NAME, nNum);
					break;
				case MeasureThing.Machine:
					strVar = string.Format(KRLStrings.MACHINE_NAME, nNum);
					break;
				default:
					return "";
			}
			return Measurement.Robot.KRLVariables[strVar].ConvertToString(true).Trim();
		}

		/// <summary>
		/// Remembers the current $IPO_MODE in PrevIPO. A failed read is reported and PrevIPO kept.
		/// </summary>
		public void StorePrevIPO()
		{
			try
			{
				string strMode = Measurement.Robot.KRLVariables[KRLStrings.IPO_MODE].ConvertToString(true).Trim();
				if (strMode.Equals(KRLStrings.IPO_BASE))
				{
					ePrevIPO = IPOMODE.BASE;
				}
				else
				{
					ePrevIPO = IPOMODE.TCP;
				}
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}

		/// <summary>
		/// False for the mechanism types #ERSYS and #NONE, which the external machine methods cannot
		/// calibrate (Messages.ErrorExtMachRootNotPossibleForErsysOrNone).
		/// </summary>
		/// <param name="strMechType">value of $EX_KIN.ET[n] or MACHINE_DEF[n].MECH_TYPE</param>
		public bool CanMeasureExtKinTypeWithExtMachMethode(string strMechType)
		{
			if (strMechType == null)
			{
				return false;
			}
			string strType = strMechType.Trim().ToUpper(CultureInfo.InvariantCulture);
			if (strType.Equals(MECH_TYPE_ERSYS) || strType.Equals(KRLStrings.NONE))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the linear track as it is: $ET1_TFLA3 into dOldData, $ET1_TA1KR into dOldET1_TA1KR
		/// and the axis direction $AXIS_DIR[7] into nOldAxisDir. A failed read is reported.
		/// </summary>
		/// <returns>true if all values were read</returns>
		public bool GetLinearTrackData()
		{
			try
			{
				CFrameWrapper frTFLA3 = ReadFrame(KRLStrings.ET1_TFLA3);
				CFrameWrapper frTA1KR = ReadFrame(KRLStrings.ET1_TA1KR);
				for (int i = 0; i < FRAME_VALUES; i++)
				{
					dOldData[i] = (float)frTFLA3.dFrValue[i];
					dOldET1_TA1KR[i] = (float)frTA1KR.dFrValue[i];
				}
				nOldAxisDir = Measurement.Robot.KRLVariables[KRLStrings.AXIS_DIR7].ConvertToInt32(true);
				return true;
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
		}

		/// <summary>
		/// Fills the frames of the track calculation and of the point update: $ERSYSROOT,
		/// $ET1_TA1KR, $ET1_TFLA3 and the reference tool TOOL_DATA[nRefToolNum] ($NULLFRAME without
		/// one); frAdjustment is cleared. After SaveLinearTrack, $ET1_TFLA3 is the value read just
		/// before it was overwritten, so the frame still describes the old track. A failed read is
		/// reported.
		/// </summary>
		/// <returns>true if all frames were read</returns>
		public bool GetTrackDataInFrameWrappers()
		{
			try
			{
				frERSYSROOT = ReadFrame(KRLStrings.ERSYSROOT).GetFrameWrapper();
				frET1_TA1KR = ReadFrame(KRLStrings.ET1_TA1KR).GetFrameWrapper();

				string strTFLA3 = strTFLA3BeforeSave;
				if (strTFLA3 == null)
				{
					strTFLA3 = Measurement.Robot.KRLVariables[KRLStrings.ET1_TFLA3].ConvertToString(true);
				}
				frET1_TFLA3 = new CFrameWrapper(strTFLA3, Measurement.WithOrientation).GetFrameWrapper();

				if (nRefToolNum > 0)
				{
					frToolData = ReadFrame(string.Format(KRLStrings.TOOL_DATA, nRefToolNum)).GetFrameWrapper();
				}
				else
				{
					frToolData = new CFrameWrapper(0, 0, 0, 0, 0, 0).GetFrameWrapper();
				}
				frAdjustment = new FrameWrapper();
				return true;
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
		}
		#endregion

		#region Save into the controller
		/// <summary>
		/// Writes TOOL_DATA[nToolNum] (a literal of the location or orientation alone changes only
		/// these), the name TOOL_NAME[nToolNum,] and TOOL_TYPE[nToolNum].
		/// </summary>
		/// <param name="strData">frame literal</param>
		/// <param name="strType">tool type, #BASE for a tool on the robot, #TCP for a workpiece</param>
		/// <returns>false, after a message, if the controller refused a write</returns>
		public bool SaveTool(string strData, string strType)
		{
			try
			{
				Measurement.Robot.KRLVariables[string.Format(KRLStrings.TOOL_DATA, nToolNum)].RawValue = strData;
				WriteName(string.Format(KRLStrings.TOOL_NAME, nToolNum), strToolName, strOldToolName);
				Measurement.Robot.KRLVariables[string.Format(KRLStrings.TOOL_TYPE, nToolNum)].RawValue = strType;
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes BASE_DATA[nBaseNum], the name BASE_NAME[nBaseNum,] and BASE_TYPE[nBaseNum].
		/// </summary>
		/// <param name="strData">frame literal</param>
		/// <param name="strType">base type, #BASE for a base, #TCP for a fixed tool</param>
		/// <returns>false, after a message, if the controller refused a write</returns>
		public bool SaveBase(string strData, string strType)
		{
			try
			{
				Measurement.Robot.KRLVariables[string.Format(KRLStrings.BASE_DATA, nBaseNum)].RawValue = strData;
				WriteName(string.Format(KRLStrings.BASE_NAME, nBaseNum), strBaseName, strOldBaseName);
				Measurement.Robot.KRLVariables[string.Format(KRLStrings.BASE_TYPE, nBaseNum)].RawValue = strType;
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Saves a base (or fixed tool) on an external machine: as SaveBase, then links the base to
		/// its machine, MACHINE_FRAME_DAT[nBaseNum].MACH_DEF_INDEX = nMachineNum (read back by
		/// ToolBaseValidator and the machine pages) and PARENT[] = the machine's name. In
		/// external-kinematic-only mode the name shown is the machine name, so a changed one is
		/// written to MACHINE_DEF[nMachineNum] first.
		/// </summary>
		/// <returns>false, after a message, if the controller refused a write</returns>
		public bool SaveRemoteBase(string strData, string strType)
		{
			if (!SaveBase(strData, strType))
			{
				return false;
			}
			try
			{
				string strFrameDat = string.Format(KRLStrings.MACHINE_FRAME_DAT, nBaseNum);
				Measurement.Robot.KRLVariables[strFrameDat + "." + KRLStrings.MACH_DEF_INDEX].RawValue = nMachineNum;
				if (measCtrl != null && measCtrl.IsEKOnly)
				{
					WriteMachineName();
				}
				string strParent = Measurement.Robot.KRLVariables[string.Format(KRLStrings.MACHINE_NAME, nMachineNum)].ConvertToString(true).Trim();
				Measurement.Robot.KRLVariables[strFrameDat + "." + KRLStrings.PARENT].RawValue = "\"" + strParent + "\"";
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes the root point MACHINE_DEF[nMachineNum].ROOT and, if it was changed, the machine
		/// name MACHINE_DEF[nMachineNum].NAME[].
		/// </summary>
		/// <returns>false, after a message, if the controller refused a write</returns>
		public bool SaveMachineRoot(string strData)
		{
			try
			{
				string strRoot = string.Format(KRLStrings.MACHINE_DEF, nMachineNum) + "." + KRLStrings.ROOT;
				Measurement.Robot.KRLVariables[strRoot].RawValue = strData;
				WriteMachineName();
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes the linear track: $ET1_TFLA3, $ET1_TA1KR from dNewET1_TA1KR and, when the axis
		/// direction nAxisDir differs from the one read, $AXIS_DIR[7].
		/// </summary>
		/// <param name="strData">frame literal of $ET1_TFLA3, without the FRAME: prefix</param>
		/// <returns>false, after a message, if the controller refused a write</returns>
		public bool SaveLinearTrack(string strData)
		{
			try
			{
				// kept for GetTrackDataInFrameWrappers, the point update needs the old track
				if (strTFLA3BeforeSave == null)
				{
					strTFLA3BeforeSave = Measurement.Robot.KRLVariables[KRLStrings.ET1_TFLA3].ConvertToString(true);
				}
				Measurement.Robot.KRLVariables[KRLStrings.ET1_TFLA3].RawValue = strData;
				Measurement.Robot.KRLVariables[KRLStrings.ET1_TA1KR].RawValue =
					BuildLiteral(FramePrefix.WithoutFramePrefix, astrFrameKeys, dNewET1_TA1KR, 0, FRAME_VALUES);

				// The numerical entry works out no direction (0): the answer of its direction step
				// is applied here as the measure step of the measured track does (minus inverts).
				int nDir = nAxisDir != 0 ? nAxisDir : bTrackDirCorrect ? nOldAxisDir : (nOldAxisDir == 1) ? -1 : 1;
				if (nDir != nOldAxisDir)
				{
					Measurement.Robot.KRLVariables[KRLStrings.AXIS_DIR7].RawValue = nDir;
				}
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes mass, centre of mass and inertia to LOAD_DATA[nToolNum], for a supplementary load
		/// to LOAD_A{nAxisNum}_DATA.
		/// </summary>
		/// <returns>false, after a message, if the controller refused a write</returns>
		public bool SaveLoad()
		{
			string strM, strCM, strJ;
			if (measuredItem == MeasureThing.AxisLoad)
			{
				strM = string.Format(KRLStrings.LOAD_An_DATA_M, nAxisNum);
				strCM = string.Format(KRLStrings.LOAD_An_DATA_CM, nAxisNum);
				strJ = string.Format(KRLStrings.LOAD_An_DATA_J, nAxisNum);
			}
			else
			{
				strM = string.Format(KRLStrings.LOAD_DATA_M, nToolNum);
				strCM = string.Format(KRLStrings.LOAD_DATA_CM, nToolNum);
				strJ = string.Format(KRLStrings.LOAD_DATA_J, nToolNum);
			}

			try
			{
				Measurement.Robot.KRLVariables[strM].RawValue = FormatReal(dMass);
				Measurement.Robot.KRLVariables[strCM].RawValue =
					BuildLiteral(FramePrefix.WithoutFramePrefix, astrFrameKeys, frLoad.dFrValue, 0, FRAME_VALUES);
				Measurement.Robot.KRLVariables[strJ].RawValue =
					BuildLiteral(FramePrefix.WithoutFramePrefix, astrFrameKeys, frLoadInertia.dFrValue, 0, 3);
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes the name alone, strToolName to TOOL_NAME[nToolNum,].
		/// </summary>
		/// <returns>false, after a message, if the controller refused the write</returns>
		public bool SaveToolName()
		{
			try
			{
				WriteName(string.Format(KRLStrings.TOOL_NAME, nToolNum), strToolName, strOldToolName);
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes the name alone, strBaseName to BASE_NAME[nBaseNum,].
		/// </summary>
		/// <returns>false, after a message, if the controller refused the write</returns>
		public bool SaveBaseName()
		{
			try
			{
				WriteName(string.Format(KRLStrings.BASE_NAME, nBaseNum), strBaseName, strOldBaseName);
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// After ADV_TOOL[nIndex] and TOOL_TYPE[nIndex] were changed: links base nIndex to its
		/// external kinematic (MACHINE_DEF[nIndex+1], as the tool configuration pairs them) for
		/// #TOOL_EXAX and removes the link for every other configuration.
		/// </summary>
		/// <param name="nIndex">tool, base and external kinematic number</param>
		/// <param name="strAdvTool">the new ADV_TOOL value</param>
		/// <returns>false, after a message, if the controller refused the write</returns>
		public bool SaveToolConfigUpdate(int nIndex, string strAdvTool)
		{
			int nMachDefIndex = 0;
			if (strAdvTool != null && strAdvTool.Trim().Equals(KRLStrings.TOOL_EXAX))
			{
				nMachDefIndex = nIndex + 1;
			}
			try
			{
				string strLink = string.Format(KRLStrings.MACHINE_FRAME_DAT, nIndex) + "." + KRLStrings.MACH_DEF_INDEX;
				Measurement.Robot.KRLVariables[strLink].RawValue = nMachDefIndex;
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Stores the measured location of the tool as its reference point REF_PT[nToolNum].
		/// </summary>
		/// <returns>false, after a message, if the controller refused the write</returns>
		public bool SaveRefPt()
		{
			return WriteRefPt(GetLocNewDataInString());
		}

		/// <summary>
		/// Stores the measured orientation of the tool in its reference point REF_PT[nToolNum];
		/// the location stays.
		/// </summary>
		/// <returns>false, after a message, if the controller refused the write</returns>
		public bool SaveRefPtOri()
		{
			return WriteRefPt(GetOriNewDataInString());
		}

		/// <summary>
		/// Makes nToolNum the current tool: $TOOL = TOOL_DATA[nToolNum] ($NULLFRAME for 0) and
		/// $ACT_TOOL = nToolNum.
		/// </summary>
		/// <returns>false, after a message, if the controller refused a write</returns>
		public bool SetTool()
		{
			try
			{
				string strTool = KRLStrings.NULLFRAME;
				if (nToolNum > 0)
				{
					strTool = string.Format(KRLStrings.TOOL_DATA, nToolNum);
				}
				Measurement.Robot.KRLVariables[KRLStrings.TOOL].RawValue = strTool;
				Measurement.Robot.KRLVariables[KRLStrings.ACT_TOOL].RawValue = nToolNum;
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Makes nBaseNum the current base: $BASE = BASE_DATA[nBaseNum] ($WORLD for 0) and
		/// $ACT_BASE = nBaseNum.
		/// </summary>
		/// <returns>false, after a message, if the controller refused a write</returns>
		public bool SetBase()
		{
			try
			{
				string strBase = KRLStrings.WORLD;
				if (nBaseNum > 0)
				{
					strBase = string.Format(KRLStrings.BASE_DATA, nBaseNum);
				}
				Measurement.Robot.KRLVariables[KRLStrings.BASE].RawValue = strBase;
				Measurement.Robot.KRLVariables[KRLStrings.ACT_BASE].RawValue = nBaseNum;
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only for the VW customer, where tool, base and external kinematic share one number:
		/// when nNum is the active one ($ACT_BASE, else $ACT_TOOL), tool, base and IPO mode are set
		/// again from ADV_TOOL[nNum] and TOOL_TYPE[nNum] as PageToolConfig's current-tool update
		/// does, after ToolBaseValidatorVW accepted the number.
		/// </summary>
		/// <param name="nNum">the number just saved</param>
		/// <returns>false if the current tool could not be set again</returns>
		public bool VWSetCurToolBase(int nNum)
		{
			if (measCtrl == null || !measCtrl.IsCustomerVW())
			{
				return true;
			}

			try
			{
				int nActive = Measurement.Robot.KRLVariables[KRLStrings.ACT_BASE].ConvertToInt32(true);
				if (nActive < 1)
				{
					nActive = Measurement.Robot.KRLVariables[KRLStrings.ACT_TOOL].ConvertToInt32(true);
				}
				if (nActive != nNum)
				{
					return true;
				}

				ToolBaseValidatorVW validator = new ToolBaseValidatorVW(measCtrl);
				if (!validator.AreToolAndBaseValid(nNum, nNum))
				{
					return false;
				}

				string strAdvTool = Measurement.Robot.KRLVariables[string.Format(KRLStrings.ADV_TOOL, nNum)].ConvertToString(true).Trim();
				string strToolType = Measurement.Robot.KRLVariables[string.Format(KRLStrings.TOOL_TYPE, nNum)].ConvertToString(true).Trim();
				int nMaxTool = Measurement.Robot.KRLVariables[KRLStrings.MAX_TOOL].ConvertToInt32(true);
				int nMaxBase = Measurement.Robot.KRLVariables[KRLStrings.MAX_BASE].ConvertToInt32(true);

				MeasuredData current = new MeasuredData(measCtrl, MeasureThing.Tool, 0);

				// a fixed tool without workpiece uses tool 0 ($NULLFRAME)
				if (strAdvTool.Equals(KRLStrings.STANDARD) && strToolType.Equals(KRLStrings.TCP))
				{
					current.nToolNum = 0;
				}
				else
				{
					current.nToolNum = nNum;
				}
				current.nOldToolNum = Math.Max(Measurement.Robot.KRLVariables[KRLStrings.ACT_TOOL].ConvertToInt32(true), 0);
				current.strToolName = GetName(current.nToolNum, nMaxTool, MeasureThing.Tool);
				current.strOldToolName = GetName(current.nOldToolNum, nMaxTool, MeasureThing.Tool);

				// a tool on the robot without base uses base 0
				if (strAdvTool.Equals(KRLStrings.STANDARD) && strToolType.Equals(KRLStrings.IPO_BASE))
				{
					current.nBaseNum = 0;
				}
				else
				{
					current.nBaseNum = nNum;
				}
				current.nOldBaseNum = Math.Max(Measurement.Robot.KRLVariables[KRLStrings.ACT_BASE].ConvertToInt32(true), 0);
				current.strBaseName = GetName(current.nBaseNum, nMaxBase, MeasureThing.Base);
				current.strOldBaseName = GetName(current.nOldBaseNum, nMaxBase, MeasureThing.Base);

				// each step only after the one before succeeded, $IPO_MODE in every case
				bool bRet = current.SetTool();
				if (bRet)
				{
					bRet = current.SetBase();
				}
				if (bRet)
				{
					bRet = current.LogDataSetCurTool();
				}

				string strIPOType = strToolType;
				if (strIPOType.Equals(""))
				{
					strIPOType = KRLStrings.IPO_BASE;
				}
				Measurement.Robot.KRLVariables[KRLStrings.IPO_MODE].RawValue = strIPOType;

				return bRet;
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
		}

		/// <summary>
		/// Brings the files on the hard disk in line with the data just written to the controller.
		/// A failure is reported.
		/// </summary>
		public void EqualizeDataKSHD()
		{
			try
			{
				KRCFileContent.RefreshAll();
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}
		#endregion

		#region Measured points
		/// <summary>
		/// Puts the points of this run into the point file under the method name, for tool
		/// nToolNum: 1 = first method, 2 = second, 3 = both.
		/// </summary>
		/// <param name="strKey">language key of the method</param>
		/// <param name="nMethod">1, 2 or 3</param>
		/// <returns>false, after a message, if the point file could not be written</returns>
		public bool SaveMeasuredPointsTool(string strKey, int nMethod)
		{
			MeasurementPoints points = GetMeasurementPoints();
			if (points == null || points.Tool == null || nToolNum < 1 || nToolNum > points.Tool.Length)
			{
				return false;
			}
			ToolData tool = points.Tool[nToolNum - 1];
			if ((nMethod & 1) != 0)
			{
				tool.Method1 = CreatePointsMethod(strKey);
			}
			if ((nMethod & 2) != 0)
			{
				tool.Method2 = CreatePointsMethod(strKey);
			}
			return SaveMeasurementPoints(points);
		}

		/// <summary>
		/// Puts the points of this run into the point file under the method name, for base
		/// nBaseNum.
		/// </summary>
		/// <param name="strKey">language key of the method</param>
		/// <returns>false, after a message, if the point file could not be written</returns>
		public bool SaveMeasuredPointsBase(string strKey)
		{
			MeasurementPoints points = GetMeasurementPoints();
			if (points == null || points.Base == null || nBaseNum < 1 || nBaseNum > points.Base.Length)
			{
				return false;
			}
			points.Base[nBaseNum - 1].Method = CreatePointsMethod(strKey);
			return SaveMeasurementPoints(points);
		}

		/// <summary>
		/// Puts the points of this run into the point file under the method name, for machine
		/// nMachineNum: 1 = first method, 2 = second, 3 = both.
		/// </summary>
		/// <param name="strKey">language key of the method</param>
		/// <param name="nMethod">1, 2 or 3</param>
		/// <returns>false, after a message, if the point file could not be written</returns>
		public bool SaveMeasuredPointsMachine(string strKey, int nMethod)
		{
			MeasurementPoints points = GetMeasurementPoints();
			if (points == null || points.Machine == null || nMachineNum < 1 || nMachineNum > points.Machine.Length)
			{
				return false;
			}
			MachineData machine = points.Machine[nMachineNum - 1];
			if ((nMethod & 1) != 0)
			{
				machine.Method1 = CreatePointsMethod(strKey);
			}
			if ((nMethod & 2) != 0)
			{
				machine.Method2 = CreatePointsMethod(strKey);
			}
			return SaveMeasurementPoints(points);
		}
		#endregion

		#region Logbook
		/// <summary>
		/// Logs a tool measured with 4 points (TextToolXYZ4Point: tool, X, Y, Z).
		/// </summary>
		public bool LogDataToolXYZ4Point(string strKey)
		{
			return WriteLog(LanguageKey.LOG_TOOL, MessageHelper.LogMessages.TextToolXYZ4Point, strKey);
		}

		/// <summary>
		/// Logs a tool measured against the reference tool or the calibration plate
		/// (TextToolXYZRef: tool, X, Y, Z).
		/// </summary>
		public bool LogDataToolXYZRef(string strKey)
		{
			return WriteLog(LanguageKey.LOG_TOOL_XYZREF, MessageHelper.LogMessages.TextToolXYZRef, strKey);
		}

		/// <summary>
		/// Logs a tool orientation measured with 2 points (TextToolABC2Point: tool, A, B, C).
		/// </summary>
		public bool LogDataToolABC2Point(string strKey)
		{
			return WriteLog(LanguageKey.LOG_TOOL, MessageHelper.LogMessages.TextToolABC2Point, strKey);
		}

		/// <summary>
		/// Logs a tool orientation measured against world (TextToolABCWorld: tool, A, B, C).
		/// </summary>
		public bool LogDataToolABCWorld(string strKey)
		{
			return WriteLog(LanguageKey.LOG_TOOL_ABCW, MessageHelper.LogMessages.TextToolABCWorld, strKey);
		}

		/// <summary>
		/// Logs a tool entered numerically (TextToolNumEntry: method, tool, X ... C).
		/// </summary>
		public bool LogDataToolNum(string strKey)
		{
			return WriteLog(LanguageKey.LOG_TOOL_NUM_ENTRY, MessageHelper.LogMessages.TextToolNumEntry, strKey);
		}

		/// <summary>
		/// Logs a workpiece: measured directly, measured indirectly or entered numerically.
		/// </summary>
		/// <param name="strKey">language key of the method</param>
		/// <param name="bMeasured">true if measured, false for a numerical entry</param>
		/// <param name="bIndirect">true for the indirect method</param>
		public bool LogDataWorkpiece(string strKey, bool bMeasured, bool bIndirect)
		{
			MessageHelper.LogMessages eId = MessageHelper.LogMessages.TextToolNumEntry;
			if (bMeasured)
			{
				eId = bIndirect ? MessageHelper.LogMessages.TextWorkpieceIndirect : MessageHelper.LogMessages.TextWorkpieceDirect;
			}
			return WriteLog(LanguageKey.LOG_WORKPIECE, eId, strKey);
		}

		/// <summary>
		/// Logs the load of a tool or a supplementary load.
		/// </summary>
		public bool LogDataLoad()
		{
			if (measuredItem == MeasureThing.AxisLoad)
			{
				return WriteLog(LanguageKey.LOG_SUPP_LOAD_DATA, MessageHelper.LogMessages.TextSuppLoadData, null);
			}
			return WriteLog(LanguageKey.LOG_TOOL_LOAD_DATA, MessageHelper.LogMessages.TextToolLoadData, null);
		}

		/// <summary>
		/// Logs a base measured with 3 points (TextBase3P: base, X ... C).
		/// </summary>
		public bool LogDataBase3Point(string strKey)
		{
			return WriteLog(LanguageKey.LOG_BASE_3P, MessageHelper.LogMessages.TextBase3P, strKey);
		}

		/// <summary>
		/// Logs a base measured indirectly (TextBaseIndirect: base, X ... C).
		/// </summary>
		public bool LogDataBaseIndirect(string strKey)
		{
			return WriteLog(LanguageKey.LOG_BASE_INDIRECT, MessageHelper.LogMessages.TextBaseIndirect, strKey);
		}

		/// <summary>
		/// Logs a base entered numerically (TextBaseNumEntry: base, X ... C).
		/// </summary>
		public bool LogDataBaseNum(string strKey)
		{
			return WriteLog(LanguageKey.LOG_BASE_NUM_ENTRY, MessageHelper.LogMessages.TextBaseNumEntry, strKey);
		}

		/// <summary>
		/// Logs a measured fixed tool (TextFixedTool: fixed tool, X ... C).
		/// </summary>
		public bool LogDataFixedTool(string strKey)
		{
			return WriteLog(LanguageKey.LOG_FIXED_TOOL_OPT, MessageHelper.LogMessages.TextFixedTool, strKey);
		}

		/// <summary>
		/// Logs a fixed tool entered numerically (TextFixedToolNumEntry: fixed tool, X ... C).
		/// </summary>
		public bool LogDataFixedToolNum(string strKey)
		{
			return WriteLog(LanguageKey.LOG_FIXED_TOOL, MessageHelper.LogMessages.TextFixedToolNumEntry, strKey);
		}

		/// <summary>
		/// Logs a fixed tool on an external machine or kinematic (TextFixedToolExtMachine: label,
		/// number, X ... C).
		/// </summary>
		public bool LogDataFixedToolExtMach(string strKey)
		{
			string strLogKey = IsExtKinKey(strKey) ? LanguageKey.LOG_FT_EXT_KIN : LanguageKey.LOG_FT_EXT_MACH;
			return WriteLog(strLogKey, MessageHelper.LogMessages.TextFixedToolExtMachine, strKey);
		}

		/// <summary>
		/// Logs a measured root point (TextExtKinRoot: machine, X ... C; TextExtMachRoot: label,
		/// number, X ... C).
		/// </summary>
		public bool LogDataMachineRoot(string strKey)
		{
			string strLogKey = IsExtKinKey(strKey) ? LanguageKey.LOG_EXTKIN_ROOT : LanguageKey.LOG_EXTMACH_ROOT;
			return WriteLog(strLogKey, MessageHelper.LogMessages.TextExtMachRoot, strKey);
		}

		/// <summary>
		/// Logs a root point entered numerically, with the texts of LogDataMachineRoot.
		/// </summary>
		public bool LogDataExtMachRootNum(string strKey)
		{
			string strLogKey = IsExtKinKey(strKey) ? LanguageKey.LOG_EXTKIN_ROOT : LanguageKey.LOG_EXTMACH_ROOT;
			return WriteLog(strLogKey, MessageHelper.LogMessages.TextExtMachRoot, strKey);
		}

		/// <summary>
		/// Logs a base offset on an external machine or kinematic (TextExtMachOffset: label, number,
		/// X ... C).
		/// </summary>
		public bool LogDataExtMachOffset(string strKey)
		{
			string strLogKey = IsExtKinKey(strKey) ? LanguageKey.LOG_EXTKIN_OFFSET : LanguageKey.LOG_EXTMACH_OFFSET;
			return WriteLog(strLogKey, MessageHelper.LogMessages.TextExtMachOffset, strKey);
		}

		/// <summary>
		/// Logs a saved linear track (TextLinearTrack, no parameters).
		/// </summary>
		public bool LogDataLinearTrack(string strKey)
		{
			return WriteLog(LanguageKey.LOG_LINEAR_TRACK, MessageHelper.LogMessages.TextLinearTrack, strKey);
		}

		/// <summary>
		/// Logs a changed tool name (TextSetToolName: tool).
		/// </summary>
		public bool LogDataToolName()
		{
			return WriteLog(LanguageKey.LOG_TOOL_NAME, MessageHelper.LogMessages.TextSetToolName, null);
		}

		/// <summary>
		/// Logs a changed base name (TextSetBaseName: base).
		/// </summary>
		public bool LogDataBaseName()
		{
			return WriteLog(LanguageKey.LOG_BASE_NAME, MessageHelper.LogMessages.TextSetBaseName, null);
		}

		/// <summary>
		/// Logs the tool made current.
		/// </summary>
		public bool LogDataSetCurTool()
		{
			return WriteLog(LanguageKey.LOG_ACT_TOOL, MessageHelper.LogMessages.TextActTool, null);
		}

		/// <summary>
		/// Logs changed tolerances: POS the distance tolerances, ORI the angle, each old -> new.
		/// </summary>
		public bool LogDataTolerances(ToleranceData oldData, ToleranceData newData)
		{
			string strPos = "MaxError " + FormatLog(oldData.MaxError) + " -> " + FormatLog(newData.MaxError)
				+ ", ToolMinDist " + FormatLog(oldData.ToolMinDist) + " -> " + FormatLog(newData.ToolMinDist)
				+ ", BaseMinDist " + FormatLog(oldData.BaseMinDist) + " -> " + FormatLog(newData.BaseMinDist);
			string strOri = "BaseMinAngle " + FormatLog(oldData.BaseMinAngle) + " -> " + FormatLog(newData.BaseMinAngle);
			return WriteLog(LanguageKey.LOG_TOLERANCES, MessageHelper.LogMessages.TextTolerances,
				new string[] { strPos, strOri }, new bool[] { false, false });
		}

		/// <summary>
		/// The error loggers write the LogMessages id of the method, given as int (e.g.
		/// ErrorKeyIndex), with the parameters of its text.
		/// </summary>
		public bool LogMeasureErrorTool(string strKey, int nLogId)
		{
			return WriteLog(LanguageKey.LOG_TOOL_MEASURE_ERROR, (MessageHelper.LogMessages)nLogId, strKey);
		}

		public bool LogMeasureErrorBase(string strKey, int nLogId)
		{
			return WriteLog(LanguageKey.LOG_BASE_MEASURE_ERROR, (MessageHelper.LogMessages)nLogId, strKey);
		}

		public bool LogMeasureErrorMachine(string strKey, int nLogId)
		{
			return WriteLog(LanguageKey.LOG_MACHINE_MEASURE_ERROR, (MessageHelper.LogMessages)nLogId, strKey);
		}

		public bool LogBaseAngleError(string strKey, int nLogId)
		{
			return WriteLog(LanguageKey.LOG_BASE_ANGLE_ERROR, (MessageHelper.LogMessages)nLogId, strKey);
		}

		public bool LogExtOffsetAngleError(string strKey, int nLogId)
		{
			return WriteLog(LanguageKey.LOG_EXTKIN_OFFSET_ANGLE_ERROR, (MessageHelper.LogMessages)nLogId, strKey);
		}

		public bool LogWorkpieceAngleError(string strKey, int nLogId)
		{
			return WriteLog(LanguageKey.LOG_WORKPIECE_ANGLE_ERROR, (MessageHelper.LogMessages)nLogId, strKey);
		}

		public bool LogLinearTrackAngleError(string strKey, int nLogId)
		{
			return WriteLog(LanguageKey.LOG_LINEAR_TRACK_ANGLE_ERROR, (MessageHelper.LogMessages)nLogId, strKey);
		}
		#endregion

		#region Private helpers
		/// <summary>
		/// Tolerances from the tolerance file; defaults when there is none (as
		/// StateTolerances.GetTolerances).
		/// </summary>
		private ToleranceData GetTolerances()
		{
			ToleranceData tolData = null;
			if (measCtrl != null)
			{
				tolData = measCtrl.GetTolerances();
			}
			if (tolData == null)
			{
				tolData = new ToleranceData();
			}
			return tolData;
		}

		private static CFrameWrapper[] CreateFrames(int nCount)
		{
			CFrameWrapper[] frames = new CFrameWrapper[nCount];
			for (int i = 0; i < nCount; i++)
			{
				frames[i] = new CFrameWrapper();
			}
			return frames;
		}

		private static double[] CopyValues(double[] adSource, int nCount)
		{
			double[] adValues = new double[nCount];
			Array.Copy(adSource, adValues, Math.Min(nCount, adSource.Length));
			return adValues;
		}

		/// <summary>
		/// Reads a frame variable with orientation.
		/// </summary>
		private static CFrameWrapper ReadFrame(string strVar)
		{
			return new CFrameWrapper(Measurement.Robot.KRLVariables[strVar].ConvertToString(true), Measurement.WithOrientation);
		}

		/// <summary>
		/// A REAL in KRL notation and the invariant culture, always with a decimal point: 0 gives
		/// "0.0", 1.5 gives "1.5".
		/// </summary>
		private static string FormatReal(double dValue)
		{
			float fValue = (float)dValue;
			string strValue = fValue.ToString("R", CultureInfo.InvariantCulture);
			if (strValue.IndexOf('E') >= 0)
			{
				strValue = fValue.ToString("0.0##############", CultureInfo.InvariantCulture);
			}
			else if (strValue.IndexOf('.') < 0 && !Single.IsNaN(fValue) && !Single.IsInfinity(fValue))
			{
				strValue += ".0";
			}
			return strValue;
		}

		/// <summary>
		/// A number for a log entry, three decimals as the pages show them.
		/// </summary>
		private static string FormatLog(double dValue)
		{
			return dValue.ToString("F3", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A KRL literal of nCount components from nFirst, e.g. {FRAME: X 1.5,Y 0.0,Z 120.0}.
		/// </summary>
		private static string BuildLiteral(FramePrefix ePrefix, string[] astrKeys, float[] afValues, int nFirst, int nCount)
		{
			double[] adValues = new double[afValues.Length];
			for (int i = 0; i < afValues.Length; i++)
			{
				adValues[i] = afValues[i];
			}
			return BuildLiteral(ePrefix, astrKeys, adValues, nFirst, nCount);
		}

		private static string BuildLiteral(FramePrefix ePrefix, string[] astrKeys, double[] adValues, int nFirst, int nCount)
		{
			string strLiteral = "{";
			if (ePrefix == FramePrefix.WithFramePrefix)
			{
				strLiteral += KRLStrings.FRAME + ": ";
			}
			for (int i = nFirst; i < nFirst + nCount; i++)
			{
				if (i > nFirst)
				{
					strLiteral += ",";
				}
				strLiteral += astrKeys[i] + " " + FormatReal(adValues[i]);
			}
			return strLiteral + "}";
		}

		/// <summary>
		/// Writes a name as PageMeasurementData does: quoted and filled with blanks up to the length
		/// of the stored name, so no rest of a longer old name stays. Nothing is written without a
		/// name.
		/// </summary>
		private static void WriteName(string strVar, string strName, string strOldName)
		{
			if (strName == null)
			{
				return;
			}
			string strValue = strName;
			if (strOldName != null)
			{
				for (; strValue.Length < strOldName.Length; strValue += " ");
			}
			Measurement.Robot.KRLVariables[strVar].RawValue = "\"" + strValue + "\"";
		}

		/// <summary>
		/// Writes a changed machine name to MACHINE_DEF[nMachineNum].NAME[].
		/// </summary>
		private void WriteMachineName()
		{
			if (strMachineName == null || nMachineNum < 1)
			{
				return;
			}
			if (strOldMachineName != null && strMachineName.Trim().Equals(strOldMachineName.Trim()))
			{
				return;
			}
			WriteName(string.Format(KRLStrings.MACHINE_NAME, nMachineNum), strMachineName, strOldMachineName);
		}

		private bool WriteRefPt(string strData)
		{
			try
			{
				Measurement.Robot.KRLVariables[string.Format(KRLStrings.REF_PT, nToolNum)].RawValue = strData;
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
			return true;
		}

		private MeasurementPoints GetMeasurementPoints()
		{
			if (measCtrl == null)
			{
				return null;
			}
			return measCtrl.GetMeasurementPoints();
		}

		private bool SaveMeasurementPoints(MeasurementPoints points)
		{
			if (!measCtrl.SaveMeasurementPoints(points))
			{
				MessageHelper.SendInfo(Messages.ErrorWritingPoints, "");
				return false;
			}
			return true;
		}

		/// <summary>
		/// The points of this run as entry of the point file (at most four are kept).
		/// </summary>
		private MeasurementMethod CreatePointsMethod(string strKey)
		{
			MeasurementMethod method = new MeasurementMethod();
			method.Name = strKey;
			method.NumPoints = Math.Min(nNumPoints, method.Points.Length);
			method.Valid = (method.NumPoints > 0);
			for (int i = 0; i < method.NumPoints; i++)
			{
				double[] adValues = frMeasured[i].dFrValue;
				method.Points[i].x = adValues[0];
				method.Points[i].y = adValues[1];
				method.Points[i].z = adValues[2];
				method.Points[i].a = adValues[3];
				method.Points[i].b = adValues[4];
				method.Points[i].c = adValues[5];
			}
			return method;
		}

		/// <summary>
		/// True for the method keys of the external-kinematic-only mode.
		/// </summary>
		private static bool IsExtKinKey(string strKey)
		{
			return strKey == LanguageKey.FIXED_TOOL_EXT_KIN
				|| strKey == LanguageKey.EXTKIN_ROOT
				|| strKey == LanguageKey.EXTKIN_ROOT_NUM_ENTRY
				|| strKey == LanguageKey.EXTKIN_OFFSET
				|| strKey == LanguageKey.EXTKIN_OFFSET_NUM_ENTRY;
		}

		/// <summary>
		/// Writes one log entry with the parameters the text of eId lists.
		/// </summary>
		private bool WriteLog(string strLogKey, MessageHelper.LogMessages eId, string strKey)
		{
			System.Collections.ArrayList alParams = new System.Collections.ArrayList();
			System.Collections.ArrayList alIsDBKey = new System.Collections.ArrayList();
			BuildLogParameters(eId, strKey, alParams, alIsDBKey);
			return WriteLog(strLogKey, eId, (string[])alParams.ToArray(typeof(string)), (bool[])alIsDBKey.ToArray(typeof(bool)));
		}

		private bool WriteLog(string strLogKey, MessageHelper.LogMessages eId, string[] astrParams, bool[] abIsDBKey)
		{
			try
			{
				MessageHelper.WriteLog(strLogKey, eId, astrParams, abIsDBKey);
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(Messages.ErrorLoggingFailed, e.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Fills the parameters %1, %2, ... of a log text (see the comments of
		/// MessageHelper.LogMessages): numbers of the frames, "%1 %2" as translated label and
		/// number, then the new values.
		/// </summary>
		private void BuildLogParameters(MessageHelper.LogMessages eId, string strKey,
			System.Collections.ArrayList alParams, System.Collections.ArrayList alIsDBKey)
		{
			switch ((int)eId)
			{
				case (int)MessageHelper.LogMessages.TextActTool:		// Active Tool "Tool %1"
				case (int)MessageHelper.LogMessages.TextSetToolName:	// Working with "Tool %1"
					AddLogParameter(alParams, alIsDBKey, nToolNum.ToString(CultureInfo.InvariantCulture), false);
					break;

				case (int)MessageHelper.LogMessages.TextActBase:		// Active Base "Base %1"
				case (int)MessageHelper.LogMessages.TextSetBaseName:	// Working with "Base %1"
					AddLogParameter(alParams, alIsDBKey, nBaseNum.ToString(CultureInfo.InvariantCulture), false);
					break;

				case (int)MessageHelper.LogMessages.TextToolLoadData:	// "Tool %1" Mass %2 Inertia X %3 Y %4 Z %5
				case (int)MessageHelper.LogMessages.TextToolLoad:
					AddLogParameter(alParams, alIsDBKey, nToolNum.ToString(CultureInfo.InvariantCulture), false);
					AddLoadParameters(alParams, alIsDBKey);
					break;

				case (int)MessageHelper.LogMessages.TextSuppLoadData:	// "%1 %2" Mass %3 Inertia X %4 Y %5 Z %6
					AddLogParameter(alParams, alIsDBKey, LanguageKey.AXIS_NUM, true);
					AddLogParameter(alParams, alIsDBKey, nAxisNum.ToString(CultureInfo.InvariantCulture), false);
					AddLoadParameters(alParams, alIsDBKey);
					break;

				case (int)MessageHelper.LogMessages.TextToolXYZ4Point:	// "Tool %1" X %2 Y %3 Z %4
				case (int)MessageHelper.LogMessages.TextToolXYZRef:
					AddLogParameter(alParams, alIsDBKey, nToolNum.ToString(CultureInfo.InvariantCulture), false);
					AddValueParameters(alParams, alIsDBKey, 0, 3);
					break;

				case (int)MessageHelper.LogMessages.TextToolABC2Point:	// "Tool %1" A %2 B %3 C %4 (also ABC-World)
					AddLogParameter(alParams, alIsDBKey, nToolNum.ToString(CultureInfo.InvariantCulture), false);
					AddValueParameters(alParams, alIsDBKey, 3, 3);
					break;

				case (int)MessageHelper.LogMessages.TextToolNumEntry:	// %1 to "Tool %2" X %3 ... C %8
					AddLogParameter(alParams, alIsDBKey, (strKey != null) ? strKey : "", strKey != null);
					AddLogParameter(alParams, alIsDBKey, nToolNum.ToString(CultureInfo.InvariantCulture), false);
					AddValueParameters(alParams, alIsDBKey, 0, FRAME_VALUES);
					break;

				case (int)MessageHelper.LogMessages.TextBase3P:			// "Base %1" X %2 ... C %7
				case (int)MessageHelper.LogMessages.TextBaseIndirect:
				case (int)MessageHelper.LogMessages.TextBaseNumEntry:
				case (int)MessageHelper.LogMessages.TextFixedTool:
				case (int)MessageHelper.LogMessages.TextFixedToolNumEntry:
					AddLogParameter(alParams, alIsDBKey, nBaseNum.ToString(CultureInfo.InvariantCulture), false);
					AddValueParameters(alParams, alIsDBKey, 0, FRAME_VALUES);
					break;

				case (int)MessageHelper.LogMessages.TextWorkpieceDirect:	// "%1 %2" X %3 ... C %8
				case (int)MessageHelper.LogMessages.TextWorkpieceIndirect:
					AddLogParameter(alParams, alIsDBKey, LanguageKey.WORKPIECE_NUM, true);
					AddLogParameter(alParams, alIsDBKey, nToolNum.ToString(CultureInfo.InvariantCulture), false);
					AddValueParameters(alParams, alIsDBKey, 0, FRAME_VALUES);
					break;

				case (int)MessageHelper.LogMessages.TextFixedToolExtMachine:	// "%1 %2" X %3 ... C %8
					if (IsExtKinKey(strKey))
					{
						AddLogParameter(alParams, alIsDBKey, LanguageKey.EXT_KIN_NUM, true);
						AddLogParameter(alParams, alIsDBKey, (nMachineNum - 1).ToString(CultureInfo.InvariantCulture), false);
					}
					else
					{
						AddLogParameter(alParams, alIsDBKey, LanguageKey.FIXEDTOOL_NUM, true);
						AddLogParameter(alParams, alIsDBKey, nBaseNum.ToString(CultureInfo.InvariantCulture), false);
					}
					AddValueParameters(alParams, alIsDBKey, 0, FRAME_VALUES);
					break;

				case (int)MessageHelper.LogMessages.TextExtMachRoot:
					if (IsExtKinKey(strKey))
					{
						// TextExtKinRoot: "Machine %1" X %2 ... C %7
						AddLogParameter(alParams, alIsDBKey, nMachineNum.ToString(CultureInfo.InvariantCulture), false);
					}
					else
					{
						// TextExtMachRoot: "%1 %2" X %3 ... C %8
						AddLogParameter(alParams, alIsDBKey, LanguageKey.MACHINE_NUM, true);
						AddLogParameter(alParams, alIsDBKey, nMachineNum.ToString(CultureInfo.InvariantCulture), false);
					}
					AddValueParameters(alParams, alIsDBKey, 0, FRAME_VALUES);
					break;

				case (int)MessageHelper.LogMessages.TextExtMachOffset:	// "%1 %2" X %3 ... C %8 (also Ext.Kin.)
					if (IsExtKinKey(strKey))
					{
						AddLogParameter(alParams, alIsDBKey, LanguageKey.EXT_KIN_NUM, true);
						AddLogParameter(alParams, alIsDBKey, (nMachineNum - 1).ToString(CultureInfo.InvariantCulture), false);
					}
					else
					{
						AddLogParameter(alParams, alIsDBKey, LanguageKey.BASE_NUM, true);
						AddLogParameter(alParams, alIsDBKey, nBaseNum.ToString(CultureInfo.InvariantCulture), false);
					}
					AddValueParameters(alParams, alIsDBKey, 0, FRAME_VALUES);
					break;

				case (int)MessageHelper.LogMessages.TextMiscError:		// %1
					AddLogParameter(alParams, alIsDBKey, (strKey != null) ? strKey : "", false);
					break;

				default:
					// TextLinearTrack and the rest list no parameters
					break;
			}
		}

		private static void AddLogParameter(System.Collections.ArrayList alParams, System.Collections.ArrayList alIsDBKey,
			string strParam, bool bIsDBKey)
		{
			alParams.Add(strParam);
			alIsDBKey.Add(bIsDBKey);
		}

		private void AddValueParameters(System.Collections.ArrayList alParams, System.Collections.ArrayList alIsDBKey,
			int nFirst, int nCount)
		{
			for (int i = nFirst; i < nFirst + nCount; i++)
			{
				AddLogParameter(alParams, alIsDBKey, FormatLog(dNewData[i]), false);
			}
		}

		private void AddLoadParameters(System.Collections.ArrayList alParams, System.Collections.ArrayList alIsDBKey)
		{
			AddLogParameter(alParams, alIsDBKey, FormatLog(dMass), false);
			AddLogParameter(alParams, alIsDBKey, FormatLog(frLoadInertia.dFrValue[0]), false);
			AddLogParameter(alParams, alIsDBKey, FormatLog(frLoadInertia.dFrValue[1]), false);
			AddLogParameter(alParams, alIsDBKey, FormatLog(frLoadInertia.dFrValue[2]), false);
		}
		#endregion
	}
}
