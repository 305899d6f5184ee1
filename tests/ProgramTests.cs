/*
 * Runs Program.Main in-process with console output captured, so it can check a write-then-read
 * round trip and the exit code for an unknown verb.
 */
using System;
using System.IO;
using Xunit;

namespace update.Tests
{
	public class ProgramTests
	{
		[Fact]
		public void WritesThenReadsBackAValue()
		{
			// A new GUID name means the file does not exist before the write.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
			StringWriter output = new StringWriter();
			// Both Main calls write into this one writer, so the output holds only the read
			// result.
			Console.SetOut(output);
			Assert.Equal(0, Program.Main(new[] { "write", path, "Server", "Url", "x" }));
			Assert.Equal(0, Program.Main(new[] { "read", path, "Server", "Url" }));
			Assert.Equal("x" + Environment.NewLine, output.ToString());
		}

		[Fact]
		public void AWrongVerbReturnsOne()
		{
			Assert.Equal(1, Program.Main(new[] { "list", "t.ini" }));
		}
	}
}
