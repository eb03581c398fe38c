using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MetaSharp.Transformation
{
	/// <summary>What every match yields.</summary>
	public interface INode
	{
	}

	/// <summary>A node holding a value that is not a node itself (null too).</summary>
	public class Node : INode
	{
		/// <summary>
		/// Value may be null; Wrap(null) is how a pattern reports a match that yields nothing.
		/// </summary>
		public Node(object value)
		{
			this.Value = value;
		}

		public object Value { get; private set; }

		public static INode Wrap(object value)
		{
			// An INode passes through as it is, so wrapping twice never nests a Node in a Node.
			return value as INode ?? new Node(value);
		}

		public static object Unwrap(object value)
		{
			var node = value as Node;
			// Only a Node is unwrapped; a Nodes list or a Fail comes back unchanged.
			return node != null ? node.Value : value;
		}
	}

	/// <summary>A list of nodes that is a node itself.</summary>
	public class Nodes : List<INode>, INode
	{
		public Nodes()
		{
		}

		public Nodes(INode[] nodes)
			: base(nodes)
		{
		}
	}

	/// <summary>The node that means "no match".</summary>
	public class Fail : INode
	{
	}

	public static class Extensions
	{
		/// <summary>Null gives nothing, a list (not a string) its items unwrapped, anything else itself.</summary>
		public static IEnumerable<T> Cast<T>(object value)
		{
			value = Node.Unwrap(value);
			if (value == null)
				return Enumerable.Empty<T>();
			// A string is enumerable but counts as one value, so it is never split into
			// characters.
			if (value is IEnumerable && !(value is string))
				return ((IEnumerable)value).Cast<object>().Select(item => (T)Node.Unwrap(item));
			return new T[] { (T)value };
		}
	}
}
