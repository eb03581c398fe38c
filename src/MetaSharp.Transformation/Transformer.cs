using System;
using System.Collections.Generic;

namespace MetaSharp.Transformation
{
	/// <summary>Marks rule methods that match a keyword.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class KeywordAttribute : Attribute
	{
	}

	/// <summary>A grammar over the characters of a text.</summary>
	public class Transformer
	{
		/// <summary>
		/// Patterns are tried in the order they were added, and the first one that matches the
		/// whole text wins.
		/// </summary>
		private readonly List<PatternMatch> patterns = new List<PatternMatch>();

		protected void Add(PatternMatch pattern)
		{
			patterns.Add(pattern);
		}

		protected virtual IStream Open(string text, PatternContext context)
		{
			return Tokenizer.Characters(text);
		}

		/// <summary>
		/// The result of the first added pattern that matches the whole text, unwrapped; else null,
		/// with an error at the furthest item reached.
		/// </summary>
		public object Transform(string text, PatternContext context)
		{
			var stream = Open(text, context);
			var furthest = 0;
			foreach (var pattern in patterns)
			{
				// Every pattern starts from the first item. Without this reset, a pattern would
				// begin where the previous attempt stopped.
				stream.Index = 0;
				var result = pattern(context, stream);
				if (!Pattern.Failed(result))
				{
					if (stream.AtEnd)
						return Node.Unwrap(result);
					// A pattern that matched but left text over counts where it stopped, so the
					// error points at the start of the leftover text.
					furthest = Math.Max(furthest, stream.Index);
				}
				// This keeps the furthest item any attempt reached, even inside a failed one,
				// because that item is usually the real cause of the error.
				furthest = Math.Max(furthest, stream.Furthest);
			}
			// Moving the stream here lets Describe name the item at the furthest point, not the
			// item where the last attempt ended.
			stream.Index = furthest;
			context.LogError(new Position(stream, furthest), ErrorLocation.Span, ErrorSeverity.Error,
				"Unexpected {0}", new object[] { Pattern.Describe(stream) });
			return null;
		}
	}

	/// <summary>A grammar over the tokens of a text.</summary>
	public class Parser : Transformer
	{
		private static readonly PatternMatch identifier = Read(TokenKind.Identifier, "identifier");
		private static readonly PatternMatch number = Read(TokenKind.Number, "number");
		private static readonly PatternMatch stringLiteral = Read(TokenKind.String, "string literal");
		private static readonly PatternMatch characterLiteral = Read(TokenKind.Character, "character literal");

		private static PatternMatch Read(TokenKind kind, string expected)
		{
			return Pattern.Item(item => item is Token && ((Token)item).Kind == kind, item => ((Token)item).Value, expected);
		}

		protected override IStream Open(string text, PatternContext context)
		{
			var characters = base.Open(text, context);
			// Custom tokens are matched on the same character stream the built-in tokens read.
			return Tokenizer.Tokens(text, characters, () => CustomTokens(context, characters));
		}

		public virtual INode Identifier(PatternContext context, IStream stream)
		{
			return identifier(context, stream);
		}

		public virtual INode Number(PatternContext context, IStream stream)
		{
			return number(context, stream);
		}

		public virtual INode StringLiteral(PatternContext context, IStream stream)
		{
			return stringLiteral(context, stream);
		}

		public virtual INode CharacterLiteral(PatternContext context, IStream stream)
		{
			return characterLiteral(context, stream);
		}

		/// <summary>Tokens beside the built-in ones, matched on the characters; the base has none.</summary>
		public virtual INode CustomTokens(PatternContext context, IStream stream)
		{
			return new Fail();
		}

		/// <summary>Zero or more of parameters[0] separated by parameters[1]; a trailing separator is left unread.</summary>
		public virtual INode List(PatternContext context, IStream stream, PatternMatch[] parameters)
		{
			var items = new Nodes();
			var item = parameters[0](context, stream);
			while (!Pattern.Failed(item))
			{
				items.Add(item);
				// Remember the position before the separator. If the separator matches but no item
				// follows, the stream goes back here, so the separator stays unread for the
				// caller.
				var mark = stream.Index;
				if (Pattern.Failed(parameters[1](context, stream)))
					break;
				item = parameters[0](context, stream);
				if (Pattern.Failed(item))
					stream.Index = mark;
			}
			return items;
		}
	}
}
