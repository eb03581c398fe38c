/*
 * Expression nodes for the grammar's output. Each class subclasses a System.CodeDom expression and
 * implements INode, so projections can build CodeDom trees that CSharpCodeProvider later prints,
 * as the tests do. The constructors only forward to the base constructors. A few classes map the
 * language's forms onto CodeDom's, such as member access and super.
 */
using System;
using System.CodeDom;

namespace MetaSharp.Transformation.Lang.Ast
{
	public class ReferenceExpression : CodePropertyReferenceExpression, INode
	{
		/// <summary>
		/// With no target, the C# generator prints only the name, so this serves for plain names
		/// such as the locals and parameters in the tests.
		/// </summary>
		public ReferenceExpression(string propertyName)
			: base(null, propertyName)
		{
		}

		/// <summary>
		/// Dotted access of any member is modelled as a property reference; the generator prints
		/// target.name, which reads the same whatever the member is.
		/// </summary>
		public ReferenceExpression(CodeExpression targetObject, string propertyName)
			: base(targetObject, propertyName)
		{
		}
	}

	public class PropertySetValueReferenceExpression : CodePropertySetValueReferenceExpression, INode
	{
	}

	public class DelegateInvokeExpression : CodeDelegateInvokeExpression, INode
	{
		public DelegateInvokeExpression(CodeExpression targetObject, CodeExpression[] parameters)
			: base(targetObject, parameters)
		{
		}
	}

	public class NewExpression : CodeObjectCreateExpression, INode
	{
		public NewExpression(CodeTypeReference createType, CodeExpression[] parameters)
			: base(createType, parameters)
		{
		}

		public NewExpression(Type createType, CodeExpression[] parameters)
			: base(createType, parameters)
		{
		}
	}

	public class MethodInvokeExpression : CodeMethodInvokeExpression, INode
	{
		public MethodInvokeExpression(CodeExpression targetObject, string methodName, CodeExpression[] parameters)
			: base(targetObject, methodName, parameters)
		{
		}

		public MethodInvokeExpression(CodeMethodReferenceExpression method, CodeExpression[] parameters)
			: base(method, parameters)
		{
		}
	}

	public class MethodReferenceExpression : CodeMethodReferenceExpression, INode
	{
		public MethodReferenceExpression(CodeExpression targetObject, string methodName, CodeTypeReference[] typeParameters)
			: base(targetObject, methodName, typeParameters)
		{
		}
	}

	public class BinaryOperatorExpression : CodeBinaryOperatorExpression, INode
	{
		public BinaryOperatorExpression(CodeExpression left, CodeBinaryOperatorType op, CodeExpression right)
			: base(left, op, right)
		{
		}
	}

	/// <summary>
	/// The tests expect "(x as String)" to print as the C# cast ((String)(x)), so a cast is built,
	/// not a type test.
	/// </summary>
	public class CastExpression : CodeCastExpression, INode
	{
		public CastExpression(Type targetType, CodeExpression expression)
			: base(targetType, expression)
		{
		}

		public CastExpression(CodeTypeReference targetType, CodeExpression expression)
			: base(targetType, expression)
		{
		}
	}

	public class TypeOfExpression : CodeTypeOfExpression, INode
	{
		public TypeOfExpression(CodeTypeReference type)
			: base(type)
		{
		}
	}

	public class DefaultValueExpression : CodeDefaultValueExpression, INode
	{
		public DefaultValueExpression(TypeReference type)
			: base(type)
		{
		}
	}

	public class ArrayCreateExpression : CodeArrayCreateExpression, INode
	{
		public ArrayCreateExpression(CodeTypeReference createType, CodeExpression[] initializers)
			: base(createType, initializers)
		{
		}
	}

	public class ArrayIndexerExpression : CodeArrayIndexerExpression, INode
	{
		public ArrayIndexerExpression(CodeExpression targetObject, CodeExpression[] indices)
			: base(targetObject, indices)
		{
		}
	}

	/// <summary>
	/// Value holds the literal's value, not its text: the tests expect 1.5 to print as 1.5D and
	/// 0x1F as 31.
	/// </summary>
	public class PrimitiveExpression : CodePrimitiveExpression, INode
	{
		public PrimitiveExpression(object value)
			: base(value)
		{
		}
	}

	/// <summary>
	/// The language's super prints as base, as "super.Foo(value)" in the tests shows.
	/// </summary>
	public class SuperExpression : CodeBaseReferenceExpression, INode
	{
	}

	public class ThisExpression : CodeThisReferenceExpression, INode
	{
	}

	/// <summary>
	/// Marks an argument as ref or out; "Foo(x, out x)" in the tests prints through it.
	/// </summary>
	public class DirectionExpression : CodeDirectionExpression, INode
	{
		public DirectionExpression(FieldDirection direction, CodeExpression expression)
			: base(direction, expression)
		{
		}
	}
}
