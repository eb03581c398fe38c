/*
 * Builds parsers as PatternMatch delegates. Each one reads an IStream and returns either a result
 * node or a Fail. Item matches one element. And, Or, the repetition forms, Not and Projection
 * combine patterns. Rule memoises a pattern by stream, rule identity and start index, and grows
 * left-recursive matches from a seed. The combinators that advance the stream rewind it when they
 * fail, so the caller can try another alternative. Errors are collected in context.Errors: Or
 * removes those logged by alternatives that failed before one that succeeds, and ErrorUnless and
 * ErrorUntil log "Expected ..." errors, naming the first rule or item that Watch saw tried.
 */
using System;
using System.Linq;
using System.Reflection;

namespace MetaSharp.Transformation
{
	public delegate INode PatternMatch(PatternContext context, IStream stream);
	public delegate INode ParameterizedPatternMatch(PatternContext context, IStream stream, PatternMatch[] parameters);
	public delegate INode Projection(Scope scope);
	public delegate bool PropertyMatch(PatternContext context, object value);

	/// <summary>The combinators grammars are built from. A failed match leaves the input where it was.</summary>
	public static class Pattern
	{
		/// <summary>
		/// One shared Fail instance, but Failed tests by type, so any Fail counts, including one
		/// returned by CustomTokens.
		/// </summary>
		private static readonly INode failure = new Fail();

		internal static bool Failed(INode node)
		{
			return node is Fail;
		}

		// One item that test accepts; gives what read makes of it.
		internal static PatternMatch Item(Func<object, bool> test, Func<object, object> read, string expected)
		{
			return (context, stream) =>
			{
				context.Expect(stream, expected);
				// Furthest records the deepest index any item test reached, even a failed one, so
				// that Transform can report the error where parsing got stuck.
				stream.Furthest = Math.Max(stream.Furthest, stream.Index);
				// The item is read only when not AtEnd, since Current indexes past the list
				// otherwise; a failed test reads nothing.
				if (stream.AtEnd || !test(stream.Current))
					return failure;
				var item = stream.Current;
				stream.Index++;
				return Node.Wrap(read(item));
			};
		}

		private static object Text(object item)
		{
			var token = item as Token;
			return token != null ? token.Text : item;
		}

		internal static string Describe(IStream stream)
		{
			return stream.AtEnd ? "end of input" : "'" + Text(stream.Current) + "'";
		}

		public static PatternMatch Value(string value)
		{
			// For a token this compares its Text. A char item never equals a string, so this form
			// matches only tokens and string items.
			return Item(item => Equals(Text(item), value), Text, "'" + value + "'");
		}

		public static PatternMatch Value(char value)
		{
			// Compares boxed values, so a token never matches a char; this form is for character
			// streams.
			return Item(item => Equals(item, value), item => item, "'" + value + "'");
		}

		public static PatternMatch Range(char first, char last)
		{
			// Both ends are inclusive: Range('a', 'z') accepts 'a', 'm' and 'z'.
			return Item(item => item is char && (char)item >= first && (char)item <= last, item => item, "'" + first + "'..'" + last + "'");
		}

		public static PatternMatch Type(Type type)
		{
			return Item(type.IsInstanceOfType, item => item, type.Name);
		}

		public static PatternMatch And(params PatternMatch[] patterns)
		{
			return (context, stream) =>
			{
				var start = stream.Index;
				var results = new Nodes();
				foreach (var pattern in patterns)
				{
					var result = pattern(context, stream);
					if (Failed(result))
					{
						// Rewinds to the start, undoing earlier sub-matches of the sequence;
						// errors they logged stay.
						stream.Index = start;
						return failure;
					}
					results.Add(result);
				}
				return results;
			};
		}

		public static PatternMatch Or(params PatternMatch[] patterns)
		{
			return (context, stream) =>
			{
				// errors is the count before any alternative runs, and tried the count before the
				// current one. For example, start at 2 errors; the first alternative fails and
				// logs one (3); the second succeeds and logs one (4); RemoveRange(2, 1) keeps only
				// the second's error. If every alternative fails, all errors stay.
				var errors = context.Errors.Count;
				foreach (var pattern in patterns)
				{
					var tried = context.Errors.Count;
					var result = pattern(context, stream);
					if (!Failed(result))
					{
						// The alternatives that failed before this one were wrong turns: their errors go.
						context.Errors.RemoveRange(errors, tried - errors);
						return result;
					}
				}
				return failure;
			};
		}

		private static Nodes Many(PatternMatch pattern, PatternContext context, IStream stream)
		{
			var results = new Nodes();
			while (true)
			{
				var start = stream.Index;
				var result = pattern(context, stream);
				// A match that reads nothing also ends the loop, otherwise a pattern that can
				// match empty would repeat forever; that last result is dropped.
				if (Failed(result) || stream.Index == start)
				{
					stream.Index = start;
					return results;
				}
				results.Add(result);
			}
		}

		public static PatternMatch ZeroOrMore(PatternMatch pattern)
		{
			return (context, stream) => Many(pattern, context, stream);
		}

		public static PatternMatch OneOrMore(PatternMatch pattern)
		{
			return (context, stream) =>
			{
				var results = Many(pattern, context, stream);
				return results.Count > 0 ? results : failure;
			};
		}

		public static PatternMatch ZeroOrOne(PatternMatch pattern)
		{
			return (context, stream) =>
			{
				var result = pattern(context, stream);
				// Absence is a Node holding null, not a failure, so callers can't tell "missing"
				// from a null value.
				return Failed(result) ? Node.Wrap(null) : result;
			};
		}

		public static PatternMatch Not(PatternMatch pattern)
		{
			return (context, stream) =>
			{
				var start = stream.Index;
				var result = pattern(context, stream);
				stream.Index = start;
				// Lookahead only: the index is restored on success and on failure, and the result
				// is inverted.
				return Failed(result) ? Node.Wrap(null) : failure;
			};
		}

		public static PatternMatch Default()
		{
			return (context, stream) => Node.Wrap(null);
		}

		public static PatternMatch Fail()
		{
			return (context, stream) => failure;
		}

		public static PatternMatch Variable(string name, PatternMatch pattern)
		{
			return (context, stream) =>
			{
				var result = pattern(context, stream);
				if (!Failed(result))
					context.Scopes.Peek().Variables[name] = result;
				return result;
			};
		}

		public static PatternMatch Projection(PatternMatch pattern, Projection projection)
		{
			return (context, stream) =>
			{
				var start = stream.Index;
				// The position is the item before the match, per Position; at index 0 it is -1,
				// which ItemStream.Locate clamps to the first location.
				var scope = new Scope(context, new Position(stream, start - 1));
				context.Scopes.Push(scope);
				var match = pattern(context, stream);
				// Popped before the projection runs, so the variables bound inside are reached
				// only through the scope argument.
				context.Scopes.Pop();
				if (Failed(match))
					return failure;
				scope.Match = match;
				var result = projection(scope);
				// A projection can reject a match by returning a Fail; the stream is then rewound
				// to where the match began.
				if (Failed(result))
					stream.Index = start;
				return result;
			};
		}

		public static PatternMatch Rule(PatternMatch pattern)
		{
			return Rule(pattern, null);
		}

		/// <summary>
		/// Memoises pattern per stream and position, with the errors logged while it matched, which
		/// are logged again on each reuse. A rule that calls itself first at the same position fails
		/// there, which gives a seed; the rule then grows while its match gets longer.
		/// </summary>
		public static PatternMatch Rule(PatternMatch pattern, MethodInfo method)
		{
			// A new object for each Rule call is its identity in the memo key, so two rules built
			// from the same pattern keep separate memos.
			var rule = new object();
			var name = method != null ? method.Name : null;
			return (context, stream) =>
			{
				var start = stream.Index;
				context.Expect(stream, name);
				var key = Tuple.Create(stream, rule, start);
				Memo memo;
				if (context.Memos.TryGetValue(key, out memo))
				{
					if (memo.Active)
					{
						// Re-entered at its own start while still matching, which means left
						// recursion: this call fails, giving the seed, and the flag makes the
						// outer call grow it.
						memo.Recursed = true;
						return failure;
					}
					stream.Index = memo.End;
					// A reused match replays the errors it logged the first time; a failed memo
					// has none recorded.
					context.Errors.AddRange(memo.Errors);
					return memo.Result;
				}
				var errors = context.Errors.Count;
				memo = new Memo { Active = true };
				context.Memos[key] = memo;
				memo.Result = pattern(context, stream);
				memo.End = stream.Index;
				memo.Active = false;
				// Seed growth for a rule like Expr = Expr '+' Num | Num on "1+2": the first pass
				// fails the inner Expr, so Num gives End 1; the rerun reads the memo's "1", then
				// "+2", giving End 3; the next run reaches only 1, so the loop stops.
				while (memo.Recursed && !Failed(memo.Result))
				{
					stream.Index = start;
					var grown = pattern(context, stream);
					if (Failed(grown) || stream.Index <= memo.End)
						break;
					memo.Result = grown;
					memo.End = stream.Index;
				}
				// A growth attempt that fell short leaves the index where it stopped; this
				// restores the best end.
				stream.Index = memo.End;
				if (!Failed(memo.Result))
					memo.Errors = context.Errors.GetRange(errors, context.Errors.Count - errors);
				return memo.Result;
			};
		}

		public static PatternMatch Call(ParameterizedPatternMatch pattern, PatternMatch[] parameters)
		{
			return (context, stream) => pattern(context, stream, parameters);
		}

		/// <summary>Runs pattern over a stream of one item, the value of a variable; reads nothing of the input.</summary>
		public static PatternMatch Switch(string name, PatternMatch pattern)
		{
			return (context, stream) =>
			{
				// The indexer throws if name was never bound in the current scope. Both locations
				// are the current input position, so errors inside report there, and the outer
				// stream's index does not move.
				var value = Node.Unwrap(context.Scopes.Peek().Variables[name]);
				var location = stream.Locate(stream.Index);
				return pattern(context, new ItemStream(new object[] { value }, new[] { location, location }));
			};
		}

		public static PatternMatch Object(PatternMatch type, PropertyMatch[] properties)
		{
			return (context, stream) =>
			{
				var start = stream.Index;
				var result = type(context, stream);
				// Properties are tested only after the type matches, on the unwrapped value; All
				// stops at the first false.
				if (Failed(result) || properties.All(property => property(context, Node.Unwrap(result))))
					return result;
				stream.Index = start;
				return failure;
			};
		}

		/// <summary>Matches pattern; where it is missing, logs what was expected and matches reading nothing.</summary>
		public static PatternMatch ErrorUnless(PatternMatch pattern)
		{
			return (context, stream) =>
			{
				var result = Expected(pattern, context, stream);
				return Failed(result) ? Node.Wrap(null) : result;
			};
		}

		/// <summary>Matches pattern; where it is missing, logs what was expected and skips items until it matches.</summary>
		public static PatternMatch ErrorUntil(PatternMatch pattern)
		{
			return (context, stream) =>
			{
				var result = Expected(pattern, context, stream);
				while (Failed(result) && !stream.AtEnd)
				{
					// Skips one item at a time and retries the pattern with no further errors
					// logged, until it matches or the input ends; skipped items yield nothing.
					stream.Index++;
					result = pattern(context, stream);
				}
				return Failed(result) ? Node.Wrap(null) : result;
			};
		}

		private static INode Expected(PatternMatch pattern, PatternContext context, IStream stream)
		{
			string expected;
			// The message reads like "Expected StatementEnd, found 'y'"; if nothing called Expect
			// at this index, expected is null.
			var result = context.Watch(pattern, stream, out expected);
			if (Failed(result))
				context.LogError(new Position(stream, stream.Index), ErrorLocation.Span, ErrorSeverity.Error,
					"Expected {0}, found {1}", new object[] { expected, Describe(stream) });
			return result;
		}
	}
}
