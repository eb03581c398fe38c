/*
 * Checks parser runtime behaviour through the LangTests helpers. It covers left-recursive rules
 * grouping to the left, error positions for a trailing comma and for leftover text, and a Parser
 * subclass whose custom tokenizer may match an empty arrow.
 */
using System;
using System.CodeDom;
using MetaSharp.Transformation;
using Xunit;

namespace MetaSharp.Tests
{
	public class RuntimeTests
	{
		[Fact]
		public void LeftRecursiveRulesGrowToTheLeft()
		{
			var subtract = (CodeAssignStatement)LangTests.Parse("y = a - b - c;");
			// The rendered C# nests a - b inside the outer subtraction, and carriage returns are
			// stripped so the expected line break holds on any platform.
			Assert.Equal("((a - b) \n            - c)", LangTests.CSharp(subtract.Right).Replace("\r", ""));

			var call = (CodeAssignStatement)LangTests.Parse("y = x.Foo<int>(1)[0];");
			Assert.Equal("x.Foo<int>(1)[0]", LangTests.CSharp(call.Right));
		}

		[Fact]
		public void TrailingSeparatorInACallIsAnError()
		{
			PatternContext context;
			Assert.Null(LangTests.Parse("f(1,);", out context));
			Assert.Contains(context.Errors, e => e.Line == 1 && e.Column == 5 && e.Message == "Unexpected ')'");
		}

		[Fact]
		public void TextLeftOverIsReportedWhereItBegins()
		{
			PatternContext context;
			Assert.Null(LangTests.Parse("import System;\n  foo", out context));
			var error = Assert.Single(context.Errors);
			Assert.Equal((2, 3, "Unexpected 'foo'"), (error.Line, error.Column, error.Message));
		}

		private class OptionalArrow : Parser
		{
			public int Calls;

			public OptionalArrow()
			{
				Add(Pattern.And(new PatternMatch(Identifier), Pattern.Value("->"), new PatternMatch(Identifier), Pattern.Value("+"), new PatternMatch(Identifier)));
			}

			// Stops after a hundred calls, so that a tokenizer that does not move on fails instead of hanging.
			public override INode CustomTokens(PatternContext context, IStream stream)
			{
				// When no arrow is present, ZeroOrOne succeeds without consuming input, and the
				// test below asserts that the whole input still transforms.
				return ++Calls > 100 ? new Fail() : Pattern.ZeroOrOne(Pattern.And(Pattern.Value('-'), Pattern.Value('>')))(context, stream);
			}
		}

		[Fact]
		public void ACustomTokenThatMatchesNothingReadsOneCharacter()
		{
			Assert.NotNull(new OptionalArrow().Transform("a->b+c", new PatternContext()));
		}
	}
}
