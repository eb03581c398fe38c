/*
 * Tests the version tooling: VersionParser turning a four-part version into assembly attributes,
 * and the MSBuild tasks run in a separate dotnet msbuild process on the example Version.proj. Each
 * MSBuild test writes its inputs into the instance's temporary folder through Write and passes
 * their paths as properties through Run. It then checks the exit code, the captured standard
 * output and the rewritten files.
 */
using System;
using System.CodeDom;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MetaSharp.Transformation;
using VersionBuilder;
using Xunit;

namespace MetaSharp.Tests
{
	public class VersionTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own folder, which
		/// Dispose removes along with everything inside.
		/// </summary>
		private readonly string folder = Directory.CreateTempSubdirectory("version").FullName;

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		private string Write(string name, string text)
		{
			var path = Path.Combine(folder, name);
			File.WriteAllText(path, text);
			return path;
		}

		// Runs examples/Version/Version.proj in the SDK's MSBuild, on the tasks built beside this test.
		private static (int ExitCode, string Output) Run(params string[] properties)
		{
			var root = new DirectoryInfo(AppContext.BaseDirectory);
			// Climbs from the test binaries to the folder that holds MetaSharp.sln, so the example
			// project can be found from there.
			while (!File.Exists(Path.Combine(root.FullName, "MetaSharp.sln")))
				root = root.Parent;
			var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
			start.ArgumentList.Add("msbuild");
			start.ArgumentList.Add(Path.Combine(root.FullName, "examples", "Version", "Version.proj"));
			start.ArgumentList.Add("-nologo");
			// Uses the name of the base directory's parent as the configuration, so a base
			// directory ending in Release/<framework> builds the project as Release.
			start.ArgumentList.Add("-p:Configuration=" + new DirectoryInfo(AppContext.BaseDirectory).Parent.Name);
			foreach (var property in properties)
				start.ArgumentList.Add("-p:" + property);
			using (var process = Process.Start(start))
			{
				// Standard output is read to the end before waiting, so a full output pipe cannot
				// block the child while the test waits for it to exit.
				var output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return (process.ExitCode, output);
			}
		}

		[Fact]
		public void VersionParserGivesBothAssemblyAttributes()
		{
			var context = new PatternContext();
			var unit = (CodeCompileUnit)new VersionParser().Transform("1.2.3.4", context);

			Assert.Empty(context.Errors);
			Assert.Equal(new[] { "System.Reflection.AssemblyVersionAttribute", "System.Reflection.AssemblyFileVersionAttribute" },
				unit.AssemblyCustomAttributes.Cast<CodeAttributeDeclaration>().Select(a => a.Name));
			Assert.All(unit.AssemblyCustomAttributes.Cast<CodeAttributeDeclaration>(),
				a => Assert.Equal("1.2.3.4", ((CodePrimitiveExpression)a.Arguments[0].Value).Value));

			// The context already held no errors, so the single error checked next comes from this
			// input, where 'x' is the fifth character.
			Assert.Null(new VersionParser().Transform("1.2.x", context));
			var error = Assert.Single(context.Errors);
			Assert.Equal((1, 5, "Unexpected 'x'"), (error.Line, error.Column, error.Message));
		}

		[Fact]
		public void IncrementVersionRaisesTheChosenParts()
		{
			var file = Write("version.txt", "1.2.3.4");
			var vsix = Write("a.vsixmanifest", "<PackageManifest xmlns=\"urn:v\"><Identifier><Version>0</Version></Identifier></PackageManifest>");
			var nuspec = Write("a.nuspec", "<package xmlns=\"urn:n\"><metadata><version>0</version></metadata></package>");

			var run = Run("VersionFile=" + file, "VsixManifest=" + vsix, "Nuspec=" + nuspec, "IncrementMajor=true", "IncrementBuild=true");

			Assert.True(run.ExitCode == 0, run.Output);
			// Major 1 becomes 2 and build 3 becomes 4, while minor and revision keep their values
			// rather than being reset.
			Assert.Equal("2.2.4.4", File.ReadAllText(file));
			Assert.Contains("Version: 2.2.4.4", run.Output);
		}

		[Fact]
		public void IncrementVersionNeedsExactlyOneFileHoldingAVersion()
		{
			var first = Write("first.txt", "1.0.0.0");
			var second = Write("second.txt", "2.0.0.0");
			// The quotes keep the semicolon inside one property value, so VersionFile lists two
			// files.
			var run = Run("VersionFile=\"" + first + ";" + second + "\"");
			Assert.Contains("error : Must have exactly 1 VersionInfo file.", run.Output);

			// 'one.two' has no numeric parts, so the tasks cannot parse it and the build must
			// fail.
			run = Run("VersionFile=" + Write("bad.txt", "one.two"));
			Assert.NotEqual(0, run.ExitCode);
			Assert.Contains("error : Unable to parse VersionFile.", run.Output);
		}

		[Fact]
		public void UpdateVersionWritesTheVersionIntoManifestAndNuspec()
		{
			var file = Write("version.txt", "3.1.4.1");
			var vsix = Write("a.vsixmanifest",
				"<PackageManifest xmlns=\"http://schemas.microsoft.com/developer/vsx-schema/2011\"><Identifier Id=\"x\"><Version>0.0</Version><Name>X</Name></Identifier></PackageManifest>");
			var nuspec = Write("a.nuspec",
				"<package xmlns=\"http://schemas.microsoft.com/packaging/2010/07/nuspec.xsd\"><metadata><id>X</id><version>0.0</version></metadata></package>");

			var run = Run("VersionFile=" + file, "VsixManifest=" + vsix, "Nuspec=" + nuspec);

			Assert.True(run.ExitCode == 0, run.Output);
			// The expected XML is indented, and its line endings are swapped for
			// Environment.NewLine so the comparison matches the line endings written on this
			// platform.
			Assert.EndsWith("<Identifier Id=\"x\">\r\n    <Version>3.1.4.1</Version>\r\n    <Name>X</Name>\r\n  </Identifier>\r\n</PackageManifest>".Replace("\r\n", Environment.NewLine), File.ReadAllText(vsix));
			Assert.EndsWith("<metadata>\r\n    <id>X</id>\r\n    <version>3.1.4.1</version>\r\n  </metadata>\r\n</package>".Replace("\r\n", Environment.NewLine), File.ReadAllText(nuspec));
		}
	}
}
