/*
 * Wraps System.CodeDom declaration types so each one also implements INode, which lets grammar
 * rules return them directly as match results. None of the classes adds state or behaviour. The
 * constructors pass their arguments straight to the CodeDom base, and the classes without
 * constructors use the base defaults.
 */
using System;
using System.CodeDom;

namespace MetaSharp.Transformation.Lang.Ast
{
	public class Unit : CodeCompileUnit, INode
	{
	}

	public class AttributeDeclaration : CodeAttributeDeclaration, INode
	{
		/// <summary>
		/// Takes this file's TypeReference rather than any CodeTypeReference, so the attribute's
		/// type must be a node that the grammar built.
		/// </summary>
		public AttributeDeclaration(TypeReference type, params AttributeArgument[] arguments)
			: base(type, arguments)
		{
		}
	}

	public class AttributeArgument : CodeAttributeArgument, INode
	{
		public AttributeArgument(CodeExpression value)
			: base(value)
		{
		}
	}

	public class TypeReference : CodeTypeReference, INode
	{
		public TypeReference(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// typeArguments become the reference's generic arguments; the tests expect Base&lt;T&gt;
		/// to read back as the name Base`1 with T in TypeArguments.
		/// </summary>
		public TypeReference(string typeName, params TypeReference[] typeArguments)
			: base(typeName, typeArguments)
		{
		}
	}

	public class Namespace : CodeNamespace, INode
	{
		public Namespace(string name)
			: base(name)
		{
		}
	}

	public class Import : CodeNamespaceImport, INode
	{
		public Import(string nameSpace)
			: base(nameSpace)
		{
		}
	}

	public class TypeDeclaration : CodeTypeDeclaration, INode
	{
		public TypeDeclaration(string name)
			: base(name)
		{
		}
	}

	public class TypeParameter : CodeTypeParameter, INode
	{
		public TypeParameter(string name)
			: base(name)
		{
		}
	}

	public class Constructor : CodeConstructor, INode
	{
	}

	public class TypeConstructor : CodeTypeConstructor, INode
	{
	}

	public class ParameterDeclarationExpression : CodeParameterDeclarationExpression, INode
	{
		public ParameterDeclarationExpression(TypeReference type, string name)
			: base(type, name)
		{
		}
	}

	public class Field : CodeMemberField, INode
	{
		public Field(TypeReference type, string name)
			: base(type, name)
		{
		}
	}

	public class Method : CodeMemberMethod, INode
	{
	}

	public class Property : CodeMemberProperty, INode
	{
	}
}
