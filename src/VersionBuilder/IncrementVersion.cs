/*
 * An MSBuild task that reads one text file holding a version string, bumps whichever of its four
 * parts the boolean inputs request, and rewrites the file only when the result differs. The
 * resulting version string is exposed as the output item.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.CodeDom.Compiler;
using System.CodeDom;

using MetaSharp.Transformation;
using MetaSharp.Transformation.Lang;
using MetaSharp.Transformation.Lang.Ast;

using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

namespace VersionBuilder
{
	public class IncrementVersion : Task
	{
		[Required]
		public ITaskItem[] VersionFiles { get; set; }
		public ITaskItem IncrementMajor { get; set; }
		public ITaskItem IncrementMinor { get; set; }
		public ITaskItem IncrementBuild { get; set; }
		public ITaskItem IncrementRevision { get; set; }

		[Output]
		public ITaskItem Value { get; set; }

		public override bool Execute()
		{
			if (VersionFiles.Length != 1)
			{
				Log.LogError("Must have exactly 1 VersionInfo file.");
				return false;
			}

			var file = VersionFiles[0];
			var filename = file.ItemSpec;
			var text = File.ReadAllText(filename);
			Version oldVersion = null;

			if (!Version.TryParse(text, out oldVersion))
			{
				Log.LogError("Unable to parse VersionFile.");
				return false;
			}

			int major = oldVersion.Major;
			int minor = oldVersion.Minor;
			// Build and Revision are -1 when the file has only two or three parts. Clamping them
			// to 0 keeps the four-part constructor below from throwing, so "1.2" becomes 1.2.0.0.
			int build = Math.Max(oldVersion.Build, 0);
			int revision = Math.Max(oldVersion.Revision, 0);

			Boolean change = false;

			// A flag counts only when its item is present and its spec parses as boolean true, so
			// "yes" leaves the part unchanged. Parts are bumped independently, and lower parts are
			// not reset.
			if ((this.IncrementMajor != null) && Boolean.TryParse(this.IncrementMajor.ItemSpec, out change) && change) major++;
			if ((this.IncrementMinor != null) && Boolean.TryParse(this.IncrementMinor.ItemSpec, out change) && change) minor++;
			if ((this.IncrementBuild != null) && Boolean.TryParse(this.IncrementBuild.ItemSpec, out change) && change) build++;
			if ((this.IncrementRevision != null) && Boolean.TryParse(this.IncrementRevision.ItemSpec, out change) && change) revision++;

			Version newVersion = new Version(major, minor, build, revision);

			if (oldVersion.CompareTo(newVersion) != 0)
			{
				text = newVersion.ToString();
				File.WriteAllText(filename, text, Encoding.UTF8);
			}

			this.Value = new TaskItem(text);

			return true;
		}

		private List<ITaskItem> generatedCompiles = new List<ITaskItem>();
	}
}
