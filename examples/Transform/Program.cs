/*
 * Picks LangParser or VersionParser by the first argument, transforms the trimmed text of the file
 * named by the second, and prints each error collected in the context as (line,column). The result
 * is then written as C# to standard output through CodeDom, and the exit code reports a usage
 * failure, errors or a null result.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.IO;
using MetaSharp.Transformation;
using MetaSharp.Transformation.Lang;
using Microsoft.CSharp;
using VersionBuilder;

namespace Transform
{
	/// <summary>Runs LangParser or VersionParser on a file and prints the C# of the result.</summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			// Anything other than exactly two arguments with a known mode exits with 2 before any
			// file is read.
			if (args.Length != 2 || (args[0] != "Lang" && args[0] != "Version"))
			{
				Console.Error.WriteLine("usage: Transform Lang|Version FILE");
				return 2;
			}

			// The cast gives both branches the common Transformer type so the conditional
			// compiles.
			var transformer = args[0] == "Lang" ? (Transformer)new LangParser() : new VersionParser();
			var context = new PatternContext();
			var result = transformer.Transform(File.ReadAllText(args[1]).TrimEnd(), context);

			foreach (var error in context.Errors)
				Console.WriteLine("({0},{1}): error: {2}", error.Line, error.Column, error.Message);

			Print(new CSharpCodeProvider(), result);
			// The result is printed even when errors exist; the exit code is 1 if any error was
			// recorded or the result is null, otherwise 0.
			return context.Errors.Count > 0 || result == null ? 1 : 0;
		}

		/// <summary>
		/// Dispatches on the CodeDom node type, recursing into sequences item by item after
		/// Node.Unwrap; null or unrecognized values print nothing.
		/// </summary>
		private static void Print(CodeDomProvider provider, object value)
		{
			var options = new CodeGeneratorOptions();
			var output = Console.Out;

			// CodeTypeDeclaration derives from CodeTypeMember, so it must be tested first or types
			// would be printed as plain members.
			if (value is CodeCompileUnit)
				provider.GenerateCodeFromCompileUnit((CodeCompileUnit)value, output, options);
			else if (value is CodeNamespace)
				provider.GenerateCodeFromNamespace((CodeNamespace)value, output, options);
			else if (value is CodeNamespaceImport)
				provider.GenerateCodeFromNamespace(new CodeNamespace { Imports = { (CodeNamespaceImport)value } }, output, options);
			else if (value is CodeTypeDeclaration)
				provider.GenerateCodeFromType((CodeTypeDeclaration)value, output, options);
			else if (value is CodeTypeMember)
				provider.GenerateCodeFromMember((CodeTypeMember)value, output, options);
			else if (value is CodeStatement)
				provider.GenerateCodeFromStatement((CodeStatement)value, output, options);
			else if (value is CodeExpression)
			{
				provider.GenerateCodeFromExpression((CodeExpression)value, output, options);
				// Expressions are generated without a line break, so one is added here.
				output.WriteLine();
			}
			else if (value is IEnumerable)
				foreach (var item in (IEnumerable)value)
					Print(provider, Node.Unwrap(item));
		}
	}
}
