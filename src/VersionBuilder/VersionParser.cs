using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Text.RegularExpressions;
using MetaSharp.Transformation;
using MetaSharp.Transformation.Lang;
using MetaSharp.Transformation.Lang.Ast;

namespace VersionBuilder
{
	[GeneratedCode("MetaSharp", "0.1.0.11")]
	public class VersionParser : Transformer
	{
		public VersionParser()
		{
			Add(Pattern.Projection(Pattern.And(Pattern.Rule(Number), Pattern.Rule(Dot), Pattern.Rule(Number), Pattern.Rule(Dot), Pattern.Rule(Number), Pattern.Rule(Dot), Pattern.Rule(Number)), delegate(Scope __scope__)
			{
				var __value__ = Node.Unwrap(__scope__.Match);
				var __context__ = __scope__.Context;
				var __position__ = __scope__.Position;
				var Original = Tokenizer.Stringify(__value__);
				return Node.Wrap(new Unit()
				{
					AssemblyCustomAttributes = 
					{ 
						new AttributeDeclaration(new TypeReference(typeof(AssemblyVersionAttribute)), new AttributeArgument(new PrimitiveExpression(Original))), 
						new AttributeDeclaration(new TypeReference(typeof(AssemblyFileVersionAttribute)), new AttributeArgument(new PrimitiveExpression(Original)))
					}
				});
			}));
		}

		private PatternMatch _Number;
		public virtual INode Number(PatternContext context, IStream stream)
		{
			if (_Number == null)
			{
				_Number = Pattern.Rule(Pattern.OneOrMore(Pattern.Range('0', '9')), typeof(VersionParser).GetMethod("Number"));
			}
			return _Number(context, stream);
		}

		private PatternMatch _Dot;
		public virtual INode Dot(PatternContext context, IStream stream)
		{
			if (_Dot == null)
			{
				_Dot = Pattern.Rule(Pattern.Value('.'), typeof(VersionParser).GetMethod("Dot"));
			}
			return _Dot(context, stream);
		}

	}
}
