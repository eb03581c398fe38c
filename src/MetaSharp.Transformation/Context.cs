using System;
using System.Collections.Generic;

namespace MetaSharp.Transformation
{
	/// <summary>
	/// The only location kind; an error always covers a span.
	/// </summary>
	public enum ErrorLocation
	{
		Span
	}

	public enum ErrorSeverity
	{
		Error
	}

	public class Error
	{
		public Error(int line, int column, ErrorSeverity severity, string message)
		{
			this.Line = line;
			this.Column = column;
			this.Severity = severity;
			this.Message = message;
		}

		public int Line { get; private set; }
		public int Column { get; private set; }
		public ErrorSeverity Severity { get; private set; }
		public string Message { get; private set; }
	}

	/// <summary>
	/// A place in a stream: the item at Index. A scope's Position is the last item read
	/// before its match began, so its Next() is the first item of the match.
	/// </summary>
	public class Position
	{
		private readonly IStream stream;

		public Position(IStream stream, int index)
		{
			this.stream = stream;
			this.Index = index;
		}

		public int Index { get; private set; }

		public int Line
		{
			get { return stream.Locate(Index).Line; }
		}

		public int Column
		{
			get { return stream.Locate(Index).Column; }
		}

		public Position Next()
		{
			return new Position(stream, Index + 1);
		}
	}

	public class Scope
	{
		public Scope(PatternContext context, Position position)
		{
			this.Context = context;
			this.Position = position;
			this.Variables = new Dictionary<string, INode>();
		}

		public IDictionary<string, INode> Variables { get; private set; }
		public INode Match { get; internal set; }
		public Position Position { get; private set; }
		public PatternContext Context { get; private set; }
	}

	public class PatternContext
	{
		internal readonly Stack<Scope> Scopes = new Stack<Scope>();
		/// <summary>
		/// One memo per stream, rule and start index, so each rule is tried at most once per
		/// position of a stream.
		/// </summary>
		internal readonly Dictionary<Tuple<IStream, object, int>, Memo> Memos = new Dictionary<Tuple<IStream, object, int>, Memo>();
		private IStream watched;
		private int watchedIndex;
		private string expected;

		public PatternContext()
		{
			this.Errors = new List<Error>();
		}

		public List<Error> Errors { get; private set; }

		public void LogError(Position position, ErrorLocation location, ErrorSeverity severity, string format, object[] args)
		{
			// The message is formatted when logged, so braces in format must be escaped even when
			// args is empty.
			Errors.Add(new Error(position.Line, position.Column, severity, string.Format(format, args)));
		}

		// Names what a watched pattern expects: the first rule or item tried where it starts.
		internal void Expect(IStream stream, string name)
		{
			// Only the first name tried at the exact watched start is kept; later or deeper
			// attempts leave it alone.
			if (expected == null && stream == watched && stream.Index == watchedIndex)
				expected = name;
		}

		internal INode Watch(PatternMatch pattern, IStream stream, out string name)
		{
			// Saving and restoring the outer watch lets watched patterns nest without losing the
			// outer name.
			var saved = Tuple.Create(watched, watchedIndex, expected);
			watched = stream;
			watchedIndex = stream.Index;
			expected = null;
			var result = pattern(this, stream);
			// Null when nothing was tried at the watched start.
			name = expected;
			watched = saved.Item1;
			watchedIndex = saved.Item2;
			expected = saved.Item3;
			return result;
		}
	}

	/// <summary>A rule's result at one position of one stream.</summary>
	internal class Memo
	{
		public INode Result;
		public int End;
		public bool Active;
		public bool Recursed;
		public List<Error> Errors = new List<Error>();
	}
}
