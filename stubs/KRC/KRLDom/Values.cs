// Stands in for the robot controller's KRL data model (values of KRL variables as the controller
// hands them out). Written for this project because the real one can't be had here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace BelneVel.KRLDom
{
	/// <summary>
	/// The value of a KRL variable or of a part of it.
	/// </summary>
	public abstract class KRLValue
	{
		private readonly KrlType type;

		internal KRLValue(KrlType type)
		{
			this.type = type;
		}

		internal KrlType Type
		{
			get { return type; }
		}

		/// <summary>
		/// The name of the KRL type, e.g. INT, FRAME, CHAR[24].
		/// </summary>
		public string TypeName
		{
			get { return type.Name; }
		}

		/// <summary>
		/// The value in KRL notation: 16, 1.5, TRUE, #BASE, "text", {X 1.0,Y 2.0}.
		/// </summary>
		public abstract string ToADSString();

		/// <summary>
		/// The value as text; a string without quotes, everything else in KRL notation.
		/// </summary>
		public override string ToString()
		{
			return ToADSString();
		}

		internal abstract KRLValue Clone();

		/// <summary>
		/// Takes over the source (a KRLValue or an Aggregate) as KRL assignment does; path names
		/// the target in errors.
		/// </summary>
		internal abstract void Assign(object source, string path);

		internal static string Describe(object source)
		{
			KRLValue value = source as KRLValue;
			if (value != null)
			{
				return value.TypeName;
			}
			return source is Aggregate ? "aggregate" : "?";
		}
	}

	/// <summary>
	/// An INT, REAL, BOOL, CHAR or enumeration value.
	/// </summary>
	internal sealed class ScalarValue : KRLValue
	{
		private long intValue;
		private double realValue;
		private bool boolValue;
		private char charValue;
		private string enumValue;

		public ScalarValue(KrlType type) : base(type)
		{
			enumValue = type.EnumValues.Count > 0 ? type.EnumValues[0] : "";
		}

		public static ScalarValue FromInt(long value)
		{
			ScalarValue result = new ScalarValue(KrlType.Int);
			result.intValue = value;
			return result;
		}

		public static ScalarValue FromReal(double value)
		{
			ScalarValue result = new ScalarValue(KrlType.Real);
			result.realValue = value;
			return result;
		}

		public static ScalarValue FromBool(bool value)
		{
			ScalarValue result = new ScalarValue(KrlType.Bool);
			result.boolValue = value;
			return result;
		}

		public static ScalarValue FromChar(char value)
		{
			ScalarValue result = new ScalarValue(KrlType.Char);
			result.charValue = value;
			return result;
		}

		public static ScalarValue FromEnum(string value)
		{
			ScalarValue result = new ScalarValue(KrlType.EnumLiteral);
			result.enumValue = value;
			return result;
		}

		public KrlKind Kind
		{
			get { return Type.Kind; }
		}

		public bool IsNumber
		{
			get { return Kind == KrlKind.Int || Kind == KrlKind.Real; }
		}

		public double AsDouble
		{
			get { return Kind == KrlKind.Int ? intValue : realValue; }
		}

		public long IntValue
		{
			get { return intValue; }
		}

		public bool BoolValue
		{
			get { return boolValue; }
		}

		public string EnumValue
		{
			get { return enumValue; }
		}

		public override string ToADSString()
		{
			switch (Kind)
			{
				case KrlKind.Int:
					return intValue.ToString(CultureInfo.InvariantCulture);
				case KrlKind.Real:
					return FormatReal(realValue);
				case KrlKind.Bool:
					return boolValue ? "TRUE" : "FALSE";
				case KrlKind.Char:
					return "'" + charValue + "'";
				default:
					return "#" + enumValue;
			}
		}

		/// <summary>
		/// A REAL in KRL notation: always with a decimal point (150.0, 1.0E-05).
		/// </summary>
		public static string FormatReal(double value)
		{
			string text = value.ToString("R", CultureInfo.InvariantCulture);
			int exponent = text.IndexOfAny(new char[] { 'E', 'e' });
			string mantissa = exponent < 0 ? text : text.Substring(0, exponent);
			if (mantissa.IndexOf('.') < 0)
			{
				mantissa += ".0";
			}
			return exponent < 0 ? mantissa : mantissa + "E" + text.Substring(exponent + 1);
		}

		internal override KRLValue Clone()
		{
			return (ScalarValue)MemberwiseClone();
		}

		internal override void Assign(object source, string path)
		{
			ScalarValue value = source as ScalarValue;
			if (value == null)
			{
				throw KrlErrors.TypeMismatch(path, TypeName, Describe(source));
			}
			switch (Kind)
			{
				case KrlKind.Int:
					if (value.Kind == KrlKind.Int)
					{
						intValue = value.intValue;
						return;
					}
					if (value.Kind == KrlKind.Real)
					{
						intValue = RoundToInt(value.realValue, path);
						return;
					}
					break;
				case KrlKind.Real:
					if (value.IsNumber)
					{
						realValue = value.AsDouble;
						return;
					}
					break;
				case KrlKind.Bool:
					if (value.Kind == KrlKind.Bool)
					{
						boolValue = value.boolValue;
						return;
					}
					break;
				case KrlKind.Char:
					if (value.Kind == KrlKind.Char)
					{
						charValue = value.charValue;
						return;
					}
					break;
				case KrlKind.Enum:
					if (value.Kind == KrlKind.Enum)
					{
						AssignEnum(value, path);
						return;
					}
					break;
			}
			throw KrlErrors.TypeMismatch(path, TypeName, value.TypeName);
		}

		private void AssignEnum(ScalarValue value, string path)
		{
			bool fromLiteral = value.Type.EnumValues.Count == 0;
			if (!fromLiteral && value.Type != Type && Type.EnumValues.Count > 0)
			{
				throw KrlErrors.TypeMismatch(path, TypeName, value.TypeName);
			}
			if (Type.EnumValues.Count == 0)
			{
				enumValue = value.enumValue;
				return;
			}
			string declared = Type.FindEnumValue(value.enumValue);
			if (declared == null)
			{
				throw KrlErrors.InvalidEnumValue(path, "#" + value.enumValue);
			}
			enumValue = declared;
		}

		/// <summary>
		/// REAL to INT rounds half away from zero, as KRL does.
		/// </summary>
		public static long RoundToInt(double value, string path)
		{
			double rounded = Math.Round(value, MidpointRounding.AwayFromZero);
			if (Double.IsNaN(rounded) || rounded > Int32.MaxValue || rounded < Int32.MinValue)
			{
				throw KrlErrors.TypeMismatch(path, "INT", FormatReal(value));
			}
			return (long)rounded;
		}
	}

	/// <summary>
	/// A character string: a CHAR array of fixed capacity.
	/// </summary>
	internal sealed class StringValue : KRLValue
	{
		private string text;

		public StringValue(KrlType type, string text) : base(type)
		{
			this.text = text;
		}

		public static StringValue FromLiteral(string text)
		{
			return new StringValue(KrlType.CreateString(text.Length), text);
		}

		public string Text
		{
			get { return text; }
		}

		public int Capacity
		{
			get { return Type.Length; }
		}

		public override string ToADSString()
		{
			return "\"" + text + "\"";
		}

		public override string ToString()
		{
			return text;
		}

		internal override KRLValue Clone()
		{
			return new StringValue(Type, text);
		}

		internal override void Assign(object source, string path)
		{
			string newText;
			StringValue value = source as StringValue;
			ScalarValue scalar = source as ScalarValue;
			if (value != null)
			{
				newText = value.text;
			}
			else if (scalar != null && scalar.Kind == KrlKind.Char)
			{
				newText = scalar.ToADSString().Substring(1, 1);
			}
			else
			{
				throw KrlErrors.TypeMismatch(path, TypeName, Describe(source));
			}
			if (newText.Length > Capacity)
			{
				throw KrlErrors.StringTooLong(path, newText.Length, Capacity);
			}
			text = newText;
		}
	}

	/// <summary>
	/// One member of a structure value.
	/// </summary>
	public sealed class StructField
	{
		private readonly string name;
		private readonly KRLValue value;

		internal StructField(string name, KRLValue value)
		{
			this.name = name;
			this.value = value;
		}

		public string Name
		{
			get { return name; }
		}

		public KRLValue Value
		{
			get { return value; }
		}
	}

	/// <summary>
	/// A structure value such as a FRAME, an E6POS or a LOAD.
	/// </summary>
	public sealed class StructValue : KRLValue
	{
		private readonly StructField[] fields;

		internal StructValue(KrlType type) : base(type)
		{
			fields = new StructField[type.Members.Count];
			for (int i = 0; i < fields.Length; i++)
			{
				KrlMember member = type.Members[i];
				fields[i] = new StructField(member.Name, member.Type.CreateDefault());
			}
		}

		private StructValue(KrlType type, StructField[] fields) : base(type)
		{
			this.fields = fields;
		}

		/// <summary>
		/// The members in declaration order.
		/// </summary>
		public StructField[] Fields
		{
			get { return fields; }
		}

		internal StructField FindField(string name)
		{
			foreach (StructField field in fields)
			{
				if (String.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return field;
				}
			}
			return null;
		}

		public override string ToADSString()
		{
			StringBuilder text = new StringBuilder("{");
			for (int i = 0; i < fields.Length; i++)
			{
				if (i > 0)
				{
					text.Append(',');
				}
				text.Append(fields[i].Name);
				text.Append(fields[i].Value is StringValue ? "[] " : " ");
				text.Append(fields[i].Value.ToADSString());
			}
			return text.Append('}').ToString();
		}

		internal override KRLValue Clone()
		{
			StructField[] copy = new StructField[fields.Length];
			for (int i = 0; i < fields.Length; i++)
			{
				copy[i] = new StructField(fields[i].Name, fields[i].Value.Clone());
			}
			return new StructValue(Type, copy);
		}

		/// <summary>
		/// An aggregate sets only the members it names; another structure sets the members of the
		/// same name (so a FRAME can be taken from an E6POS and back).
		/// </summary>
		internal override void Assign(object source, string path)
		{
			Aggregate aggregate = source as Aggregate;
			if (aggregate != null)
			{
				foreach (KeyValuePair<string, object> item in aggregate.Items)
				{
					StructField field = FindField(item.Key);
					if (field == null)
					{
						throw KrlErrors.UnknownMember(path, item.Key);
					}
					field.Value.Assign(item.Value, path + "." + field.Name);
				}
				return;
			}
			StructValue value = source as StructValue;
			if (value == null)
			{
				throw KrlErrors.TypeMismatch(path, TypeName, Describe(source));
			}
			int taken = 0;
			foreach (StructField field in fields)
			{
				StructField other = value.FindField(field.Name);
				if (other != null)
				{
					field.Value.Assign(other.Value, path + "." + field.Name);
					taken++;
				}
			}
			if (taken == 0)
			{
				throw KrlErrors.TypeMismatch(path, TypeName, value.TypeName);
			}
		}
	}

	/// <summary>
	/// One element of an array value; Index counts from 1 as in KRL.
	/// </summary>
	public sealed class ArrayItem
	{
		private readonly int index;
		private readonly KRLValue value;

		internal ArrayItem(int index, KRLValue value)
		{
			this.index = index;
			this.value = value;
		}

		public int Index
		{
			get { return index; }
		}

		public KRLValue Value
		{
			get { return value; }
		}
	}

	/// <summary>
	/// An array value. The indexer counts from 0; element i holds KRL index i+1. A CHAR array of
	/// two dimensions is an array of strings, one per row.
	/// </summary>
	public sealed class ArrayValue : KRLValue
	{
		private readonly KRLValue[] items;

		internal ArrayValue(KrlType type) : base(type)
		{
			items = new KRLValue[type.Length];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = type.Element.CreateDefault();
			}
		}

		private ArrayValue(KrlType type, KRLValue[] items) : base(type)
		{
			this.items = items;
		}

		public int Count
		{
			get { return items.Length; }
		}

		public ArrayItem this[int index]
		{
			get
			{
				if (index < 0 || index >= items.Length)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				return new ArrayItem(index + 1, items[index]);
			}
		}

		/// <summary>
		/// The element with the KRL index (from 1); path names the array in errors.
		/// </summary>
		internal KRLValue GetElement(int krlIndex, string path)
		{
			if (krlIndex < 1 || krlIndex > items.Length)
			{
				throw KrlErrors.IndexOutOfRange(path, krlIndex, items.Length);
			}
			return items[krlIndex - 1];
		}

		/// <summary>
		/// The elements in KRL notation inside braces, e.g. {#BASE,#NONE}.
		/// </summary>
		public override string ToADSString()
		{
			StringBuilder text = new StringBuilder("{");
			for (int i = 0; i < items.Length; i++)
			{
				if (i > 0)
				{
					text.Append(',');
				}
				text.Append(items[i].ToADSString());
			}
			return text.Append('}').ToString();
		}

		internal override KRLValue Clone()
		{
			KRLValue[] copy = new KRLValue[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				copy[i] = items[i].Clone();
			}
			return new ArrayValue(Type, copy);
		}

		/// <summary>
		/// KRL assigns arrays element by element only; an array of the same type is copied.
		/// </summary>
		internal override void Assign(object source, string path)
		{
			ArrayValue value = source as ArrayValue;
			if (value == null || value.Type != Type)
			{
				throw KrlErrors.TypeMismatch(path, TypeName, Describe(source));
			}
			for (int i = 0; i < items.Length; i++)
			{
				items[i].Assign(value.items[i], path);
			}
		}
	}

	/// <summary>
	/// A structure literal before it is assigned: the members it names, in order. The value of a
	/// member is a KRLValue or a nested Aggregate.
	/// </summary>
	internal sealed class Aggregate
	{
		private readonly string typeName;
		private readonly List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

		public Aggregate(string typeName)
		{
			this.typeName = typeName;
		}

		public string TypeName
		{
			get { return typeName; }
		}

		public List<KeyValuePair<string, object>> Items
		{
			get { return items; }
		}
	}
}
