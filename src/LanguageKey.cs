/*
 * Holds the string keys that the measurement code passes to a language lookup to get display text
 * for labels, to-do prompts, method names, list entries and log messages, together with a test
 * that those keys resolve. The keys live in public static fields, so all callers read one shared
 * value per field without creating an instance. TestLanguageKeys walks a fixed list of these keys
 * and of Messages values and hands each to CheckKey. CheckKey asks the given Measurement object
 * for the text and reports the key through MessageHelper when the lookup hands back the key
 * unchanged. No lookup result is stored.
 */
namespace BelneVel.Measurement
{
    /// <summary>
    /// Only the quoted key text matters to the lookup, not the field name. A field can therefore be
    /// renamed freely, while changing a quoted value needs the same change wherever the language
    /// texts are defined. A new field is only covered by TestLanguageKeys once a CheckKey call for
    /// it is added there; declaring it here is not enough.
    /// </summary>
    public class LanguageKey
    {
        #region " MIM strings "
        // T1 MIM strings
        public static string MEASUREMENT = "LabelMeasurement";
        /// <summary>
        /// Fields declared plain static rather than static readonly, such as these, can be
        /// reassigned by any code at run time. Since there is one shared value per field, every
        /// later lookup through that field then uses the new key for all callers.
        /// </summary>
        public static string TOOL_NUM = "LabelToolNum";
        public static string BASE_NUM = "LabelBaseNum";
        public static string WORKPIECE_NUM = "LabelWorkpieceNum";
        public static string FIXEDTOOL_NUM = "LabelFixedToolNum";
        public static string MEASUREMENT_TOOL_NUM = "LabelMeasurementToolNum";
        public static string MACHINE_NUM = "LabelMachineNum";
        public static string EXT_KIN_NUM = "LabelExtKinNum";
        public static string AXIS_NUM = "LabelAxisNum";

        public static string TOOL_NAME = "LabelToolName";
        public static string BASE_NAME = "LabelBaseName";
        public static string WORKPIECE_NAME = "LabelWorkpieceName";
        public static string FIXEDTOOL_NAME = "LabelFixedToolName";
        public static string MACHINE_NAME = "LabelMachineName";
        public static string EXT_KIN_NAME = "LabelExtKinName";
        public static string NAME = "LabelName";

        public static string PK_T = "LabelParamToolNum";
        public static string PK_B = "LabelParamBaseNum";
        public static string PK_K = "LabelParamKinNum";
        public static string PK_M = "LabelParamMachNum";
        public static string PK_A = "LabelParamJointNum";

        public static string TODO_TOOL_NUM = "LabelToDoToolNum";
        public static string TODO_WORKPIECE_NUM = "LabelToDoWorkpieceNum";
        public static string TODO_REF_FIXEDTOOL_NUM = "LabelToDoRefFixedToolNum";
        public static string TODO_INPUT_POINTS = "LabelToDoInputPoint";
        public static string TODO_FINISH = "LabelToDoSave";
        public static string TODO_FINISH_WITHACTIONS = "LabelToDoSaveWithActions";
        public static string TODO_SET_CUR_TOOL = "LabelToDoSetCurToolBase";

        public static string TODO_MEAS_TOOL_XYZ4P = "LabelToDoToolXYZ4P";
        public static string TODO_TOOL_XYZREF_DATA = "LabelToDoToolXYZRefTool";
        public static string TODO_TOOL_XYZREF_PT = "LabelToDoToolXYZRefPoint";
        public static string TODO_TOOL_XYZREF_TOOL = "LabelToDoToolXYZRefToolPoint";
        public static string TODO_TOOL_XYZCALPLATE_DIM = "LabelToDoToolXYZCalPlateDim";
        public static string TODO_TOOL_XYZCALPLATE_REF = "LabelToDoToolXYZCalPlateRefPoint";
        public static string TODO_TOOL_XYZCALPLATE_TOOL = "LabelToDoToolXYZCalPlateToolPoint";
        public static string TODO_TOOL_ABC2P_REF_PT = "LabelToDoToolABC2PRefPoint";
        public static string TODO_TOOL_ABC2P_XAXIS = "LabelToDoToolABC2PXAxis";
        public static string TODO_TOOL_ABC2P_XYPLANE = "LabelToDoToolABC2PXYPlane";
        public static string TODO_5D6D_METHOD = "LabelToDo5D6DMethod";
        public static string TODO_TOOL_ABCW_POS = "LabelToDoToolABCWorldPos";
        public static string TODO_TOOL_ABCCALPLATE_POS = "LabelToDoToolABCCalPlatePos";
        public static string TODO_TOOL_NUM_ENTRY = "LabelToDoToolNumeric";
        public static string TODO_TOOL_TO_CHANGE = "LabelToDoToolNumToChange";
        public static string TODO_TOOL_NUM_LOAD = "LabelToDoToolNumLoad";
        public static string TODO_TOOL_LOAD = "LabelToDoToolLoad";
        public static string TODO_SAVE_TOOL_LOAD = "LabelToDoSaveToolLoad";

        public static string TODO_MEASURE_TOOL_NUM = "LabelToDoMeasureToolNum";
        public static string TODO_BASE_NUM = "LabelToDoBaseNum";
        public static string TODO_BASE_3P_ORIGIN = "LabelToDoBase3POrigin";
        public static string TODO_BASE_3P_XAXIS = "LabelToDoBase3PXAxis";
        public static string TODO_BASE_3P_XYPLANE = "LabelToDoBase3PXYPlane";
        public static string TODO_BASE_INDIRECT = "LabelToDoBaseIndirect";
        public static string TODO_BASE_NUM_ENTRY = "LabelToDoBaseNumeric";
        public static string TODO_BASE_TO_CHANGE = "LabelToDoBaseNumToChange";
        public static string TODO_WORKPIECE_ORIGIN = "LabelToDoWorkpieceOrigin";
        public static string TODO_WORKPIECE_XAXIS = "LabelToDoWorkpieceXAxis";
        public static string TODO_WORKPIECE_XYPLANE = "LabelToDoWorkpieceXYPlane";

        public static string TODO_FIXEDTOOL_NUM = "LabelToDoFixedToolNum";
        public static string TODO_REMOTETOOL_NUM = "LabelToDoRemoteToolNum";
        public static string TODO_FIXEDTOOL_TO_CHANGE = "LabelToDoFixedToolNumToChange";
        public static string TODO_FIXEDTOOL_NUM_ENTRY = "LabelToDoFixedToolNumeric";
        public static string TODO_FIXEDTOOL_ORIGIN = "LabelToDoFixedToolOrigin";
        public static string TODO_FIXEDTOOL_ORIENT = "LabelToDoFixedToolOrient";
        public static string TODO_LOCALMSR_TOOL_NUM = "LabelToDoLocalMeasureToolNum";

        public static string TODO_REF_MACHINE_NUM = "LabelToDoRefMachineNum";
        public static string TODO_MACHINE_NUM = "LabelToDoMachineNum";
        public static string TODO_MACHINE_TO_CHANGE = "LabelToDoMachineNumToChange";
        public static string TODO_EXTKIN_NUM = "LabelToDoExtKinNum";
        public static string TODO_EXTKIN_TO_CHANGE = "LabelToDoExtKinNumToChange";
        public static string TODO_REF_EXT_KIN_NUM = "LabelToDoRefExtKinNum";
        public static string TODO_ORIGIN_OFF_EXT_MACH = "LabelToDoOriginOffsetExtMach";
        public static string TODO_ORIENT_OFF_EXT_MACH = "LabelToDoOrientOffsetExtMach";
        public static string TODO_ORIGIN_OFF_EXT_KIN = "LabelToDoOriginOffsetExtKin";
        public static string TODO_ORIENT_OFF_EXT_KIN = "LabelToDoOrientOffsetExtKin";

        public static string TODO_EXTMACH_REF_TOOL = "LabelToDoExtMachRefToolNum";
        public static string TODO_EXTMACH_ROOT = "LabelToDoExtMachRoot";
        public static string TODO_EXTKIN_ROOT = "LabelToDoExtKinRoot";
        public static string TODO_CONFIRM_REF_PT = "LabelToDoConfirmRefPt";
        public static string TODO_EXTKIN_ROOT_NUM_ENTRY = "LabelToDoExtKinNumeric";
        public static string TODO_EXTMACH_ROOT_NUM_ENTRY = "LabelToDoExtMachNumeric";
        public static string TODO_EXTKIN_OFFSET_ORIGIN = "LabelToDoExtKinOffsetOrigin";
        public static string TODO_EXTKIN_OFFSET_XAXIS = "LabelToDoExtKinOffsetXAxis";
        public static string TODO_EXTKIN_OFFSET_XYPLANE = "LabelToDoExtKinOffsetXYPlane";
        public static string TODO_EXTMACH_OFFSET_ORIGIN = "LabelToDoExtMachOffsetOrigin";
        public static string TODO_EXTMACH_OFFSET_XAXIS = "LabelToDoExtMachOffsetXAxis";
        public static string TODO_EXTMACH_OFFSET_XYPLANE = "LabelToDoExtMachOffsetXYPlane";
        public static string TODO_EXTKIN_OFFSET_NUM_ENTRY = "LabelToDoExtKinOffsetNumeric";
        public static string TODO_EXTMACH_OFFSET_NUM_ENTRY = "LabelToDoExtMachOffsetNumeric";

        public static string TODO_LINEAR_TRACK_DIR = "LabelToDoLinearTrackDir";
        public static string TODO_UPDATE_POINTS = "LabelToDoUpdatePoints";
        public static string TODO_LINEAR_TRACK_NUM_ENTRY = "LabelToDoLinearTrackNumeric";

        public static string TODO_SUPP_LOAD = "LabelToDoSuppLoad";
        public static string TODO_SAVE_SUPP_LOAD = "LabelToDoSaveSuppLoad";

        /// <summary>
        /// Only key text is held in this class. No numeric limit or measured value lives here, so
        /// these fields select the wording shown, not any threshold.
        /// </summary>
        public static string TOOL_MIN_DIST = "LabelToolMinDist";
        public static string BASE_MIN_DIST = "LabelBaseMinDist";
        public static string BASE_MIN_ANGLE = "LabelBaseMinAngle";
        public static string MAX_ANGLE = "LabelMaxAngle";

        /// <summary>
        /// TOOL and BASE hold LabelTool and LabelBase. They are distinct from LIST_TYPE_TOOL
        /// (ListTool) and LOG_TOOL (LogTool), which point at separate entries, so changing one text
        /// leaves the others as they are.
        /// </summary>
        public static string TOOL = "LabelTool";
        public static string BASE = "LabelBase";

        /* --- Begin Additions "Messages" --- */
        //Messages
        public static readonly string MEASURED_POINT_DIST_ERROR = "LabelErrorPointsTooClose";
        /// <summary>
        /// From here most fields are static readonly. They are set once when the class is
        /// initialised and cannot be reassigned afterwards, unlike the plain static fields above
        /// and the plain static groups that reappear further down.
        /// </summary>
        public static readonly string INPUT_POINT_DIST_ERROR = "LabelErrorInputPointDist";
        public static readonly string MIN_DIST = "LabelMinDistance";
        public static readonly string CURRENT_DIST = "LabelCurrentDistance";
        public static readonly string MEASURED_POINT = "LabelMeasuredPoint";
        /// <summary>
        /// Pick these fields by the key they hold. MEASURE_MAX_ERROR holds LabelMeasureError, while
        /// MEASURE_TOLERANCE holds LabelMaxMeasureError, and CURRENT_MEASURE_ERROR holds a third
        /// key.
        /// </summary>
        public static readonly string MEASURE_MAX_ERROR = "LabelMeasureError";
        public static readonly string CURRENT_MEASURE_ERROR = "LabelCurrentMeasureError";
        public static readonly string MEASURE_TOLERANCE = "LabelMaxMeasureError";
        public static readonly string POINTS_IN_A_PLANE = "LabelErrorPointsInPlane";
        public static readonly string NAN = "LabelErrorNaN";
        public static readonly string POINTS_IN_A_LINE = "LabelErrorPointsInALine";
        /// <summary>
        /// CURRENT_ANGLE holds LabelBaseCurrentAngle. Code that shows an angle through this field
        /// therefore gets the text stored under that key, whatever kind of frame is being measured.
        /// </summary>
        public static readonly string CURRENT_ANGLE = "LabelBaseCurrentAngle";
        public static readonly string MAX_ANGLE_ERROR_EXCEEDED = "LabelErrorMaxAngle";
        public static readonly string EXT_MACH_NOT_MOVED = "LabelExtMachNotMoved";

        //categories
        public static readonly string EXT_MACHINE = "LabelExtMachine";
        public static readonly string EXT_KINEMATIC = "LabelExtKinematic";

        /// <summary>
        /// The single-letter fields hold the keys LabelPosX through LabelOriC. Like MASS and JX to
        /// JZ below, they are plain static, so their values can be replaced at run time for every
        /// reader.
        /// </summary>
        public static string X = "LabelPosX";
        public static string Y = "LabelPosY";
        public static string Z = "LabelPosZ";
        public static string A = "LabelOriA";
        public static string B = "LabelOriB";
        public static string C = "LabelOriC";
        public static string MASS = "LabelMass";
        public static string JX = "LabelJX";
        public static string JY = "LabelJY";
        public static string JZ = "LabelJZ";
        // list descriptions for method selection
        // Tool
        public static readonly string TOOL_XYZ4P = "MethodToolXYZ4P";
        public static readonly string TOOL_XYZREF = "MethodToolXYZRef";
        public static readonly string TOOL_XYZ_CALPLATE = "MethodToolXYZCalPlate";
        public static readonly string TOOL_ABC2P = "MethodToolABC2P";
        public static readonly string TOOL_ABC_WORLD = "MethodToolABCWorld";
        public static readonly string TOOL_ABC_CALPLATE = "MethodToolABCCalPlate";
        public static readonly string TOOL_NUM_ENTRY = "MethodToolNumEntry";

        // Base
        public static readonly string BASE_3P = "MethodBase3P";
        public static readonly string BASE_INDIRECT = "MethodBaseIndirect";
        public static readonly string BASE_NUM_ENTRY = "MethodBaseNumEntry";

        // Workpiece
        public static readonly string WORKPIECE_DIRECT = "MethodWorkpieceDirect";
        public static readonly string WORKPIECE_INDIRECT = "MethodWorkpieceIndirect";

        // FixedTool
        public static readonly string FIXED_TOOL = "MethodFixedTool";
        public static readonly string FIXED_TOOL_EXT_MACH = "MethodFixedToolExtMach";
        public static readonly string FIXED_TOOL_EXT_KIN = "MethodFixedToolExtKin";
        public static readonly string FIXED_TOOL_NUM_ENTRY = "MethodFixedToolNumEntry";

        // External Machine
        public static readonly string EXTMACH_ROOT = "MethodMachineRoot";
        public static readonly string EXTMACH_ROOT_NUM_ENTRY = "MethodMachineRootNumEntry";
        public static readonly string EXTMACH_OFFSET = "MethodMachineOffset";
        public static readonly string EXTMACH_OFFSET_NUM_ENTRY = "MethodMachineOffsetNumEntry";

        // External Kinematic
        public static readonly string EXTKIN_ROOT = "MethodExtKinRoot";
        public static readonly string EXTKIN_ROOT_NUM_ENTRY = "MethodExtKinRootNumEntry";
        public static readonly string EXTKIN_OFFSET = "MethodExtKinOffset";
        public static readonly string EXTKIN_OFFSET_NUM_ENTRY = "MethodExtKinOffsetNumEntry";

        // Linear Track
        public static readonly string LINEAR_TRACK = "MethodLinearTrack";
        public static readonly string LINEAR_TRACK_NUM_ENTRY = "MethodLinearTrackNumEntry";

        // 5D/6D Methods
        public static string METHOD_5D6D = "Label5D6D";
        public static string TOOL_DIRECTION = "LabelToolDirection";
        public static string DESCRIPTION_5D = "Label5DCalibrationMethod";
        public static string DESCRIPTION_6D = "Label6DCalibrationMethod";

        /// <summary>
        /// These keys carry a ListLabel prefix and, like the 5D/6D label keys above them, are plain
        /// static fields. The list texts they select can therefore be redirected to other keys at
        /// run time.
        /// </summary>
        public static string METHOD_5D = "ListLabel5D";
        public static string METHOD_6D = "ListLabel6D";
        public static string DIRECTION_X = "ListLabelToolDirectionX";
        public static string DIRECTION_Z = "ListLabelToolDirectionZ";
        public static string PLUS = "ListLabelPlus";
        public static string MINUS = "ListLabelMinus";
        /// <summary>
        /// These two linear track to-do keys are declared inside the 5D/6D block but are checked
        /// together with the other linear track to-do keys.
        /// </summary>
        public static string TODO_LINEAR_TRACK = "LabelToDoLinearTrack";
        public static string TODO_FINISH_LINEAR_TRACK = "LabelToDoSaveLinearTrack";

        // Update Points for Linear Track
        public static string UPDATE_COMPLETE = "LabelUpdateComplete";

        /* --- End Additions "Messages" --- */

        /* --- Begin Additions "Errors" --- */
        public static readonly string POINT = "LabelPoint";
        public static readonly string TEXT_INPUTED_POINT = "LabelInputPoint";
        public static readonly string ERROR = "LabelError";
        public static readonly string NOT_MEASURED = "LabelNotMeasured";
        public static readonly string METHOD = "LabelMethod";
        /// <summary>
        /// The list column and list type keys are checked as one group. LIST_TYPE_NONE is an
        /// ordinary key, so its text also comes from the lookup and must exist like any other.
        /// </summary>
        public static readonly string LIST_COLUMN_NAME = "ListColumnName";
        public static readonly string LIST_COLUMN_TYPE = "ListColumnType";
        public static readonly string LIST_COLUMN_NUM = "ListColumnNum";
        public static readonly string LIST_TYPE_TOOL = "ListTool";
        public static readonly string LIST_TYPE_OFFSET = "ListOffset";
        public static readonly string LIST_TYPE_WORKPIECE = "ListWorkpiece";
        public static readonly string LIST_TYPE_NONE = "ListNone";
        /// <summary>
        /// YES and NO hold LabelYes and LabelNo. They are distinct from SOFTKEYBAR_YES and
        /// SOFTKEYBAR_NO further down, which hold the bare words Yes and No.
        /// </summary>
        public static readonly string YES = "LabelYes";
        public static readonly string NO = "LabelNo";
        public static readonly string TYPE = "LabelType";

        //Warnings
        public static readonly string TOOL_CONFIG_WARNING = "LabelToolConfigWarning";

        // For selecting method of finding new tool data
        public static readonly string TOOL_ONLY = "ListLabelToolOnly";
        /// <summary>
        /// The six ListLabel keys starting at TOOL_ONLY are checked together in TestLanguageKeys.
        /// TYPE, although declared earlier, is checked right after them.
        /// </summary>
        public static readonly string TOOL_AND_BASE = "ListLabelToolAndBase";
        public static readonly string FIXED_TOOL_ONLY = "ListLabelFixedToolOnly";
        public static readonly string FIXED_TOOL_AND_WORKPIECE = "ListLabelFixedToolAndWorkpiece";
        public static readonly string TOOL_AND_EK_BASE = "ListLabelToolAndEKBase";
        public static readonly string FIXED_TOOL_ON_EK = "ListLabelFixedToolOnEK";

        // For Log
        public static readonly string LOG_TOOL = "LogTool";
        /// <summary>
        /// LOG_TOOL_NUM and LOG_TOOL_NUM_ENTRY both hold LogToolNumEntry, so they read the same
        /// text entry. Changing one field's value later does not change the other, and
        /// TestLanguageKeys checks that key twice.
        /// </summary>
        public static readonly string LOG_TOOL_NUM = "LogToolNumEntry";
        public static readonly string LOG_TOOL_XYZREF = "LogToolXYZRef";
        public static readonly string LOG_TOOL_ABCW = "LogToolABCWorld";
        public static readonly string LOG_TOOL_NUM_ENTRY = "LogToolNumEntry";
        public static readonly string LOG_TOOL_LOAD_DATA = "LogToolLoadData";
        public static readonly string LOG_BASE_3P = "LogBase3P";
        public static readonly string LOG_BASE_INDIRECT = "LogBaseIndirect";
        public static readonly string LOG_BASE_NUM_ENTRY = "LogBaseNumEntry";
        public static readonly string LOG_FIXED_TOOL_OPT = "LogFixedToolWithOptions";
        public static readonly string LOG_WORKPIECE = "LogWorkpiece";
        public static readonly string LOG_FT_EXT_MACH = "LogFixedToolExtMach";
        public static readonly string LOG_FT_EXT_KIN = "LogFixedToolExtKin";
        public static readonly string LOG_FIXED_TOOL = "LogFixedTool";
        public static readonly string LOG_EXTKIN_ROOT = "LogExtKinRoot";
        public static readonly string LOG_EXTMACH_ROOT = "LogExtMachRoot";
        public static readonly string LOG_EXTKIN_OFFSET = "LogExtKinOffset";
        public static readonly string LOG_EXTMACH_OFFSET = "LogExtMachOffset";
        public static readonly string LOG_LINEAR_TRACK = "LogLinearTrack";
        public static readonly string LOG_SUPP_LOAD_DATA = "LogSuppLoadData";
        public static readonly string LOG_TOLERANCES = "LogTolerances";
        public static readonly string LOG_TOOL_CONFIG = "LogToolConfig";
        public static readonly string LOG_TOOL_NAME = "LogNameChangeTool";
        public static readonly string LOG_BASE_NAME = "LogNameChangeBase";
        public static readonly string LOG_ACT_TOOL = "LogSetCurTool";
        public static readonly string LOG_ACT_BASE = "LogSetCurBase";

        //Error Messages
        public static readonly string LOG_TOOL_MEASURE_ERROR = "LogToolMeasureError";
        /// <summary>
        /// The log error keys are checked in a group of their own. LOG_TOLERANCES, LOG_TOOL_CONFIG,
        /// LOG_TOOL_NAME and LOG_BASE_NAME, though declared among the plain log keys, are checked
        /// after this group.
        /// </summary>
        public static readonly string LOG_BASE_MEASURE_ERROR = "LogBaseMeasureError";
        public static readonly string LOG_BASE_ANGLE_ERROR = "LogBaseAngleError";
        public static readonly string LOG_EXTKIN_OFFSET_ANGLE_ERROR = "LogExtKinOffsetAngleError";
        public static readonly string LOG_WORKPIECE_ANGLE_ERROR = "LogWorkpieceAngleError";
        public static readonly string LOG_MACHINE_MEASURE_ERROR = "LogMachineMeasureError";
        public static readonly string LOG_LINEAR_TRACK_ANGLE_ERROR = "LogLinearTrackAngleError";

        /// <summary>
        /// These values carry none of the Label, List, Log or Method prefixes used elsewhere. A
        /// lookup with them therefore searches for the bare words, for example Yes or ToolABC2P, as
        /// keys.
        /// </summary>
        public static readonly string SOFTKEYBAR_YES = "Yes";
        public static readonly string SOFTKEYBAR_NO = "No";
        public static readonly string SOFTKEYBAR_CANCEL = "Cancel";
        public static readonly string SOFTKEYBAR_ToolABC2P = "ToolABC2P";
        public static readonly string SOFTKEYBAR_ToolABCWorld = "ToolABCWorld";
        public static readonly string SOFTKEYBAR_ToolLoad = "ToolLoad";
        public static readonly string SOFTKEYBAR_ToolABCCalPlate = "ToolABCCalPlate";
        /* --- End Additions "Errors" --- */

        #endregion

        #region " Helper functions "
        public void TestLanguageKeys(Measurement measCtrl)
        {
            //labels
            this.CheckKey(measCtrl, TOOL_NUM);
            // TestLanguageKeys reads only the static fields and its argument; an instance of
            // LanguageKey is needed just because the method is not static. Each CheckKey call is
            // independent and none stops the run, so every failing key produces its own message in
            // one pass. The order of the calls only sets the order of those messages.
            this.CheckKey(measCtrl, BASE_NUM);
            this.CheckKey(measCtrl, WORKPIECE_NUM);
            this.CheckKey(measCtrl, FIXEDTOOL_NUM);
            this.CheckKey(measCtrl, MEASUREMENT_TOOL_NUM);
            this.CheckKey(measCtrl, MACHINE_NUM);
            this.CheckKey(measCtrl, EXT_KIN_NUM);
            this.CheckKey(measCtrl, AXIS_NUM);

            this.CheckKey(measCtrl, TOOL_NAME);
            this.CheckKey(measCtrl, BASE_NAME);
            this.CheckKey(measCtrl, WORKPIECE_NAME);
            this.CheckKey(measCtrl, FIXEDTOOL_NAME);
            this.CheckKey(measCtrl, MACHINE_NAME);
            this.CheckKey(measCtrl, EXT_KIN_NAME);
            this.CheckKey(measCtrl, NAME);

            this.CheckKey(measCtrl, PK_T);
            this.CheckKey(measCtrl, PK_B);
            this.CheckKey(measCtrl, PK_K);
            this.CheckKey(measCtrl, PK_M);
            this.CheckKey(measCtrl, PK_A);

            this.CheckKey(measCtrl, TODO_TOOL_NUM);
            this.CheckKey(measCtrl, TODO_WORKPIECE_NUM);
            this.CheckKey(measCtrl, TODO_REF_FIXEDTOOL_NUM);
            this.CheckKey(measCtrl, TODO_INPUT_POINTS);
            this.CheckKey(measCtrl, TODO_FINISH);
            this.CheckKey(measCtrl, TODO_FINISH_WITHACTIONS);
            this.CheckKey(measCtrl, TODO_SET_CUR_TOOL);

            this.CheckKey(measCtrl, TODO_MEAS_TOOL_XYZ4P);
            this.CheckKey(measCtrl, TODO_TOOL_XYZREF_DATA);
            this.CheckKey(measCtrl, TODO_TOOL_XYZREF_PT);
            this.CheckKey(measCtrl, TODO_TOOL_XYZREF_TOOL);
            this.CheckKey(measCtrl, TODO_TOOL_XYZCALPLATE_DIM);
            this.CheckKey(measCtrl, TODO_TOOL_XYZCALPLATE_REF);
            this.CheckKey(measCtrl, TODO_TOOL_XYZCALPLATE_TOOL);
            this.CheckKey(measCtrl, TODO_TOOL_ABC2P_REF_PT);
            this.CheckKey(measCtrl, TODO_TOOL_ABC2P_XAXIS);
            this.CheckKey(measCtrl, TODO_TOOL_ABC2P_XYPLANE);
            this.CheckKey(measCtrl, TODO_5D6D_METHOD);
            this.CheckKey(measCtrl, TODO_TOOL_ABCW_POS);
            this.CheckKey(measCtrl, TODO_TOOL_ABCCALPLATE_POS);
            this.CheckKey(measCtrl, TODO_TOOL_NUM_ENTRY);
            this.CheckKey(measCtrl, TODO_TOOL_TO_CHANGE);
            this.CheckKey(measCtrl, TODO_TOOL_NUM_LOAD);
            this.CheckKey(measCtrl, TODO_TOOL_LOAD);
            this.CheckKey(measCtrl, TODO_SAVE_TOOL_LOAD);
            this.CheckKey(measCtrl, TODO_MEASURE_TOOL_NUM);

            this.CheckKey(measCtrl, TODO_BASE_NUM);
            this.CheckKey(measCtrl, TODO_BASE_3P_ORIGIN);
            this.CheckKey(measCtrl, TODO_BASE_3P_XAXIS);
            this.CheckKey(measCtrl, TODO_BASE_3P_XYPLANE);
            this.CheckKey(measCtrl, TODO_BASE_INDIRECT);
            this.CheckKey(measCtrl, TODO_BASE_NUM_ENTRY);
            this.CheckKey(measCtrl, TODO_BASE_TO_CHANGE);
            this.CheckKey(measCtrl, TODO_WORKPIECE_ORIGIN);
            this.CheckKey(measCtrl, TODO_WORKPIECE_XAXIS);
            this.CheckKey(measCtrl, TODO_WORKPIECE_XYPLANE);

            this.CheckKey(measCtrl, TODO_FIXEDTOOL_NUM);
            this.CheckKey(measCtrl, TODO_REMOTETOOL_NUM);
            this.CheckKey(measCtrl, TODO_FIXEDTOOL_TO_CHANGE);
            this.CheckKey(measCtrl, TODO_FIXEDTOOL_NUM_ENTRY);
            this.CheckKey(measCtrl, TODO_FIXEDTOOL_ORIGIN);
            this.CheckKey(measCtrl, TODO_FIXEDTOOL_ORIENT);
            this.CheckKey(measCtrl, TODO_LOCALMSR_TOOL_NUM);

            this.CheckKey(measCtrl, TODO_REF_MACHINE_NUM);
            this.CheckKey(measCtrl, TODO_MACHINE_NUM);
            this.CheckKey(measCtrl, TODO_MACHINE_TO_CHANGE);
            this.CheckKey(measCtrl, TODO_REF_EXT_KIN_NUM);
            this.CheckKey(measCtrl, TODO_EXTKIN_NUM);
            this.CheckKey(measCtrl, TODO_EXTKIN_TO_CHANGE);
            this.CheckKey(measCtrl, TODO_ORIGIN_OFF_EXT_MACH);
            this.CheckKey(measCtrl, TODO_ORIENT_OFF_EXT_MACH);
            this.CheckKey(measCtrl, TODO_ORIGIN_OFF_EXT_KIN);
            this.CheckKey(measCtrl, TODO_ORIENT_OFF_EXT_KIN);

            this.CheckKey(measCtrl, TODO_EXTMACH_REF_TOOL);
            this.CheckKey(measCtrl, TODO_EXTMACH_ROOT);
            this.CheckKey(measCtrl, TODO_EXTKIN_ROOT);
            this.CheckKey(measCtrl, TODO_CONFIRM_REF_PT);
            this.CheckKey(measCtrl, TODO_EXTKIN_ROOT_NUM_ENTRY);
            this.CheckKey(measCtrl, TODO_EXTMACH_ROOT_NUM_ENTRY);
            this.CheckKey(measCtrl, TODO_EXTKIN_OFFSET_ORIGIN);
            this.CheckKey(measCtrl, TODO_EXTKIN_OFFSET_XAXIS);
            this.CheckKey(measCtrl, TODO_EXTKIN_OFFSET_XYPLANE);
            this.CheckKey(measCtrl, TODO_EXTMACH_OFFSET_ORIGIN);
            this.CheckKey(measCtrl, TODO_EXTMACH_OFFSET_XAXIS);
            this.CheckKey(measCtrl, TODO_EXTMACH_OFFSET_XYPLANE);
            this.CheckKey(measCtrl, TODO_EXTKIN_OFFSET_NUM_ENTRY);
            this.CheckKey(measCtrl, TODO_EXTMACH_OFFSET_NUM_ENTRY);
            this.CheckKey(measCtrl, TODO_LINEAR_TRACK);
            this.CheckKey(measCtrl, TODO_LINEAR_TRACK_DIR);
            this.CheckKey(measCtrl, TODO_LINEAR_TRACK_NUM_ENTRY);
            this.CheckKey(measCtrl, TODO_FINISH_LINEAR_TRACK);
            this.CheckKey(measCtrl, TODO_UPDATE_POINTS);
            this.CheckKey(measCtrl, UPDATE_COMPLETE);

            this.CheckKey(measCtrl, TODO_SUPP_LOAD);
            this.CheckKey(measCtrl, TODO_SAVE_SUPP_LOAD);

            this.CheckKey(measCtrl, TOOL_MIN_DIST);
            this.CheckKey(measCtrl, BASE_MIN_DIST);
            this.CheckKey(measCtrl, BASE_MIN_ANGLE);
            this.CheckKey(measCtrl, MAX_ANGLE);

            this.CheckKey(measCtrl, TOOL);
            this.CheckKey(measCtrl, BASE);

            // The message keys checked here are static readonly fields, so the values tested are
            // exactly those set at class initialisation.
            this.CheckKey(measCtrl, MEASURED_POINT_DIST_ERROR);
            this.CheckKey(measCtrl, INPUT_POINT_DIST_ERROR);
            this.CheckKey(measCtrl, MIN_DIST);
            this.CheckKey(measCtrl, CURRENT_DIST);
            this.CheckKey(measCtrl, MEASURED_POINT);
            this.CheckKey(measCtrl, MEASURE_MAX_ERROR);
            this.CheckKey(measCtrl, CURRENT_MEASURE_ERROR);
            this.CheckKey(measCtrl, MEASURE_TOLERANCE);
            this.CheckKey(measCtrl, POINTS_IN_A_PLANE);
            this.CheckKey(measCtrl, NAN);
            this.CheckKey(measCtrl, POINTS_IN_A_LINE);
            this.CheckKey(measCtrl, CURRENT_ANGLE);
            this.CheckKey(measCtrl, EXT_MACH_NOT_MOVED);
            this.CheckKey(measCtrl, MAX_ANGLE_ERROR_EXCEEDED);
            this.CheckKey(measCtrl, EXT_MACHINE);
            this.CheckKey(measCtrl, EXT_KINEMATIC);
            this.CheckKey(measCtrl, YES);
            this.CheckKey(measCtrl, NO);
            // MEASUREMENT, the first field declared, is checked here at the end of the message
            // group. Moving the call would only move its report within the sequence.
            this.CheckKey(measCtrl, MEASUREMENT);
            
            // The position, orientation, mass and JX to JZ keys are plain static fields, so this
            // checks whatever value they hold when the test runs, not necessarily the declared
            // text.
            this.CheckKey(measCtrl, X);
            this.CheckKey(measCtrl, Y);
            this.CheckKey(measCtrl, Z);
            this.CheckKey(measCtrl, A);
            this.CheckKey(measCtrl, B);
            this.CheckKey(measCtrl, C);
            this.CheckKey(measCtrl, MASS);
            this.CheckKey(measCtrl, JX);
            this.CheckKey(measCtrl, JY);
            this.CheckKey(measCtrl, JZ);

            // Each method selection key is checked group by group, in the same order as the method
            // blocks above: tool, base, workpiece, fixed tool, external machine, external
            // kinematic, then linear track.
            this.CheckKey(measCtrl, TOOL_XYZ4P);
            this.CheckKey(measCtrl, TOOL_XYZREF);
            this.CheckKey(measCtrl, TOOL_XYZ_CALPLATE);
            this.CheckKey(measCtrl, TOOL_ABC2P);
            this.CheckKey(measCtrl, TOOL_ABC_WORLD);
            this.CheckKey(measCtrl, TOOL_ABC_CALPLATE);
            this.CheckKey(measCtrl, TOOL_NUM_ENTRY);

            this.CheckKey(measCtrl, BASE_3P);
            this.CheckKey(measCtrl, BASE_INDIRECT);
            this.CheckKey(measCtrl, BASE_NUM_ENTRY);

            this.CheckKey(measCtrl, WORKPIECE_DIRECT);
            this.CheckKey(measCtrl, WORKPIECE_INDIRECT);

            this.CheckKey(measCtrl, FIXED_TOOL);
            this.CheckKey(measCtrl, FIXED_TOOL_EXT_MACH);
            this.CheckKey(measCtrl, FIXED_TOOL_EXT_KIN);
            this.CheckKey(measCtrl, FIXED_TOOL_NUM_ENTRY);

            this.CheckKey(measCtrl, EXTMACH_ROOT);
            this.CheckKey(measCtrl, EXTMACH_ROOT_NUM_ENTRY);
            this.CheckKey(measCtrl, EXTMACH_OFFSET);
            this.CheckKey(measCtrl, EXTMACH_OFFSET_NUM_ENTRY);

            this.CheckKey(measCtrl, EXTKIN_ROOT);
            this.CheckKey(measCtrl, EXTKIN_ROOT_NUM_ENTRY);
            this.CheckKey(measCtrl, EXTKIN_OFFSET);
            this.CheckKey(measCtrl, EXTKIN_OFFSET_NUM_ENTRY);
            this.CheckKey(measCtrl, LINEAR_TRACK);
            this.CheckKey(measCtrl, LINEAR_TRACK_NUM_ENTRY);

            // Only part of the 5D/6D block is checked: the four Label keys and the four ListLabel
            // method and direction keys named here.
            this.CheckKey(measCtrl, METHOD_5D6D);
            this.CheckKey(measCtrl, TOOL_DIRECTION);
            this.CheckKey(measCtrl, DESCRIPTION_5D);
            this.CheckKey(measCtrl, DESCRIPTION_6D);
            this.CheckKey(measCtrl, METHOD_5D);
            this.CheckKey(measCtrl, METHOD_6D);
            this.CheckKey(measCtrl, DIRECTION_X);
            this.CheckKey(measCtrl, DIRECTION_Z);

            this.CheckKey(measCtrl, POINT);
            this.CheckKey(measCtrl, TEXT_INPUTED_POINT);
            this.CheckKey(measCtrl, ERROR);
            this.CheckKey(measCtrl, NOT_MEASURED);

            this.CheckKey(measCtrl, METHOD);
            this.CheckKey(measCtrl, LIST_COLUMN_NAME);
            this.CheckKey(measCtrl, LIST_COLUMN_TYPE);
            this.CheckKey(measCtrl, LIST_COLUMN_NUM);
            this.CheckKey(measCtrl, LIST_TYPE_TOOL);
            this.CheckKey(measCtrl, LIST_TYPE_OFFSET);
            this.CheckKey(measCtrl, LIST_TYPE_WORKPIECE);
            this.CheckKey(measCtrl, LIST_TYPE_NONE);

            this.CheckKey(measCtrl, TOOL_CONFIG_WARNING);

            this.CheckKey(measCtrl, TOOL_ONLY);
            this.CheckKey(measCtrl, TOOL_AND_BASE);
            this.CheckKey(measCtrl, FIXED_TOOL_ONLY);
            this.CheckKey(measCtrl, FIXED_TOOL_AND_WORKPIECE);
            this.CheckKey(measCtrl, TOOL_AND_EK_BASE);
            this.CheckKey(measCtrl, FIXED_TOOL_ON_EK);
            this.CheckKey(measCtrl, TYPE);

            this.CheckKey(measCtrl, LOG_TOOL);
            // LOG_TOOL_NUM here and LOG_TOOL_NUM_ENTRY below carry the same key. A missing
            // LogToolNumEntry entry is therefore reported twice in one run.
            this.CheckKey(measCtrl, LOG_TOOL_NUM);
            this.CheckKey(measCtrl, LOG_TOOL_XYZREF);
            this.CheckKey(measCtrl, LOG_TOOL_ABCW);
            this.CheckKey(measCtrl, LOG_TOOL_NUM_ENTRY);
            this.CheckKey(measCtrl, LOG_TOOL_LOAD_DATA);
            this.CheckKey(measCtrl, LOG_BASE_3P);
            this.CheckKey(measCtrl, LOG_BASE_INDIRECT);
            this.CheckKey(measCtrl, LOG_BASE_NUM_ENTRY);
            this.CheckKey(measCtrl, LOG_FIXED_TOOL_OPT);
            this.CheckKey(measCtrl, LOG_WORKPIECE);
            this.CheckKey(measCtrl, LOG_FT_EXT_MACH);
            this.CheckKey(measCtrl, LOG_FT_EXT_KIN);
            this.CheckKey(measCtrl, LOG_FIXED_TOOL);
            this.CheckKey(measCtrl, LOG_EXTKIN_ROOT);
            this.CheckKey(measCtrl, LOG_EXTMACH_ROOT);
            this.CheckKey(measCtrl, LOG_EXTKIN_OFFSET);
            this.CheckKey(measCtrl, LOG_EXTMACH_OFFSET);
            this.CheckKey(measCtrl, LOG_SUPP_LOAD_DATA);
            this.CheckKey(measCtrl, LOG_ACT_TOOL);
            this.CheckKey(measCtrl, LOG_ACT_BASE);
            this.CheckKey(measCtrl, LOG_LINEAR_TRACK);

            // The log error keys are checked in a slightly different order than declared, with the
            // ext-kin offset angle key before the base angle key. As elsewhere, this only affects
            // report order.
            this.CheckKey(measCtrl, LOG_TOOL_MEASURE_ERROR);
            this.CheckKey(measCtrl, LOG_BASE_MEASURE_ERROR);
            this.CheckKey(measCtrl, LOG_EXTKIN_OFFSET_ANGLE_ERROR);
            this.CheckKey(measCtrl, LOG_BASE_ANGLE_ERROR);
            this.CheckKey(measCtrl, LOG_WORKPIECE_ANGLE_ERROR);
            this.CheckKey(measCtrl, LOG_MACHINE_MEASURE_ERROR);
            this.CheckKey(measCtrl, LOG_LINEAR_TRACK_ANGLE_ERROR);
            this.CheckKey(measCtrl, LOG_TOLERANCES);
            this.CheckKey(measCtrl, LOG_TOOL_CONFIG);
            this.CheckKey(measCtrl, LOG_TOOL_NAME);
            this.CheckKey(measCtrl, LOG_BASE_NAME);

            //errors
            this.CheckKey(measCtrl, Messages.ErrorNameExists.ToString());
            // From here the keys are not fields of this class. Each Messages value is turned into
            // text with ToString() and that text is checked, so a language entry must exist under
            // exactly that string.
            this.CheckKey(measCtrl, Messages.ErrorOnlyDigits.ToString());
            this.CheckKey(measCtrl, Messages.ErrorRangeOverflow.ToString());
            this.CheckKey(measCtrl, Messages.ErrorToolNotDefined.ToString());
            this.CheckKey(measCtrl, Messages.ErrorBaseNotDefined.ToString());
            this.CheckKey(measCtrl, Messages.ErrorMachineNotDefined.ToString());
            this.CheckKey(measCtrl, Messages.ErrorExtKinNotDefined.ToString());
            this.CheckKey(measCtrl, Messages.ErrorCannotLinkToSelf.ToString());
            this.CheckKey(measCtrl, Messages.ErrorMachineNotCal.ToString());
            this.CheckKey(measCtrl, Messages.ErrorLoggingFailed.ToString());
            this.CheckKey(measCtrl, Messages.ErrorReadingTolerances.ToString());
            this.CheckKey(measCtrl, Messages.ErrorWritingTolerances.ToString());
            this.CheckKey(measCtrl, Messages.ErrorReadingPoints.ToString());
            this.CheckKey(measCtrl, Messages.ErrorWritingPoints.ToString());
            this.CheckKey(measCtrl, Messages.ErrorNotT1Mode.ToString());
            this.CheckKey(measCtrl, Messages.ErrorPointInvalid.ToString());
            this.CheckKey(measCtrl, Messages.ErrorOptionNotEnabled.ToString());
            this.CheckKey(measCtrl, Messages.ErrorNoKRCForMachine.ToString());
            this.CheckKey(measCtrl, Messages.ErrorCannotCalToSelf.ToString());
            this.CheckKey(measCtrl, Messages.ErrorCannotCalFrameOnSelf.ToString());
            // CheckKey reports every failure through Messages.ErrorStringNotFound. The entry for
            // this very value therefore affects how all the other failures are presented, not just
            // its own check.
            this.CheckKey(measCtrl, Messages.ErrorStringNotFound.ToString());
            this.CheckKey(measCtrl, Messages.ErrorRangeMaxToolErr.ToString());
            this.CheckKey(measCtrl, Messages.ErrorRangeMinBaseAngle.ToString());
            this.CheckKey(measCtrl, Messages.ErrorRangeMinBaseDist.ToString());
            this.CheckKey(measCtrl, Messages.ErrorRangeMinToolDist.ToString());
            this.CheckKey(measCtrl, Messages.ErrorSaveChanges.ToString());
            this.CheckKey(measCtrl, Messages.ErrorFixedToolDefaultsNull.ToString());
            this.CheckKey(measCtrl, Messages.ErrorUpdatePoints.ToString());
            this.CheckKey(measCtrl, Messages.ErrorFailedUpdateDatFile.ToString());
            this.CheckKey(measCtrl, Messages.ErrorPointUpdateCanceled.ToString());
            this.CheckKey(measCtrl, Messages.ErrorPointUpdateAborted.ToString());
            this.CheckKey(measCtrl, Messages.ErrorCannotUpdateVarInDat.ToString());
            // This is the last check. A key added to Messages is covered only if a line like this
            // one is appended for it.
            this.CheckKey(measCtrl, Messages.ErrorNoLinearTrack.ToString());            
        }

        /// <summary>
        /// CheckKey asks the Measurement object for the text of one key and treats getting the key
        /// itself back as a failure. It returns nothing, so its only outcome is the info message.
        /// </summary>
        private void CheckKey(Measurement measCtrl, string strKey)
        {
            // The lookup result is used only for the comparison below and then dropped. Nothing is
            // cached, so running the test again repeats every lookup.
            string strResult = measCtrl.GetLanguageString(strKey);
            // On strings, == compares contents, ordinally and case-sensitively. For strKey
            // "LabelToolNum", a result of "LabelToolNum" is reported, while "Tool number" or
            // "labeltoolnum" is not. A null result never equals a non-null key, so it passes
            // silently. A real translation that happens to equal its key text is reported as
            // missing.
            if (strResult == strKey)
            {
                // The key goes into a one-element string array as the message argument, so the
                // ErrorStringNotFound text can name the key that failed. One message is sent per
                // failing call, so a key checked twice is reported twice.
                MessageHelper.SendInfo(Messages.ErrorStringNotFound, new string[] { strKey });
            }
        }
        #endregion
    }
}
