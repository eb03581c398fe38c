/*
 * Tests for the LangParser grammar. Each test parses source text, casts the result to the
 * System.CodeDom type it should produce, and checks its fields or the C# that CSharpCodeProvider
 * prints for it. Helpers wrap snippets in a namespace, class or method, so one test can check many
 * members or statements at once. Other tests check that fragments parse on their own. They also
 * check that a missing statement end, a missing block end and expression statements are reported
 * at the right line and column while parsing goes on.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using MetaSharp.Transformation;
using MetaSharp.Transformation.Lang;
using Microsoft.CSharp;
using Xunit;

namespace MetaSharp.Tests
{
	public class LangTests
	{
		internal static object Parse(string text, out PatternContext context)
		{
			// A fresh context for each parse, so memos and errors belong to one run.
			context = new PatternContext();
			return new LangParser().Transform(text, context);
		}

		internal static object Parse(string text)
		{
			PatternContext context;
			var result = Parse(text, out context);
			// Messages are compared, not Error objects, so a failing assertion shows each
			// unexpected error's text.
			Assert.Empty(context.Errors.Select(e => e.Message));
			return result;
		}

		internal static string CSharp(CodeObject code)
		{
			var writer = new StringWriter();
			var provider = new CSharpCodeProvider();
			var options = new CodeGeneratorOptions();
			// Anything that is not a statement must be an expression, or the cast throws.
			if (code is CodeStatement)
				provider.GenerateCodeFromStatement((CodeStatement)code, writer, options);
			else
				provider.GenerateCodeFromExpression((CodeExpression)code, writer, options);
			// Trim drops the newline that the generator writes after a statement.
			return writer.ToString().Trim();
		}

		private static CodeTypeDeclaration Class(string members)
		{
			// Blocks open with ':' and close with 'end'; members is placed inside class C of
			// namespace N.
			var unit = (CodeCompileUnit)Parse("namespace N:\n class C:\n" + members + "\n end\nend");
			return unit.Namespaces[0].Types[0];
		}

		private static string[] MethodBody(string statements)
		{
			var method = (CodeMemberMethod)Class("void M():\n" + statements + "\nend").Members[0];
			// Each statement is printed on its own, so tests compare one string per statement.
			return method.Statements.Cast<CodeStatement>().Select(CSharp).ToArray();
		}

		[Fact]
		public void UnitHoldsAttributesNamespacesImportsAndClasses()
		{
			var unit = (CodeCompileUnit)Parse(
				"[assembly: System.Reflection.AssemblyTitle(\"demo\")]\n" +
				"namespace Demo.Inner:\n" +
				"	import System;\n" +
				"	[Obsolete(\"old\")]\n" +
				"	private abstract partial class Box<T as IComparable and new> as Base<T>, IDisposable:\n" +
				"		class Nested:\n" +
				"		end\n" +
				"	end\n" +
				"end");

			var title = unit.AssemblyCustomAttributes[0];
			Assert.Equal("System.Reflection.AssemblyTitle", title.Name);
			// Attribute arguments come back as primitive expressions holding the literal's value.
			Assert.Equal("demo", ((CodePrimitiveExpression)title.Arguments[0].Value).Value);

			var ns = unit.Namespaces[0];
			Assert.Equal("Demo.Inner", ns.Name);
			Assert.Equal("System", ns.Imports[0].Namespace);

			var box = ns.Types[0];
			Assert.Equal("Box", box.Name);
			Assert.True(box.IsPartial);
			// Access and other modifiers become MemberAttributes flags, while partial sets
			// IsPartial instead.
			Assert.Equal(MemberAttributes.Private | MemberAttributes.Abstract, box.Attributes);
			Assert.Equal("Obsolete", box.CustomAttributes[0].Name);
			Assert.Equal("old", ((CodePrimitiveExpression)box.CustomAttributes[0].Arguments[0].Value).Value);
			// The parser is expected to append a GeneratedCode attribute after the ones written in
			// the source.
			Assert.Equal(typeof(GeneratedCodeAttribute).FullName, box.CustomAttributes[1].Name);

			var t = box.TypeParameters[0];
			Assert.Equal("T", t.Name);
			Assert.Equal("IComparable", t.Constraints[0].BaseType);
			// new in a constraint list sets HasConstructorConstraint rather than adding a
			// constraint type.
			Assert.True(t.HasConstructorConstraint);

			Assert.Equal(new[] { "Base`1", "IDisposable" }, box.BaseTypes.Cast<CodeTypeReference>().Select(b => b.BaseType));
			Assert.Equal("T", box.BaseTypes[0].TypeArguments[0].BaseType);
			Assert.Equal("Nested", ((CodeTypeDeclaration)box.Members[0]).Name);
		}

		[Fact]
		public void ClassMembers()
		{
			var members = Class(
				"private static int a = 1;\n" +
				"const string b;\n" +
				"static constructor:\n a = 2;\n end\n" +
				"constructor([In] ref int x, out string y) super(x):\n end\n" +
				"public constructor(int x) this(x, null):\n end\n" +
				"public static T Get<T as IComparable>(T v):\n return v;\n end\n" +
				"int Count:\n get: return a; end\n set: a = value; end\n end\n" +
				"family string Name: get; set; end").Members;

			var a = (CodeMemberField)members[0];
			Assert.Equal(MemberAttributes.Private | MemberAttributes.Static, a.Attributes);
			// int is expected to map to System.Int32.
			Assert.Equal("System.Int32", a.Type.BaseType);
			Assert.Equal(1, ((CodePrimitiveExpression)a.InitExpression).Value);
			// const with no access written is expected to be private, like a field.
			Assert.Equal(MemberAttributes.Private | MemberAttributes.Const, members[1].Attributes);

			var typeConstructor = (CodeTypeConstructor)members[2];
			// Expected to be Public | Static even though no access is written.
			Assert.Equal(MemberAttributes.Public | MemberAttributes.Static, typeConstructor.Attributes);
			Assert.Equal("a = 2;", CSharp(typeConstructor.Statements[0]));

			var constructor = (CodeConstructor)members[3];
			// ref and out become parameter directions, while [In] stays as a custom attribute on
			// the parameter.
			Assert.Equal(new[] { FieldDirection.Ref, FieldDirection.Out }, constructor.Parameters.Cast<CodeParameterDeclarationExpression>().Select(p => p.Direction));
			Assert.Equal("In", constructor.Parameters[0].CustomAttributes[0].Name);
			// super(...) fills BaseConstructorArgs and this(...) fills ChainedConstructorArgs.
			Assert.Equal("x", CSharp(constructor.BaseConstructorArgs[0]));
			Assert.Equal(new[] { "x", "null" }, ((CodeConstructor)members[4]).ChainedConstructorArgs.Cast<CodeExpression>().Select(CSharp));

			var get = (CodeMemberMethod)members[5];
			Assert.Equal("Get", get.Name);
			Assert.Equal(MemberAttributes.Public | MemberAttributes.Static, get.Attributes);
			Assert.Equal("IComparable", get.TypeParameters[0].Constraints[0].BaseType);
			Assert.Equal("T", get.Parameters[0].Type.BaseType);
			Assert.Equal("return v;", CSharp(get.Statements[0]));

			var count = (CodeMemberProperty)members[6];
			Assert.Equal("return a;", CSharp(count.GetStatements[0]));
			Assert.Equal("a = value;", CSharp(count.SetStatements[0]));

			// "get; set;" is expected to add a backing field __Name just before the property, so
			// the field is member 7 and the property member 8.
			var backing = (CodeMemberField)members[7];
			var name = (CodeMemberProperty)members[8];
			Assert.Equal("__Name", backing.Name);
			Assert.Equal(MemberAttributes.Family, name.Attributes);
			// The generator prefixes @ to the two-underscore name when printing it.
			Assert.Equal("return @__Name;", CSharp(name.GetStatements[0]));
			Assert.Equal("@__Name = value;", CSharp(name.SetStatements[0]));
		}

		[Fact]
		public void StatementKinds()
		{
			// The expected strings are CSharpCodeProvider's output: compound assignments expand,
			// while loops and loops with empty parts become for loops, a foreach becomes an
			// enumerator loop with a cast, and else if nests. Carriage returns are stripped so the
			// comparison holds whatever newline the generator writes.
			Assert.Equal(new[]
			{
				"int x = 1;",
				"x = 2;",
				"x = (x + 3);",
				"x = (x - 4);",
				"Foo(x, out x);",
				"return x;",
				"for (int i = 0; (i < x); i = (i + 1)) {\n    x = i;\n}",
				"for (System.Collections.IEnumerator _e_enumerator = ((System.Collections.IEnumerable)(items)).GetEnumerator(); _e_enumerator.MoveNext(); new object()) {\n" +
				"    string e = ((string)(_e_enumerator.Current));\n}",
				"for (; (x > 0); new object()) {\n}",
				"for (; ; ) {\n}",
				"if ((x == 0)) {\n    x = 1;\n}\nelse {\n    if ((x == 1)) {\n    }\n    else {\n        x = 2;\n    }\n}",
				"try {\n    throw new Exception();\n}\ncatch (Exception ex) {\n    throw ex;\n}\ncatch (System.Exception ) {\n}\nfinally {\n    x = 5;\n}",
				"top:\n    x = 1;",
				"goto top;"
			}, MethodBody(
				"int x = 1;\n x = 2;\n x += 3;\n x -= 4;\n Foo(x, out x);\n return x;\n" +
				"for (int i = 0; i < x; i += 1):\n x = i;\n end\n" +
				"for (string e in items):\n end\n" +
				"while (x > 0):\n end\n" +
				"for (; ; ):\n end\n" +
				"if (x == 0):\n x = 1;\n else if (x == 1):\n else:\n x = 2;\n end\n" +
				"try:\n throw new Exception();\n catch (Exception ex):\n throw ex;\n catch:\n finally:\n x = 5;\n end\n" +
				"label top: x = 1;\n goto top;").Select(s => s.Replace("\r", "")));
		}

		[Fact]
		public void Expressions()
		{
			// Pairs of source and expected C#; the parentheses and line breaks are how the
			// generator lays out nested binary operations. The pairs also show that ! becomes a
			// comparison with false, is expands into a null check plus IsAssignableFrom, and | and
			// & group left to right.
			var cases = new[]
			{
				"a and b or !c", "((a && b) \n            || (c == false))",
				"x is String", "((x != null) \n            && typeof(String).IsAssignableFrom(x.GetType()))",
				"a == b and c != d", "((a == b) \n            && (c != d))",
				"a < b and c <= d and e > f and g >= h", "((((a < b) \n            && (c <= d)) \n            && (e > f)) \n            && (g >= h))",
				"a | b & c", "((a | b) \n            & c)",
				"a + b * c % d / e", "(a \n            + (((b * c) \n            % d) \n            / e))",
				"(a + b) * c", "((a + b) \n            * c)",
				"this.items[1, 2].Length", "this.items[1, 2].Length",
				"(x as String).Length", "((String)(x)).Length",
				"typeof(int)", "typeof(int)",
				"default(int)", "default(int)",
				"new List<int>(1)", "new List<int>(1)",
				"new int[10]", "new int[10]",
				"super.Foo(value)", "base.Foo(value)",
				"1.5", "1.5D",
				"0x1F", "31",
				"\"a\\\"b\"", "\"a\\\"b\"",
				"'c'", "'c'",
				"null", "null",
				"true", "true"
			};
			for (var i = 0; i < cases.Length; i += 2)
			{
				// Each case is parsed alone as the statement "y = case;", which the grammar
				// accepts outside any method; only the right side is printed.
				var assign = (CodeAssignStatement)Parse("y = " + cases[i] + ";");
				Assert.Equal(cases[i + 1], CSharp(assign.Right).Replace("\r", ""));
			}
		}

		[Fact]
		public void FragmentsParseOnTheirOwn()
		{
			// Imports, classes, fields, statements and bare expressions each parse as a whole
			// input.
			Assert.Equal("System.IO", ((CodeNamespaceImport)Parse("import System.IO;")).Namespace);
			Assert.Equal("A", ((CodeTypeDeclaration)Parse("class A:\n end")).Name);
			Assert.Equal("a", ((CodeMemberField)Parse("int a;")).Name);
			Assert.IsType<MetaSharp.Transformation.Lang.Ast.AssignStatement>(Parse("a = b;"));
			var expression = (CodeBinaryOperatorExpression)Parse("a * (b + c)");
			Assert.Equal(CodeBinaryOperatorType.Multiply, expression.Operator);
		}

		[Fact]
		public void MissingStatementEndIsReportedAndTheNextStatementParsed()
		{
			PatternContext context;
			var unit = (CodeCompileUnit)Parse("namespace N:\n class C:\n  void M():\n   x = 1\n   y = 2;\n  end\n end\nend", out context);

			var error = Assert.Single(context.Errors);
			Assert.Equal((5, 4), (error.Line, error.Column));
			Assert.Equal("Expected StatementEnd, found 'y'", error.Message);
			var method = (CodeMemberMethod)unit.Namespaces[0].Types[0].Members[0];
			Assert.Equal(new[] { "x = 1;", "y = 2;" }, method.Statements.Cast<CodeStatement>().Select(CSharp));
		}

		[Fact]
		public void MissingEndIsReportedWhereTheInputEnds()
		{
			PatternContext context;
			var unit = (CodeCompileUnit)Parse("namespace N:\n class C:\n  void M():\n   x = 1;\n end\nend", out context);

			var error = Assert.Single(context.Errors);
			Assert.Equal((6, 4), (error.Line, error.Column));
			Assert.Equal("Expected BlockEnd, found end of input", error.Message);
			Assert.Equal("M", unit.Namespaces[0].Types[0].Members[0].Name);
		}

		[Fact]
		public void ExpressionThatIsNoStatementIsReportedInAMethodAndInAGetter()
		{
			PatternContext context;
			// x + 1 parses but is reported as no valid statement, in a method body at (5,4) and in
			// a getter at (7,19); the members after both still parse.
			var unit = (CodeCompileUnit)Parse("namespace N:\n class C:\n  void M():\n   Foo();\n   x + 1;\n  end\n" +
				"  int Count: get: x + 1; return 1; end end\n  void N():\n  end\n end\nend", out context);

			// Filtering by message keeps any other errors out of the check.
			var errors = context.Errors.Where(e => e.Message.StartsWith("Only assignment, call, increment, decrement, and new object expressions"));
			Assert.Equal(new[] { (5, 4), (7, 19) }, errors.Select(e => (e.Line, e.Column)));
			var members = unit.Namespaces[0].Types[0].Members;
			Assert.Equal("Foo();", CSharp(((CodeMemberMethod)members[0]).Statements[0]));
			Assert.Equal(new[] { "M", "Count", "N" }, members.Cast<CodeTypeMember>().Select(m => m.Name));
		}
	}
}
