/*
 * Writes one version string into two XML files, a VSIX manifest and a nuspec. Execute pairs each
 * path with its updater so they share one read, modify and save loop. Each updater finds the
 * version element under the root's default namespace and overwrites its text.
 */
using System;
using System.Xml.Linq;
using System.IO;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

namespace VersionBuilder
{
	public class UpdateVersion : Task
	{
		[Required]
		public ITaskItem Version { get; set; }

		[Required]
		public ITaskItem VsixManifest { get; set; }

		[Required]
		public ITaskItem Nuspec { get; set; }

		public override bool Execute()
		{
			// The System.Version constructor throws on a malformed string, so bad input fails the
			// task with an exception rather than a logged error.
			var version = new System.Version(this.Version.ItemSpec);

			var vsixManifest = this.VsixManifest.GetMetadata("FullPath");
			var nuspec = this.Nuspec.GetMetadata("FullPath");

			var updates = new[] {
				Tuple.Create(vsixManifest, (Action<XDocument, System.Version>)UpdateVsixManifest),
				Tuple.Create(nuspec, (Action<XDocument, System.Version>)UpdateNuspec)
			};

			foreach (var update in updates)
			{
				var text = File.ReadAllText(update.Item1);
				var document = XDocument.Parse(text);

				update.Item2(document, version);

				// File.Create truncates the existing file, so the saved document fully replaces
				// the old content.
				using (var stream = File.Create(update.Item1))
				{
					document.Save(stream);
				}
			}

			return true;
		}

		private static void UpdateVsixManifest(XDocument document, System.Version version)
		{
			var root = document.Root;
			// The namespace comes from the root's xmlns attribute so element lookups match; a root
			// without it makes Attribute return null and throw.
			var xmlns = root.Attribute("xmlns").Value;
			var element = root.Element(XName.Get("Identifier", xmlns)).Element(XName.Get("Version", xmlns));
			element.Value = version.ToString();
		}

		private static void UpdateNuspec(XDocument document, System.Version version)
		{
			var root = document.Root;
			var xmlns = root.Attribute("xmlns").Value;
			var element = root.Element(XName.Get("metadata", xmlns)).Element(XName.Get("version", xmlns));
			element.Value = version.ToString();
		}
	}
}
