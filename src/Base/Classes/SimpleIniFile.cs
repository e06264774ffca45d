using System.Runtime.InteropServices;
using System.Text;
using System;
using System.IO;
using System.Windows.Forms;

namespace WelraRix.Base.Classes
{

	public class SimpleIniFile
	{
		[DllImport("kernel32")]
		static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

		[DllImport("kernel32")]
		static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

		/// <summary>
		/// <para> Default Constructor. Use some version of FindIniFile to set Property </para>
		/// </summary>
		public SimpleIniFile()
		{

		}

		/// <summary>
		/// Full Path to INI File
		/// </summary>
		public virtual string IniFilePath { get; set; }

		/// <summary>
		/// Set a Key with string Value inside pSection
		/// </summary>
		/// <param name="pSection">Section Name</param>
		/// <param name="pKey">Key Name</param>
		/// <param name="pValue">String Value</param>
		public void SetValue(string pSection, string pKey, string pValue)
		{
			//check to see if already the same
			if (GetValue(pSection, pKey) == pValue)
				return; //nothing to do

			WritePrivateProfileString(pSection, pKey, pValue, IniFilePath);
		}

		/// <summary>
		/// Set a Key with Boolean Value inside pSection
		/// </summary>
		/// <param name="pSection">Section Name</param>
		/// <param name="pKey">Key Name</param>
		/// <param name="pValue">Boolean Value</param>
		public void SetValue(string pSection, string pKey, bool pValue)
		{
			// bool.ToString gives "True" or "False", which GetValueAsBoolean reads back through
			// the leading t or f.
			string newValue = pValue.ToString();
			//check to see if already the same

			if (GetValue(pSection, pKey) == newValue)
				return; //nothing to do

			WritePrivateProfileString(pSection, pKey, newValue, IniFilePath);
		}



		/// <summary>
		/// Gets a value string in given pSection with given pKey
		/// </summary>
		/// <param name="pSection">Section Name</param>
		/// <param name="pKey">Key Name</param>		
		/// <returns>Value</returns>
		public string GetValue(string pSection, string pKey)
		{
			return GetValue(pSection, pKey, "");
		}

		/// <summary>
		/// Does the Key exist?
		/// </summary>
		public bool TagExists(string pSection, string pKey)
		{
			StringBuilder sb = new StringBuilder(255);
			// An entry that exists with an empty value also gives 0 here, so it is reported as not
			// existing.
			int i = GetPrivateProfileString(pSection, pKey, "", sb, 255, IniFilePath);
			return (i > 0);
		}


		/// <summary>
		/// Same as the previous GetValue, but with a default return value added
		///  If value is missing, place in default value and return it.
		/// </summary>
		/// <param name="Section">Section Name</param>
		/// <param name="Key">Key Name</param>
		/// <param name="defaultValue">Value to return if it doesn't exist</param>
		/// <returns>Value contained in pSection / pKey else DefaultValue</returns>
		public string GetValue(string Section, string Key, string defaultValue)
		{
			var retVal = new StringBuilder(255);
			// A return of 0 means the key is missing or its value is empty, so an empty value also
			// falls back to the default. Values longer than 254 characters are cut to fit the
			// 255-character buffer.
			if (GetPrivateProfileString(Section, Key, "", retVal, 255, IniFilePath) == 0)
			{
				// A non-empty default is written into the file, so a read can change the file. An
				// empty default writes nothing and returns "".
				if (defaultValue.Length > 0)
				{
					SetValue(Section, Key, defaultValue);
				}
				return defaultValue;
			}
			else
			{
				return retVal.ToString();
			}
		}

		/// <summary>
		/// Returns value for a certain Key in specific Section.
		/// </summary>
		/// <param name="pSection">Section Name</param>
		/// <param name="pKey">Key Name</param>
		/// <returns>Value contained in the Key Name if it exists else False</returns>
		public bool GetValueAsBoolean(string pSection, string pKey)
		{
			if (!TagExists(pSection, pKey)) return false;

			return GetValueAsBoolean(pSection, pKey, false);
		}

		/// <summary>
		/// Returns value for a certain Key in specific Section.
		/// 
		/// true, t, 1
		/// </summary>
		/// <param name="pSection">Section Name</param>
		/// <param name="pKey">Key Name</param>
		/// <param name="defaultValue">Value to return if it doesn't exist</param>
		/// <returns>Value contained in the Key Name if it exists else the defaultValue</returns>
		public bool GetValueAsBoolean(string pSection, string pKey, bool defaultValue)
		{
			string newValue = defaultValue.ToString();

			string s = GetValue(pSection, pKey, newValue).ToLower();

			// Any value starting with t, y or 1 counts as true after lowercasing, so "True", "yes"
			// and "10" are true and everything else, including "0", "no" and "false", is false.
			return s.StartsWith("t") | s.StartsWith("y") | s.StartsWith("1");
		}

		/// <summary>
		/// Get Value as Integer in Specified Section / Key
		/// </summary>
		/// <param name="pSection">Name of Section (not Case Sensitive)</param>
		/// <param name="pKey">Name of Key in pSection</param>
		/// <returns>Value in Ini file or zero.</returns>
		public int GetValueAsInt(string pSection, string pKey)
		{
			if (!TagExists(pSection, pKey)) return 0;

			return GetValueAsInt(pSection, pKey, 0);
		}

		/// <summary>
		/// Get Value as Integer in Specified Section / Key
		/// </summary>
		/// <param name="pSection">Name of Section (not Case Sensitive)</param>
		/// <param name="pKey">Name of Key in pSection</param>
		/// <param name="defaultValue">Use this Default Value if the Key does not exist</param>
		/// <returns>Value in Ini file or DefaultValue if not found</returns>
		public int GetValueAsInt(string pSection, string pKey, int defaultValue)
		{
			string newValue = defaultValue.ToString();

			string inValue = GetValue(pSection, pKey, newValue).ToLower();

			int retVal = 0;
			// A parse failure leaves retVal at 0, so text such as "abc" gives 0, not defaultValue.
			int.TryParse(inValue, out retVal);

			return retVal;
		}



		/// <summary>
		///  Get Date Stored in Ini File
		///  e.g. 2001-11-18T15:35:00
		/// </summary>
		/// <param name="pSection">Name of Section (not Case Sensitive)</param>
		/// <param name="pKey">Name of Key in pSection</param>
		/// <param name="pDefaultValue">Use this Default Value if the Key does not exist</param>
		/// <returns>Value in Ini file or DefaultValue if not found</returns>
		public DateTime? GetValueDateTime(string pSection, string pKey, DateTime? pDefaultValue)
		{
			string newValue = "";
			if (pDefaultValue.HasValue)
				newValue = string.Format("{0:s}", pDefaultValue);

			// Lowercasing keeps the sortable "s" format readable, since DateTime.Parse accepts a
			// lowercase "t" separator, e.g. 2001-11-18t15:35:00.
			string inValue = GetValue(pSection, pKey, newValue).ToLower();

			// With no stored value and no default there is nothing to parse, so null is returned.
			if (string.IsNullOrEmpty(inValue))
				return null;

			DateTime result;

			try
			{
				result = DateTime.Parse(inValue);
			}
			catch
			{
				// Text that cannot be parsed gives the caller's default, which may also be null.
				return pDefaultValue;
			}

			return result;
		}

		/// <summary>
		/// Set A Date to the Ini file
		/// </summary>
		public void SetDateTime(string pSection, string pKey, DateTime? pNewValue)
		{
			//create a default value
			string sValue = "";

			if (pNewValue.HasValue)
				sValue = string.Format("{0:s}", pNewValue);

			SetValue(pSection, pKey, sValue);
		}


		/// <summary>
		/// Returns value for a certain Key in specific Section.
		/// </summary>
		/// <param name="pSection">Section Name</param>
		/// <param name="pKey">Key Name</param>
		/// <returns>Value contained in the Key Name if it exists else zero</returns>
		public decimal GetValueAsDecimal(string pSection, string pKey)
		{
			if (!TagExists(pSection, pKey)) return 0m;

			return GetValueAsDecimal(pSection, pKey, 0);
		}

		/// <summary>
		/// Returns value for a certain Key in specific Section.
		/// </summary>
		/// <param name="pSection">Section Name</param>
		/// <param name="pKey">Key Name</param>
		/// <param name="defaultValue">Value to return if it doesn't exist</param>
		/// <returns>Value contained in the Key Name if it exists else the defaultValue</returns>
		public decimal GetValueAsDecimal(string pSection, string pKey, int defaultValue)
		{
			string newValue = defaultValue.ToString();

			string inValue = GetValue(pSection, pKey, newValue).ToLower();

			decimal retVal = 0.0m;
			// An unparsable value gives 0. Parsing uses the current culture, so "1,5" and "1.5"
			// can read differently on different machines.
			decimal.TryParse(inValue, out retVal);

			return retVal;
		}


		/// <summary>
		/// Searches the disk for the given iniFileName
		/// </summary>
		/// <param name="iniFileName">Ini file name on disk</param>
		/// <returns>True if the Ini File was found</returns>
		/// <remarks>Sets the IniFilePath Variable</remarks>
		public bool FindIniFile(string iniFileName)
		{

			//get this apps directory path
			string directory = Path.GetDirectoryName(Application.ExecutablePath).ToLower();

			// Walks up one parent folder at a time. At the drive root Path.GetDirectoryName
			// returns null, Directory.Exists(null) is false, and the loop ends.
			while (Directory.Exists(directory))
			{
				//get all the files for this path
				string iniFilePath = Path.Combine(directory, iniFileName);

				//try to load from file
				if (File.Exists(iniFilePath))
				{
					this.IniFilePath = iniFilePath;
					return true;
				}

				directory = Path.GetDirectoryName(directory);
			}

			return false;
		}

		/// <summary>
		/// Looks for ini file on disk. If not found, it creates the file in the application folder
		/// </summary>
		public bool CreateIniFileIfNotExists(string iniFileName, out string errMsg)
		{
			errMsg = "";

			if (FindIniFile(iniFileName))
			{
				//file already exists, do nothing else
                return true;
			}

			//Doesn't exists Create it
			try
			{
				// Dispose releases the handle so the new empty file can be written through the API
				// calls, which then use it through IniFilePath.
				string iniFilePath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath).ToLower(), iniFileName);
				File.Create(iniFilePath).Dispose();
				this.IniFilePath = iniFilePath;

				return true;

			}
			catch (Exception ex)
			{
				// Only the innermost exception message is kept for the caller.
				errMsg = ex.GetBaseException().Message;

				return false;
			}

		}
	}
}
