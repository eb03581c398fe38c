/*
 * Turns text into the streams that patterns read. Characters builds a stream of chars with a line
 * and column for each, plus one for the end. Tokens scans the same text into identifier, number,
 * string, character and other tokens. For anything else it runs the grammar's custom token
 * patterns over the character stream. Stringify flattens a match back into text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace MetaSharp.Transformation
{
	/// <summary>The input that patterns read: characters, tokens, or the one object of a Switch.</summary>
	public interface IStream
	{
		int Index { get; set; }
		/// <summary>
		/// Raised by Pattern.Item to the deepest index tested; the stream itself never resets it.
		/// </summary>
		int Furthest { get; set; }
		bool AtEnd { get; }
		object Current { get; }
		(int Line, int Column) Locate(int index);
	}

	internal class ItemStream : IStream
	{
		private readonly IList<object> items;
		private readonly IList<(int Line, int Column)> locations;

		// locations has one more entry than items: where the input ends.
		public ItemStream(IList<object> items, IList<(int Line, int Column)> locations)
		{
			this.items = items;
			this.locations = locations;
		}

		public int Index { get; set; }
		public int Furthest { get; set; }

		public bool AtEnd
		{
			get { return Index >= items.Count; }
		}

		public object Current
		{
			get { return items[Index]; }
		}

		public (int Line, int Column) Locate(int index)
		{
			// Clamped: -1 (a position before the first item) gives the first location, and any
			// index past the end gives the end location.
			return locations[Math.Max(0, Math.Min(index, items.Count))];
		}
	}

	internal enum TokenKind
	{
		Identifier,
		Number,
		String,
		Character,
		Other
	}

	internal class Token
	{
		public Token(TokenKind kind, string text, object value)
		{
			this.Kind = kind;
			this.Text = text;
			this.Value = value;
		}

		public TokenKind Kind { get; private set; }
		public string Text { get; private set; }
		public object Value { get; private set; }
	}

	public static class Tokenizer
	{
		/// <summary>The strings and characters in a match, nested lists flattened, in order.</summary>
		public static string Stringify(object value)
		{
			var builder = new StringBuilder();
			Append(builder, value);
			return builder.ToString();
		}

		private static void Append(StringBuilder builder, object value)
		{
			value = Node.Unwrap(value);
			if (value is string || value is char)
				builder.Append(value);
			else if (value is IEnumerable)
				foreach (var item in (IEnumerable)value)
					Append(builder, item);
		}

		internal static IStream Characters(string text)
		{
			var items = new List<object>();
			var locations = new List<(int Line, int Column)>();
			// Lines and columns count from 1, and a newline belongs to the line it ends. For
			// example, "a\nb" gives a at (1,1), the newline at (1,2), b at (2,1) and the end at
			// (2,2).
			int line = 1, column = 1;
			foreach (var c in text)
			{
				items.Add(c);
				locations.Add((line, column));
				if (c == '\n')
				{
					line++;
					column = 1;
				}
				else
					column++;
			}
			locations.Add((line, column));
			return new ItemStream(items, locations);
		}

		// Whitespace between tokens is skipped; custom reads what the grammar's CustomTokens match.
		internal static IStream Tokens(string text, IStream characters, Func<INode> custom)
		{
			var tokens = new List<object>();
			var locations = new List<(int Line, int Column)>();
			var i = 0;
			while (true)
			{
				while (i < text.Length && char.IsWhiteSpace(text[i]))
					i++;
				// A location is added before each token and once more at the end, keeping
				// locations one longer than tokens; i indexes the text and the characters alike.
				locations.Add(characters.Locate(i));
				if (i == text.Length)
					return new ItemStream(tokens, locations);
				var start = i;
				var token = Read(text, ref i);
				if (token == null)
				{
					characters.Index = start;
					var match = custom();
					// Custom tokens are matched on the characters from start. If they fail or read
					// nothing, the single character becomes a token, so the scan always advances;
					// without custom tokens, "+=" gives '+' then '='.
					i = Pattern.Failed(match) || characters.Index == start ? start + 1 : characters.Index;
					token = new Token(TokenKind.Other, text.Substring(start, i - start), null);
				}
				tokens.Add(token);
			}
		}

		private static Token Read(string text, ref int i)
		{
			var start = i;
			var c = text[i];
			if (char.IsLetter(c) || c == '_')
			{
				while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
					i++;
				return Text(TokenKind.Identifier, text, start, i);
			}
			// Needs at least one hex digit after 0x; otherwise "0x" reads as the number 0 and then
			// the identifier x. A number's value stays its source text.
			if (c == '0' && At(text, i + 1) == 'x' && Uri.IsHexDigit(At(text, i + 2)))
			{
				i += 2;
				while (Uri.IsHexDigit(At(text, i)))
					i++;
				return Text(TokenKind.Number, text, start, i);
			}
			if (IsDigit(c))
			{
				while (IsDigit(At(text, i)))
					i++;
				// A fraction needs a digit after the dot: "1.5" is one token, while "1." is the
				// number 1 and a '.' token.
				if (At(text, i) == '.' && IsDigit(At(text, i + 1)))
				{
					i++;
					while (IsDigit(At(text, i)))
						i++;
				}
				return Text(TokenKind.Number, text, start, i);
			}
			if (c == '"')
			{
				var value = new StringBuilder();
				i++;
				// With no closing quote the string runs to the end of the text, and Min keeps i
				// inside it. Text keeps the quotes and escapes; Value holds the unescaped content.
				while (i < text.Length && text[i] != '"')
				{
					if (text[i] == '\\' && i + 1 < text.Length)
						value.Append(Unescape(text[++i]));
					else
						value.Append(text[i]);
					i++;
				}
				i = Math.Min(i + 1, text.Length);
				return new Token(TokenKind.String, text.Substring(start, i - start), value.ToString());
			}
			if (c == '\'')
			{
				var escaped = At(text, i + 1) == '\\';
				// Only one-character literals: 'c' closes two after the opening quote, '\n' three.
				// Anything else is no token, and the quote goes to the custom tokens.
				var end = i + (escaped ? 3 : 2);
				if (At(text, end) == '\'')
				{
					i = end + 1;
					var value = escaped ? Unescape(text[end - 1]) : text[end - 1];
					return new Token(TokenKind.Character, text.Substring(start, i - start), value);
				}
			}
			return null;
		}

		private static Token Text(TokenKind kind, string text, int start, int end)
		{
			var value = text.Substring(start, end - start);
			return new Token(kind, value, value);
		}

		private static char At(string text, int i)
		{
			// Past the end reads as '\0', which no test here accepts.
			return i < text.Length ? text[i] : '\0';
		}

		private static bool IsDigit(char c)
		{
			return c >= '0' && c <= '9';
		}

		private static char Unescape(char c)
		{
			switch (c)
			{
				case 'n': return '\n';
				case 'r': return '\r';
				case 't': return '\t';
				case '0': return '\0';
				// Other escapes give the character itself, so \" gives " and \\ gives \.
				default: return c;
			}
		}
	}
}
