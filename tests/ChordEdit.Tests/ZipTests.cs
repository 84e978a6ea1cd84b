/*
 * Checks the zip helpers by writing files into an archive with ZipOutputHandler and reading it
 * back with ZipPeruser. ShouldExtractFileEvent decides whether each entry is extracted, and
 * ExtractionCompletedEvent hands over the name and contents of each entry that is.
 * ZipMemoryExtractor.IsZip is also checked on a zip file and on a plain text file.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;
using ZipHelper;

namespace ChordEdit.Tests
{
	public class ZipTests
	{
		[Fact]
		public void ZipWrittenFromFilesReadsBackEachEntry()
		{
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			string fa = Path.Combine(dir, "a.txt"), fb = Path.Combine(dir, "b.chl");
			File.WriteAllText(fa, "first file");
			// A 5000-character entry makes the size check below meaningful.
			File.WriteAllText(fb, new string('x', 5000));
			string zip = Path.Combine(dir, "out.zip");
			// The writer is disposed before the archive is opened for reading.
			using (var zout = new ZipOutputHandler(zip, "test", null, true)) {
				Assert.True(zout.Add(fa, true));
				Assert.True(zout.Add(fb, true));
			}

			var read = new Dictionary<string, string>();
			var per = new ZipPeruser(zip);
			// Every entry is accepted except a b.chl whose reported size is not its original 5000
			// characters.
			per.ShouldExtractFileEvent += zent => zent.Name != "b.chl" || zent.Size == 5000;
			per.ExtractionCompletedEvent += (name, mem) => read[name] = new StreamReader(mem).ReadToEnd();
			per.Expand();

			Assert.Equal("first file", read["a.txt"]);
			Assert.Equal(5000, read["b.chl"].Length);
			using (var fs = File.OpenRead(zip))
				Assert.True(ZipMemoryExtractor.IsZip(fs));
			using (var fs = File.OpenRead(fa))
				Assert.False(ZipMemoryExtractor.IsZip(fs));
		}

		[Fact]
		public void PeruserWithoutAChooserExtractsNothing()
		{
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			string fa = Path.Combine(dir, "a.txt");
			File.WriteAllText(fa, "x");
			string zip = Path.Combine(dir, "out.zip");
			using (var zout = new ZipOutputHandler(zip, null, null, true))
				zout.Add(fa, true);
			int cExtracted = 0;
			var per = new ZipPeruser(zip);
			per.ExtractionCompletedEvent += (name, mem) => cExtracted++;
			// With no handler on ShouldExtractFileEvent, no entry is chosen, so the completion
			// handler never runs and the count stays at 0.
			per.Expand();
			Assert.Equal(0, cExtracted);
		}
	}
}
