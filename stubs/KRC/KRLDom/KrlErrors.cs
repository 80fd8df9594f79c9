// Stands in for the robot controller: the errors with which the controller refuses a variable
// access. Written for this project because the real one can't be had here.
using System;
using BelneVel.KRCModel;
using BelneVel.KRCModel.Messages;

namespace BelneVel.KRLDom
{
	/// <summary>
	/// Builds the KRCException the controller answers a refused access with. The message key names
	/// the reason, the parameters name the variable and the detail.
	/// </summary>
	internal static class KrlErrors
	{
		public const string Source = "KRC";

		public static KRCException UnknownVariable(string name)
		{
			return Create(1, "UnknownVariable", name);
		}

		public static KRCException UnknownMember(string name, string member)
		{
			return Create(2, "UnknownMember", name, member);
		}

		public static KRCException IndexOutOfRange(string name, int index, int length)
		{
			return Create(3, "IndexOutOfRange", name, index.ToString(), length.ToString());
		}

		public static KRCException TypeMismatch(string name, string expected, string given)
		{
			return Create(4, "TypeMismatch", name, expected, given);
		}

		public static KRCException StringTooLong(string name, int length, int capacity)
		{
			return Create(5, "StringTooLong", name, length.ToString(), capacity.ToString());
		}

		public static KRCException WriteProtected(string name)
		{
			return Create(6, "WriteProtected", name);
		}

		public static KRCException Syntax(string text, string detail)
		{
			return Create(7, "SyntaxError", text, detail);
		}

		public static KRCException InvalidEnumValue(string name, string value)
		{
			return Create(8, "InvalidEnumValue", name, value);
		}

		public static KRCException NotSupported(string text, string detail)
		{
			return Create(9, "NotSupported", text, detail);
		}

		private static KRCException Create(int id, string key, params string[] parameters)
		{
			MessageData data = new MessageData(MessageData.MessageTypes.Quit, Source, id, Source, key,
				parameters, null, DateTime.Now);
			return new KRCException(data);
		}
	}
}
