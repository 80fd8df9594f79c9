/*
 * Holds the KRL text the program uses as constants: variable names, type keywords, enum-style
 * values written with "#", and literal values. Entries containing {0} are composite format strings
 * that a caller fills with an index through string.Format. Entries that begin with a dot are
 * suffixes to append to a variable name. Every member is const, so callers read them through the
 * type name, and an instance carries no data.
 */
namespace BelneVel.Measurement
{
	/// <summary>
	/// This static class houses the frequently used KRL strings and data values
	/// </summary>
	public class KRLStrings
	{
		//These are available on all systems with or without Advanced KInematics
		public const string MAX_TOOL = "MAX_TOOL";
		public const string MAX_BASE = "MAX_BASE";
		public const string MAX_MACHINES = "MAX_MACHINES";
		/// <summary>
		/// The index goes in front of the comma, so string.Format(TOOL_NAME, 3) yields
		/// "TOOL_NAME[3,]"; BASE_NAME works the same way.
		/// </summary>
		public const string TOOL_NAME = "TOOL_NAME[{0},]";
		public const string BASE_NAME = "BASE_NAME[{0},]";
		/// <summary>
		/// These six suffixes combine with a name by concatenation, so TOOL + LOC_X gives "$TOOL.X"
		/// and BASE + ORI_C gives "$BASE.C".
		/// </summary>
		public const string LOC_X = ".X";
		public const string LOC_Y = ".Y";
		public const string LOC_Z = ".Z";
		public const string ORI_A = ".A";
		public const string ORI_B = ".B";
		public const string ORI_C = ".C";
		/// <summary>
		/// IPO_TCP and TCP below both hold "#TCP", so either one produces the same text.
		/// </summary>
		public const string IPO_TCP = "#TCP";
		public const string IPO_BASE = "#BASE";
		public const string TOOL = "$TOOL";
		public const string BASE = "$BASE";
		public const string NULLFRAME = "$NULLFRAME";
		public const string WORLD = "$WORLD";

		//These are for the systems WITH Advanced Kinematics
		public const string TOOL_NAME_ARRAY = "TOOL_NAME[,]";
		public const string BASE_NAME_ARRAY = "BASE_NAME[,]";
		public const string TOOL_TYPE_ARRAY = "TOOL_TYPE[]";
		public const string BASE_TYPE_ARRAY = "BASE_TYPE[]";
		public const string TOOL_DATA = "TOOL_DATA[{0}]";
		public const string BASE_DATA = "BASE_DATA[{0}]";
		public const string ACT_TOOL = "$ACT_TOOL";
		public const string ACT_BASE = "$ACT_BASE";
		public const string IPO_MODE = "$IPO_MODE";
		public const string TCP = "#TCP";
		public const string TOOL_TYPE = "TOOL_TYPE[{0}]";
		public const string BASE_TYPE = "BASE_TYPE[{0}]";
		public const string COOP_KRC = "$COOP_KRC[{0}]";
		public const string IP_ADDR = "IP_ADDR[]";
		public const string MACHINE_DEF = "MACHINE_DEF[{0}]";
		/// <summary>
		/// Takes a single index, so string.Format(MACHINE_NAME, 2) yields "MACHINE_DEF[2].NAME[]".
		/// </summary>
		public const string MACHINE_NAME = "MACHINE_DEF[{0}].NAME[]";
		public const string ROOT = "ROOT";
		public const string COOP_KRC_INDEX = "COOP_KRC_INDEX";
		public const string MECH_TYPE = "MECH_TYPE";
		public const string ROBOT = "#ROBOT";
		public const string NONE = "#NONE";
		public const string MACHINE_TOOL_DAT = "MACHINE_TOOL_DAT[{0}]";
		public const string GEOMETRY = "GEOMETRY[]";
		public const string MACHINE_FRAME_DAT = "MACHINE_FRAME_DAT[{0}]";
		public const string MACH_DEF_INDEX = "MACH_DEF_INDEX";
		public const string PARENT = "PARENT[]";
		public const string PARENT_WORLD = "WORLD";
		public const string LOAD_DATA = "LOAD_DATA[{0}]";
		public const string LOAD_DATA_M = "LOAD_DATA[{0}].M";
		public const string LOAD_DATA_CM = "LOAD_DATA[{0}].CM";
		public const string LOAD_DATA_J = "LOAD_DATA[{0}].J";
		public const string LOAD_M = "$LOAD.M";
		public const string LOAD_CM = "$LOAD.CM";
		public const string LOAD_J = "$LOAD.J";
		public const string DEF_L_M = "$DEF_L_M";
		public const string DEF_L_CM = "$DEF_L_CM";
		public const string DEF_L_J = "$DEF_L_J";
		/// <summary>
		/// Here the placeholder sits inside the variable name itself, so
		/// string.Format(LOAD_An_DATA, 3) yields "LOAD_A3_DATA" and string.Format(DEF_LAn_M, 3)
		/// yields "$DEF_LA3_M".
		/// </summary>
		public const string LOAD_An_DATA = "LOAD_A{0}_DATA";
		public const string LOAD_An_DATA_M = "LOAD_A{0}_DATA.M";
		public const string LOAD_An_DATA_CM = "LOAD_A{0}_DATA.CM";
		public const string LOAD_An_DATA_J = "LOAD_A{0}_DATA.J";
		public const string LOAD_An_M = "$LOAD_A{0}.M";
		public const string LOAD_An_CM = "$LOAD_A{0}.CM";
		public const string LOAD_An_J = "$LOAD_A{0}.J";
		public const string DEF_LAn_M = "$DEF_LA{0}_M";
		public const string DEF_LAn_CM = "$DEF_LA{0}_CM";
		public const string DEF_LAn_J = "$DEF_LA{0}_J";
		/// <summary>
		/// These zero literals are written with decimal points. CM_0 has six components and J_0 has
		/// three, which matches the "0.0" form that E6POSInfo.GetStringValue writes for zero
		/// values.
		/// </summary>
		public const string M_0 = "0.0";
		public const string CM_0 = "{X 0.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0}";
		public const string J_0 = "{X 0.0,Y 0.0,Z 0.0}";
		public const string REF_TOOL = "REF_TOOL";
		public const string REF_TOOL_X = "REF_TOOL.X";
		public const string REF_TOOL_Y = "REF_TOOL.Y";
		public const string REF_TOOL_Z = "REF_TOOL.Z";
		public const string REF_PT = "REF_PT[{0}]";
		public const string POS_ACT = "$POS_ACT";
		public const string BASE_C = "$BASE_C";
		public const string COOP_UPDATE = "$COOP_UPDATE";
		public const string COLL_LOAD = "$COLL_LOAD[]";
		public const string COLL_TARGETLOAD = "$COLL_TARGETLOAD";
		public const string COLLISAVOID = "$COLLISAVOID";
		public const string ADV_TOOL = "ADV_TOOL[{0}]";
		public const string ADV_TOOL_ARRAY = "ADV_TOOL[]";
		public const string STANDARD = "#STANDARD";
		public const string TOOL_BASE = "#TOOL_BASE";
		public const string TOOL_EXAX = "#TOOL_EXAX";
		public const string EX_KIN = "$EX_KIN";
		/// <summary>
		/// string.Format(EX_KIN_ET_EXPR, 1) yields "$EX_KIN.ET1", and ET_TPINFL and ETNAME below
		/// take the same number, giving for example "$ET1_TPINFL".
		/// </summary>
		public const string EX_KIN_ET_EXPR = "$EX_KIN.ET{0}";
		public const string ET_TPINFL = "$ET{0}_TPINFL";
		public const string ETNAME = "$ET{0}_NAME[]";
		public const string AXIS_DIR7 = "$AXIS_DIR[7]";
		public const string RAT_MOT_AX7 = "$RAT_MOT_AX[7]";
		public const string FRA = "FRA:";
		public const string NUMERATOR = "N";
		public const string ET1_TA1KR = "$ET1_TA1KR";
		public const string ET1_TFLA3 = "$ET1_TFLA3";
		public const string ERSYSROOT = "$ERSYSROOT";
		public const string ROBROOT_C = "$ROBROOT_C";
		public const string FRAME = "FRAME";
		public const string MODE_OP = "$MODE_OP";
		public const string T1 = "#T1";
		
		//These are general strings
		public const string STRCLEAR = "STRCLEAR({0})";
		public const string DASHES = "----------";
		public const string DECL = "DECL";
		public const string FDAT = "FDAT";
		public const string VW_MPARA_TYP = "VW_MPARA_TYP";
		public const string TOOL_NO = "TOOL_NO";
		public const string BASE_NO = "BASE_NO";
		public const string POINT2 = "POINT2[]";
		public const string E6POS = "E6POS";
		/// <summary>
		/// X through E6 are the same fourteen keywords, in the same order, as
		/// E6POSInfo.E6POSKeywords.
		/// </summary>
		public const string X = "X";
		public const string Y = "Y";
		public const string Z = "Z";
		public const string A = "A";
		public const string B = "B";
		public const string C = "C";
		public const string S = "S";
		public const string T = "T";
		public const string E1	= "E1";
		public const string E2	= "E2";
		public const string E3	= "E3";
		public const string E4	= "E4";
		public const string E5	= "E5";
		public const string E6	= "E6";

		/// <summary>
		/// Does nothing. All data is const, so creating an instance is never needed to reach it.
		/// </summary>
		public KRLStrings()
		{
		}
	}
}
