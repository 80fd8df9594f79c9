// Stands in for the robot controller: the data types of KRL variables. Written for this project
// because the real one can't be had here.
using System;
using System.Collections.Generic;

namespace BelneVel.KRLDom
{
	internal enum KrlKind
	{
		Int,
		Real,
		Bool,
		Char,
		Enum,
		String,
		Struct,
		Array
	}

	/// <summary>
	/// A KRL data type: a simple type, an enumeration, a structure, a character string (a CHAR
	/// array) or an array of another type.
	/// </summary>
	internal sealed class KrlType
	{
		public static readonly KrlType Int = new KrlType("INT", KrlKind.Int);
		public static readonly KrlType Real = new KrlType("REAL", KrlKind.Real);
		public static readonly KrlType Bool = new KrlType("BOOL", KrlKind.Bool);
		public static readonly KrlType Char = new KrlType("CHAR", KrlKind.Char);

		/// <summary>
		/// Type of an enumeration literal such as #T1 before it is assigned.
		/// </summary>
		public static readonly KrlType EnumLiteral = new KrlType("ENUM", KrlKind.Enum);

		private readonly string name;
		private readonly KrlKind kind;
		private readonly List<string> enumValues = new List<string>();
		private readonly List<KrlMember> members = new List<KrlMember>();
		private KrlType element;
		private int length;

		private KrlType(string name, KrlKind kind)
		{
			this.name = name;
			this.kind = kind;
		}

		public static KrlType CreateEnum(string name, IEnumerable<string> values)
		{
			KrlType type = new KrlType(name, KrlKind.Enum);
			type.enumValues.AddRange(values);
			return type;
		}

		public static KrlType CreateStruct(string name, IEnumerable<KrlMember> members)
		{
			KrlType type = new KrlType(name, KrlKind.Struct);
			type.members.AddRange(members);
			return type;
		}

		public static KrlType CreateString(int capacity)
		{
			KrlType type = new KrlType("CHAR[" + capacity + "]", KrlKind.String);
			type.length = capacity;
			return type;
		}

		public static KrlType CreateArray(KrlType element, int length)
		{
			KrlType type = new KrlType(element.Name + "[" + length + "]", KrlKind.Array);
			type.element = element;
			type.length = length;
			return type;
		}

		/// <summary>
		/// The type of a declaration with the given dimensions. A CHAR declaration turns its last
		/// dimension into the length of a string, so CHAR NAME[16,24] is 16 strings of 24.
		/// </summary>
		public static KrlType CreateDeclared(KrlType baseType, IList<int> dims)
		{
			KrlType type = baseType;
			int count = dims.Count;
			if (baseType.Kind == KrlKind.Char && count > 0)
			{
				type = CreateString(dims[count - 1]);
				count--;
			}
			for (int i = count - 1; i >= 0; i--)
			{
				type = CreateArray(type, dims[i]);
			}
			return type;
		}

		public string Name
		{
			get { return name; }
		}

		public KrlKind Kind
		{
			get { return kind; }
		}

		/// <summary>
		/// Values of an enumeration, without '#'. Empty for the type of a bare literal.
		/// </summary>
		public IList<string> EnumValues
		{
			get { return enumValues; }
		}

		public IList<KrlMember> Members
		{
			get { return members; }
		}

		/// <summary>
		/// Element type of an array.
		/// </summary>
		public KrlType Element
		{
			get { return element; }
		}

		/// <summary>
		/// Number of elements of an array, capacity of a string.
		/// </summary>
		public int Length
		{
			get { return length; }
		}

		public KrlMember FindMember(string memberName)
		{
			foreach (KrlMember member in members)
			{
				if (String.Equals(member.Name, memberName, StringComparison.OrdinalIgnoreCase))
				{
					return member;
				}
			}
			return null;
		}

		/// <summary>
		/// The spelling of an enumeration value as declared, null when the type has no such value.
		/// </summary>
		public string FindEnumValue(string value)
		{
			foreach (string item in enumValues)
			{
				if (String.Equals(item, value, StringComparison.OrdinalIgnoreCase))
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// A new value of this type holding the KRL defaults: 0, 0.0, FALSE, the first enumeration
		/// value, an empty string.
		/// </summary>
		public KRLValue CreateDefault()
		{
			switch (kind)
			{
				case KrlKind.String:
					return new StringValue(this, "");
				case KrlKind.Struct:
					return new StructValue(this);
				case KrlKind.Array:
					return new ArrayValue(this);
				default:
					return new ScalarValue(this);
			}
		}

		public override string ToString()
		{
			return name;
		}
	}

	internal sealed class KrlMember
	{
		private readonly string name;
		private readonly KrlType type;

		public KrlMember(string name, KrlType type)
		{
			this.name = name;
			this.type = type;
		}

		public string Name
		{
			get { return name; }
		}

		public KrlType Type
		{
			get { return type; }
		}
	}
}
