/*
 * Tests CIniAccess against real temporary files: each test writes INI text through Ini, calls one
 * operation, and checks either the returned string or the file text afterwards.
 */
using System.IO;
using Xunit;

namespace update.Tests
{
	public class CIniAccessTests
	{
		readonly CIniAccess ini = new CIniAccess();

		/// <summary>
		/// Every call makes a new temporary file, so no two tests share file contents.
		/// </summary>
		static string Ini(string text)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, text);
			return path;
		}

		[Fact]
		public void ReadsAValue()
		{
			// The spaces around the value are expected to be trimmed, while the inner space is
			// kept.
			Assert.Equal("b c", ini.INIRead(Ini("[S]\nk = b c \n"), "S", "k"));
		}

		[Fact]
		public void ListsTheKeysOfASection()
		{
			// Only the keys of S are expected, not x from A, each followed by a null character.
			Assert.Equal("k\0m\0", ini.INIRead(Ini("[A]\nx=1\n[S]\nk=1\nm=2\n"), "S"));
		}

		[Fact]
		public void ListsTheSectionsOfAFile()
		{
			// The padded header "[ S ]" is expected to be listed as plain S.
			Assert.Equal("A\0S\0", ini.INIRead(Ini("[A]\nx=1\n[ S ]\n")));
		}

		[Fact]
		public void WritesInPlaceAtTheEndOfItsSectionOrInANewSection()
		{
			string path = Ini("[S]\nk=1\n\n[T]\n");
			ini.INIWrite(path, "S", "k", "2");
			ini.INIWrite(path, "S", "n", "3");
			ini.INIWrite(path, "U", "m", "4");
			// k is changed where it stands, n goes after the last key of S and before the blank
			// line, and the new section U is added at the end of the file.
			Assert.Equal("[S]\nk=2\nn=3\n\n[T]\n[U]\nm=4\n", File.ReadAllText(path));
		}

		[Fact]
		public void DeletesAKey()
		{
			string path = Ini("[S]\nk=1\nm=2\n");
			ini.INIDelete(path, "S", "k");
			Assert.Equal("[S]\nm=2\n", File.ReadAllText(path));
		}

		[Fact]
		public void DeletesASection()
		{
			string path = Ini("[S]\nk=1\n[T]\nm=2\n");
			ini.INIDelete(path, "S");
			Assert.Equal("[T]\nm=2\n", File.ReadAllText(path));
		}

		[Fact]
		public void TellsWhetherAFolderExists()
		{
			Assert.True(ini.目录是否存在(Path.GetTempPath()));
			// A path that names a file is expected to count as no folder.
			Assert.False(ini.目录是否存在(Ini("")));
		}

		[Fact]
		public void TellsWhetherAFileExists()
		{
			string path = Ini("");
			Assert.True(ini.文件是否存在(path));
			File.Delete(path);
			Assert.False(ini.文件是否存在(path));
		}

		[Fact]
		public void AMissingKeyGivesTheDefaultElseAnEmptyString()
		{
			string path = Ini("[S]\nk=1\n");
			Assert.Equal("d", ini.INIRead(path, "S", "x", "d"));
			// A missing section also gives the default.
			Assert.Equal("d", ini.INIRead(path, "T", "k", "d"));
			Assert.Equal("", ini.INIRead(path, "S", "x"));
		}

		[Fact]
		public void NamesMatchWithoutRegardToCase()
		{
			Assert.Equal("1", ini.INIRead(Ini("[Sec]\nKey=1\n"), "sEC", "kEY"));
		}

		[Fact]
		public void ALongValueIsCutToTheBuffer()
		{
			// A 2000-character value is expected to come back as its first 1023 characters.
			Assert.Equal(new string('v', 1023), ini.INIRead(Ini("[S]\nk=" + new string('v', 2000) + "\n"), "S", "k"));
		}
	}
}
