// Stands in for the robot controller: reading KRL expressions (literals, aggregates, variable
// names with members and indexes, function calls) as the controller does for variable access.
// Written for this project because the real one can't be had here.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelneVel.KRLDom
{
	internal enum TokenKind
	{
		Ident,
		Number,
		String,
		Char,
		Enum,
		Punct,
		End
	}

	internal struct Token
	{
		public TokenKind Kind;
		public string Text;
		public int Position;

		public bool IsPunct(char c)
		{
			return Kind == TokenKind.Punct && Text[0] == c;
		}

		public bool IsIdent(string word)
		{
			return Kind == TokenKind.Ident && String.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
		}
	}

	internal abstract class KrlExpr
	{
	}

	internal sealed class KrlLiteral : KrlExpr
	{
		public KrlLiteral(KRLValue value)
		{
			Value = value;
		}

		public KRLValue Value { get; private set; }
	}

	internal sealed class KrlAggregate : KrlExpr
	{
		public KrlAggregate(string typeName)
		{
			TypeName = typeName;
			Items = new List<KeyValuePair<string, KrlExpr>>();
		}

		public string TypeName { get; private set; }

		public List<KeyValuePair<string, KrlExpr>> Items { get; private set; }
	}

	/// <summary>
	/// One step after a variable name: a member (.X) or an index list ([3,] has one empty slot).
	/// </summary>
	internal sealed class KrlSelector
	{
		public string Member;
		public List<KrlExpr> Indexes;
	}

	internal sealed class KrlReference : KrlExpr
	{
		public KrlReference(string root, string text)
		{
			Root = root;
			Text = text;
			Selectors = new List<KrlSelector>();
		}

		public string Root { get; private set; }

		/// <summary>
		/// The reference as written, for errors.
		/// </summary>
		public string Text { get; set; }

		public List<KrlSelector> Selectors { get; private set; }
	}

	internal sealed class KrlCall : KrlExpr
	{
		public KrlCall(string name)
		{
			Name = name;
			Arguments = new List<KrlExpr>();
		}

		public string Name { get; private set; }

		public List<KrlExpr> Arguments { get; private set; }
	}

	/// <summary>
	/// Splits KRL text into tokens and reads expressions from them. A ';' starts a comment that
	/// runs to the end of the text.
	/// </summary>
	internal sealed class KrlParser
	{
		private readonly string text;
		private readonly List<Token> tokens;
		private int position;

		public KrlParser(string text)
		{
			this.text = text ?? "";
			tokens = Tokenize(this.text);
		}

		public static KrlExpr ParseExpression(string text)
		{
			KrlParser parser = new KrlParser(text);
			KrlExpr expr = parser.Expression();
			parser.ExpectEnd();
			return expr;
		}

		public static KrlReference ParseReference(string text)
		{
			KrlParser parser = new KrlParser(text);
			KrlReference reference = parser.Reference();
			parser.ExpectEnd();
			return reference;
		}

		#region Token access

		public Token Peek()
		{
			return tokens[position];
		}

		public Token PeekAt(int offset)
		{
			int index = Math.Min(position + offset, tokens.Count - 1);
			return tokens[index];
		}

		public bool AtEnd
		{
			get { return Peek().Kind == TokenKind.End; }
		}

		public Token Next()
		{
			Token token = tokens[position];
			if (token.Kind != TokenKind.End)
			{
				position++;
			}
			return token;
		}

		public bool AcceptPunct(char c)
		{
			if (Peek().IsPunct(c))
			{
				position++;
				return true;
			}
			return false;
		}

		public void ExpectPunct(char c)
		{
			if (!AcceptPunct(c))
			{
				throw Error("'" + c + "' expected");
			}
		}

		public bool AcceptIdent(string word)
		{
			if (Peek().IsIdent(word))
			{
				position++;
				return true;
			}
			return false;
		}

		public string ExpectIdent()
		{
			Token token = Peek();
			if (token.Kind != TokenKind.Ident)
			{
				throw Error("name expected");
			}
			position++;
			return token.Text;
		}

		public int ExpectInt()
		{
			Token token = Peek();
			int value;
			if (token.Kind != TokenKind.Number
				|| !Int32.TryParse(token.Text, NumberStyles.None, CultureInfo.InvariantCulture, out value))
			{
				throw Error("whole number expected");
			}
			position++;
			return value;
		}

		public void ExpectEnd()
		{
			if (!AtEnd)
			{
				throw Error("unexpected '" + Peek().Text + "'");
			}
		}

		public Exception Error(string detail)
		{
			Token token = Peek();
			string where = token.Kind == TokenKind.End ? "at the end" : "at column " + (token.Position + 1);
			return KrlErrors.Syntax(text, detail + " " + where);
		}

		#endregion

		#region Expressions

		/// <summary>
		/// A literal, an aggregate, a variable reference or a function call.
		/// </summary>
		public KrlExpr Expression()
		{
			Token token = Peek();
			switch (token.Kind)
			{
				case TokenKind.Number:
					Next();
					return new KrlLiteral(NumberLiteral(token.Text, false));
				case TokenKind.String:
					Next();
					return new KrlLiteral(StringValue.FromLiteral(token.Text));
				case TokenKind.Char:
					Next();
					return new KrlLiteral(ScalarValue.FromChar(token.Text[0]));
				case TokenKind.Enum:
					Next();
					return new KrlLiteral(ScalarValue.FromEnum(token.Text));
				case TokenKind.Punct:
					if (token.IsPunct('{'))
					{
						return Aggregate();
					}
					if (token.IsPunct('-') || token.IsPunct('+'))
					{
						Next();
						Token number = Peek();
						if (number.Kind != TokenKind.Number)
						{
							throw Error("number expected");
						}
						Next();
						return new KrlLiteral(NumberLiteral(number.Text, token.IsPunct('-')));
					}
					break;
				case TokenKind.Ident:
					if ((token.IsIdent("TRUE") || token.IsIdent("FALSE")) && !IsSelectorStart(PeekAt(1)))
					{
						Next();
						return new KrlLiteral(ScalarValue.FromBool(token.IsIdent("TRUE")));
					}
					if (PeekAt(1).IsPunct('('))
					{
						return Call();
					}
					return Reference();
			}
			throw Error("value expected");
		}

		/// <summary>
		/// A variable name followed by members and index lists: TOOL_DATA[1].X, TOOL_NAME[3,],
		/// MACHINE_DEF[MACHINE_FRAME_DAT[2].MACH_DEF_INDEX].MECH_TYPE.
		/// </summary>
		public KrlReference Reference()
		{
			int start = Peek().Position;
			KrlReference reference = new KrlReference(ExpectIdent(), "");
			while (true)
			{
				if (AcceptPunct('.'))
				{
					KrlSelector member = new KrlSelector();
					member.Member = ExpectIdent();
					reference.Selectors.Add(member);
				}
				else if (AcceptPunct('['))
				{
					KrlSelector index = new KrlSelector();
					index.Indexes = new List<KrlExpr>();
					while (true)
					{
						if (Peek().IsPunct(',') || Peek().IsPunct(']'))
						{
							index.Indexes.Add(null);
						}
						else
						{
							index.Indexes.Add(Expression());
						}
						if (AcceptPunct(']'))
						{
							break;
						}
						ExpectPunct(',');
					}
					reference.Selectors.Add(index);
				}
				else
				{
					break;
				}
			}
			int end = Peek().Kind == TokenKind.End ? text.Length : Peek().Position;
			reference.Text = text.Substring(start, end - start).Trim();
			return reference;
		}

		private KrlExpr Call()
		{
			KrlCall call = new KrlCall(ExpectIdent());
			ExpectPunct('(');
			if (!AcceptPunct(')'))
			{
				do
				{
					call.Arguments.Add(Expression());
				}
				while (AcceptPunct(','));
				ExpectPunct(')');
			}
			return call;
		}

		/// <summary>
		/// {X 1.0,Y 2.0}, with an optional type in front ({FRAME: X 1.0}); a string member may be
		/// written NAME[] "text".
		/// </summary>
		private KrlExpr Aggregate()
		{
			ExpectPunct('{');
			string typeName = null;
			if (Peek().Kind == TokenKind.Ident && PeekAt(1).IsPunct(':'))
			{
				typeName = ExpectIdent();
				ExpectPunct(':');
			}
			KrlAggregate aggregate = new KrlAggregate(typeName);
			if (AcceptPunct('}'))
			{
				return aggregate;
			}
			do
			{
				string member = ExpectIdent();
				if (AcceptPunct('['))
				{
					while (AcceptPunct(','))
					{
					}
					ExpectPunct(']');
				}
				aggregate.Items.Add(new KeyValuePair<string, KrlExpr>(member, Expression()));
			}
			while (AcceptPunct(','));
			ExpectPunct('}');
			return aggregate;
		}

		private static bool IsSelectorStart(Token token)
		{
			return token.IsPunct('.') || token.IsPunct('[') || token.IsPunct('(');
		}

		private KRLValue NumberLiteral(string number, bool negative)
		{
			string signed = negative ? "-" + number : number;
			if (number.IndexOfAny(new char[] { '.', 'E', 'e' }) < 0)
			{
				long value;
				if (Int64.TryParse(signed, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value)
					&& value >= Int32.MinValue && value <= Int32.MaxValue)
				{
					return ScalarValue.FromInt(value);
				}
				throw Error("number out of range");
			}
			double real;
			if (!Double.TryParse(signed, NumberStyles.Float, CultureInfo.InvariantCulture, out real)
				|| Double.IsInfinity(real))
			{
				throw Error("invalid number '" + signed + "'");
			}
			return ScalarValue.FromReal(real);
		}

		#endregion

		#region Tokenizer

		private static List<Token> Tokenize(string text)
		{
			List<Token> result = new List<Token>();
			int i = 0;
			while (i < text.Length)
			{
				char c = text[i];
				if (Char.IsWhiteSpace(c))
				{
					i++;
					continue;
				}
				// In KRL a ';' comment ends at the end of its line, but this stub stops reading
				// the whole text at the first ';', so any line after it is dropped.
				if (c == ';')
				{
					break;
				}
				int start = i;
				if (IsNameStart(c))
				{
					while (i < text.Length && IsNamePart(text[i]))
					{
						i++;
					}
					result.Add(MakeToken(TokenKind.Ident, text.Substring(start, i - start), start));
				}
				else if (Char.IsDigit(c) || (c == '.' && i + 1 < text.Length && Char.IsDigit(text[i + 1])
					&& !EndsOperand(result)))
				{
					i = ReadNumber(text, i);
					result.Add(MakeToken(TokenKind.Number, text.Substring(start, i - start), start));
				}
				else if (c == '"')
				{
					int close = text.IndexOf('"', i + 1);
					if (close < 0)
					{
						throw KrlErrors.Syntax(text, "string not closed at column " + (start + 1));
					}
					result.Add(MakeToken(TokenKind.String, text.Substring(i + 1, close - i - 1), start));
					i = close + 1;
				}
				else if (c == '\'')
				{
					// KRL also writes whole numbers in single quotes, as hexadecimal ('H' then
					// digits) or binary ('B' then digits). This stub reads only a one-character
					// char literal here, so such a number fails with "character not closed".
					if (i + 2 >= text.Length || text[i + 2] != '\'')
					{
						throw KrlErrors.Syntax(text, "character not closed at column " + (start + 1));
					}
					result.Add(MakeToken(TokenKind.Char, text.Substring(i + 1, 1), start));
					i += 3;
				}
				else if (c == '#')
				{
					i++;
					while (i < text.Length && IsNamePart(text[i]))
					{
						i++;
					}
					if (i == start + 1)
					{
						throw KrlErrors.Syntax(text, "enumeration value expected at column " + (start + 1));
					}
					result.Add(MakeToken(TokenKind.Enum, text.Substring(start + 1, i - start - 1), start));
				}
				else if ("{}[](),:=.+-".IndexOf(c) >= 0)
				{
					result.Add(MakeToken(TokenKind.Punct, c.ToString(), start));
					i++;
				}
				else
				{
					throw KrlErrors.Syntax(text, "unexpected '" + c + "' at column " + (start + 1));
				}
			}
			result.Add(MakeToken(TokenKind.End, "", text.Length));
			return result;
		}

		private static int ReadNumber(string text, int i)
		{
			while (i < text.Length && Char.IsDigit(text[i]))
			{
				i++;
			}
			if (i < text.Length && text[i] == '.' && (i + 1 >= text.Length || !IsNameStart(text[i + 1])))
			{
				i++;
				while (i < text.Length && Char.IsDigit(text[i]))
				{
					i++;
				}
			}
			if (i < text.Length && (text[i] == 'E' || text[i] == 'e'))
			{
				int j = i + 1;
				if (j < text.Length && (text[j] == '+' || text[j] == '-'))
				{
					j++;
				}
				if (j < text.Length && Char.IsDigit(text[j]))
				{
					i = j;
					while (i < text.Length && Char.IsDigit(text[i]))
					{
						i++;
					}
				}
			}
			return i;
		}

		private static bool EndsOperand(List<Token> result)
		{
			if (result.Count == 0)
			{
				return false;
			}
			Token last = result[result.Count - 1];
			return last.Kind == TokenKind.Ident || last.IsPunct(']') || last.IsPunct(')');
		}

		private static bool IsNameStart(char c)
		{
			return Char.IsLetter(c) || c == '_' || c == '$';
		}

		private static bool IsNamePart(char c)
		{
			return Char.IsLetterOrDigit(c) || c == '_' || c == '$';
		}

		private static Token MakeToken(TokenKind kind, string text, int position)
		{
			Token token = new Token();
			token.Kind = kind;
			token.Text = text;
			token.Position = position;
			return token;
		}

		#endregion
	}
}
