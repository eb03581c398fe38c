/*
 * Statement nodes. Each class subclasses a System.CodeDom statement or catch clause and implements
 * INode, so grammar rules can return it. All classes forward to their base constructors except
 * IterationStatement, which fills missing loop parts with empty snippets so that while loops and
 * partial for loops fit CodeDom's single for-style loop.
 */
using System;
using System.CodeDom;

namespace MetaSharp.Transformation.Lang.Ast
{
	public class ReturnStatement : CodeMethodReturnStatement, INode
	{
		public ReturnStatement(CodeExpression expression)
			: base(expression)
		{
		}
	}

	public class AssignStatement : CodeAssignStatement, INode
	{
		/// <summary>
		/// Compound assignments arrive here as plain ones: the tests expect x += 3 to print as x =
		/// (x + 3).
		/// </summary>
		public AssignStatement(CodeExpression left, CodeExpression right)
			: base(left, right)
		{
		}
	}

	public class ExpressionStatement : CodeExpressionStatement, INode
	{
		public ExpressionStatement(CodeExpression expression)
			: base(expression)
		{
		}
	}

	public class IterationStatement : CodeIterationStatement, INode
	{
		// CodeDom's generators need all three parts (a while has no init, a for may leave any out): an empty one prints nothing.
		public IterationStatement(CodeStatement initStatement, CodeExpression testExpression, CodeStatement incrementStatement, CodeStatement[] statements)
			: base(initStatement ?? new CodeExpressionStatement(new CodeSnippetExpression()), testExpression ?? new CodeSnippetExpression(),
				incrementStatement ?? new CodeExpressionStatement(new CodeSnippetExpression()), statements)
		{
		}
	}

	public class VariableDeclarationStatement : CodeVariableDeclarationStatement, INode
	{
		public VariableDeclarationStatement(CodeTypeReference type, string name, CodeExpression initExpression)
			: base(type, name, initExpression)
		{
		}

		public VariableDeclarationStatement(Type type, string name, CodeExpression initExpression)
			: base(type, name, initExpression)
		{
		}
	}

	public class ConditionStatement : CodeConditionStatement, INode
	{
		/// <summary>
		/// CodeDom has no else-if, so the tests expect "else if" to print as an if nested in the
		/// else branch.
		/// </summary>
		public ConditionStatement(CodeExpression condition, CodeStatement[] trueStatements, CodeStatement[] falseStatements)
			: base(condition, trueStatements, falseStatements)
		{
		}
	}

	public class TryCatchFinallyStatement : CodeTryCatchFinallyStatement, INode
	{
		public TryCatchFinallyStatement(CodeStatement[] tryStatements, CodeCatchClause[] catchClauses, CodeStatement[] finallyStatements)
			: base(tryStatements, catchClauses, finallyStatements)
		{
		}
	}

	public class CatchClause : CodeCatchClause, INode
	{
		/// <summary>
		/// A catch with no variable still prints a type: the tests expect a bare catch to print as
		/// catch (System.Exception ).
		/// </summary>
		public CatchClause(string localName, CodeTypeReference catchExceptionType, CodeStatement[] statements)
			: base(localName, catchExceptionType, statements)
		{
		}
	}

	public class ThrowExceptionStatement : CodeThrowExceptionStatement, INode
	{
		public ThrowExceptionStatement(CodeExpression toThrow)
			: base(toThrow)
		{
		}
	}

	public class LabeledStatement : CodeLabeledStatement, INode
	{
		/// <summary>
		/// The generator prints the label on its own line and indents the statement beneath it, as
		/// "top:" followed by "x = 1;" in the tests.
		/// </summary>
		public LabeledStatement(string label, CodeStatement statement)
			: base(label, statement)
		{
		}
	}

	public class GotoStatement : CodeGotoStatement, INode
	{
		public GotoStatement(string label)
			: base(label)
		{
		}
	}
}
