/*
 * Routes command-line arguments to one CIniAccess instance: the first argument picks the operation
 * and the argument count picks the overload. Read results and the booleans from dir and file go to
 * standard output. An unknown verb or a wrong count prints usage to standard error and returns 1,
 * and every handled case returns 0.
 */
using System;

namespace update
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			CIniAccess ini = new CIniAccess();
			int n = args.Length;
			string verb = n > 0 ? args[0] : "";

			if (verb == "read" && n >= 2 && n <= 5)
			{
				// The count picks the call: "read a.ini S" (n=3) passes file and section, "read
				// a.ini S k" (n=4) adds the key, and n=5 adds a default after the key.
				string text = n == 2 ? ini.INIRead(args[1]) : n == 3 ? ini.INIRead(args[1], args[2]) : n == 4 ? ini.INIRead(args[1], args[2], args[3]) : ini.INIRead(args[1], args[2], args[3], args[4]);

				// Section and key names come back each followed by a null character.
				Console.Write(n < 4 ? text.Replace("\0", Environment.NewLine) : text + Environment.NewLine);
			}
			else if (verb == "write" && n == 5)
			{
				ini.INIWrite(args[1], args[2], args[3], args[4]);
			}
			else if (verb == "delete" && n == 3)
			{
				ini.INIDelete(args[1], args[2]);
			}
			else if (verb == "delete" && n == 4)
			{
				ini.INIDelete(args[1], args[2], args[3]);
			}
			else if (verb == "dir" && n == 2)
			{
				Console.WriteLine(ini.目录是否存在(args[1]));
			}
			else if (verb == "file" && n == 2)
			{
				Console.WriteLine(ini.文件是否存在(args[1]));
			}
			else
			{
				Console.Error.WriteLine("usage: update read FILE [SECTION [KEY [DEFAULT]]] | write FILE SECTION KEY VALUE | delete FILE SECTION [KEY] | dir PATH | file PATH");
				return 1;
			}
			return 0;
		}
	}
}
