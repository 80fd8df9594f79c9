// Stands in for the robot controller: access to one KRL variable or to a part of it. Written for
// this project because the real one can't be had here.
using BelneVel.KRLDom;

namespace BelneVel.KRCModel.Robot
{
	/// <summary>
	/// A KRL variable or a part of it, by name (TOOL_DATA[1].X, TOOL_NAME[3,], $POS_ACT,
	/// TOOL_TYPE[]). Each access goes to the controller again, so it sees the current value.
	/// The refresh arguments of the conversions are accepted for that reason and have no other
	/// effect.
	/// </summary>
	public class KRLVariable
	{
		private readonly KRLVariableTable table;
		private readonly string name;

		internal KRLVariable(KRLVariableTable table, string name)
		{
			this.table = table;
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Get: the value in KRL notation (strings in quotes). Set: a literal ("#BASE", 2, 1.5,
		/// TRUE, "\"name\"", "{X 1.5,Y 2}") or an expression naming other variables
		/// ("LOAD_DATA[2].M", "$NULLFRAME"), whose value is copied. An aggregate sets only the
		/// members it names. The controller refuses with a KRCException what it cannot take.
		/// </summary>
		public object RawValue
		{
			get { return table.ReadText(name, true); }
			set { table.Write(name, value, false); }
		}

		/// <summary>
		/// A copy of the value: an ArrayValue for a whole array (TOOL_TYPE[], TOOL_NAME[,]), a
		/// StructValue for a structure.
		/// </summary>
		public KRLValue ADSValue
		{
			get { return table.ReadCopy(name); }
		}

		public double ConvertToDouble(bool refresh)
		{
			return table.ReadDouble(name);
		}

		public int ConvertToInt32(bool refresh)
		{
			return table.ReadInt32(name);
		}

		public bool ConvertToBoolean(bool refresh)
		{
			return table.ReadBoolean(name);
		}

		/// <summary>
		/// The value as text: a string without quotes, everything else in KRL notation.
		/// </summary>
		public string ConvertToString(bool refresh)
		{
			return table.ReadText(name, false);
		}

		public override string ToString()
		{
			return name;
		}
	}
}
