// Stands in for the robot controller: its table of KRL variables, loaded from a text file, with
// reads and writes as the controller takes them. Written for this project because the real one
// can't be had here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BelneVel.KRLDom;

namespace BelneVel.KRCModel.Robot
{
	/// <summary>
	/// The KRL variables of the controller. Names are looked up without regard to case, as in KRL.
	/// An unknown name, member or index, a value of the wrong type, a string longer than its CHAR
	/// array or a write to a CONST variable is refused with a KRCException.
	/// </summary>
	public class KRLVariableTable
	{
		private sealed class Variable
		{
			public string Name;
			public KRLValue Value;
			public bool IsConst;
		}

		private readonly object sync = new object();
		private readonly Dictionary<string, KrlType> types =
			new Dictionary<string, KrlType>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, Variable> variables =
			new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);

		internal KRLVariableTable()
		{
			types.Add("INT", KrlType.Int);
			types.Add("REAL", KrlType.Real);
			types.Add("BOOL", KrlType.Bool);
			types.Add("CHAR", KrlType.Char);
		}

		/// <summary>
		/// The variable or part of it with this name. Throws a KRCException when the controller
		/// does not know it.
		/// </summary>
		public KRLVariable this[string name]
		{
			get
			{
				lock (sync)
				{
					Variable variable;
					Resolve(KrlParser.ParseReference(name), out variable);
				}
				return new KRLVariable(this, name);
			}
		}

		#region Reading and writing

		internal string ReadText(string name, bool asLiteral)
		{
			lock (sync)
			{
				KRLValue value = Find(name);
				return asLiteral ? value.ToADSString() : value.ToString();
			}
		}

		internal KRLValue ReadCopy(string name)
		{
			lock (sync)
			{
				return Find(name).Clone();
			}
		}

		internal double ReadDouble(string name)
		{
			lock (sync)
			{
				ScalarValue value = Find(name) as ScalarValue;
				if (value == null || !value.IsNumber)
				{
					throw KrlErrors.TypeMismatch(name, "REAL", Find(name).TypeName);
				}
				return value.AsDouble;
			}
		}

		internal int ReadInt32(string name)
		{
			lock (sync)
			{
				ScalarValue value = Find(name) as ScalarValue;
				if (value == null || !value.IsNumber)
				{
					throw KrlErrors.TypeMismatch(name, "INT", Find(name).TypeName);
				}
				if (value.Kind == KrlKind.Int)
				{
					return (int)value.IntValue;
				}
				return (int)ScalarValue.RoundToInt(value.AsDouble, name);
			}
		}

		internal bool ReadBoolean(string name)
		{
			lock (sync)
			{
				ScalarValue value = Find(name) as ScalarValue;
				if (value == null || value.Kind != KrlKind.Bool)
				{
					throw KrlErrors.TypeMismatch(name, "BOOL", Find(name).TypeName);
				}
				return value.BoolValue;
			}
		}

		/// <summary>
		/// Assigns a value to the variable or part with this name. value is KRL text (a literal or
		/// an expression), a number, a bool or a KRLValue. force lets the host write CONST
		/// variables, as the physical robot changes $POS_ACT.
		/// </summary>
		internal void Write(string name, object value, bool force)
		{
			lock (sync)
			{
				Variable variable;
				KrlReference target = KrlParser.ParseReference(name);
				KRLValue node = Resolve(target, out variable);
				if (variable.IsConst && !force)
				{
					throw KrlErrors.WriteProtected(name);
				}
				object source = ToSource(value, name);
				// The value is tried on a copy first, so a refused aggregate leaves the variable as
				// it was.
				KRLValue trial = node.Clone();
				trial.Assign(source, target.Text);
				node.Assign(trial, target.Text);
			}
		}

		private KRLValue Find(string name)
		{
			Variable variable;
			return Resolve(KrlParser.ParseReference(name), out variable);
		}

		private object ToSource(object value, string name)
		{
			if (value == null)
			{
				throw KrlErrors.TypeMismatch(name, "value", "null");
			}
			string text = value as string;
			if (text != null)
			{
				return Evaluate(KrlParser.ParseExpression(text));
			}
			if (value is KRLValue)
			{
				return value;
			}
			if (value is bool)
			{
				return ScalarValue.FromBool((bool)value);
			}
			if (value is char)
			{
				return ScalarValue.FromChar((char)value);
			}
			if (value is int || value is short || value is byte || value is sbyte || value is ushort)
			{
				return ScalarValue.FromInt(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			if (value is long || value is uint || value is ulong)
			{
				long number = Convert.ToInt64(value, CultureInfo.InvariantCulture);
				if (number < Int32.MinValue || number > Int32.MaxValue)
				{
					throw KrlErrors.TypeMismatch(name, "INT", number.ToString(CultureInfo.InvariantCulture));
				}
				return ScalarValue.FromInt(number);
			}
			if (value is double || value is float || value is decimal)
			{
				double real = Convert.ToDouble(value, CultureInfo.InvariantCulture);
				if (Double.IsNaN(real) || Double.IsInfinity(real))
				{
					throw KrlErrors.TypeMismatch(name, "REAL", real.ToString(CultureInfo.InvariantCulture));
				}
				return ScalarValue.FromReal(real);
			}
			throw KrlErrors.TypeMismatch(name, "KRL value", value.GetType().Name);
		}

		#endregion

		#region Resolving names and evaluating expressions

		/// <summary>
		/// The value node a reference names, found by walking its members and indexes. Index
		/// expressions are evaluated first, so an index may name another variable.
		/// </summary>
		private KRLValue Resolve(KrlReference reference, out Variable variable)
		{
			if (!variables.TryGetValue(reference.Root, out variable))
			{
				throw KrlErrors.UnknownVariable(reference.Text);
			}
			KRLValue node = variable.Value;
			foreach (KrlSelector selector in reference.Selectors)
			{
				if (selector.Member != null)
				{
					StructValue structure = node as StructValue;
					StructField field = structure == null ? null : structure.FindField(selector.Member);
					if (field == null)
					{
						throw KrlErrors.UnknownMember(reference.Text, selector.Member);
					}
					node = field.Value;
				}
				else
				{
					node = SelectIndexes(node, selector.Indexes, reference.Text);
				}
			}
			return node;
		}

		/// <summary>
		/// Applies one index list. Given indexes come first; empty slots after them stand for the
		/// dimensions taken whole (TOOL_NAME[3,] is the string of row 3, TOOL_TYPE[] the array).
		/// </summary>
		private KRLValue SelectIndexes(KRLValue node, List<KrlExpr> indexes, string path)
		{
			bool emptySeen = false;
			foreach (KrlExpr index in indexes)
			{
				if (index == null)
				{
					emptySeen = true;
					continue;
				}
				if (emptySeen)
				{
					throw KrlErrors.Syntax(path, "an index after an empty index");
				}
				int krlIndex = EvaluateIndex(index, path);
				ArrayValue array = node as ArrayValue;
				if (array == null)
				{
					if (node is StringValue)
					{
						throw KrlErrors.NotSupported(path, "single characters of a string");
					}
					throw KrlErrors.TypeMismatch(path, "array", node.TypeName);
				}
				node = array.GetElement(krlIndex, path);
			}
			int empty = 0;
			foreach (KrlExpr index in indexes)
			{
				if (index == null)
				{
					empty++;
				}
			}
			if (empty > Dimensions(node))
			{
				throw KrlErrors.Syntax(path, "more indexes than dimensions");
			}
			return node;
		}

		private static int Dimensions(KRLValue node)
		{
			int count = 0;
			KrlType type = node.Type;
			while (type.Kind == KrlKind.Array)
			{
				count++;
				type = type.Element;
			}
			return type.Kind == KrlKind.String ? count + 1 : count;
		}

		private int EvaluateIndex(KrlExpr expr, string path)
		{
			ScalarValue value = Evaluate(expr) as ScalarValue;
			if (value != null && value.Kind == KrlKind.Int)
			{
				return (int)value.IntValue;
			}
			throw KrlErrors.TypeMismatch(path, "INT index", KRLValue.Describe(value));
		}

		/// <summary>
		/// The value of an expression: a KRLValue, or an Aggregate for a structure literal.
		/// A variable's value is copied.
		/// </summary>
		private object Evaluate(KrlExpr expr)
		{
			KrlLiteral literal = expr as KrlLiteral;
			if (literal != null)
			{
				return literal.Value.Clone();
			}
			KrlReference reference = expr as KrlReference;
			if (reference != null)
			{
				Variable variable;
				return Resolve(reference, out variable).Clone();
			}
			KrlAggregate aggregate = expr as KrlAggregate;
			if (aggregate != null)
			{
				Aggregate result = new Aggregate(aggregate.TypeName);
				foreach (KeyValuePair<string, KrlExpr> item in aggregate.Items)
				{
					result.Items.Add(new KeyValuePair<string, object>(item.Key, Evaluate(item.Value)));
				}
				return result;
			}
			return EvaluateCall((KrlCall)expr);
		}

		/// <summary>
		/// The kinematic functions that a base can be set to. EK(root, mechanism, offset) and
		/// LK(root, controller address, offset, mechanism) give the frame of the machine's flange
		/// chained with the offset. This stand-in does not move external axes, so the machine's own
		/// transformation is taken at its zero position: the result is root:offset.
		/// </summary>
		private object EvaluateCall(KrlCall call)
		{
			string name = call.Name.ToUpperInvariant();
			List<object> args = new List<object>();
			foreach (KrlExpr argument in call.Arguments)
			{
				args.Add(Evaluate(argument));
			}
			if (name == "EK" && args.Count == 3)
			{
				RequireEnum(args[1], call.Name);
				return FrameMath.Chain(ToFrame(args[0], call.Name), ToFrame(args[2], call.Name));
			}
			if (name == "LK" && args.Count == 4)
			{
				if (!(args[1] is StringValue))
				{
					throw KrlErrors.TypeMismatch(call.Name, "CHAR[]", KRLValue.Describe(args[1]));
				}
				RequireEnum(args[3], call.Name);
				return FrameMath.Chain(ToFrame(args[0], call.Name), ToFrame(args[2], call.Name));
			}
			throw KrlErrors.NotSupported(call.Name, "function with " + args.Count + " arguments");
		}

		private static void RequireEnum(object value, string path)
		{
			ScalarValue scalar = value as ScalarValue;
			if (scalar == null || scalar.Kind != KrlKind.Enum)
			{
				throw KrlErrors.TypeMismatch(path, "ENUM", KRLValue.Describe(value));
			}
		}

		/// <summary>
		/// A FRAME from a frame-like structure or an aggregate.
		/// </summary>
		private StructValue ToFrame(object value, string path)
		{
			KrlType frameType;
			if (!types.TryGetValue("FRAME", out frameType) || frameType.Kind != KrlKind.Struct)
			{
				throw KrlErrors.NotSupported(path, "no FRAME type declared");
			}
			StructValue frame = (StructValue)frameType.CreateDefault();
			frame.Assign(value, path);
			return frame;
		}

		#endregion

		#region Loading

		/// <summary>
		/// Reads a variable file. Each line holds one statement; ';' starts a comment.
		///   STRUC name TYPE member, member, TYPE member[len], ...   a structure type
		///   ENUM name value, value, ...                             an enumeration type
		///   DECL [CONST] TYPE name[dims] [= value]                  a variable
		///   name = value                                            sets a variable or a part
		/// TYPE is INT, REAL, BOOL, CHAR or a type declared above. CHAR name[n] is a string of n
		/// characters, CHAR name[m,n] m strings.
		/// </summary>
		internal static KRLVariableTable Load(string path)
		{
			KRLVariableTable table = new KRLVariableTable();
			string[] lines = File.ReadAllLines(path);
			for (int i = 0; i < lines.Length; i++)
			{
				try
				{
					table.LoadStatement(lines[i]);
				}
				catch (Exception e)
				{
					throw new FormatException(String.Format(CultureInfo.InvariantCulture, "{0}({1}): {2}",
						path, i + 1, e.Message), e);
				}
			}
			return table;
		}

		private void LoadStatement(string line)
		{
			KrlParser parser = new KrlParser(line);
			if (parser.AtEnd)
			{
				return;
			}
			if (parser.AcceptIdent("STRUC"))
			{
				LoadStruc(parser);
			}
			else if (parser.AcceptIdent("ENUM"))
			{
				LoadEnum(parser);
			}
			else if (parser.AcceptIdent("DECL"))
			{
				LoadDecl(parser);
			}
			else
			{
				KrlReference target = parser.Reference();
				parser.ExpectPunct('=');
				KrlExpr value = parser.Expression();
				parser.ExpectEnd();
				Variable variable;
				KRLValue node = Resolve(target, out variable);
				node.Assign(Evaluate(value), target.Text);
			}
		}

		private void LoadStruc(KrlParser parser)
		{
			string name = parser.ExpectIdent();
			List<KrlMember> members = new List<KrlMember>();
			KrlType memberType = null;
			do
			{
				if (parser.PeekAt(1).Kind == TokenKind.Ident)
				{
					memberType = LookupType(parser.ExpectIdent(), parser);
				}
				if (memberType == null)
				{
					throw parser.Error("member type expected");
				}
				string memberName = parser.ExpectIdent();
				members.Add(new KrlMember(memberName, KrlType.CreateDeclared(memberType, ReadDimensions(parser))));
			}
			while (parser.AcceptPunct(','));
			parser.ExpectEnd();
			AddType(KrlType.CreateStruct(name, members), parser);
		}

		private void LoadEnum(KrlParser parser)
		{
			string name = parser.ExpectIdent();
			List<string> values = new List<string>();
			do
			{
				Token token = parser.Next();
				if (token.Kind != TokenKind.Ident && token.Kind != TokenKind.Enum)
				{
					throw parser.Error("enumeration value expected");
				}
				values.Add(token.Text);
			}
			while (parser.AcceptPunct(','));
			parser.ExpectEnd();
			AddType(KrlType.CreateEnum(name, values), parser);
		}

		private void LoadDecl(KrlParser parser)
		{
			parser.AcceptIdent("GLOBAL");
			bool isConst = parser.AcceptIdent("CONST");
			KrlType baseType = LookupType(parser.ExpectIdent(), parser);
			string name = parser.ExpectIdent();
			KrlType type = KrlType.CreateDeclared(baseType, ReadDimensions(parser));
			if (variables.ContainsKey(name))
			{
				throw parser.Error("'" + name + "' declared twice");
			}
			Variable variable = new Variable();
			variable.Name = name;
			variable.Value = type.CreateDefault();
			variable.IsConst = isConst;
			if (parser.AcceptPunct('='))
			{
				variable.Value.Assign(Evaluate(parser.Expression()), name);
			}
			parser.ExpectEnd();
			variables.Add(name, variable);
		}

		private static List<int> ReadDimensions(KrlParser parser)
		{
			List<int> dims = new List<int>();
			if (parser.AcceptPunct('['))
			{
				do
				{
					int length = parser.ExpectInt();
					if (length < 1)
					{
						throw parser.Error("array length must be at least 1");
					}
					dims.Add(length);
				}
				while (parser.AcceptPunct(','));
				parser.ExpectPunct(']');
			}
			return dims;
		}

		private KrlType LookupType(string name, KrlParser parser)
		{
			KrlType type;
			if (!types.TryGetValue(name, out type))
			{
				throw parser.Error("unknown type '" + name + "'");
			}
			return type;
		}

		private void AddType(KrlType type, KrlParser parser)
		{
			if (types.ContainsKey(type.Name))
			{
				throw parser.Error("type '" + type.Name + "' declared twice");
			}
			types.Add(type.Name, type);
		}

		#endregion
	}
}
