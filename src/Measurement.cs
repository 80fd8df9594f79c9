/*
 * Hosts the measurement and calibration wizards as a plug-in and routes every user action to
 * whichever wizard is active. Show reads a menu key string from parameter[0], cancels the running
 * wizard if a key was given, and stores a new Method object in calibMethod. Soft keys, the Enter
 * key, OnAccept, the parameter key and language changes are then forwarded to that single object,
 * which reports back through the public Enable*, SetParamKey, SetNewSoftkeyBar and sizing helpers.
 * Registry and controller options are read on connection into flags the wizards query. Tolerances
 * and measurement points are read and written through UserConfigSerializer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BelneVel.PlugIn;
using BelneVel.KRCModel;
using BelneVel.KRCModel.KeyBar;
using BelneVel.KRCModel.Commands;
using BelneVel.KRCModel.Robot;
using BelneVel.KRCModel.Robot.Interpreter;
using BelneVel.Measurement.Methods.MethodSetCurrentTool;
using BelneVel.Measurement.Methods.MethodToolDefinition;
using BelneVel.Measurement.Methods.MethodToolXYZ4Point;
using BelneVel.Measurement.Methods.MethodToolXYZRef;
using BelneVel.Measurement.Methods.MethodToolXYZCalPlate;
using BelneVel.Measurement.Methods.MethodToolABC2P;
using BelneVel.Measurement.Methods.MethodToolABCWorld;
using BelneVel.Measurement.Methods.MethodToolABCCalPlate;
using BelneVel.Measurement.Methods.MethodToolNumEntry;
using BelneVel.Measurement.Methods.MethodToolLoad;
using BelneVel.Measurement.Methods.MethodBase3Point;
using BelneVel.Measurement.Methods.MethodBaseIndirect;
using BelneVel.Measurement.Methods.MethodBaseNumEntry;
using BelneVel.Measurement.Methods.MethodWorkpieceDirect;
using BelneVel.Measurement.Methods.MethodWorkpieceIndirect;
using BelneVel.Measurement.Methods.MethodFixedTool;
using BelneVel.Measurement.Methods.MethodFixedToolExtMach;
using BelneVel.Measurement.Methods.MethodFixedToolNumEntry;
using BelneVel.Measurement.Methods.MethodExtMachRoot;
using BelneVel.Measurement.Methods.MethodExtMachRootNumEntry;
using BelneVel.Measurement.Methods.MethodExtMachOffset;
using BelneVel.Measurement.Methods.MethodExtMachOffsetNumEntry;
using BelneVel.Measurement.Methods.MethodLinearTrack;
using BelneVel.Measurement.Methods.MethodLinearTrackNumEntry;
using BelneVel.Measurement.Methods.MethodSuppLoad;
using BelneVel.Measurement.Methods.MethodMeasPoints;
using BelneVel.Measurement.Methods.MethodTolerances;
using BelneVel.Measurement.Methods.MethodToolConfig;
using BelneVel.Measurement.Methods.MethodNotSupported;
using BelneVel.Measurement.Methods.MethodUpdatePoints;
using Microsoft.Win32;

namespace BelneVel.Measurement
{
	/// <summary>
	/// Places the plug-in in the edit area, owning the left area, with a command bar limited to
	/// soft keys.
	/// </summary>
	[PlugInPlacement(DispPlacement.EDIT_AREA,DisplayMode=DispMode.OwnsLeftArea, CommandBarMode=CmdBarMode.SK_ONLY)]
	public class Measurement : PlugInBase
	{
		//////////////////////////////////////////////////////////////////////
		// Definitions
		//////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Describes the calibration without orientation (for example X,Y,Z = 0).
		/// </summary>
		 public const int WithoutOrientation=0;
		/// <summary>
		/// Describes the calibration includes frame orientation (for example A,B,C = 0).
		/// </summary>
		public const int WithOrientation=1;

		/// <summary>
		/// Menu keys arrive as strings in parameter[0] of Show, which switches on these values.
		/// </summary>
		private const string SET_CURRENT_TOOL = "10";
		/// <summary>
		/// Show matches these by exact string equality, so the numeric order of the values has no
		/// effect; for example TOOL_XYZ_CAL_PLATE is "26" while TOOL_ABC_2POINT is "22".
		/// </summary>
		private const string TOOL_TYPES = "15";
		private const string BASE_TYPES = "16";
		private const string TOOL_XYZ_4POINT = "20";
		private const string TOOL_XYZ_REF = "21";
		private const string TOOL_XYZ_CAL_PLATE = "26";
		private const string TOOL_ABC_2POINT = "22";
		private const string TOOL_ABC_WORLD = "23";
		private const string TOOL_ABC_CAL_PLATE = "27";
		private const string TOOL_NUM_ENTRY = "24";
		private const string TOOL_LOAD = "25";
		private const string BASE_3POINT = "30";
		private const string BASE_INDIRECT = "31";
		private const string BASE_NUM_ENTRY = "32";
		private const string FT_WORKPIECE_DIR = "40";
		private const string FT_WORKPIECE_IND = "41";
		private const string FT_TOOL = "42";
		private const string FT_OFFSET_EXT_MACH = "43";
		private const string FT_NUM_ENTRY = "44";
		private const string MACH_ROOT = "50";
		private const string MACH_ROOT_NUM_ENTRY = "51";
		private const string MACH_OFFSET = "52";
		private const string MACH_OFFSET_NUM_ENTRY = "53";
		private const string LINEAR_TRACK = "54";
		private const string LINEAR_TRACK_NUM_ENTRY = "55";
		private const string SUPP_LOAD = "60";
		private const string TOOL_POINTS = "70";
		private const string BASE_POINTS = "71";
		private const string MACH_POINTS = "72";
		private const string TOLERANCES = "80";
		private const string TOOL_CONFIG = "90";
		
	    /// <summary>
	    /// Soft key bar identifiers are static readonly rather than const, so callers read the
	    /// current value at run time instead of having the literal compiled into them.
	    /// </summary>
	    public static readonly string SK_BACK_CONTINUE_CANCEL = "skMain"; 
		public static readonly string SK_ORI_LOAD_PTS_BACK_SAVE_CANCEL="skFinishToolLoc"; 
		public static readonly string SK_CALPLATEORI_LOAD_PTS_BACK_SAVE_CANCEL="skFinishCalPlateLoc";
	    public static readonly string SK_LOAD_PTS_BACK_SAVE_CANCEL="skFinishToolOri";  
		public static readonly string SK_LOAD_BACK_SAVE_CANCEL = "skFinishToolNum";
		public static readonly string SK_BACK_SAVE_CANCEL = "skFinish";           
		public static readonly string SK_MEASURE_BACK_CONTINUE_CANCEL = "skMeasure";  
		public static readonly string SK_SAVE_CANCEL = "skSaveCancel";              
		public static readonly string SK_EXTTOOL_TOOL_OK_CANCEL="skSetCurTool";            
		public static readonly string SK_MEASURE_MOVETO_BACK_CONTINUE_CANCEL="skMeasureMove";   
		public static readonly string SK_DEFAULT_BACK_SAVE_CANCEL="skInputLoad";          
		public static readonly string SK_PTS_BACK_SAVE_CANCEL = "skFinishBase";              
		public static readonly string SK_CLOSE = "skClose";                    
		public static readonly string SK_DEFAULT_OK_CANCEL="skTolerances";      
		public static readonly string SK_NAME_OK_CANCEL="skToolDef";                    
		public static readonly string SK_CANCEL="skCancelOnly";                   
		
		/// <summary>
		/// Explicit byte values; GetCustomer sets the field to the first value unless the registry
		/// selects the second.
		/// </summary>
		public enum Customers : byte
		{
			LANDALIA=1,
			VW=2
		};
		/// <summary>
		/// Soft key command ids; InitPlugIn casts each one to short to register its handler, and
		/// Save and OK both go to OnSkSave.
		/// </summary>
		public enum Sk : byte
		{
			Continue=1,
			Back=2,
			Cancel=3,
			Save=4,
			MeasurePoint=5,
			OK=6,
			MoveToPoint = 7,
			MeasPoints = 20,
			ABC2Point=21,
			ABCWorld =22,
			ToolLoad=23,
			DefaultLoad=24,
			DefaultTol=25,
			ChangeName=26,
			ABCCalPlate=27,
			SetIPOtoTCP=30,
			SetIPOtoBase=31,
		}
		//////////////////////////////////////////////////////////////////////
		// Variables
		//////////////////////////////////////////////////////////////////////

		///<InitCode>
		private System.ComponentModel.Container components = null;

		///</InitCode>

		///<Variables>
		private Method calibMethod=null;
		/// <summary>
		/// Mirrors the last EnableSkContinue call; OnAccept reads it to decide whether Enter
		/// advances the wizard.
		/// </summary>
		private bool bIsContinueEnabled=false;
		/// <summary>
		/// Stored by EnableSkBack and only returned by IsSkBackEnabled.
		/// </summary>
		private bool bIsSkBackEnabled=false;
		
		/// <summary>
		/// Starts at the default customer; GetCustomer resets it on every connection.
		/// </summary>
		private Customers Customer=Customers.LANDALIA;
		
		/// <summary>
		/// These four flags are reset by each GetCROptions call before the registry and the
		/// controller are read, so a failed read leaves the defaults set in that call.
		/// </summary>
		private bool bRobotToRobotEnabled = false;
		private bool bFrameOnRobotEnabled = false;
		/// <summary>
		/// True by default and cleared only when the Robot-to-Robot option is "1".
		/// </summary>
		private bool bEKOnly = true;
		private bool bCollisionAvoidance = false;

		/// <summary>
		/// Axis labels stay empty until OnNewLanguage fills them from the language database.
		/// </summary>
		public string strLabelPosX  	 = "";
		public string strLabelPosY       = "";
		public string strLabelPosZ       = "";
		public string strLabelOriA       = "";
		public string strLabelOriB       = "";
		public string strLabelOriC       = "";

		///</Variables>

		///<Properties>
		public bool IsEKOnly
		{
			// The properties below are read-only views of the option flags that GetCROptions
			// fills.
			get {return bEKOnly;}
		}
		public bool IsRobotToRobotEnabled
		{
			get {return bRobotToRobotEnabled;}
		}
		public bool IsFrameOnRobotEnabled
		{
			get {return bFrameOnRobotEnabled;}
		}
		public bool IsCollisionAvoidanceEnabled
		{
			get {return bCollisionAvoidance;}
		}
		///</Properties>
		//////////////////////////////////////////////////////////////////////
		// Constructor
		//////////////////////////////////////////////////////////////////////
		///<Constructor>
		public Measurement(DispMode dispMode, BelneVel.PlugIn.CmdBarMode cmdMode) : base(dispMode , cmdMode)
		{
			//
			// Designer-Unterstützung erforderlich
			//
			InitializeComponent();
			// Runs after InitializeComponent, so the command map and parameter key are set up on
			// an already laid-out control.
			InitPlugIn();
		}
		public Measurement():base()
		{
			InitializeComponent();
			// Same order as the other constructor: layout first, then command map and parameter
			// key.
			InitPlugIn();
		}

		///</Constructor>

		///<Dispose>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose; the base class is
			// always called.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		///</Dispose>

		internal static IRobot Robot
		{
			get
			{
				// Null until OnConnection has run.
				return robot;
			}
		}
		/// <summary>
		/// Static, so every instance shares the robot object fetched by the most recent
		/// OnConnection.
		/// </summary>
		private static IRobot robot;
		// called, when the plug-in is started
		private void InitPlugIn() 
		{
			// No wizard is active until Show selects one.
			calibMethod=null; 

			// Each entry binds an Sk value to its handler; a key whose value has no entry here
			// gets no handler from this map.
			this.SetCommandMap(new CommandItem[] { 
													 new CommandItem((short)Measurement.Sk.Continue, new CommandItem.CommandDelegate (OnSkContinue) ),
													 new CommandItem((short)Measurement.Sk.Back, new CommandItem.CommandDelegate (OnSkBack) ),
													 new CommandItem((short)Measurement.Sk.Save, new CommandItem.CommandDelegate (OnSkSave) ),
													 new CommandItem((short)Measurement.Sk.OK, new CommandItem.CommandDelegate (OnSkSave) ),
													 new CommandItem((short)Measurement.Sk.MeasurePoint, new CommandItem.CommandDelegate (OnSkMeasure) ),													 
													 new CommandItem((short)Measurement.Sk.MoveToPoint, new CommandItem.CommandDelegate (OnSkMoveToPoint) ),
													 new CommandItem((short)Measurement.Sk.MeasPoints, new CommandItem.CommandDelegate (OnSkMeasPoints) ),
													 new CommandItem((short)Measurement.Sk.ABC2Point, new CommandItem.CommandDelegate (OnSkABC2Point) ),
													 new CommandItem((short)Measurement.Sk.ABCWorld, new CommandItem.CommandDelegate (OnSkABCWorld) ),
													 new CommandItem((short)Measurement.Sk.ToolLoad, new CommandItem.CommandDelegate (OnSkToolLoad) ),
													 new CommandItem((short)Measurement.Sk.SetIPOtoTCP, new CommandItem.CommandDelegate (OnSkSetIPOTCP) ),
													 new CommandItem((short)Measurement.Sk.SetIPOtoBase, new CommandItem.CommandDelegate (OnSkSetIPOBase) ),
													 new CommandItem((short)Measurement.Sk.DefaultLoad, new CommandItem.CommandDelegate (OnSkDefaultLoad) ),
													 new CommandItem((short)Measurement.Sk.DefaultTol, new CommandItem.CommandDelegate (OnSkDefaultTol) ),
													 new CommandItem((short)Measurement.Sk.ChangeName, new CommandItem.CommandDelegate (OnSkChangeName) ),
													 new CommandItem((short)Measurement.Sk.ABCCalPlate, new CommandItem.CommandDelegate (OnSkABCCalPlate) )
												 } );

			// initialize ParamKey
			InitParamKey();

		}

		protected override void OnConnection()
		{
			base.OnConnection();
			

			// Set before the option reads below, so messages sent later go through the connected
			// model.
			MessageHelper.KrcModel = krcModel;

			// The robot must be fetched before GetCROptions, which reads the $COLLISAVOID variable
			// through Robot.
			robot = (IRobot) krcModel.GetService(typeof(IRobot)); //hier wird das Robotobjekt durch die Krcmodel Funktion GetService geholt
			// initialize DHCustomer from registry			
			GetCustomer();
			// A failure in either reader is swallowed inside it, so connecting never throws from
			// here.
			GetCROptions();
			
		}

		#region CustomerHandling
		/// <summary>
		/// Only the exact value "VW" selects VW. A missing key, a missing value
		/// (GetValue returns the "LANDALIA" default), another value or any exception keeps
		/// LANDALIA.
		/// </summary>
		private void GetCustomer()
		{
			try
			{
				// Reset first so that a second call, after the registry value has changed, does
				// not keep the earlier choice.
				Customer = Customers.LANDALIA;
				RegistryKey reg = Registry.LocalMachine;
				using (reg = reg.OpenSubKey( @"SOFTWARE\LANDALIA Roboter GmbH\Version\" ))
				if (reg != null)
				{
					// The key must match exactly with an ordinal-style comparison, so a lower-case
					// or padded value keeps the default.
					string s = reg.GetValue("Customer", "LANDALIA").ToString();
					if( s.CompareTo("VW")==0 )
						Customer = Customers.VW;					
				}
			}
			catch(Exception){}
		}

		/// <summary>
		/// True only when GetCustomer or the unit test setter selected the second Customers value.
		/// </summary>
		public bool IsCustomerVW()
		{
			if(Customer==Customers.VW)
				return true;
			return false;
		}
		#endregion

		#region CROptions
		/// <summary>
		/// Reads the cross-robot options from the registry and collision avoidance from the
		/// controller. Each option is enabled only by the exact string "1"; a missing value falls
		/// back to "0".
		/// </summary>
		private void GetCROptions()
		{
			try
			{
				bRobotToRobotEnabled = false;
				bFrameOnRobotEnabled = false;
				bEKOnly = true;
				bCollisionAvoidance = false;
				RegistryKey reg = Registry.LocalMachine;
				using (reg = reg.OpenSubKey( @"Software\LANDALIA Roboter GmbH\Options\Tool" ))
				if (reg != null)
				{
					// Enabling robot-to-robot is the only way bEKOnly becomes false.
					string s = reg.GetValue("Robot-to-Robot", "0").ToString();
					if( s=="1")
					{	
						bRobotToRobotEnabled = true;
						bEKOnly = false;
					}
					s = reg.GetValue("Frame-on-Robot", "0").ToString();
					if (s == "1")
						bFrameOnRobotEnabled = true;						
				}
				// Read even when the registry key is missing; if Robot is null or the variable
				// read throws, the catch keeps bCollisionAvoidance at false while the registry
				// flags keep the values already read.
				bCollisionAvoidance = Robot.KRLVariables["$COLLISAVOID"].ConvertToBoolean(true);
			}
			catch(Exception){}
		}
		/// <summary>
		/// Same value as the IsCollisionAvoidanceEnabled property.
		/// </summary>
		public bool IsCollisionAvoidance()
		{
			return bCollisionAvoidance;
	
		}
#endregion 

		/// <summary>
		/// True only when the DirectionZ value is exactly "1". If the key is missing, false is
		/// returned; if the value is missing, GetValue returns null, ToString throws, and the catch
		/// also leads to false.
		/// </summary>
		public bool IsZToolDirectionAvailable()
		{
			try
			{
				RegistryKey reg = Registry.LocalMachine;
				using (reg = reg.OpenSubKey( @"SOFTWARE\LANDALIA Roboter GmbH\LANDALIA BOF\OCX Control's\Tool" ))
				if (reg != null)
				{
					string s = reg.GetValue("DirectionZ").ToString();
					if( s.CompareTo("1")==0 )
						return true;
				}
			}
			catch(Exception){}
			return false;
		}

		public void SetSize(Size size)
		{
			// The second argument is passed as true here and in every other SetPreferedSize call
			// in this class.
			SetPreferedSize( size, true);
		}

		public void ResetSize()
		{
			// Same 240 by 328 size that InitializeComponent and Show use.
			SetPreferedSize( new Size(240,328), true);
		}

		// Overriden from PlugIn - called each time when this one is started from e.g. the interpreter
		//				  (the program calls an asynchron function in the robot controller shape the program and the plug-in
		//				   will work simultanously)
		//				   By checking the given parameters in the array the corresponding method will be
		//				   called.
		public override void Show(object[] parameter)
		{
			// Restores the default size each time, undoing a wider size set for the load wizard.
			SetPreferedSize( new Size(240,328), true);
			// A running wizard is cancelled only when a new menu key is given; its return value is
			// ignored, and calibMethod is overwritten below in any case.
			if (calibMethod != null && parameter[0]!=null) 
				calibMethod.OnCancel();

			// A null key matches no case, so it falls through to default and starts
			// MethodNotSupported.
			string strMenuKey=(String) parameter[0];
			
			switch(strMenuKey)
			{
				case SET_CURRENT_TOOL:
					OnMenuKeySetCurrentTool(null);
					break;
				case TOOL_TYPES:
					// The same definition wizard serves both tool and base menu entries, told
					// apart by the MeasureThing argument; OnMenuKeyPoints works the same way for
					// three kinds.
					OnMenuKeyToolDefinition(null, MeasureThing.Tool);
					break;
				case BASE_TYPES:
					OnMenuKeyToolDefinition(null, MeasureThing.Base);
					break;
				case TOOL_XYZ_4POINT:
					OnMenuKeyToolXYZ4Point(null);
					break;
				case TOOL_XYZ_REF:
					OnMenuKeyToolXYZRef(null);
					break;
				case TOOL_XYZ_CAL_PLATE:
					OnMenuKeyToolXYZCalPlate(null);
					break;
				case TOOL_ABC_2POINT:
					OnMenuKeyToolABC2P(null);
					break;
				case TOOL_ABC_WORLD:
					OnMenuKeyToolABCWorld(null);
					break;
				case TOOL_ABC_CAL_PLATE:
					OnMenuKeyToolABCCalPlate(null);
					break;
				case TOOL_NUM_ENTRY:
					OnMenuKeyToolNumEntry(null);
					break;
				case TOOL_LOAD:
					OnMenuKeyToolLoad(null);
					break;
				case BASE_3POINT:
					OnMenuKeyBase3Point(null);
					break;
				case BASE_INDIRECT:
					OnMenuKeyBaseIndirect(null);
					break;
				case BASE_NUM_ENTRY:
					OnMenuKeyBaseNumEntry(null);
					break;
				case FT_WORKPIECE_DIR:
					OnMenuKeyFixedToolWorkpieceDirect(null);
					break;
				case FT_WORKPIECE_IND:
					OnMenuKeyFixedToolWorkpieceIndirect(null);
					break;
				case FT_TOOL:
					OnMenuKeyFixedToolTool(null);
					break;
				case FT_OFFSET_EXT_MACH:
					OnMenuKeyFixedToolOffsetExtMach(null);
					break;
				case FT_NUM_ENTRY:
					OnMenuKeyFixedToolNumEntry(null);
					break;
				case MACH_ROOT:
					OnMenuKeyMachineRoot(null);
					break;
				case MACH_ROOT_NUM_ENTRY:
					OnMenuKeyMachineRootNumEntry(null);
					break;
				case MACH_OFFSET:
					OnMenuKeyMachineOffset(null);
					break;
				case MACH_OFFSET_NUM_ENTRY:
					OnMenuKeyMachineOffsetNumEntry(null);
					break;
				case LINEAR_TRACK:
					OnMenuKeyLinearTrack(null);
					break;
				case LINEAR_TRACK_NUM_ENTRY:
					OnMenuKeyLinearTrackNumEntry(null);
					break;
				case SUPP_LOAD:
					OnMenuKeySuppLoad(null);
					break;
				case TOOL_POINTS:
					OnMenuKeyPoints(null, MeasureThing.Tool);
					break;
				case BASE_POINTS:
					OnMenuKeyPoints(null, MeasureThing.Base);
					break;
				case MACH_POINTS:
					OnMenuKeyPoints(null, MeasureThing.Machine);
					break;
				case TOLERANCES:
                    OnMenuKeyTolerances(null);
					break;
				case TOOL_CONFIG:
					OnMenuKeyToolConfig(null);
					break;
				default: 
					OnMenuKeyNotSupported(null);
					break;
			}
			
			// Forces a layout pass with the new wizard's controls before the base class displays
			// the plug-in.
			this.SuspendLayout();
			this.ResumeLayout (true);

			// Passes the original parameter array on to the base class unchanged.
			base.Show(parameter);
		}
		//////////////////////////////////////////////////////////////////////
		// Command Callback (checking command map --> Tool / Base / Frame)
		//////////////////////////////////////////////////////////////////////
		///<OnMenuKeyEventHandler>
		private void OnMenuKeySetCurrentTool ( object[] args )	
		{
			// Each menu handler replaces calibMethod without cancelling it; Show has already
			// cancelled the old one when a key was given.
			calibMethod= new MethodSetCurrentTool(this);
		}

		private void OnMenuKeyToolDefinition ( object[] args, MeasureThing type )	
		{
			calibMethod= new MethodToolDefinition(this, type);
		}

		private void OnMenuKeyToolXYZ4Point ( object[] args )	
		{
			calibMethod= new MethodToolXYZ4Point(this);
		}

		private void OnMenuKeyToolXYZRef ( object[] args )	
		{
			calibMethod= new MethodToolXYZRef(this);
		}
		private void OnMenuKeyToolXYZCalPlate ( object[] args )	
		{
			calibMethod= new MethodToolXYZCalPlate(this);
		}

		private void OnMenuKeyToolABC2P ( object[] args )	
		{
			// The trailing 0 is the tool number; the soft key variants below pass the number taken
			// from the wizard being left instead.
			calibMethod= new MethodToolABC2P(this, 0);
		}

		private void OnMenuKeyToolABCWorld ( object[] args )	
		{
			calibMethod= new MethodToolABCWorld(this, 0);
		}

		private void OnMenuKeyToolABCCalPlate ( object[] args )	
		{
			calibMethod= new MethodToolABCCalPlate(this, 0);
		}

		private void OnMenuKeyToolNumEntry ( object[] args )	
		{
			calibMethod= new MethodToolNumEntry(this);
		}

		private void OnMenuKeyToolLoad ( object[] args )	
		{
			calibMethod= new MethodToolLoad(this, 0);
		}

		private void OnMenuKeyBase3Point ( object[] args )	
		{
			calibMethod= new MethodBase3Point(this);
		}

		private void OnMenuKeyBaseIndirect ( object[] args )	
		{
			calibMethod= new MethodBaseIndirect(this);
		}

		private void OnMenuKeyBaseNumEntry ( object[] args )	
		{
			calibMethod= new MethodBaseNumEntry(this);
		}

		private void OnMenuKeyFixedToolWorkpieceDirect ( object[] args )	
		{
			calibMethod= new MethodWorkpieceDirect(this);
		}

		private void OnMenuKeyFixedToolWorkpieceIndirect ( object[] args )	
		{
			calibMethod= new MethodWorkpieceIndirect(this);
		}

		private void OnMenuKeyFixedToolTool ( object[] args )	
		{
			calibMethod= new MethodFixedTool(this);
		}

		private void OnMenuKeyFixedToolOffsetExtMach ( object[] args )	
		{
			// The external-machine and offset wizards re-read the cross-robot options first, so
			// registry changes made since connecting are used.
			GetCROptions();
			calibMethod= new MethodFixedToolExtMach(this);
		}

		private void OnMenuKeyFixedToolNumEntry ( object[] args )	
		{
			calibMethod= new MethodFixedToolNumEntry(this);
		}

		private void OnMenuKeyMachineRoot ( object[] args )	
		{
			GetCROptions();	
			calibMethod= new MethodExtMachRoot(this);
		}

		private void OnMenuKeyMachineRootNumEntry ( object[] args )	
		{
			GetCROptions();			
			calibMethod= new MethodExtMachRootNumEntry(this);
		}

		private void OnMenuKeyMachineOffset ( object[] args )	
		{
			GetCROptions();			
			calibMethod= new MethodExtMachOffset(this);
		}

		private void OnMenuKeyMachineOffsetNumEntry ( object[] args )	
		{
			GetCROptions();
			calibMethod= new MethodExtMachOffsetNumEntry(this);
		}

		private void OnMenuKeyLinearTrack ( object[] args )	
		{
			calibMethod= new MethodLinearTrack(this);
		}

		private void OnMenuKeyLinearTrackNumEntry ( object[] args )	
		{
			calibMethod= new MethodLinearTrackNumEntry(this);
		}

		private void OnMenuKeySuppLoad ( object[] args )	
		{
			calibMethod= new MethodSuppLoad(this);
		}

		private void OnMenuKeyPoints ( object[] args, MeasureThing type )	
		{
			calibMethod= new MethodMeasPoints(this, type);
		}

		private void OnMenuKeyTolerances ( object[] args )	
		{
            calibMethod= new MethodTolerances(this);
		}

		private void OnMenuKeyToolConfig ( object[] args )	
		{
			calibMethod= new MethodToolConfig(this);
		}
		
		private void OnMenuKeyNotSupported ( object[] args )	
		{
			calibMethod= new MethodNotSupported(this);
		}
		#region CommandCallbacks
		private void OnSkContinue ( object[] args )	
		{
			// Every soft key handler below ignores the key when no wizard is active.
			if (calibMethod != null)
				calibMethod.OnContinue();
		}

		public void OnSkBack ( object[] args )	
		{
			if (calibMethod != null)			
				calibMethod.OnBack();
		}
		/// <summary>
		/// The active wizard can refuse to close: only when its OnCancel returns true is the base
		/// cancel run and the wizard dropped. With no wizard, nothing happens.
		/// </summary>
		protected override void OnCancel()
		{
			if (calibMethod!=null && calibMethod.OnCancel())
			{
				base.OnCancel();
				calibMethod = null;
			}
		}

		/// <summary>
		/// Saves through the wizard; only when OnFinish returns true is the wizard cancelled, the
		/// plug-in closed and calibMethod cleared. On false the wizard stays open.
		/// </summary>
		private void OnSkSave ( object[] args )	
		{
			if (calibMethod!=null && calibMethod.OnFinish())
			{
				calibMethod.OnCancel();
				base.OnCancel();
				calibMethod = null;
			}
		}

		private void OnSkMeasure ( object[] args )	
		{
			if (calibMethod!=null)
				calibMethod.OnMeasure();	
		}

		private void OnSkMoveToPoint ( object[] args )	
		{
			if (calibMethod!=null)
				calibMethod.OnMoveToPoint();
		}
		private void OnSkMeasPoints ( object[] args )	
		{
			if (calibMethod!=null)
				calibMethod.OnMeasPoints();
		}

		private void OnSkABC2Point ( object[] args )	
		{
			// The tool number is read before OnSkSave, because a successful save sets calibMethod
			// to null; with no wizard the number stays 0.
			int nNumber=0;
			if (calibMethod!=null)
				nNumber= calibMethod.GetToolNumber();
			OnSkSave(args);
			// Runs whether or not the save succeeded, so the orientation wizard always replaces
			// the previous one and carries over its tool number.
			calibMethod= new MethodToolABC2P(this, nNumber);
			this.SuspendLayout();
			this.ResumeLayout (true);
			// Calls base.Show directly, skipping this class's Show, which would otherwise cancel
			// the wizard just created and build another from the key.
			base.Show(new Object[] {TOOL_ABC_2POINT});
		}

		/// <summary>
		/// Same sequence as OnSkABC2Point: keep the tool number, save, start the world orientation
		/// wizard and show it through base.Show.
		/// </summary>
		private void OnSkABCWorld ( object[] args )	
		{
			int nNumber=0;
			if (calibMethod!=null)
				nNumber=calibMethod.GetToolNumber();
			OnSkSave(args);
			calibMethod= new MethodToolABCWorld(this, nNumber);
			this.SuspendLayout();
			this.ResumeLayout (true);
			base.Show(new Object[] {TOOL_ABC_WORLD});
		}

		/// <summary>
		/// Same sequence as OnSkABC2Point, for the calibration plate orientation wizard.
		/// </summary>
		private void OnSkABCCalPlate ( object[] args )	
		{
			int nNumber=0;
			if (calibMethod!=null)
				nNumber=calibMethod.GetToolNumber();
			OnSkSave(args);
			calibMethod= new MethodToolABCCalPlate(this, nNumber);
			this.SuspendLayout();
			this.ResumeLayout (true);
			base.Show(new Object[] {TOOL_ABC_CAL_PLATE});
		}

		private void OnSkToolLoad ( object[] args )	
		{
			int nNumber=0;
			if (calibMethod!=null)
				nNumber=calibMethod.GetToolNumber();
			OnSkSave(args);
			calibMethod= new MethodToolLoad(this, nNumber);
			this.SuspendLayout();
			this.ResumeLayout (true);
			
			base.Show(new Object[] {TOOL_LOAD});
			// Widened to 376 by 328 after base.Show; the next call to this class's Show restores
			// 240 by 328.
			this.SetSize(new Size(376,328));
			
		}

		private void OnSkSetIPOTCP ( object[] args )	
		{
			if (calibMethod!=null)
				calibMethod.OnSetIPOTCP();
		}

		private void OnSkSetIPOBase ( object[] args )	
		{
			if (calibMethod!=null)
				calibMethod.OnSetIPOBase();
		}

		private void OnSkDefaultLoad ( object[] args )	
		{
			if (calibMethod!=null)
				calibMethod.OnDefaultLoad();
		}

		private void OnSkDefaultTol ( object[] args )	
		{
			if (calibMethod!=null)
				calibMethod.OnDefaultTolerances();
		}

		private void OnSkChangeName ( object[] args )	
		{
			if (calibMethod!=null)
				calibMethod.OnChangeName();
		}
		#endregion

		/// <summary>
		/// Gives wizards a public way to run the OnCancel logic, including its veto.
		/// </summary>
		public void cancelMethod()
		{
			OnCancel();
		}

		public void startPointUpdate(MeasuredData measData)
		{
			// Cancels the current wizard first; if it refuses, calibMethod is still replaced by
			// the point update wizard.
			OnCancel();
			calibMethod= new MethodUpdatePoints(this, measData);
			this.SuspendLayout();
			this.ResumeLayout (true);
			// base.Show is used so the wizard just created is not replaced by the menu switch in
			// this class's Show.
			base.Show(new Object[] {LINEAR_TRACK});
		}

		protected override void OnNewLanguage() 
		{
			base.OnNewLanguage ();
			// Labels are refreshed before the wizard is told, so the wizard can use the new axis
			// labels.
			this.Text = GetLanguageString(LanguageKey.MEASUREMENT); 
			this.strLabelPosX  	 = GetLanguageString(LanguageKey.X);
			this.strLabelPosY    = GetLanguageString(LanguageKey.Y);
			this.strLabelPosZ    = GetLanguageString(LanguageKey.Z);
			this.strLabelOriA    = GetLanguageString(LanguageKey.A);
			this.strLabelOriB    = GetLanguageString(LanguageKey.B);
			this.strLabelOriC    = GetLanguageString(LanguageKey.C);

			if (calibMethod!=null)
				calibMethod.OnNewLanguage();

		}

		/// <summary>
		/// Without a connected model, the key itself is returned, so text shown before connection
		/// is the raw key.
		/// </summary>
		public string GetLanguageString(string strDBKey)
		{
			if(krcModel==null)
				return strDBKey;
			return krcModel.Language.GetLanguageString("Measurement", strDBKey);
		}
		/// <summary>
		/// Same fallback as above; the parameters are only used once a model is connected.
		/// </summary>
		public string GetLanguageString(string strDBKey, string[] parameter)
		{
			if(krcModel==null)
				return strDBKey;
			return krcModel.Language.GetLanguageString("Measurement", strDBKey, parameter);
		}

		/// <summary>
		/// Looks up the key in the SoftKeyBar section instead of the Measurement section.
		/// </summary>
		public string GetLanguageSoftkeyString(string strDBKey)
		{
			if(krcModel==null)
				return strDBKey;
			return krcModel.Language.GetLanguageString("SoftKeyBar", strDBKey);
		}

		public bool IsExpertMode()
		{
			if(krcModel.UserMode==KRCModelUserMode.EXPERT)
				return true;
			else
				return false;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// Measurement
			// 
			this.BackColor = System.Drawing.Color.LightGray;
			this.Name = "Measurement";
			this.Size = new System.Drawing.Size(240, 328);
			this.ResumeLayout(false);

		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Returning true marks Return as handled, so the base dialog processing never sees it
			// while the wizard asks to ignore Enter.
			if ( keyData == Keys.Return && calibMethod != null && calibMethod.ignoreEnterKey())
			{
				return true;
			}
			return base.ProcessDialogKey (keyData);
		}
		protected override void OnAccept()
		{
			// Enter in the last wizard state saves exactly like OnSkSave; in earlier states it
			// continues only if the continue key is currently enabled.
			if (calibMethod !=null && calibMethod.isLastState())           
			{
				if (calibMethod!=null && calibMethod.OnFinish())
				{
					calibMethod.OnCancel();
					base.OnCancel();
					calibMethod = null;
				}
			}
			else if (bIsContinueEnabled == true)
			{
				calibMethod.OnContinue();
			}
			
		}
		public void SetNewSoftkeyBar(string skName)
		{
			// Forwards one of the SK_ bar names to the base class.
			SetSoftKeyBar(skName);
		}

		#region EnablingSoftkeys
		public void EnableSkContinue(bool bEnable)
		{
			// The flag is stored even without a model, so OnAccept follows the wizard's request
			// before connection too.
			bIsContinueEnabled = bEnable;
			if (krcModel!=null)
				krcModel.Commands.EnableButton(this, new EnableButtonEventArgs("CONTINUE_MEASURE", bEnable));
		}

		public bool IsSkContinueEnabled()
		{
			return bIsContinueEnabled;
		}

		public void EnableSkBack(bool bEnable)
		{
			// The state is stored even when no model is connected.
			bIsSkBackEnabled = bEnable;
			if (krcModel!=null)
				krcModel.Commands.EnableButton(this, new EnableButtonEventArgs("BACK_MEASURE", bEnable));
		}

		public bool IsSkBackEnabled()
		{
			return bIsSkBackEnabled;
		}

		/// <summary>
		/// No flag is kept for Save; only the button itself is enabled or disabled.
		/// </summary>
		public void EnableSkSave(bool bEnable)
		{
			if (krcModel!=null)
				krcModel.Commands.EnableButton(this, new EnableButtonEventArgs("SAVE_MEASURE", bEnable));
		}
		#endregion
		#region ParameterKeyBar 
		// init Param key
		private void InitParamKey()
		{
#region Parameter Key Bar
			
            // Slot 4 of the parameter key bar is the only one this class creates; its increment
            // events go to OnIncParam.
            this.thisPlugInDisplay.ParamKeyBar[4] = new ParamKeyButton();
            this.thisPlugInDisplay.ParamKeyBar[4].Text = "";
            this.thisPlugInDisplay.ParamKeyBar[4].Increment += 
				new IncrementEventHandler(OnIncParam);
            this.thisPlugInDisplay.ParamKeyBar[4].Enabled = false;

#endregion

			// Immediately labels and enables the key with value "1"; before connection the label
			// is the raw PK_T key text.
			SetParamKey(GetLanguageString(LanguageKey.PK_T), "1");


		}
		/// <summary>
		/// Sets the label and value and always enables the key; DisableParamKey is the reverse and
		/// clears both texts.
		/// </summary>
		public void SetParamKey(string strLabel, string strValue)
		{
			this.thisPlugInDisplay.ParamKeyBar[4].Text  = strLabel;
			this.thisPlugInDisplay.ParamKeyBar[4].Value = strValue;
			this.thisPlugInDisplay.ParamKeyBar[4].Enabled = true;
		}
		public void DisableParamKey()
		{
			this.thisPlugInDisplay.ParamKeyBar[4].Text  = "";
			this.thisPlugInDisplay.ParamKeyBar[4].Value = "";
			this.thisPlugInDisplay.ParamKeyBar[4].Enabled = false;
		}

		private void OnIncParam(object sender, IncrementEventArgs args)
		{
			// Forwards only the direction of the step; the wizard decides what the new value is.
			if (calibMethod!=null)
				calibMethod.OnIncParam(args.Plus);
		}
		#endregion
		#region Serialize

		public ToleranceData GetTolerances()
		{
			// On any read error the user gets an info message and a new, unfilled ToleranceData
			// instead of an exception.
			try
			{
				UserConfigSerializer serializer = new UserConfigSerializer();
				return (ToleranceData) serializer.Deserialize(this, typeof(ToleranceData));
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(Messages.ErrorReadingTolerances, new string[] {e.Message});
				return new ToleranceData();
			}
		}

		public bool SaveTolerances(ToleranceData TolData)
		{
			// True only when serialization completed; errors are reported as an info message and
			// give false.
			try
			{
				UserConfigSerializer serializer = new UserConfigSerializer();
				serializer.Serialize(this, TolData);
				return true;
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(Messages.ErrorWritingTolerances, new string[] {e.Message.ToString()});
				return false;
			}
		}
	
		public MeasurementPointData.MeasurementPoints GetMeasurementPoints()
		{
			// On failure an info message is sent and an empty point collection is returned.
			try
			{
				UserConfigSerializer serializer = new UserConfigSerializer();
				return (MeasurementPointData.MeasurementPoints) serializer.Deserialize(this, typeof(MeasurementPointData.MeasurementPoints));
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(Messages.ErrorReadingPoints, new string[] {e.Message});
				return new MeasurementPointData.MeasurementPoints();
			}
		}

		public bool SaveMeasurementPoints(MeasurementPointData.MeasurementPoints MP)
		{
			// Unlike SaveTolerances, a failure here sends no message and only returns false.
			try
			{
				UserConfigSerializer serializer = new UserConfigSerializer();
				serializer.Serialize(this, MP);
			}
			catch(Exception)
			{
				return false;
			}
			return true;
		}
		#endregion
		#region StopStartSubmit

		public void StopSubmit()
		{
			try
			{
				// Acts on the MAIN interpreter and stops it only when it is in the BREAKED state;
				// other states are left alone.
				IInterpreter intrprtrSubmit = robot.Interpreters[InterpreterTypes.MAIN];
				ProStates state = intrprtrSubmit.ProgramState;
				if (state == ProStates.BREAKED)
				{
					intrprtrSubmit.Stop();
				}
			}
			catch (Exception e)
			{
				// Any exception, for example when robot is still null, becomes an info message
				// instead of propagating.
				MessageHelper.SendInfo(e);
			}
		}
		public void StartSubmit()
		{
			try
			{
				// Starts the MAIN interpreter unless it is in the BREAKED state; errors are
				// reported like in StopSubmit.
				IInterpreter intrprtrSubmit = robot.Interpreters[InterpreterTypes.MAIN];
				ProStates state = intrprtrSubmit.ProgramState;
				if (state != ProStates.BREAKED)
				{
					intrprtrSubmit.Start();
				}
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}
		#endregion

		/// <summary>
		/// The UnitTest_ members let tests run the private readers and read or set the private
		/// option and customer fields directly.
		/// </summary>
		public void UnitTest_GetCROptions()
		{
			this.GetCROptions();
		}
		public void UnitTest_GetCustomer()
		{
			this.GetCustomer();
		}
		public bool UnitTest_bRobotToRobot()
		{
			return this.bRobotToRobotEnabled;
		}
		public bool UnitTest_bFrameOnRobot()
		{
			return this.bFrameOnRobotEnabled;
		}
		public void UnitTest_SetEKOnly()
		{
			// Sets only bEKOnly, without touching the robot-to-robot flag it normally goes with.
			this.bEKOnly = true;
		}
		public void UnitTest_SetCustomerVW()
		{
			this.Customer = Customers.VW;
		}
		public void UnitTest_SetCustomerLANDALIA()
		{
			this.Customer = Customers.LANDALIA;
		}
	}
}
