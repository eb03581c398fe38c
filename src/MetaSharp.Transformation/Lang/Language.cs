using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ast = MetaSharp.Transformation.Lang.Ast;

namespace MetaSharp.Transformation.Lang
{
	[System.CodeDom.Compiler.GeneratedCode("MetaSharp", "0.1.0.0")]
	public class LangParser : Parser
	{
		private PatternMatch _ValidBlocks, _Unit, _UnitAttributeDeclaration, _NamespaceDeclaration, _ImportDeclaration;
		private PatternMatch _TypeDeclaration, _ClassDeclaration, _AccessModifier, _TypeOptions, _IsPartial, _AttributeDeclaration;
		private PatternMatch _ClassMemberDeclaration, _EnumDeclaration, _InterfaceDeclaration, _DelegateDeclaration, _StructDeclaration;
		private PatternMatch _TypeConstructorDeclaration, _ConstructorDeclaration, _ParameterDeclarationExpression;
		private PatternMatch _ConstructorSuperArgs, _ConstructorChainArgs, _FieldDeclaration, _FieldMemberOptions;
		private PatternMatch _MethodDeclaration, _MethodMemberOptions, _PropertyDeclaration, _ExpandedPropertyDeclaration;
		private PatternMatch _PropertyGetDeclaration, _PropertySetDeclaration, _AutoPropertyDeclaration, _PropertyMemberOptions;
		private PatternMatch _AbstractMethodDeclaration, _AbstractPropertyDeclaration, _TypeReference, _ObjectTypeReference;
		private PatternMatch _ArrayTypeReference, _TypeIdentifier, _TypeArguments, _TypeParameterDeclarations, _TypeParameter;
		private PatternMatch _Statement, _BlockStatements, _LineStatements, _ExpressionStatement, _StatementExpression;
		private PatternMatch _ValidCallableStatementExpression, _AssignmentStatement, _AddAssignExpression, _SubtractAssignExpression;
		private PatternMatch _MethodReturnStatement, _IterationStatement, _VariableDeclarationStatement, _ForEachStatement;
		private PatternMatch _WhileStatement, _ConditionStatement, _ElseStatement, _TryCatchFinallyStatement;
		private PatternMatch _CatchWithParameterClause, _CatchClauseParameter, _CatchWithoutParameterClause, _FinallyClause;
		private PatternMatch _ThrowStatement, _LabeledStatement, _GotoStatement, _Expression, _TypeOfExpression;
		private PatternMatch _ObjectCreateExpression, _DefaultValueExpression, _ArrayCreateExpression, _BooleanExpression;
		private PatternMatch _IsExpression, _BooleanEqualityExpression, _BinaryBitwiseExpression, _BinaryAddSubtractExpression;
		private PatternMatch _BinaryMultiplyDivideExpression, _NotExpression, _CallableExpression, _SuperExpression, _ThisExpression;
		private PatternMatch _ReferenceExpression, _InvokeExpression, _InvokeParameterExpression, _ArrayIndexerExpression;
		private PatternMatch _AccessReferenceExpression, _NullExpression, _PrimitiveExpression, _NumberPrimitive;
		private PatternMatch _PropertySetValueReferenceExpression, _ValidIdentifier, _Keywords, _PrimitiveTypes;
		private PatternMatch _BooleanAddSubtractOperators, _BooleanMultiplyDivideOperators, _BooleanBitwiseOperators;
		private PatternMatch _BooleanEqualityOperators, _BooleanLogicalOperators;
		private PatternMatch _False, _True, _Abstract, _Partial, _Static, _Override, _Virtual, _Final, _Constant, _Transient;
		private PatternMatch _Public, _Private, _Assembly, _Family, _Class, _Enum, _Interface, _Struct, _Import, _Namespace;
		private PatternMatch _Constructor, _Event, _Null, _Implements, _Block, _If, _Else, _As, _For, _While, _Goto, _Label;
		private PatternMatch _Return, _Throw, _Try, _Finally, _Catch, _DefaultValue, _Delegate, _TypeOf, _New, _SetValue;
		private PatternMatch _Super, _This, _In, _Out, _Ref, _Set, _Get, _Direction;
		private PatternMatch _BlockBegin, _BlockEnd, _ParameterSeparator, _TypeDelimiter, _StatementEnd, _Nullable;
		private PatternMatch _AttributeBegin, _AttributeEnd, _GroupBegin, _GroupEnd, _InvokeBegin, _InvokeEnd;
		private PatternMatch _IndexBegin, _IndexEnd, _TypeParameterBegin, _TypeParameterEnd;
		private PatternMatch _Add, _Subtract, _Multiply, _Divide, _Modulus, _Assign, _BitwiseOr, _BitwiseAnd;
		private PatternMatch _PlusEqual, _MinusEqual, _Not, _Inequality, _Equality, _LessThan, _LessThanOrEqual;
		private PatternMatch _GreaterThan, _GreaterThanOrEqual, _And, _Or, _Is, _CustomTokens;

		public LangParser()
		{
			Add(new PatternMatch(ValidBlocks));
		}

		private INode Cached(ref PatternMatch rule, string name, Func<PatternMatch> pattern, PatternContext context, IStream stream)
		{
			if (rule == null)
				rule = Pattern.Rule(pattern(), typeof(LangParser).GetMethod(name));
			return rule.Invoke(context, stream);
		}

		private static Projection ProjectVariable(string name)
		{
			return scope => Node.Wrap(Node.Unwrap(scope.Variables[name]));
		}

		private static Projection ProjectValue(object value)
		{
			return scope => Node.Wrap(value);
		}

		private PatternMatch SeparatedList(PatternMatch item, PatternMatch separator)
		{
			return Pattern.Call(new ParameterizedPatternMatch(List), new PatternMatch[] { item, separator });
		}

		public virtual INode ValidBlocks(PatternContext context, IStream stream)
		{
			return Cached(ref _ValidBlocks, "ValidBlocks", () =>
				Pattern.Or(new PatternMatch[]
				{
					new PatternMatch(Unit),
					new PatternMatch(ImportDeclaration),
					new PatternMatch(TypeDeclaration),
					new PatternMatch(ClassMemberDeclaration),
					new PatternMatch(Statement),
					new PatternMatch(Expression)
				}), context, stream);
		}

		public virtual INode Unit(PatternContext context, IStream stream)
		{
			return Cached(ref _Unit, "Unit", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							Pattern.Variable("attributes", Pattern.ZeroOrMore(new PatternMatch(UnitAttributeDeclaration))),
							Pattern.Variable("namespaces", Pattern.OneOrMore(new PatternMatch(NamespaceDeclaration)))
						}),
						new Projection(scope =>
						{
							var attributes = Node.Unwrap(scope.Variables["attributes"]);
							var ns = Node.Unwrap(scope.Variables["namespaces"]);
							var unit = new Ast.Unit();

							unit.AssemblyCustomAttributes.AddRange(Extensions.Cast<CodeAttributeDeclaration>(attributes).ToArray());
							unit.Namespaces.AddRange(Extensions.Cast<CodeNamespace>(ns).ToArray());

							return Node.Wrap(unit);
						})
					),
					Pattern.Projection
					(
						Pattern.OneOrMore(new PatternMatch(UnitAttributeDeclaration)),
						new Projection(scope =>
						{
							var attributes = Node.Unwrap(scope.Match);
							var unit = new Ast.Unit();

							unit.AssemblyCustomAttributes.AddRange(Extensions.Cast<CodeAttributeDeclaration>(attributes).ToArray());

							return Node.Wrap(unit);
						})
					)
				}), context, stream);
		}

		public virtual INode UnitAttributeDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _UnitAttributeDeclaration, "UnitAttributeDeclaration", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(AttributeBegin),
						new PatternMatch(Assembly),
						new PatternMatch(BlockBegin),
						Pattern.Variable("t", new PatternMatch(ObjectTypeReference)),
						Pattern.Variable
						(
							"a",
							Pattern.ZeroOrOne
							(
								Pattern.Projection
								(
									Pattern.And(new PatternMatch[]
									{
										new PatternMatch(GroupBegin),
										Pattern.Variable("e", SeparatedList(new PatternMatch(Expression), new PatternMatch(ParameterSeparator))),
										new PatternMatch(GroupEnd)
									}),
									ProjectVariable("e")
								)
							)
						),
						new PatternMatch(AttributeEnd)
					}),
					new Projection(scope =>
					{
						var type = (Ast.TypeReference)Node.Unwrap(scope.Variables["t"]);
						var arguments = Node.Unwrap(scope.Variables["a"]);

						return Node.Wrap(new Ast.AttributeDeclaration(type, Extensions.Cast<CodeExpression>(arguments).Select(e => new Ast.AttributeArgument(e)).ToArray()));
					})
				), context, stream);
		}

		public virtual INode NamespaceDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _NamespaceDeclaration, "NamespaceDeclaration", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Namespace),
						Pattern.Variable("name", new PatternMatch(TypeIdentifier)),
						new PatternMatch(BlockBegin),
						Pattern.Variable("imports", Pattern.ZeroOrMore(new PatternMatch(ImportDeclaration))),
						Pattern.Variable("types", Pattern.ZeroOrMore(new PatternMatch(TypeDeclaration))),
						Pattern.ErrorUntil(new PatternMatch(BlockEnd))
					}),
					new Projection(scope =>
					{
						var imports = Node.Unwrap(scope.Variables["imports"]);
						var types = Node.Unwrap(scope.Variables["types"]);
						var ns = new Ast.Namespace((string)Node.Unwrap(scope.Variables["name"]));

						ns.Imports.AddRange(Extensions.Cast<CodeNamespaceImport>(imports).ToArray());
						ns.Types.AddRange(Extensions.Cast<CodeTypeDeclaration>(types).ToArray());

						return Node.Wrap(ns);
					})
				), context, stream);
		}

		public virtual INode ImportDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _ImportDeclaration, "ImportDeclaration", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Import),
						Pattern.Variable("i", new PatternMatch(TypeIdentifier)),
						new PatternMatch(StatementEnd)
					}),
					new Projection(scope => Node.Wrap(new Ast.Import((string)Node.Unwrap(scope.Variables["i"]))))
				), context, stream);
		}

		public virtual INode TypeDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _TypeDeclaration, "TypeDeclaration", () =>
				Pattern.Or(new PatternMatch[]
				{
					new PatternMatch(ClassDeclaration),
					new PatternMatch(EnumDeclaration),
					new PatternMatch(InterfaceDeclaration),
					new PatternMatch(DelegateDeclaration),
					new PatternMatch(StructDeclaration)
				}), context, stream);
		}

		public virtual INode ClassDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _ClassDeclaration, "ClassDeclaration", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("att", Pattern.ZeroOrMore(new PatternMatch(AttributeDeclaration))),
						Pattern.Variable("access", Pattern.ZeroOrOne(new PatternMatch(AccessModifier))),
						Pattern.Variable("options", Pattern.ZeroOrOne(new PatternMatch(TypeOptions))),
						Pattern.Variable("isPartial", new PatternMatch(IsPartial)),
						new PatternMatch(Class),
						Pattern.Variable("name", new PatternMatch(Identifier)),
						Pattern.Variable("typeParameters", Pattern.ZeroOrOne(new PatternMatch(TypeParameterDeclarations))),
						Pattern.Variable
						(
							"superTypes",
							Pattern.Or(new PatternMatch[]
							{
								Pattern.Projection
								(
									Pattern.And(new PatternMatch[]
									{
										new PatternMatch(Implements),
										Pattern.Variable("t", SeparatedList(new PatternMatch(TypeReference), new PatternMatch(ParameterSeparator)))
									}),
									ProjectVariable("t")
								),
								Pattern.Projection(Pattern.Default(), new Projection(scope => Node.Wrap(new Nodes())))
							})
						),
						new PatternMatch(BlockBegin),
						Pattern.Variable("members", Pattern.ZeroOrMore(new PatternMatch(ClassMemberDeclaration))),
						Pattern.ErrorUntil(new PatternMatch(BlockEnd))
					}),
					new Projection(scope =>
					{
						var attributes = Node.Unwrap(scope.Variables["att"]);
						var access = Node.Unwrap(scope.Variables["access"]);
						var options = Node.Unwrap(scope.Variables["options"]);
						var isPartial = (bool)Node.Unwrap(scope.Variables["isPartial"]);
						var name = (string)Node.Unwrap(scope.Variables["name"]);
						var typeParameters = Node.Unwrap(scope.Variables["typeParameters"]);
						var implements = Node.Unwrap(scope.Variables["superTypes"]);
						var members = Node.Unwrap(scope.Variables["members"]);

						var type = new Ast.TypeDeclaration(name);
						type.TypeAttributes = System.Reflection.TypeAttributes.NotPublic;

						type.IsPartial = isPartial;

						if (access != null)
							type.Attributes = (MemberAttributes)access;
						else
							type.Attributes = MemberAttributes.Public;

						if (options != null)
							type.Attributes = type.Attributes | (MemberAttributes)options;

						type.CustomAttributes.AddRange(Extensions.Cast<CodeAttributeDeclaration>(attributes).ToArray());

						var generated = new Ast.AttributeDeclaration
						(
							new Ast.TypeReference(typeof(System.CodeDom.Compiler.GeneratedCodeAttribute)),
							new Ast.AttributeArgument[]
							{
								new Ast.AttributeArgument(new CodePrimitiveExpression("MetaSharp")),
								new Ast.AttributeArgument(new CodePrimitiveExpression(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()))
							}
						);

						bool foundGenerated = false;
						foreach (CodeAttributeDeclaration att in type.CustomAttributes.OfType<Ast.AttributeDeclaration>())
						{
							if (att.Name == typeof(System.CodeDom.Compiler.GeneratedCodeAttribute).FullName)
							{
								foundGenerated = true;
								break;
							}
						}

						if (!foundGenerated)
							type.CustomAttributes.Add(generated);

						type.BaseTypes.AddRange(Extensions.Cast<CodeTypeReference>(implements).ToArray());
						type.TypeParameters.AddRange(Extensions.Cast<CodeTypeParameter>(typeParameters).ToArray());
						foreach (object member in (IEnumerable)members)
							foreach (CodeTypeMember mem in Extensions.Cast<CodeTypeMember>(member))
								type.Members.Add(mem);

						return Node.Wrap(type);
					})
				), context, stream);
		}

		public virtual INode AccessModifier(PatternContext context, IStream stream)
		{
			return Cached(ref _AccessModifier, "AccessModifier", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(new PatternMatch(Public), ProjectValue(MemberAttributes.Public)),
					Pattern.Projection(new PatternMatch(Private), ProjectValue(MemberAttributes.Private)),
					Pattern.Projection(Pattern.And(new PatternMatch[] { new PatternMatch(Family), new PatternMatch(Or), new PatternMatch(Assembly) }), ProjectValue(MemberAttributes.FamilyOrAssembly)),
					Pattern.Projection(Pattern.And(new PatternMatch[] { new PatternMatch(Family), new PatternMatch(And), new PatternMatch(Assembly) }), ProjectValue(MemberAttributes.FamilyAndAssembly)),
					Pattern.Projection(new PatternMatch(Assembly), ProjectValue(MemberAttributes.Assembly)),
					Pattern.Projection(new PatternMatch(Family), ProjectValue(MemberAttributes.Family))
				}), context, stream);
		}

		public virtual INode TypeOptions(PatternContext context, IStream stream)
		{
			return Cached(ref _TypeOptions, "TypeOptions", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(new PatternMatch(Abstract), ProjectValue(MemberAttributes.Abstract)),
					Pattern.Projection(new PatternMatch(Static), ProjectValue(MemberAttributes.Static)),
					Pattern.Projection(new PatternMatch(Final), ProjectValue(MemberAttributes.Final))
				}), context, stream);
		}

		public virtual INode IsPartial(PatternContext context, IStream stream)
		{
			return Cached(ref _IsPartial, "IsPartial", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(new PatternMatch(Partial), ProjectValue(true)),
					Pattern.Projection(Pattern.Default(), ProjectValue(false))
				}), context, stream);
		}

		public virtual INode AttributeDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _AttributeDeclaration, "AttributeDeclaration", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(AttributeBegin),
						Pattern.Variable("t", new PatternMatch(TypeReference)),
						Pattern.Variable
						(
							"a",
							Pattern.ZeroOrOne
							(
								Pattern.Projection
								(
									Pattern.And(new PatternMatch[]
									{
										new PatternMatch(GroupBegin),
										Pattern.Variable("p", Pattern.ZeroOrOne(SeparatedList(new PatternMatch(Expression), new PatternMatch(ParameterSeparator)))),
										new PatternMatch(GroupEnd)
									}),
									ProjectVariable("p")
								)
							)
						),
						new PatternMatch(AttributeEnd)
					}),
					new Projection(scope =>
					{
						var type = (Ast.TypeReference)Node.Unwrap(scope.Variables["t"]);
						var arguments = Node.Unwrap(scope.Variables["a"]);

						return Node.Wrap(new Ast.AttributeDeclaration(type, Extensions.Cast<CodeExpression>(arguments).Select(e => new Ast.AttributeArgument(e)).ToArray()));
					})
				), context, stream);
		}

		public virtual INode ClassMemberDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _ClassMemberDeclaration, "ClassMemberDeclaration", () =>
				Pattern.Or(new PatternMatch[]
				{
					new PatternMatch(TypeDeclaration),
					new PatternMatch(TypeConstructorDeclaration),
					new PatternMatch(ConstructorDeclaration),
					new PatternMatch(FieldDeclaration),
					new PatternMatch(PropertyDeclaration),
					new PatternMatch(AbstractPropertyDeclaration),
					new PatternMatch(MethodDeclaration),
					new PatternMatch(AbstractMethodDeclaration)
				}), context, stream);
		}

		public virtual INode EnumDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _EnumDeclaration, "EnumDeclaration", () => Pattern.Fail(), context, stream);
		}

		public virtual INode InterfaceDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _InterfaceDeclaration, "InterfaceDeclaration", () => Pattern.Fail(), context, stream);
		}

		public virtual INode DelegateDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _DelegateDeclaration, "DelegateDeclaration", () => Pattern.Fail(), context, stream);
		}

		public virtual INode StructDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _StructDeclaration, "StructDeclaration", () => Pattern.Fail(), context, stream);
		}

		public virtual INode TypeConstructorDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _TypeConstructorDeclaration, "TypeConstructorDeclaration", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("att", Pattern.ZeroOrMore(new PatternMatch(AttributeDeclaration))),
						new PatternMatch(Static),
						new PatternMatch(Constructor),
						new PatternMatch(BlockBegin),
						Pattern.Variable("s", Pattern.ZeroOrMore(new PatternMatch(Statement))),
						Pattern.ErrorUntil(new PatternMatch(BlockEnd))
					}),
					new Projection(scope =>
					{
						var attributes = Node.Unwrap(scope.Variables["att"]);
						var statements = Node.Unwrap(scope.Variables["s"]);
						var constructor = new Ast.TypeConstructor();

						constructor.Attributes = MemberAttributes.Public | MemberAttributes.Static;
						constructor.CustomAttributes.AddRange(Extensions.Cast<CodeAttributeDeclaration>(attributes).ToArray());
						constructor.Statements.AddRange(Extensions.Cast<CodeStatement>(statements).ToArray());

						return Node.Wrap(constructor);
					})
				), context, stream);
		}

		public virtual INode ConstructorDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _ConstructorDeclaration, "ConstructorDeclaration", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("att", Pattern.ZeroOrMore(new PatternMatch(AttributeDeclaration))),
						Pattern.Variable("access", Pattern.ZeroOrOne(new PatternMatch(AccessModifier))),
						new PatternMatch(Constructor),
						Pattern.Variable
						(
							"parameters",
							Pattern.ZeroOrOne
							(
								Pattern.Projection
								(
									Pattern.And(new PatternMatch[]
									{
										new PatternMatch(GroupBegin),
										Pattern.Variable("p", SeparatedList(new PatternMatch(ParameterDeclarationExpression), new PatternMatch(ParameterSeparator))),
										new PatternMatch(GroupEnd)
									}),
									ProjectVariable("p")
								)
							)
						),
						Pattern.Variable("superArgs", Pattern.ZeroOrOne(new PatternMatch(ConstructorSuperArgs))),
						Pattern.Variable("chainArgs", Pattern.ZeroOrOne(new PatternMatch(ConstructorChainArgs))),
						new PatternMatch(BlockBegin),
						Pattern.Variable("statements", Pattern.ZeroOrMore(new PatternMatch(Statement))),
						Pattern.ErrorUntil(new PatternMatch(BlockEnd))
					}),
					new Projection(scope =>
					{
						var attributes = Node.Unwrap(scope.Variables["att"]);
						var access = Node.Unwrap(scope.Variables["access"]);
						var parameters = Node.Unwrap(scope.Variables["parameters"]);
						var superArgs = Node.Unwrap(scope.Variables["superArgs"]);
						var chainArgs = Node.Unwrap(scope.Variables["chainArgs"]);
						var statements = Node.Unwrap(scope.Variables["statements"]);

						var constructor = new Ast.Constructor();

						constructor.Attributes = MemberAttributes.Public;

						if (access != null)
							constructor.Attributes = (MemberAttributes)access;
						else
							constructor.Attributes = MemberAttributes.Public;

						constructor.CustomAttributes.AddRange(Extensions.Cast<CodeAttributeDeclaration>(attributes).ToArray());
						constructor.Parameters.AddRange(Extensions.Cast<CodeParameterDeclarationExpression>(parameters).ToArray());
						constructor.BaseConstructorArgs.AddRange(Extensions.Cast<CodeExpression>(superArgs).ToArray());
						constructor.ChainedConstructorArgs.AddRange(Extensions.Cast<CodeExpression>(chainArgs).ToArray());
						constructor.Statements.AddRange(Extensions.Cast<CodeStatement>(statements).ToArray());
						return Node.Wrap(constructor);
					})
				), context, stream);
		}

		public virtual INode ParameterDeclarationExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _ParameterDeclarationExpression, "ParameterDeclarationExpression", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("att", Pattern.ZeroOrMore(new PatternMatch(AttributeDeclaration))),
						Pattern.Variable("dir", Pattern.ZeroOrOne(new PatternMatch(Direction))),
						Pattern.Variable("type", new PatternMatch(TypeReference)),
						Pattern.Variable("name", new PatternMatch(ValidIdentifier))
					}),
					new Projection(scope =>
					{
						var attributes = Node.Unwrap(scope.Variables["att"]);
						var direction = Node.Unwrap(scope.Variables["dir"]);
						var type = (Ast.TypeReference)Node.Unwrap(scope.Variables["type"]);
						var name = (string)Node.Unwrap(scope.Variables["name"]);
						var parameter = new Ast.ParameterDeclarationExpression(type, name);

						if (direction != null)
							parameter.Direction = (FieldDirection)direction;

						parameter.CustomAttributes.AddRange(Extensions.Cast<CodeAttributeDeclaration>(attributes).ToArray());
						return Node.Wrap(parameter);
					})
				), context, stream);
		}

		public virtual INode ConstructorSuperArgs(PatternContext context, IStream stream)
		{
			return Cached(ref _ConstructorSuperArgs, "ConstructorSuperArgs", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Super),
						new PatternMatch(GroupBegin),
						Pattern.Variable("args", SeparatedList(new PatternMatch(Expression), new PatternMatch(ParameterSeparator))),
						new PatternMatch(GroupEnd)
					}),
					ProjectVariable("args")
				), context, stream);
		}

		public virtual INode ConstructorChainArgs(PatternContext context, IStream stream)
		{
			return Cached(ref _ConstructorChainArgs, "ConstructorChainArgs", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(This),
						new PatternMatch(GroupBegin),
						Pattern.Variable("args", SeparatedList(new PatternMatch(Expression), new PatternMatch(ParameterSeparator))),
						new PatternMatch(GroupEnd)
					}),
					ProjectVariable("args")
				), context, stream);
		}

		public virtual INode FieldDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _FieldDeclaration, "FieldDeclaration", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("att", Pattern.ZeroOrMore(new PatternMatch(AttributeDeclaration))),
						Pattern.Variable("access", Pattern.ZeroOrOne(new PatternMatch(AccessModifier))),
						Pattern.Variable("options", Pattern.ZeroOrOne(new PatternMatch(FieldMemberOptions))),
						Pattern.Variable("type", new PatternMatch(TypeReference)),
						Pattern.Variable("name", new PatternMatch(ValidIdentifier)),
						Pattern.Variable
						(
							"init",
							Pattern.Or(new PatternMatch[]
							{
								Pattern.Projection
								(
									Pattern.And(new PatternMatch[]
									{
										new PatternMatch(Assign),
										Pattern.Variable("e", new PatternMatch(Expression)),
										Pattern.ErrorUnless(new PatternMatch(StatementEnd))
									}),
									ProjectVariable("e")
								),
								Pattern.Projection(new PatternMatch(StatementEnd), new Projection(scope => Node.Wrap(null)))
							})
						)
					}),
					new Projection(scope =>
					{
						var attributes = Node.Unwrap(scope.Variables["att"]);
						var access = Node.Unwrap(scope.Variables["access"]);
						var options = Node.Unwrap(scope.Variables["options"]);
						var type = (Ast.TypeReference)Node.Unwrap(scope.Variables["type"]);
						var name = (string)Node.Unwrap(scope.Variables["name"]);
						var init = (CodeExpression)Node.Unwrap(scope.Variables["init"]);

						var field = new Ast.Field(type, name);

						field.Attributes = MemberAttributes.Private;
						if (access != null)
							field.Attributes = (MemberAttributes)access;
						if (options != null)
							field.Attributes = field.Attributes | (MemberAttributes)options;

						field.CustomAttributes.AddRange(Extensions.Cast<CodeAttributeDeclaration>(attributes).ToArray());
						field.InitExpression = init;

						return Node.Wrap(field);
					})
				), context, stream);
		}

		public virtual INode FieldMemberOptions(PatternContext context, IStream stream)
		{
			return Cached(ref _FieldMemberOptions, "FieldMemberOptions", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(new PatternMatch(Static), ProjectValue(MemberAttributes.Static)),
					Pattern.Projection(new PatternMatch(New), ProjectValue(MemberAttributes.New)),
					Pattern.Projection(new PatternMatch(Constant), ProjectValue(MemberAttributes.Const))
				}), context, stream);
		}

		public virtual INode MethodDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _MethodDeclaration, "MethodDeclaration", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("att", Pattern.ZeroOrMore(new PatternMatch(AttributeDeclaration))),
						Pattern.Variable("access", Pattern.ZeroOrOne(new PatternMatch(AccessModifier))),
						Pattern.Variable("options", Pattern.ZeroOrOne(new PatternMatch(MethodMemberOptions))),
						Pattern.Variable("type", new PatternMatch(TypeReference)),
						Pattern.Variable("name", new PatternMatch(ValidIdentifier)),
						Pattern.Variable("typeParameters", Pattern.ZeroOrOne(new PatternMatch(TypeParameterDeclarations))),
						Pattern.Variable
						(
							"parameters",
							Pattern.ZeroOrOne
							(
								Pattern.Projection
								(
									Pattern.And(new PatternMatch[]
									{
										new PatternMatch(GroupBegin),
										Pattern.Variable("p", SeparatedList(new PatternMatch(ParameterDeclarationExpression), new PatternMatch(ParameterSeparator))),
										new PatternMatch(GroupEnd)
									}),
									ProjectVariable("p")
								)
							)
						),
						new PatternMatch(BlockBegin),
						Pattern.Variable("s", Pattern.ZeroOrMore(new PatternMatch(Statement))),
						Pattern.ErrorUntil(new PatternMatch(BlockEnd))
					}),
					new Projection(scope =>
					{
						var attributes = Node.Unwrap(scope.Variables["att"]);
						var access = Node.Unwrap(scope.Variables["access"]);
						var options = Node.Unwrap(scope.Variables["options"]);
						var type = Node.Unwrap(scope.Variables["type"]);
						var name = (string)Node.Unwrap(scope.Variables["name"]);
						var typeParameters = Node.Unwrap(scope.Variables["typeParameters"]);
						var parameters = Node.Unwrap(scope.Variables["parameters"]);
						var statements = Node.Unwrap(scope.Variables["s"]);

						var method = new Ast.Method();
						method.Name = name;

						if (access != null)
							method.Attributes = (MemberAttributes)access;
						else
							method.Attributes = MemberAttributes.Family;

						if (options != null)
							method.Attributes = method.Attributes | (MemberAttributes)options;

						method.CustomAttributes.AddRange(Extensions.Cast<CodeAttributeDeclaration>(attributes).ToArray());
						method.ReturnType = (CodeTypeReference)type;
						method.Parameters.AddRange(Extensions.Cast<CodeParameterDeclarationExpression>(parameters).ToArray());
						method.TypeParameters.AddRange(Extensions.Cast<CodeTypeParameter>(typeParameters).ToArray());
						method.Statements.AddRange(Extensions.Cast<CodeStatement>(statements).ToArray());
						return Node.Wrap(method);
					})
				), context, stream);
		}

		public virtual INode MethodMemberOptions(PatternContext context, IStream stream)
		{
			return Cached(ref _MethodMemberOptions, "MethodMemberOptions", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(new PatternMatch(Static), ProjectValue(MemberAttributes.Static)),
					Pattern.Projection(new PatternMatch(New), ProjectValue(MemberAttributes.New)),
					Pattern.Projection(new PatternMatch(Final), ProjectValue(MemberAttributes.Final)),
					Pattern.Projection(new PatternMatch(Override), ProjectValue(MemberAttributes.Override))
				}), context, stream);
		}

		public virtual INode PropertyDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _PropertyDeclaration, "PropertyDeclaration", () =>
				Pattern.Or(new PatternMatch[]
				{
					new PatternMatch(ExpandedPropertyDeclaration),
					new PatternMatch(AutoPropertyDeclaration)
				}), context, stream);
		}

		public virtual INode ExpandedPropertyDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _ExpandedPropertyDeclaration, "ExpandedPropertyDeclaration", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("att", Pattern.ZeroOrMore(new PatternMatch(AttributeDeclaration))),
						Pattern.Variable("a", Pattern.ZeroOrOne(new PatternMatch(AccessModifier))),
						Pattern.Variable("o", Pattern.ZeroOrOne(new PatternMatch(PropertyMemberOptions))),
						Pattern.Variable("t", new PatternMatch(TypeReference)),
						Pattern.Variable("n", new PatternMatch(Identifier)),
						new PatternMatch(BlockBegin),
						Pattern.Variable
						(
							"gs",
							Pattern.Or(new PatternMatch[]
							{
								Pattern.Projection
								(
									Pattern.And(new PatternMatch[]
									{
										Pattern.Variable("g", new PatternMatch(PropertyGetDeclaration)),
										Pattern.Variable("s", new PatternMatch(PropertySetDeclaration))
									}),
									new Projection(scope => Node.Wrap(new Nodes(new INode[]
									{
										(INode)Node.Unwrap(scope.Variables["g"]),
										(INode)Node.Unwrap(scope.Variables["s"])
									})))
								),
								Pattern.Projection
								(
									Pattern.And(new PatternMatch[]
									{
										Pattern.Variable("s", new PatternMatch(PropertySetDeclaration)),
										Pattern.Variable("g", new PatternMatch(PropertyGetDeclaration))
									}),
									new Projection(scope => Node.Wrap(new Nodes(new INode[]
									{
										(INode)Node.Unwrap(scope.Variables["g"]),
										(INode)Node.Unwrap(scope.Variables["s"])
									})))
								),
								Pattern.Projection
								(
									Pattern.Variable("g", new PatternMatch(PropertyGetDeclaration)),
									new Projection(scope => Node.Wrap(new Nodes(new INode[]
									{
										(INode)Node.Unwrap(scope.Variables["g"]),
										new Nodes()
									})))
								),
								Pattern.Projection
								(
									Pattern.Variable("s", new PatternMatch(PropertySetDeclaration)),
									new Projection(scope => Node.Wrap(new Nodes(new INode[]
									{
										new Nodes(),
										(INode)Node.Unwrap(scope.Variables["s"])
									})))
								)
							})
						),
						Pattern.ErrorUntil(new PatternMatch(BlockEnd))
					}),
					new Projection(scope =>
					{
						var attributes = Node.Unwrap(scope.Variables["att"]);
						var access = Node.Unwrap(scope.Variables["a"]);
						var options = Node.Unwrap(scope.Variables["o"]);
						var type = (Ast.TypeReference)Node.Unwrap(scope.Variables["t"]);
						var name = (string)Node.Unwrap(scope.Variables["n"]);
						var gs = (Nodes)Node.Unwrap(scope.Variables["gs"]);

						var property = new Ast.Property();

						if (access != null)
							property.Attributes = (MemberAttributes)access;
						else
							property.Attributes = MemberAttributes.Public;

						if (options != null)
							property.Attributes = property.Attributes | (MemberAttributes)options;

						property.CustomAttributes.AddRange(Extensions.Cast<CodeAttributeDeclaration>(attributes).ToArray());
						property.Type = type;
						property.Name = name;

						property.GetStatements.AddRange(Extensions.Cast<CodeStatement>(gs[0]).ToArray());
						property.SetStatements.AddRange(Extensions.Cast<CodeStatement>(gs[1]).ToArray());
						return Node.Wrap(property);
					})
				), context, stream);
		}

		public virtual INode PropertyGetDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _PropertyGetDeclaration, "PropertyGetDeclaration", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Get),
						new PatternMatch(BlockBegin),
						Pattern.Variable("s", Pattern.ZeroOrMore(new PatternMatch(Statement))),
						Pattern.ErrorUntil(new PatternMatch(BlockEnd))
					}),
					ProjectVariable("s")
				), context, stream);
		}

		public virtual INode PropertySetDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _PropertySetDeclaration, "PropertySetDeclaration", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Set),
						new PatternMatch(BlockBegin),
						Pattern.Variable("s", Pattern.ZeroOrMore(new PatternMatch(Statement))),
						Pattern.ErrorUntil(new PatternMatch(BlockEnd))
					}),
					ProjectVariable("s")
				), context, stream);
		}

		public virtual INode AutoPropertyDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _AutoPropertyDeclaration, "AutoPropertyDeclaration", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("att", Pattern.ZeroOrMore(new PatternMatch(AttributeDeclaration))),
						Pattern.Variable("a", Pattern.ZeroOrOne(new PatternMatch(AccessModifier))),
						Pattern.Variable("o", Pattern.ZeroOrOne(new PatternMatch(PropertyMemberOptions))),
						Pattern.Variable("t", new PatternMatch(TypeReference)),
						Pattern.Variable("n", new PatternMatch(Identifier)),
						new PatternMatch(BlockBegin),
						Pattern.Or(new PatternMatch[]
						{
							Pattern.And(new PatternMatch[] { new PatternMatch(Get), new PatternMatch(StatementEnd), new PatternMatch(Set), new PatternMatch(StatementEnd) }),
							Pattern.And(new PatternMatch[] { new PatternMatch(Set), new PatternMatch(StatementEnd), new PatternMatch(Get), new PatternMatch(StatementEnd) })
						}),
						Pattern.ErrorUntil(new PatternMatch(BlockEnd))
					}),
					new Projection(scope =>
					{
						var attributes = Node.Unwrap(scope.Variables["att"]);
						var access = Node.Unwrap(scope.Variables["a"]);
						var options = Node.Unwrap(scope.Variables["o"]);
						var type = (Ast.TypeReference)Node.Unwrap(scope.Variables["t"]);
						var name = (string)Node.Unwrap(scope.Variables["n"]);

						var retval = new Nodes();
						var fieldName = "__" + name;
						retval.Add(new Ast.Field(type, fieldName));

						var property = new Ast.Property();

						if (access != null)
							property.Attributes = (MemberAttributes)access;
						else
							property.Attributes = MemberAttributes.Public;

						if (options != null)
							property.Attributes = property.Attributes | (MemberAttributes)options;

						property.CustomAttributes.AddRange(Extensions.Cast<CodeAttributeDeclaration>(attributes).ToArray());
						property.Type = type;
						property.Name = name;

						property.GetStatements.Add(new Ast.ReturnStatement(new Ast.ReferenceExpression(fieldName)));
						property.SetStatements.Add(new Ast.AssignStatement(new Ast.ReferenceExpression(fieldName), new Ast.PropertySetValueReferenceExpression()));
						retval.Add(property);
						return Node.Wrap(retval);
					})
				), context, stream);
		}

		public virtual INode PropertyMemberOptions(PatternContext context, IStream stream)
		{
			return Cached(ref _PropertyMemberOptions, "PropertyMemberOptions", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(new PatternMatch(Static), ProjectValue(MemberAttributes.Static)),
					Pattern.Projection(new PatternMatch(New), ProjectValue(MemberAttributes.New)),
					Pattern.Projection(new PatternMatch(Final), ProjectValue(MemberAttributes.Final)),
					Pattern.Projection(new PatternMatch(Override), ProjectValue(MemberAttributes.Override))
				}), context, stream);
		}

		public virtual INode AbstractMethodDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _AbstractMethodDeclaration, "AbstractMethodDeclaration", () => Pattern.Fail(), context, stream);
		}

		public virtual INode AbstractPropertyDeclaration(PatternContext context, IStream stream)
		{
			return Cached(ref _AbstractPropertyDeclaration, "AbstractPropertyDeclaration", () => Pattern.Fail(), context, stream);
		}

		public virtual INode TypeReference(PatternContext context, IStream stream)
		{
			return Cached(ref _TypeReference, "TypeReference", () =>
				Pattern.Or(new PatternMatch[]
				{
					new PatternMatch(ArrayTypeReference),
					new PatternMatch(ObjectTypeReference)
				}), context, stream);
		}

		public virtual INode ObjectTypeReference(PatternContext context, IStream stream)
		{
			return Cached(ref _ObjectTypeReference, "ObjectTypeReference", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("i", Pattern.Or(new PatternMatch[] { new PatternMatch(TypeIdentifier), new PatternMatch(PrimitiveTypes) })),
						Pattern.Variable("a", Pattern.ZeroOrOne(new PatternMatch(TypeArguments))),
						Pattern.Variable
						(
							"n",
							Pattern.Or(new PatternMatch[]
							{
								Pattern.Projection(new PatternMatch(Nullable), ProjectValue(true)),
								Pattern.Projection(Pattern.Default(), ProjectValue(false))
							})
						)
					}),
					new Projection(scope =>
					{
						var identifier = (string)Node.Unwrap(scope.Variables["i"]);
						var typeArguments = Node.Unwrap(scope.Variables["a"]);
						var nullable = (bool)Node.Unwrap(scope.Variables["n"]);

						var target = new Ast.TypeReference(identifier, Extensions.Cast<Ast.TypeReference>(typeArguments).ToArray());

						if (nullable)
						{
							target = new Ast.TypeReference("System.Nullable", new Ast.TypeReference[] { target });
						}

						return Node.Wrap(target);
					})
				), context, stream);
		}

		public virtual INode ArrayTypeReference(PatternContext context, IStream stream)
		{
			return Cached(ref _ArrayTypeReference, "ArrayTypeReference", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("type", new PatternMatch(ObjectTypeReference)),
						new PatternMatch(IndexBegin),
						Pattern.Variable("ranks", Pattern.ZeroOrMore(new PatternMatch(ParameterSeparator))),
						new PatternMatch(IndexEnd)
					}),
					new Projection(scope =>
					{
						var ranks = Node.Unwrap(scope.Variables["ranks"]);
						var rank = Extensions.Cast<object>(ranks).Count() + 1;

						var type = (CodeTypeReference)Node.Unwrap(scope.Variables["type"]);
						type.ArrayRank = rank;
						return Node.Wrap(type);
					})
				), context, stream);
		}

		public virtual INode TypeIdentifier(PatternContext context, IStream stream)
		{
			return Cached(ref _TypeIdentifier, "TypeIdentifier", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(ValidIdentifier),
						Pattern.ZeroOrMore(Pattern.And(new PatternMatch[] { new PatternMatch(TypeDelimiter), new PatternMatch(ValidIdentifier) }))
					}),
					new Projection(scope => Node.Wrap(Tokenizer.Stringify(Node.Unwrap(scope.Match))))
				), context, stream);
		}

		public virtual INode TypeArguments(PatternContext context, IStream stream)
		{
			return Cached(ref _TypeArguments, "TypeArguments", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(TypeParameterBegin),
						Pattern.Variable("args", SeparatedList(new PatternMatch(TypeReference), new PatternMatch(ParameterSeparator))),
						new PatternMatch(TypeParameterEnd)
					}),
					ProjectVariable("args")
				), context, stream);
		}

		public virtual INode TypeParameterDeclarations(PatternContext context, IStream stream)
		{
			return Cached(ref _TypeParameterDeclarations, "TypeParameterDeclarations", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(TypeParameterBegin),
						Pattern.Variable("p", SeparatedList(new PatternMatch(TypeParameter), new PatternMatch(ParameterSeparator))),
						new PatternMatch(TypeParameterEnd)
					}),
					ProjectVariable("p")
				), context, stream);
		}

		public virtual INode TypeParameter(PatternContext context, IStream stream)
		{
			return Cached(ref _TypeParameter, "TypeParameter", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("name", new PatternMatch(ValidIdentifier)),
						Pattern.Variable
						(
							"constraints",
							Pattern.ZeroOrOne
							(
								Pattern.Projection
								(
									Pattern.And(new PatternMatch[]
									{
										new PatternMatch(As),
										Pattern.Variable
										(
											"c",
											SeparatedList
											(
												Pattern.Or(new PatternMatch[] { new PatternMatch(New), new PatternMatch(TypeReference) }),
												new PatternMatch(And)
											)
										)
									}),
									ProjectVariable("c")
								)
							)
						)
					}),
					new Projection(scope =>
					{
						var name = (string)Node.Unwrap(scope.Variables["name"]);
						var constraints = Node.Unwrap(scope.Variables["constraints"]);
						var typeParameter = new Ast.TypeParameter(name);

						if (constraints != null)
						{
							foreach (object constraint in (IEnumerable)constraints)
							{
								var c = Node.Unwrap(constraint);
								// The "new" keyword marks a constructor constraint
								if (c != null &&
									typeof(string).IsAssignableFrom(c.GetType()) &&
									(string)c == "new")
								{
									typeParameter.HasConstructorConstraint = true;
								}
								else
								{
									typeParameter.Constraints.Add((Ast.TypeReference)c);
								}
							}
						}

						return Node.Wrap(typeParameter);
					})
				), context, stream);
		}

		public virtual INode Statement(PatternContext context, IStream stream)
		{
			return Cached(ref _Statement, "Statement", () =>
				Pattern.Or(new PatternMatch[]
				{
					new PatternMatch(BlockStatements),
					new PatternMatch(LineStatements)
				}), context, stream);
		}

		public virtual INode BlockStatements(PatternContext context, IStream stream)
		{
			return Cached(ref _BlockStatements, "BlockStatements", () =>
				Pattern.Or(new PatternMatch[]
				{
					new PatternMatch(TryCatchFinallyStatement),
					new PatternMatch(IterationStatement),
					new PatternMatch(ForEachStatement),
					new PatternMatch(WhileStatement),
					new PatternMatch(ConditionStatement),
					new PatternMatch(LabeledStatement)
				}), context, stream);
		}

		public virtual INode LineStatements(PatternContext context, IStream stream)
		{
			return Cached(ref _LineStatements, "LineStatements", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable
						(
							"s",
							Pattern.Or(new PatternMatch[]
							{
								new PatternMatch(VariableDeclarationStatement),
								new PatternMatch(MethodReturnStatement),
								new PatternMatch(ThrowStatement),
								new PatternMatch(GotoStatement),
								new PatternMatch(ExpressionStatement)
							})
						),
						Pattern.ErrorUnless(Pattern.Variable("e", new PatternMatch(StatementEnd)))
					}),
					ProjectVariable("s")
				), context, stream);
		}

		public virtual INode ExpressionStatement(PatternContext context, IStream stream)
		{
			return Cached(ref _ExpressionStatement, "ExpressionStatement", () =>
				Pattern.Projection
				(
					Pattern.Variable("exp", new PatternMatch(StatementExpression)),
					new Projection(scope =>
					{
						var expression = Node.Unwrap(scope.Variables["exp"]);
						INode retval;

						if (expression != null && typeof(CodeStatement).IsAssignableFrom(expression.GetType()))
						{
							retval = (INode)expression;
						}
						else
						{
							retval = new Ast.ExpressionStatement((CodeExpression)expression);
						}

						return Node.Wrap(retval);
					})
				), context, stream);
		}

		public virtual INode StatementExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _StatementExpression, "StatementExpression", () =>
				Pattern.Or(new PatternMatch[]
				{
					new PatternMatch(AssignmentStatement),
					new PatternMatch(AddAssignExpression),
					new PatternMatch(SubtractAssignExpression),
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							Pattern.Variable("e", new PatternMatch(CallableExpression)),
							Pattern.Variable("v", Pattern.ZeroOrOne(Pattern.Switch("e", new PatternMatch(ValidCallableStatementExpression))))
						}),
						new Projection(scope =>
						{
							if (Node.Unwrap(scope.Variables["v"]) == null)
							{
								scope.Context.LogError(scope.Position.Next(), ErrorLocation.Span, ErrorSeverity.Error,
									"Only assignment, call, increment, decrement, and new object expressions can be used as a statement", new object[0]);
								return Node.Wrap(new Fail());
							}
							else
								return Node.Wrap(Node.Unwrap(scope.Variables["e"]));
						})
					)
				}), context, stream);
		}

		public virtual INode ValidCallableStatementExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _ValidCallableStatementExpression, "ValidCallableStatementExpression", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Object(Pattern.Type(typeof(Ast.DelegateInvokeExpression)), new PropertyMatch[0]),
					Pattern.Object(Pattern.Type(typeof(Ast.NewExpression)), new PropertyMatch[0]),
					Pattern.Object(Pattern.Type(typeof(Ast.MethodInvokeExpression)), new PropertyMatch[0])
				}), context, stream);
		}

		public virtual INode AssignmentStatement(PatternContext context, IStream stream)
		{
			return Cached(ref _AssignmentStatement, "AssignmentStatement", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("left", new PatternMatch(CallableExpression)),
						new PatternMatch(Assign),
						Pattern.Variable("right", new PatternMatch(Expression))
					}),
					new Projection(scope =>
					{
						var left = (CodeExpression)Node.Unwrap(scope.Variables["left"]);
						var right = (CodeExpression)Node.Unwrap(scope.Variables["right"]);

						return Node.Wrap(new Ast.AssignStatement(left, right));
					})
				), context, stream);
		}

		public virtual INode AddAssignExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _AddAssignExpression, "AddAssignExpression", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("left", new PatternMatch(CallableExpression)),
						new PatternMatch(PlusEqual),
						Pattern.Variable("right", new PatternMatch(Expression))
					}),
					new Projection(scope =>
					{
						var left = (CodeExpression)Node.Unwrap(scope.Variables["left"]);
						var right = (CodeExpression)Node.Unwrap(scope.Variables["right"]);

						return Node.Wrap(new Ast.AssignStatement
						(
							left,
							new Ast.BinaryOperatorExpression(left, CodeBinaryOperatorType.Add, right)
						));
					})
				), context, stream);
		}

		public virtual INode SubtractAssignExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _SubtractAssignExpression, "SubtractAssignExpression", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("left", new PatternMatch(CallableExpression)),
						new PatternMatch(MinusEqual),
						Pattern.Variable("right", new PatternMatch(Expression))
					}),
					new Projection(scope =>
					{
						var left = (CodeExpression)Node.Unwrap(scope.Variables["left"]);
						var right = (CodeExpression)Node.Unwrap(scope.Variables["right"]);

						return Node.Wrap(new Ast.AssignStatement
						(
							left,
							new Ast.BinaryOperatorExpression(left, CodeBinaryOperatorType.Subtract, right)
						));
					})
				), context, stream);
		}

		public virtual INode MethodReturnStatement(PatternContext context, IStream stream)
		{
			return Cached(ref _MethodReturnStatement, "MethodReturnStatement", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Return),
						Pattern.Variable("exp", Pattern.ZeroOrOne(new PatternMatch(Expression)))
					}),
					new Projection(scope => Node.Wrap(new Ast.ReturnStatement((CodeExpression)Node.Unwrap(scope.Variables["exp"]))))
				), context, stream);
		}

		public virtual INode IterationStatement(PatternContext context, IStream stream)
		{
			return Cached(ref _IterationStatement, "IterationStatement", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(For),
						new PatternMatch(GroupBegin),
						Pattern.Variable
						(
							"init",
							Pattern.Projection
							(
								Pattern.And(new PatternMatch[]
								{
									Pattern.Variable("v", Pattern.ZeroOrOne(new PatternMatch(VariableDeclarationStatement))),
									new PatternMatch(StatementEnd)
								}),
								ProjectVariable("v")
							)
						),
						Pattern.Variable("test", Pattern.ZeroOrOne(new PatternMatch(Expression))),
						new PatternMatch(StatementEnd),
						Pattern.Variable("increment", Pattern.ZeroOrOne(new PatternMatch(StatementExpression))),
						new PatternMatch(GroupEnd),
						new PatternMatch(BlockBegin),
						Pattern.Variable("statements", Pattern.ZeroOrMore(new PatternMatch(Statement))),
						Pattern.ErrorUntil(new PatternMatch(BlockEnd))
					}),
					new Projection(scope =>
					{
						var init = (CodeVariableDeclarationStatement)Node.Unwrap(scope.Variables["init"]);
						var test = (CodeExpression)Node.Unwrap(scope.Variables["test"]);
						var increment = (CodeStatement)Node.Unwrap(scope.Variables["increment"]);
						var statements = Node.Unwrap(scope.Variables["statements"]);

						return Node.Wrap(new Ast.IterationStatement(init, test, increment, Extensions.Cast<CodeStatement>(statements).ToArray()));
					})
				), context, stream);
		}

		public virtual INode VariableDeclarationStatement(PatternContext context, IStream stream)
		{
			return Cached(ref _VariableDeclarationStatement, "VariableDeclarationStatement", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("t", new PatternMatch(TypeReference)),
						Pattern.Variable("i", new PatternMatch(ValidIdentifier)),
						Pattern.Variable
						(
							"exp",
							Pattern.ZeroOrOne
							(
								Pattern.Projection
								(
									Pattern.And(new PatternMatch[] { new PatternMatch(Assign), Pattern.Variable("e", new PatternMatch(Expression)) }),
									ProjectVariable("e")
								)
							)
						)
					}),
					new Projection(scope =>
					{
						var type = (CodeTypeReference)Node.Unwrap(scope.Variables["t"]);
						var identifier = (string)Node.Unwrap(scope.Variables["i"]);
						var exp = (CodeExpression)Node.Unwrap(scope.Variables["exp"]);

						return Node.Wrap(new Ast.VariableDeclarationStatement(type, identifier, exp));
					})
				), context, stream);
		}

		public virtual INode ForEachStatement(PatternContext context, IStream stream)
		{
			return Cached(ref _ForEachStatement, "ForEachStatement", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(For),
						new PatternMatch(GroupBegin),
						Pattern.Variable("type", new PatternMatch(TypeReference)),
						Pattern.Variable("name", new PatternMatch(ValidIdentifier)),
						new PatternMatch(In),
						Pattern.Variable("exp", new PatternMatch(Expression)),
						new PatternMatch(GroupEnd),
						new PatternMatch(BlockBegin),
						Pattern.Variable("statements", Pattern.ZeroOrMore(new PatternMatch(Statement))),
						Pattern.ErrorUntil(new PatternMatch(BlockEnd))
					}),
					new Projection(scope =>
					{
						var type = (CodeTypeReference)Node.Unwrap(scope.Variables["type"]);
						var name = Node.Unwrap(scope.Variables["name"]);
						var expression = (CodeExpression)Node.Unwrap(scope.Variables["exp"]);
						var statements = Node.Unwrap(scope.Variables["statements"]);

						var enumeratorName = "_" + name + "_enumerator";
						var enumerator = new Ast.VariableDeclarationStatement(typeof(IEnumerator), enumeratorName,
							new Ast.MethodInvokeExpression(new Ast.CastExpression(typeof(IEnumerable), expression), "GetEnumerator", new CodeExpression[0]));
						var condition = new Ast.MethodInvokeExpression(new Ast.ReferenceExpression(enumeratorName), "MoveNext", new CodeExpression[0]);

						var declaration = new Ast.VariableDeclarationStatement(type, (string)name,
							new Ast.CastExpression(type, new Ast.ReferenceExpression(new Ast.ReferenceExpression(enumeratorName), "Current")));
						var iteration = new Ast.IterationStatement(enumerator, condition,
							new Ast.ExpressionStatement(new Ast.NewExpression(typeof(object), new CodeExpression[0])),
							Extensions.Cast<CodeStatement>(declaration).Concat(Extensions.Cast<CodeStatement>(statements)).ToArray());

						return Node.Wrap(iteration);
					})
				), context, stream);
		}

		public virtual INode WhileStatement(PatternContext context, IStream stream)
		{
			return Cached(ref _WhileStatement, "WhileStatement", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(While),
						new PatternMatch(GroupBegin),
						Pattern.Variable("condition", new PatternMatch(Expression)),
						new PatternMatch(GroupEnd),
						new PatternMatch(BlockBegin),
						Pattern.Variable("statements", Pattern.ZeroOrMore(new PatternMatch(Statement))),
						Pattern.ErrorUntil(new PatternMatch(BlockEnd))
					}),
					new Projection(scope =>
					{
						var condition = (CodeExpression)Node.Unwrap(scope.Variables["condition"]);
						var statements = Node.Unwrap(scope.Variables["statements"]);

						return Node.Wrap(new Ast.IterationStatement(null, condition,
							new Ast.ExpressionStatement(new Ast.NewExpression(typeof(object), new CodeExpression[0])),
							Extensions.Cast<CodeStatement>(statements).ToArray()));
					})
				), context, stream);
		}

		public virtual INode ConditionStatement(PatternContext context, IStream stream)
		{
			return Cached(ref _ConditionStatement, "ConditionStatement", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(If),
						new PatternMatch(GroupBegin),
						Pattern.Variable("condition", new PatternMatch(BooleanExpression)),
						new PatternMatch(GroupEnd),
						new PatternMatch(BlockBegin),
						Pattern.Variable("statements", Pattern.ZeroOrMore(new PatternMatch(Statement))),
						Pattern.Variable
						(
							"elseStatements",
							Pattern.Or(new PatternMatch[]
							{
								new PatternMatch(ElseStatement),
								Pattern.Projection(Pattern.ErrorUntil(new PatternMatch(BlockEnd)), new Projection(scope => Node.Wrap(null)))
							})
						)
					}),
					new Projection(scope =>
					{
						var condition = (CodeExpression)Node.Unwrap(scope.Variables["condition"]);
						var statements = Node.Unwrap(scope.Variables["statements"]);
						var elseStatements = Node.Unwrap(scope.Variables["elseStatements"]);

						return Node.Wrap(new Ast.ConditionStatement
						(
							condition,
							Extensions.Cast<CodeStatement>(statements).ToArray(),
							Extensions.Cast<CodeStatement>(elseStatements).ToArray()
						));
					})
				), context, stream);
		}

		public virtual INode ElseStatement(PatternContext context, IStream stream)
		{
			return Cached(ref _ElseStatement, "ElseStatement", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							new PatternMatch(Else),
							new PatternMatch(BlockBegin),
							Pattern.Variable("s", Pattern.ZeroOrMore(new PatternMatch(Statement))),
							Pattern.ErrorUntil(new PatternMatch(BlockEnd))
						}),
						ProjectVariable("s")
					),
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[] { new PatternMatch(Else), Pattern.Variable("c", new PatternMatch(ConditionStatement)) }),
						ProjectVariable("c")
					)
				}), context, stream);
		}

		public virtual INode TryCatchFinallyStatement(PatternContext context, IStream stream)
		{
			return Cached(ref _TryCatchFinallyStatement, "TryCatchFinallyStatement", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Try),
						new PatternMatch(BlockBegin),
						Pattern.Variable("statements", Pattern.ZeroOrMore(new PatternMatch(Statement))),
						Pattern.Variable("catches", Pattern.ZeroOrMore(new PatternMatch(CatchWithParameterClause))),
						Pattern.Variable("catchesWithoutParameters", Pattern.ZeroOrMore(new PatternMatch(CatchWithoutParameterClause))),
						Pattern.Variable("finallyStatements", Pattern.ZeroOrOne(new PatternMatch(FinallyClause))),
						Pattern.ErrorUntil(new PatternMatch(BlockEnd))
					}),
					new Projection(scope =>
					{
						var statements = Node.Unwrap(scope.Variables["statements"]);
						var catches = Node.Unwrap(scope.Variables["catches"]);
						var catchesWithoutParameters = Node.Unwrap(scope.Variables["catchesWithoutParameters"]);
						var finallyStatements = Node.Unwrap(scope.Variables["finallyStatements"]);
						var catchClauses = new List<CodeCatchClause>();

						foreach (IEnumerable catchCollection in (IEnumerable)catches)
						{
							catchClauses.AddRange(catchCollection.Cast<CodeCatchClause>());
						}

						foreach (CodeCatchClause catchClause in (IEnumerable)catchesWithoutParameters)
						{
							catchClauses.Add(catchClause);
						}

						var statement = new Ast.TryCatchFinallyStatement(Extensions.Cast<CodeStatement>(statements).ToArray(),
							catchClauses.ToArray(), Extensions.Cast<CodeStatement>(finallyStatements).ToArray());
						return Node.Wrap(statement);
					})
				), context, stream);
		}

		public virtual INode CatchWithParameterClause(PatternContext context, IStream stream)
		{
			return Cached(ref _CatchWithParameterClause, "CatchWithParameterClause", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Catch),
						new PatternMatch(GroupBegin),
						Pattern.Variable("parameters", SeparatedList(new PatternMatch(CatchClauseParameter), new PatternMatch(ParameterSeparator))),
						new PatternMatch(GroupEnd),
						new PatternMatch(BlockBegin),
						Pattern.Variable("statements", Pattern.ZeroOrMore(new PatternMatch(Statement)))
					}),
					new Projection(scope =>
					{
						var parameters = Node.Unwrap(scope.Variables["parameters"]);
						var statements = Node.Unwrap(scope.Variables["statements"]);

						var retval = new Nodes();

						foreach (Ast.ParameterDeclarationExpression param in (IEnumerable)parameters)
							retval.Add(new Ast.CatchClause(param.Name, param.Type, Extensions.Cast<CodeStatement>(statements).ToArray()));

						return Node.Wrap(retval);
					})
				), context, stream);
		}

		public virtual INode CatchClauseParameter(PatternContext context, IStream stream)
		{
			return Cached(ref _CatchClauseParameter, "CatchClauseParameter", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("t", new PatternMatch(TypeReference)),
						Pattern.Variable("i", Pattern.ZeroOrOne(new PatternMatch(ValidIdentifier)))
					}),
					new Projection(scope =>
					{
						var type = (Ast.TypeReference)Node.Unwrap(scope.Variables["t"]);
						var identifier = (string)Node.Unwrap(scope.Variables["i"]);

						return Node.Wrap(new Ast.ParameterDeclarationExpression(type, identifier));
					})
				), context, stream);
		}

		public virtual INode CatchWithoutParameterClause(PatternContext context, IStream stream)
		{
			return Cached(ref _CatchWithoutParameterClause, "CatchWithoutParameterClause", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Catch),
						new PatternMatch(BlockBegin),
						Pattern.Variable("statements", Pattern.ZeroOrMore(new PatternMatch(Statement)))
					}),
					new Projection(scope =>
					{
						var statements = Node.Unwrap(scope.Variables["statements"]);

						return Node.Wrap(new Ast.CatchClause(null, null, Extensions.Cast<CodeStatement>(statements).ToArray()));
					})
				), context, stream);
		}

		public virtual INode FinallyClause(PatternContext context, IStream stream)
		{
			return Cached(ref _FinallyClause, "FinallyClause", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Finally),
						new PatternMatch(BlockBegin),
						Pattern.Variable("s", Pattern.ZeroOrMore(new PatternMatch(Statement)))
					}),
					ProjectVariable("s")
				), context, stream);
		}

		public virtual INode ThrowStatement(PatternContext context, IStream stream)
		{
			return Cached(ref _ThrowStatement, "ThrowStatement", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Throw),
						Pattern.Variable("exp", Pattern.ZeroOrOne(new PatternMatch(Expression)))
					}),
					new Projection(scope => Node.Wrap(new Ast.ThrowExceptionStatement((CodeExpression)Node.Unwrap(scope.Variables["exp"]))))
				), context, stream);
		}

		public virtual INode LabeledStatement(PatternContext context, IStream stream)
		{
			return Cached(ref _LabeledStatement, "LabeledStatement", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Label),
						Pattern.Variable("l", new PatternMatch(ValidIdentifier)),
						new PatternMatch(BlockBegin),
						Pattern.Variable("statement", new PatternMatch(Statement))
					}),
					new Projection(scope =>
					{
						var label = (string)Node.Unwrap(scope.Variables["l"]);
						var statement = (CodeStatement)Node.Unwrap(scope.Variables["statement"]);

						return Node.Wrap(new Ast.LabeledStatement(label, statement));
					})
				), context, stream);
		}

		public virtual INode GotoStatement(PatternContext context, IStream stream)
		{
			return Cached(ref _GotoStatement, "GotoStatement", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Goto),
						Pattern.Variable("i", new PatternMatch(ValidIdentifier))
					}),
					new Projection(scope =>
					{
						var label = (string)Node.Unwrap(scope.Variables["i"]);

						return Node.Wrap(new Ast.GotoStatement(label));
					})
				), context, stream);
		}

		public virtual INode Expression(PatternContext context, IStream stream)
		{
			return Cached(ref _Expression, "Expression", () => new PatternMatch(BooleanExpression), context, stream);
		}

		public virtual INode TypeOfExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _TypeOfExpression, "TypeOfExpression", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(TypeOf),
						new PatternMatch(GroupBegin),
						Pattern.Variable("t", new PatternMatch(TypeReference)),
						new PatternMatch(GroupEnd)
					}),
					new Projection(scope => Node.Wrap(new Ast.TypeOfExpression((CodeTypeReference)Node.Unwrap(scope.Variables["t"]))))
				), context, stream);
		}

		public virtual INode ObjectCreateExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _ObjectCreateExpression, "ObjectCreateExpression", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(New),
						Pattern.Variable("t", new PatternMatch(TypeReference)),
						new PatternMatch(GroupBegin),
						Pattern.Variable("p", SeparatedList(new PatternMatch(InvokeParameterExpression), new PatternMatch(ParameterSeparator))),
						new PatternMatch(GroupEnd)
					}),
					new Projection(scope =>
					{
						var type = (CodeTypeReference)Node.Unwrap(scope.Variables["t"]);
						var parameters = Node.Unwrap(scope.Variables["p"]);

						return Node.Wrap(new Ast.NewExpression(type, Extensions.Cast<CodeExpression>(parameters).ToArray()));
					})
				), context, stream);
		}

		public virtual INode DefaultValueExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _DefaultValueExpression, "DefaultValueExpression", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(DefaultValue),
						new PatternMatch(GroupBegin),
						Pattern.Variable("t", new PatternMatch(TypeReference)),
						new PatternMatch(GroupEnd)
					}),
					new Projection(scope => Node.Wrap(new Ast.DefaultValueExpression((Ast.TypeReference)Node.Unwrap(scope.Variables["t"]))))
				), context, stream);
		}

		public virtual INode ArrayCreateExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _ArrayCreateExpression, "ArrayCreateExpression", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(New),
						Pattern.Variable("t", new PatternMatch(ObjectTypeReference)),
						new PatternMatch(IndexBegin),
						Pattern.Variable("size", Pattern.ZeroOrOne(new PatternMatch(Expression))),
						new PatternMatch(IndexEnd)
					}),
					new Projection(scope =>
					{
						var type = (CodeTypeReference)Node.Unwrap(scope.Variables["t"]);

						return Node.Wrap(new Ast.ArrayCreateExpression(type, new CodeExpression[0])
						{
							SizeExpression = (CodeExpression)Node.Unwrap(scope.Variables["size"])
						});
					})
				), context, stream);
		}

		public virtual INode BooleanExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _BooleanExpression, "BooleanExpression", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							Pattern.Variable("left", new PatternMatch(BooleanExpression)),
							Pattern.Variable("op", new PatternMatch(BooleanLogicalOperators)),
							Pattern.Variable("right", new PatternMatch(IsExpression))
						}),
						new Projection(ProjectBinaryOperator)
					),
					new PatternMatch(IsExpression)
				}), context, stream);
		}

		private static INode ProjectBinaryOperator(Scope scope)
		{
			var left = (CodeExpression)Node.Unwrap(scope.Variables["left"]);
			var op = (CodeBinaryOperatorType)Node.Unwrap(scope.Variables["op"]);
			var right = (CodeExpression)Node.Unwrap(scope.Variables["right"]);

			return Node.Wrap(new Ast.BinaryOperatorExpression(left, op, right));
		}

		public virtual INode IsExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _IsExpression, "IsExpression", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							Pattern.Variable("exp", new PatternMatch(BooleanEqualityExpression)),
							new PatternMatch(Is),
							Pattern.Variable("t", new PatternMatch(TypeReference))
						}),
						new Projection(scope =>
						{
							var expression = (CodeExpression)Node.Unwrap(scope.Variables["exp"]);
							var type = (CodeTypeReference)Node.Unwrap(scope.Variables["t"]);

							return Node.Wrap(new Ast.BinaryOperatorExpression
							(
								new Ast.BinaryOperatorExpression(expression, CodeBinaryOperatorType.IdentityInequality, new Ast.PrimitiveExpression(null)),
								CodeBinaryOperatorType.BooleanAnd,
								new Ast.MethodInvokeExpression(new Ast.TypeOfExpression(type), "IsAssignableFrom",
									new CodeExpression[] { new Ast.MethodInvokeExpression(expression, "GetType", new CodeExpression[0]) })
							));
						})
					),
					new PatternMatch(BooleanEqualityExpression)
				}), context, stream);
		}

		public virtual INode BooleanEqualityExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _BooleanEqualityExpression, "BooleanEqualityExpression", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							Pattern.Variable("left", new PatternMatch(BinaryBitwiseExpression)),
							Pattern.Variable("op", new PatternMatch(BooleanEqualityOperators)),
							Pattern.Variable("right", new PatternMatch(BinaryBitwiseExpression))
						}),
						new Projection(ProjectBinaryOperator)
					),
					new PatternMatch(BinaryBitwiseExpression)
				}), context, stream);
		}

		public virtual INode BinaryBitwiseExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _BinaryBitwiseExpression, "BinaryBitwiseExpression", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							Pattern.Variable("left", new PatternMatch(BinaryBitwiseExpression)),
							Pattern.Variable("op", new PatternMatch(BooleanBitwiseOperators)),
							Pattern.Variable("right", new PatternMatch(BinaryAddSubtractExpression))
						}),
						new Projection(ProjectBinaryOperator)
					),
					new PatternMatch(BinaryAddSubtractExpression)
				}), context, stream);
		}

		public virtual INode BinaryAddSubtractExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _BinaryAddSubtractExpression, "BinaryAddSubtractExpression", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							Pattern.Variable("left", new PatternMatch(BinaryAddSubtractExpression)),
							Pattern.Variable("op", new PatternMatch(BooleanAddSubtractOperators)),
							Pattern.Variable("right", new PatternMatch(BinaryMultiplyDivideExpression))
						}),
						new Projection(ProjectBinaryOperator)
					),
					new PatternMatch(BinaryMultiplyDivideExpression)
				}), context, stream);
		}

		public virtual INode BinaryMultiplyDivideExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _BinaryMultiplyDivideExpression, "BinaryMultiplyDivideExpression", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							Pattern.Variable("left", new PatternMatch(BinaryMultiplyDivideExpression)),
							Pattern.Variable("op", new PatternMatch(BooleanMultiplyDivideOperators)),
							Pattern.Variable("right", new PatternMatch(CallableExpression))
						}),
						new Projection(ProjectBinaryOperator)
					),
					new PatternMatch(CallableExpression)
				}), context, stream);
		}

		public virtual INode NotExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _NotExpression, "NotExpression", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(Not),
						Pattern.Variable("e", new PatternMatch(CallableExpression))
					}),
					new Projection(scope => Node.Wrap(new Ast.BinaryOperatorExpression(
						(CodeExpression)Node.Unwrap(scope.Variables["e"]),
						CodeBinaryOperatorType.ValueEquality,
						new Ast.PrimitiveExpression(false))))
				), context, stream);
		}

		public virtual INode CallableExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _CallableExpression, "CallableExpression", () =>
				Pattern.Or(new PatternMatch[]
				{
					new PatternMatch(NotExpression),
					// Member reference expression
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							Pattern.Variable("target", new PatternMatch(CallableExpression)),
							new PatternMatch(TypeDelimiter),
							Pattern.Variable("reference", new PatternMatch(ReferenceExpression))
						}),
						new Projection(scope =>
						{
							var target = (CodeExpression)Node.Unwrap(scope.Variables["target"]);
							var reference = (Ast.ReferenceExpression)Node.Unwrap(scope.Variables["reference"]);

							return Node.Wrap(new Ast.ReferenceExpression(target, reference.PropertyName));
						})
					),
					// Delegate invoke expression
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							Pattern.Variable("t", new PatternMatch(CallableExpression)),
							Pattern.Variable("p", new PatternMatch(InvokeExpression))
						}),
						new Projection(scope =>
						{
							var target = (CodeExpression)Node.Unwrap(scope.Variables["t"]);
							var parameters = Node.Unwrap(scope.Variables["p"]);

							return Node.Wrap(new Ast.DelegateInvokeExpression(target, Extensions.Cast<CodeExpression>(parameters).ToArray()));
						})
					),
					// Method invoke expression with type arguments
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							Pattern.Variable("t", new PatternMatch(CallableExpression)),
							Pattern.Variable("a", new PatternMatch(TypeArguments)),
							Pattern.Variable("e", new PatternMatch(InvokeExpression))
						}),
						new Projection(scope =>
						{
							var method = (Ast.ReferenceExpression)Node.Unwrap(scope.Variables["t"]);
							var typeArguments = Node.Unwrap(scope.Variables["a"]);
							var parameters = Node.Unwrap(scope.Variables["e"]);

							return Node.Wrap(new Ast.MethodInvokeExpression(
								new Ast.MethodReferenceExpression(method.TargetObject, method.PropertyName, Extensions.Cast<CodeTypeReference>(typeArguments).ToArray()),
								Extensions.Cast<CodeExpression>(parameters).ToArray()));
						})
					),
					// Array index expression
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							Pattern.Variable("t", new PatternMatch(CallableExpression)),
							Pattern.Variable("i", new PatternMatch(ArrayIndexerExpression))
						}),
						new Projection(scope =>
						{
							var target = (CodeExpression)Node.Unwrap(scope.Variables["t"]);
							var index = Node.Unwrap(scope.Variables["i"]);

							return Node.Wrap(new Ast.ArrayIndexerExpression(target, Extensions.Cast<CodeExpression>(index).ToArray()));
						})
					),
					// Cast expression
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							Pattern.Variable("target", new PatternMatch(CallableExpression)),
							new PatternMatch(As),
							Pattern.Variable("type", new PatternMatch(TypeReference))
						}),
						new Projection(scope =>
						{
							var type = (CodeTypeReference)Node.Unwrap(scope.Variables["type"]);
							var target = (CodeExpression)Node.Unwrap(scope.Variables["target"]);

							return Node.Wrap(new Ast.CastExpression(type, target));
						})
					),
					new PatternMatch(TypeOfExpression),
					new PatternMatch(DefaultValueExpression),
					new PatternMatch(NullExpression),
					new PatternMatch(ObjectCreateExpression),
					new PatternMatch(ArrayCreateExpression),
					new PatternMatch(AccessReferenceExpression),
					new PatternMatch(PrimitiveExpression),
					new PatternMatch(PropertySetValueReferenceExpression),
					new PatternMatch(SuperExpression),
					new PatternMatch(ThisExpression),
					new PatternMatch(ReferenceExpression),
					// Expression group
					Pattern.Projection
					(
						Pattern.And(new PatternMatch[]
						{
							new PatternMatch(GroupBegin),
							Pattern.Variable("e", new PatternMatch(Expression)),
							new PatternMatch(GroupEnd)
						}),
						ProjectVariable("e")
					)
				}), context, stream);
		}

		public virtual INode SuperExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _SuperExpression, "SuperExpression", () =>
				Pattern.Projection(new PatternMatch(Super), new Projection(scope => Node.Wrap(new Ast.SuperExpression()))), context, stream);
		}

		public virtual INode ThisExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _ThisExpression, "ThisExpression", () =>
				Pattern.Projection(new PatternMatch(This), new Projection(scope => Node.Wrap(new Ast.ThisExpression()))), context, stream);
		}

		public virtual INode ReferenceExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _ReferenceExpression, "ReferenceExpression", () =>
				Pattern.Projection
				(
					Pattern.Variable("r", Pattern.Or(new PatternMatch[] { new PatternMatch(PrimitiveTypes), new PatternMatch(ValidIdentifier) })),
					new Projection(scope => Node.Wrap(new Ast.ReferenceExpression((string)Node.Unwrap(scope.Variables["r"]))))
				), context, stream);
		}

		public virtual INode InvokeExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _InvokeExpression, "InvokeExpression", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(InvokeBegin),
						Pattern.Variable("p", SeparatedList(new PatternMatch(InvokeParameterExpression), new PatternMatch(ParameterSeparator))),
						new PatternMatch(InvokeEnd)
					}),
					ProjectVariable("p")
				), context, stream);
		}

		public virtual INode InvokeParameterExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _InvokeParameterExpression, "InvokeParameterExpression", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Variable("d", Pattern.ZeroOrOne(new PatternMatch(Direction))),
						Pattern.Variable("e", new PatternMatch(Expression))
					}),
					new Projection(scope =>
					{
						var direction = Node.Unwrap(scope.Variables["d"]);
						var expression = Node.Unwrap(scope.Variables["e"]);

						if (direction != null)
							return Node.Wrap(new Ast.DirectionExpression((FieldDirection)direction, (CodeExpression)expression));
						return Node.Wrap(expression);
					})
				), context, stream);
		}

		public virtual INode ArrayIndexerExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _ArrayIndexerExpression, "ArrayIndexerExpression", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						new PatternMatch(IndexBegin),
						Pattern.Variable("p", SeparatedList(new PatternMatch(Expression), new PatternMatch(ParameterSeparator))),
						new PatternMatch(IndexEnd)
					}),
					ProjectVariable("p")
				), context, stream);
		}

		public virtual INode AccessReferenceExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _AccessReferenceExpression, "AccessReferenceExpression", () =>
				Pattern.Or(new PatternMatch[]
				{
					new PatternMatch(SuperExpression),
					new PatternMatch(ThisExpression)
				}), context, stream);
		}

		public virtual INode NullExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _NullExpression, "NullExpression", () =>
				Pattern.Projection(new PatternMatch(this.Null), new Projection(scope => Node.Wrap(new Ast.PrimitiveExpression(null)))), context, stream);
		}

		public virtual INode PrimitiveExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _PrimitiveExpression, "PrimitiveExpression", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(new PatternMatch(True), new Projection(scope => Node.Wrap(new Ast.PrimitiveExpression(Node.Unwrap(scope.Match))))),
					Pattern.Projection(new PatternMatch(False), new Projection(scope => Node.Wrap(new Ast.PrimitiveExpression(Node.Unwrap(scope.Match))))),
					new PatternMatch(NumberPrimitive),
					Pattern.Projection(new PatternMatch(StringLiteral), new Projection(scope => Node.Wrap(new Ast.PrimitiveExpression(Node.Unwrap(scope.Match))))),
					Pattern.Projection(new PatternMatch(CharacterLiteral), new Projection(scope => Node.Wrap(new Ast.PrimitiveExpression(Node.Unwrap(scope.Match)))))
				}), context, stream);
		}

		public virtual INode NumberPrimitive(PatternContext context, IStream stream)
		{
			return Cached(ref _NumberPrimitive, "NumberPrimitive", () =>
				Pattern.Projection
				(
					new PatternMatch(Number),
					new Projection(scope =>
					{
						var n = (string)Node.Unwrap(scope.Match);
						int value;

						if (Int32.TryParse(n, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
						{
							return Node.Wrap(new Ast.PrimitiveExpression(value));
						}
						else
						{
							var hex = n.Replace("0x", "");

							if (Int32.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
							{
								return Node.Wrap(new Ast.PrimitiveExpression(value));
							}
							else
							{
								double dvalue;

								if (Double.TryParse(n, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dvalue))
								{
									return Node.Wrap(new Ast.PrimitiveExpression(dvalue));
								}
								else
									throw new FormatException("Unrecognized number literal: " + n);
							}
						}
					})
				), context, stream);
		}

		public virtual INode PropertySetValueReferenceExpression(PatternContext context, IStream stream)
		{
			return Cached(ref _PropertySetValueReferenceExpression, "PropertySetValueReferenceExpression", () =>
				Pattern.Projection(new PatternMatch(SetValue), new Projection(scope => Node.Wrap(new Ast.PropertySetValueReferenceExpression()))), context, stream);
		}

		public virtual INode ValidIdentifier(PatternContext context, IStream stream)
		{
			return Cached(ref _ValidIdentifier, "ValidIdentifier", () =>
				Pattern.Projection
				(
					Pattern.And(new PatternMatch[]
					{
						Pattern.Not(new PatternMatch(Keywords)),
						Pattern.Variable("i", new PatternMatch(Identifier))
					}),
					ProjectVariable("i")
				), context, stream);
		}

		public virtual INode Keywords(PatternContext context, IStream stream)
		{
			return Cached(ref _Keywords, "Keywords", () =>
				Pattern.Or(new PatternMatch[]
				{
					new PatternMatch(PrimitiveTypes),
					new PatternMatch(BooleanLogicalOperators),
					new PatternMatch(BlockEnd),
					new PatternMatch(False),
					new PatternMatch(True),
					new PatternMatch(this.Null),
					new PatternMatch(Class),
					new PatternMatch(Enum),
					new PatternMatch(Struct),
					new PatternMatch(Import),
					new PatternMatch(Namespace),
					new PatternMatch(Constructor),
					new PatternMatch(Event),
					new PatternMatch(Implements),
					new PatternMatch(this.Null),
					new PatternMatch(If),
					new PatternMatch(Else),
					new PatternMatch(Is),
					new PatternMatch(As),
					new PatternMatch(For),
					new PatternMatch(While),
					new PatternMatch(Goto),
					new PatternMatch(Label),
					new PatternMatch(Return),
					new PatternMatch(Throw),
					new PatternMatch(Try),
					new PatternMatch(Finally),
					new PatternMatch(Catch),
					new PatternMatch(DefaultValue),
					new PatternMatch(Delegate),
					new PatternMatch(TypeOf),
					new PatternMatch(New),
					new PatternMatch(Super),
					new PatternMatch(This),
					new PatternMatch(In),
					new PatternMatch(Out),
					new PatternMatch(Ref),
					new PatternMatch(Abstract),
					new PatternMatch(Partial),
					new PatternMatch(Static),
					new PatternMatch(Override),
					new PatternMatch(Virtual),
					new PatternMatch(Final),
					new PatternMatch(Constant),
					new PatternMatch(Transient),
					new PatternMatch(Public),
					new PatternMatch(Private),
					new PatternMatch(Assembly),
					new PatternMatch(Family)
				}), context, stream);
		}

		[Keyword]
		public virtual INode PrimitiveTypes(PatternContext context, IStream stream)
		{
			return Cached(ref _PrimitiveTypes, "PrimitiveTypes", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(Pattern.Value("bool"), ProjectValue("System.Boolean")),
					Pattern.Projection(Pattern.Value("byte"), ProjectValue("System.Byte")),
					Pattern.Projection(Pattern.Value("char"), ProjectValue("System.Char")),
					Pattern.Projection(Pattern.Value("decimal"), ProjectValue("System.Decimal")),
					Pattern.Projection(Pattern.Value("double"), ProjectValue("System.Double")),
					Pattern.Projection(Pattern.Value("single"), ProjectValue("System.Single")),
					Pattern.Projection(Pattern.Value("short"), ProjectValue("System.Int16")),
					Pattern.Projection(Pattern.Value("int"), ProjectValue("System.Int32")),
					Pattern.Projection(Pattern.Value("long"), ProjectValue("System.Int64")),
					Pattern.Projection(Pattern.Value("uint"), ProjectValue("System.UInt32")),
					Pattern.Projection(Pattern.Value("ulong"), ProjectValue("System.UInt64")),
					Pattern.Projection(Pattern.Value("ushort"), ProjectValue("System.UInt16")),
					Pattern.Projection(Pattern.Value("sbyte"), ProjectValue("System.SByte")),
					Pattern.Projection(Pattern.Value("string"), ProjectValue("System.String")),
					Pattern.Projection(Pattern.Value("unique"), ProjectValue("System.Guid")),
					Pattern.Projection(Pattern.Value("void"), ProjectValue("System.Void")),
					Pattern.Projection(Pattern.Value("object"), ProjectValue("System.Object"))
				}), context, stream);
		}

		public virtual INode BooleanAddSubtractOperators(PatternContext context, IStream stream)
		{
			return Cached(ref _BooleanAddSubtractOperators, "BooleanAddSubtractOperators", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(new PatternMatch(Add), ProjectValue(CodeBinaryOperatorType.Add)),
					Pattern.Projection(new PatternMatch(Subtract), ProjectValue(CodeBinaryOperatorType.Subtract))
				}), context, stream);
		}

		public virtual INode BooleanMultiplyDivideOperators(PatternContext context, IStream stream)
		{
			return Cached(ref _BooleanMultiplyDivideOperators, "BooleanMultiplyDivideOperators", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(new PatternMatch(Multiply), ProjectValue(CodeBinaryOperatorType.Multiply)),
					Pattern.Projection(new PatternMatch(Divide), ProjectValue(CodeBinaryOperatorType.Divide)),
					Pattern.Projection(new PatternMatch(Modulus), ProjectValue(CodeBinaryOperatorType.Modulus))
				}), context, stream);
		}

		public virtual INode BooleanBitwiseOperators(PatternContext context, IStream stream)
		{
			return Cached(ref _BooleanBitwiseOperators, "BooleanBitwiseOperators", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(new PatternMatch(BitwiseOr), ProjectValue(CodeBinaryOperatorType.BitwiseOr)),
					Pattern.Projection(new PatternMatch(BitwiseAnd), ProjectValue(CodeBinaryOperatorType.BitwiseAnd))
				}), context, stream);
		}

		public virtual INode BooleanEqualityOperators(PatternContext context, IStream stream)
		{
			return Cached(ref _BooleanEqualityOperators, "BooleanEqualityOperators", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(new PatternMatch(Inequality), ProjectValue(CodeBinaryOperatorType.IdentityInequality)),
					Pattern.Projection(new PatternMatch(Equality), ProjectValue(CodeBinaryOperatorType.IdentityEquality)),
					Pattern.Projection(new PatternMatch(GreaterThanOrEqual), ProjectValue(CodeBinaryOperatorType.GreaterThanOrEqual)),
					Pattern.Projection(new PatternMatch(LessThanOrEqual), ProjectValue(CodeBinaryOperatorType.LessThanOrEqual)),
					Pattern.Projection(new PatternMatch(GreaterThan), ProjectValue(CodeBinaryOperatorType.GreaterThan)),
					Pattern.Projection(new PatternMatch(LessThan), ProjectValue(CodeBinaryOperatorType.LessThan))
				}), context, stream);
		}

		public virtual INode BooleanLogicalOperators(PatternContext context, IStream stream)
		{
			return Cached(ref _BooleanLogicalOperators, "BooleanLogicalOperators", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(new PatternMatch(And), ProjectValue(CodeBinaryOperatorType.BooleanAnd)),
					Pattern.Projection(new PatternMatch(Or), ProjectValue(CodeBinaryOperatorType.BooleanOr))
				}), context, stream);
		}

		//// Known keyword handling
		[Keyword]
		public virtual INode False(PatternContext context, IStream stream)
		{
			return Cached(ref _False, "False", () => Pattern.Projection(Pattern.Value("false"), ProjectValue(false)), context, stream);
		}

		[Keyword]
		public virtual INode True(PatternContext context, IStream stream)
		{
			return Cached(ref _True, "True", () => Pattern.Projection(Pattern.Value("true"), ProjectValue(true)), context, stream);
		}

		[Keyword]
		public virtual INode Abstract(PatternContext context, IStream stream)
		{
			return Cached(ref _Abstract, "Abstract", () => Pattern.Value("abstract"), context, stream);
		}

		[Keyword]
		public virtual INode Partial(PatternContext context, IStream stream)
		{
			return Cached(ref _Partial, "Partial", () => Pattern.Value("partial"), context, stream);
		}

		[Keyword]
		public virtual INode Static(PatternContext context, IStream stream)
		{
			return Cached(ref _Static, "Static", () => Pattern.Value("static"), context, stream);
		}

		[Keyword]
		public virtual INode Override(PatternContext context, IStream stream)
		{
			return Cached(ref _Override, "Override", () => Pattern.Value("override"), context, stream);
		}

		[Keyword]
		public virtual INode Virtual(PatternContext context, IStream stream)
		{
			return Cached(ref _Virtual, "Virtual", () => Pattern.Value("virtual"), context, stream);
		}

		[Keyword]
		public virtual INode Final(PatternContext context, IStream stream)
		{
			return Cached(ref _Final, "Final", () => Pattern.Value("final"), context, stream);
		}

		[Keyword]
		public virtual INode Constant(PatternContext context, IStream stream)
		{
			return Cached(ref _Constant, "Constant", () => Pattern.Value("const"), context, stream);
		}

		[Keyword]
		public virtual INode Transient(PatternContext context, IStream stream)
		{
			return Cached(ref _Transient, "Transient", () => Pattern.Value("transient"), context, stream);
		}

		[Keyword]
		public virtual INode Public(PatternContext context, IStream stream)
		{
			return Cached(ref _Public, "Public", () => Pattern.Value("public"), context, stream);
		}

		[Keyword]
		public virtual INode Private(PatternContext context, IStream stream)
		{
			return Cached(ref _Private, "Private", () => Pattern.Value("private"), context, stream);
		}

		[Keyword]
		public virtual INode Assembly(PatternContext context, IStream stream)
		{
			return Cached(ref _Assembly, "Assembly", () => Pattern.Value("assembly"), context, stream);
		}

		[Keyword]
		public virtual INode Family(PatternContext context, IStream stream)
		{
			return Cached(ref _Family, "Family", () => Pattern.Value("family"), context, stream);
		}

		[Keyword]
		public virtual INode Class(PatternContext context, IStream stream)
		{
			return Cached(ref _Class, "Class", () => Pattern.Value("class"), context, stream);
		}

		[Keyword]
		public virtual INode Enum(PatternContext context, IStream stream)
		{
			return Cached(ref _Enum, "Enum", () => Pattern.Value("enum"), context, stream);
		}

		[Keyword]
		public virtual INode Interface(PatternContext context, IStream stream)
		{
			return Cached(ref _Interface, "Interface", () => Pattern.Value("interface"), context, stream);
		}

		[Keyword]
		public virtual INode Struct(PatternContext context, IStream stream)
		{
			return Cached(ref _Struct, "Struct", () => Pattern.Value("struct"), context, stream);
		}

		[Keyword]
		public virtual INode Import(PatternContext context, IStream stream)
		{
			return Cached(ref _Import, "Import", () => Pattern.Value("import"), context, stream);
		}

		[Keyword]
		public virtual INode Namespace(PatternContext context, IStream stream)
		{
			return Cached(ref _Namespace, "Namespace", () => Pattern.Value("namespace"), context, stream);
		}

		[Keyword]
		public virtual INode Constructor(PatternContext context, IStream stream)
		{
			return Cached(ref _Constructor, "Constructor", () => Pattern.Value("constructor"), context, stream);
		}

		[Keyword]
		public virtual INode Event(PatternContext context, IStream stream)
		{
			return Cached(ref _Event, "Event", () => Pattern.Value("event"), context, stream);
		}

		[Keyword]
		public virtual INode Null(PatternContext context, IStream stream)
		{
			return Cached(ref _Null, "Null", () => Pattern.Value("null"), context, stream);
		}

		[Keyword]
		public virtual INode Implements(PatternContext context, IStream stream)
		{
			return Cached(ref _Implements, "Implements", () => Pattern.Value("as"), context, stream);
		}

		[Keyword]
		public virtual INode Block(PatternContext context, IStream stream)
		{
			return Cached(ref _Block, "Block", () => Pattern.Value("block"), context, stream);
		}

		[Keyword]
		public virtual INode If(PatternContext context, IStream stream)
		{
			return Cached(ref _If, "If", () => Pattern.Value("if"), context, stream);
		}

		[Keyword]
		public virtual INode Else(PatternContext context, IStream stream)
		{
			return Cached(ref _Else, "Else", () => Pattern.Value("else"), context, stream);
		}

		[Keyword]
		public virtual INode As(PatternContext context, IStream stream)
		{
			return Cached(ref _As, "As", () => Pattern.Value("as"), context, stream);
		}

		[Keyword]
		public virtual INode For(PatternContext context, IStream stream)
		{
			return Cached(ref _For, "For", () => Pattern.Value("for"), context, stream);
		}

		[Keyword]
		public virtual INode While(PatternContext context, IStream stream)
		{
			return Cached(ref _While, "While", () => Pattern.Value("while"), context, stream);
		}

		[Keyword]
		public virtual INode Goto(PatternContext context, IStream stream)
		{
			return Cached(ref _Goto, "Goto", () => Pattern.Value("goto"), context, stream);
		}

		[Keyword]
		public virtual INode Label(PatternContext context, IStream stream)
		{
			return Cached(ref _Label, "Label", () => Pattern.Value("label"), context, stream);
		}

		[Keyword]
		public virtual INode Return(PatternContext context, IStream stream)
		{
			return Cached(ref _Return, "Return", () => Pattern.Value("return"), context, stream);
		}

		[Keyword]
		public virtual INode Throw(PatternContext context, IStream stream)
		{
			return Cached(ref _Throw, "Throw", () => Pattern.Value("throw"), context, stream);
		}

		[Keyword]
		public virtual INode Try(PatternContext context, IStream stream)
		{
			return Cached(ref _Try, "Try", () => Pattern.Value("try"), context, stream);
		}

		[Keyword]
		public virtual INode Finally(PatternContext context, IStream stream)
		{
			return Cached(ref _Finally, "Finally", () => Pattern.Value("finally"), context, stream);
		}

		[Keyword]
		public virtual INode Catch(PatternContext context, IStream stream)
		{
			return Cached(ref _Catch, "Catch", () => Pattern.Value("catch"), context, stream);
		}

		[Keyword]
		public virtual INode DefaultValue(PatternContext context, IStream stream)
		{
			return Cached(ref _DefaultValue, "DefaultValue", () => Pattern.Value("default"), context, stream);
		}

		[Keyword]
		public virtual INode Delegate(PatternContext context, IStream stream)
		{
			return Cached(ref _Delegate, "Delegate", () => Pattern.Value("delegate"), context, stream);
		}

		[Keyword]
		public virtual INode TypeOf(PatternContext context, IStream stream)
		{
			return Cached(ref _TypeOf, "TypeOf", () => Pattern.Value("typeof"), context, stream);
		}

		[Keyword]
		public virtual INode New(PatternContext context, IStream stream)
		{
			return Cached(ref _New, "New", () => Pattern.Value("new"), context, stream);
		}

		[Keyword]
		public virtual INode SetValue(PatternContext context, IStream stream)
		{
			return Cached(ref _SetValue, "SetValue", () => Pattern.Value("value"), context, stream);
		}

		[Keyword]
		public virtual INode Super(PatternContext context, IStream stream)
		{
			return Cached(ref _Super, "Super", () => Pattern.Value("super"), context, stream);
		}

		[Keyword]
		public virtual INode This(PatternContext context, IStream stream)
		{
			return Cached(ref _This, "This", () => Pattern.Value("this"), context, stream);
		}

		[Keyword]
		public virtual INode In(PatternContext context, IStream stream)
		{
			return Cached(ref _In, "In", () => Pattern.Value("in"), context, stream);
		}

		[Keyword]
		public virtual INode Out(PatternContext context, IStream stream)
		{
			return Cached(ref _Out, "Out", () => Pattern.Value("out"), context, stream);
		}

		[Keyword]
		public virtual INode Ref(PatternContext context, IStream stream)
		{
			return Cached(ref _Ref, "Ref", () => Pattern.Value("ref"), context, stream);
		}

		[Keyword]
		public virtual INode Set(PatternContext context, IStream stream)
		{
			return Cached(ref _Set, "Set", () => Pattern.Value("set"), context, stream);
		}

		[Keyword]
		public virtual INode Get(PatternContext context, IStream stream)
		{
			return Cached(ref _Get, "Get", () => Pattern.Value("get"), context, stream);
		}

		public virtual INode Direction(PatternContext context, IStream stream)
		{
			return Cached(ref _Direction, "Direction", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.Projection(new PatternMatch(In), ProjectValue(FieldDirection.In)),
					Pattern.Projection(new PatternMatch(Ref), ProjectValue(FieldDirection.Ref)),
					Pattern.Projection(new PatternMatch(Out), ProjectValue(FieldDirection.Out))
				}), context, stream);
		}

		//// Blocks
		public virtual INode BlockBegin(PatternContext context, IStream stream)
		{
			return Cached(ref _BlockBegin, "BlockBegin", () => Pattern.Value(":"), context, stream);
		}

		[Keyword]
		public virtual INode BlockEnd(PatternContext context, IStream stream)
		{
			return Cached(ref _BlockEnd, "BlockEnd", () => Pattern.Value("end"), context, stream);
		}

		//// Misc
		public virtual INode ParameterSeparator(PatternContext context, IStream stream)
		{
			return Cached(ref _ParameterSeparator, "ParameterSeparator", () => Pattern.Value(","), context, stream);
		}

		public virtual INode TypeDelimiter(PatternContext context, IStream stream)
		{
			return Cached(ref _TypeDelimiter, "TypeDelimiter", () => Pattern.Value("."), context, stream);
		}

		public virtual INode StatementEnd(PatternContext context, IStream stream)
		{
			return Cached(ref _StatementEnd, "StatementEnd", () => Pattern.Value(";"), context, stream);
		}

		public virtual INode Nullable(PatternContext context, IStream stream)
		{
			return Cached(ref _Nullable, "Nullable", () => Pattern.Value("?"), context, stream);
		}

		//// Grouping
		public virtual INode AttributeBegin(PatternContext context, IStream stream)
		{
			return Cached(ref _AttributeBegin, "AttributeBegin", () => Pattern.Value("["), context, stream);
		}

		public virtual INode AttributeEnd(PatternContext context, IStream stream)
		{
			return Cached(ref _AttributeEnd, "AttributeEnd", () => Pattern.Value("]"), context, stream);
		}

		public virtual INode GroupBegin(PatternContext context, IStream stream)
		{
			return Cached(ref _GroupBegin, "GroupBegin", () => Pattern.Value("("), context, stream);
		}

		public virtual INode GroupEnd(PatternContext context, IStream stream)
		{
			return Cached(ref _GroupEnd, "GroupEnd", () => Pattern.Value(")"), context, stream);
		}

		public virtual INode InvokeBegin(PatternContext context, IStream stream)
		{
			return Cached(ref _InvokeBegin, "InvokeBegin", () => Pattern.Value("("), context, stream);
		}

		public virtual INode InvokeEnd(PatternContext context, IStream stream)
		{
			return Cached(ref _InvokeEnd, "InvokeEnd", () => Pattern.Value(")"), context, stream);
		}

		public virtual INode IndexBegin(PatternContext context, IStream stream)
		{
			return Cached(ref _IndexBegin, "IndexBegin", () => Pattern.Value("["), context, stream);
		}

		public virtual INode IndexEnd(PatternContext context, IStream stream)
		{
			return Cached(ref _IndexEnd, "IndexEnd", () => Pattern.Value("]"), context, stream);
		}

		public virtual INode TypeParameterBegin(PatternContext context, IStream stream)
		{
			return Cached(ref _TypeParameterBegin, "TypeParameterBegin", () => Pattern.Value("<"), context, stream);
		}

		public virtual INode TypeParameterEnd(PatternContext context, IStream stream)
		{
			return Cached(ref _TypeParameterEnd, "TypeParameterEnd", () => Pattern.Value(">"), context, stream);
		}

		//// Operators
		public virtual INode Add(PatternContext context, IStream stream)
		{
			return Cached(ref _Add, "Add", () => Pattern.Value("+"), context, stream);
		}

		public virtual INode Subtract(PatternContext context, IStream stream)
		{
			return Cached(ref _Subtract, "Subtract", () => Pattern.Value("-"), context, stream);
		}

		public virtual INode Multiply(PatternContext context, IStream stream)
		{
			return Cached(ref _Multiply, "Multiply", () => Pattern.Value("*"), context, stream);
		}

		public virtual INode Divide(PatternContext context, IStream stream)
		{
			return Cached(ref _Divide, "Divide", () => Pattern.Value("/"), context, stream);
		}

		public virtual INode Modulus(PatternContext context, IStream stream)
		{
			return Cached(ref _Modulus, "Modulus", () => Pattern.Value("%"), context, stream);
		}

		public virtual INode Assign(PatternContext context, IStream stream)
		{
			return Cached(ref _Assign, "Assign", () => Pattern.Value("="), context, stream);
		}

		public virtual INode BitwiseOr(PatternContext context, IStream stream)
		{
			return Cached(ref _BitwiseOr, "BitwiseOr", () => Pattern.Value("|"), context, stream);
		}

		public virtual INode BitwiseAnd(PatternContext context, IStream stream)
		{
			return Cached(ref _BitwiseAnd, "BitwiseAnd", () => Pattern.Value("&"), context, stream);
		}

		public virtual INode PlusEqual(PatternContext context, IStream stream)
		{
			return Cached(ref _PlusEqual, "PlusEqual", () => Pattern.Value("+="), context, stream);
		}

		public virtual INode MinusEqual(PatternContext context, IStream stream)
		{
			return Cached(ref _MinusEqual, "MinusEqual", () => Pattern.Value("-="), context, stream);
		}

		public virtual INode Not(PatternContext context, IStream stream)
		{
			return Cached(ref _Not, "Not", () => Pattern.Value("!"), context, stream);
		}

		public virtual INode Inequality(PatternContext context, IStream stream)
		{
			return Cached(ref _Inequality, "Inequality", () => Pattern.Value("!="), context, stream);
		}

		public virtual INode Equality(PatternContext context, IStream stream)
		{
			return Cached(ref _Equality, "Equality", () => Pattern.Value("=="), context, stream);
		}

		public virtual INode LessThan(PatternContext context, IStream stream)
		{
			return Cached(ref _LessThan, "LessThan", () => Pattern.Value("<"), context, stream);
		}

		public virtual INode LessThanOrEqual(PatternContext context, IStream stream)
		{
			return Cached(ref _LessThanOrEqual, "LessThanOrEqual", () => Pattern.Value("<="), context, stream);
		}

		public virtual INode GreaterThan(PatternContext context, IStream stream)
		{
			return Cached(ref _GreaterThan, "GreaterThan", () => Pattern.Value(">"), context, stream);
		}

		public virtual INode GreaterThanOrEqual(PatternContext context, IStream stream)
		{
			return Cached(ref _GreaterThanOrEqual, "GreaterThanOrEqual", () => Pattern.Value(">="), context, stream);
		}

		[Keyword]
		public virtual INode And(PatternContext context, IStream stream)
		{
			return Cached(ref _And, "And", () => Pattern.Value("and"), context, stream);
		}

		[Keyword]
		public virtual INode Or(PatternContext context, IStream stream)
		{
			return Cached(ref _Or, "Or", () => Pattern.Value("or"), context, stream);
		}

		[Keyword]
		public virtual INode Is(PatternContext context, IStream stream)
		{
			return Cached(ref _Is, "Is", () => Pattern.Value("is"), context, stream);
		}

		public override INode CustomTokens(PatternContext context, IStream stream)
		{
			return Cached(ref _CustomTokens, "CustomTokens", () =>
				Pattern.Or(new PatternMatch[]
				{
					Pattern.And(new PatternMatch[] { Pattern.Value('+'), Pattern.Value('=') }),
					Pattern.And(new PatternMatch[] { Pattern.Value('-'), Pattern.Value('=') }),
					Pattern.And(new PatternMatch[] { Pattern.Value('='), Pattern.Value('=') }),
					Pattern.And(new PatternMatch[] { Pattern.Value('!'), Pattern.Value('=') }),
					Pattern.And(new PatternMatch[] { Pattern.Value('<'), Pattern.Value('=') }),
					Pattern.And(new PatternMatch[] { Pattern.Value('>'), Pattern.Value('=') }),
					new PatternMatch(base.CustomTokens)
				}), context, stream);
		}
	}
}
