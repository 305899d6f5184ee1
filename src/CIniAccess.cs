using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using Microsoft.VisualBasic;

namespace update
{
	public class CIniAccess
	{

		#region Windows INI Access API Calls

		[DllImport("kernel32", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern int GetPrivateProfileString(string lpApplicationName, string lpKeyName, string lpDefault, [Out] char[] lpReturnedString, int nSize, string lpFileName);

		[DllImport("kernel32", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpString, string lpFileName);
		#endregion
		#region INI File Methods
     
		/// <summary>
		/// Read Data from the INI File
		/// </summary>
		public string INIRead(string INIpath, string sectionName, string keyName, string defaultValue)
		{
			int sLen = 0;

			// The buffer holds 1024 characters; a longer value comes back cut short, since the API
			// truncates to nSize and returns the copied length.
			char[] sBuf = new char[1024];

			sLen = GetPrivateProfileString(sectionName, keyName, defaultValue, sBuf, sBuf.Length, INIpath);

			// A zero length covers both a missing entry and an empty value, so callers cannot tell
			// them apart; both give an empty string.
			if (sLen > 0)
			{
                return new string(sBuf, 0, sLen);
			}
			else
			{
				return "";
			}
		}

		public string INIRead(string INIpath, string sectionName, string keyName)
		{
			string obj = INIRead(INIpath, sectionName, keyName, "");
			return obj;
		}

		public string INIRead(string INIpath, string sectionName)
		{
			// A null key makes the API return every key name in the section, separated by null
			// characters, so the result is a list rather than one value.
			string obj = INIRead(INIpath, sectionName, null, "");
			return obj;
		}
		public string INIRead(string INIpath)
		{
			// A null section makes the API return every section name in the file, separated by
			// null characters.
			string obj = INIRead(INIpath, null, null, "");
			return obj;
		}

		/// <summary>
		/// Write Data to the INI File
		/// </summary>
		/// <remarks>Saves in format: Keyname=Value</remarks>
		public string INIWrite(string INIPath, string sectionName, string keyName, string theValue)
		{
			WritePrivateProfileString(sectionName, keyName, theValue, INIPath);
			return null;
		}

		/// <summary>
		/// Delete an INI File Entry
		/// </summary>
		/// <param name="sectionName">Section Name or Sub Heading containing the keyName</param>
		/// <param name="keyName">The key name that references the stored value</param>
		public string INIDelete(string INIPath, string sectionName, string keyName)
		{
			string obj = null;

			// A null value makes the API remove the key line instead of writing an empty value.
			WritePrivateProfileString(sectionName, keyName, null, INIPath);
			return obj;
		}

		/// <summary>
		/// Delete an INI File Section
		/// </summary>
		/// <param name="sectionName">Section Name or Sub Heading containing the keyName</param>
		public string INIDelete(string INIPath, string sectionName)
		{
			string obj = null;

			// A null key removes the whole section with all its keys.
			WritePrivateProfileString(sectionName, null, null, INIPath);
			return obj;
		}
		#endregion

		/// <summary>
		/// Returns false for an invalid path or a path that names a file, rather than throwing.
		/// </summary>
		public bool 目录是否存在(string Str_Path)
		{
			return System.IO.Directory.Exists(Str_Path);
		}
		public bool 文件是否存在(string Str_File)
		{
			return System.IO.File.Exists(Str_File);
		}




	}
}
