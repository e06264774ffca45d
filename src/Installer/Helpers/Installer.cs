/*
 * Manages application updates, with settings stored in the Updater section of ibis.ini.
 * GetUpdateFileList gathers candidate zip packages from a web directory listing and/or a file path
 * and sorts them by version. GetInstallFile brings a chosen zip into the Updates folder beside the
 * executable, unless a copy of matching size is already there. ExtractUpdaterFiles pulls the
 * updater program and Ionic.Zip.dll out of that zip, and ShellToUpdater then launches the updater
 * with the zip name; each step needs the previous one to have placed its file in that directory.
 * Fetching comes in two forms, one reporting failure through a message box and one through an
 * errMsg string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Ionic.Zip;
using WelraRix.Base.Classes;
using WelraRix.Definitions.Constants;

namespace WelraRix.Installer.Helpers
{
	internal class Installer
	{
		/// <summary>
		/// Same value as Constants.FileName_IbisIni but kept separately; FindIbisIniFile asks the
		/// ini helper to search by this name.
		/// </summary>
		private const string IniFileName = "ibis.ini";

		// sections
		private const string IniSection_Updater = "Updater";

		// settings

		private const string IniSetting_AppVersionMajor = "AppVersionMajor";	// App version MAJOR ONLY e.g. 6 for "6.0.19"
		private const string IniSetting_AppVersion = "AppVersion";				// e.g. "6.0.19"
		private const string IniSetting_UpdatesFromWeb = "UpdatesFromWeb";
		private const string IniSetting_UpdatesFromPath = "UpdatesFromPath";
		private const string IniSetting_UpdateFilePath = "UpdateFilePath";
		private const string IniSetting_IgnoreInternetCheck = "IgnoreInternetCheck";
		private const string IniSetting_ShowConfirmSuccessMessage = "ShowConfirmSuccessMessage";

		/// <summary>
		/// Shared by every setting accessor, ResolveDownloadURL and UpdateIniFile; the
		/// parameterless constructor leaves its IniFilePath unset.
		/// </summary>
		private SimpleIniFile _iniFile = new SimpleIniFile();

		public Installer(string iniFilePath) {
			_iniFile.IniFilePath = iniFilePath;
		}

		public Installer() {
		}

		internal bool FindIbisIniFile() {
			return _iniFile.FindIniFile(IniFileName);
		}

		internal bool ShowConfirmSuccessMessage
		{
			// Defaults to true when the setting is absent; setters store bool.ToString(), that is
			// "True" or "False".
			get { return _iniFile.GetValueAsBoolean(IniSection_Updater, IniSetting_ShowConfirmSuccessMessage, true); }
			set { _iniFile.SetValue(IniSection_Updater, IniSetting_ShowConfirmSuccessMessage, value.ToString()); }
		}

		internal bool UpdatesFromWeb
		{
			// Web updates are on by default and path updates off, so with no settings
			// GetUpdateFileList consults only the web listing.
			get { return _iniFile.GetValueAsBoolean(IniSection_Updater, IniSetting_UpdatesFromWeb, true); }
			set { _iniFile.SetValue(IniSection_Updater, IniSetting_UpdatesFromWeb, value.ToString()); }
		}

		internal bool UpdatesFromPath
		{
			get { return _iniFile.GetValueAsBoolean(IniSection_Updater, IniSetting_UpdatesFromPath, false); }
			set { _iniFile.SetValue(IniSection_Updater, IniSetting_UpdatesFromPath, value.ToString()); }
		}

		internal string UpdateFilePath
		{
			// Empty by default. GetInstallFile copies from here for any non-web file source, and
			// GetUpdateFileList lists this folder when UpdatesFromPath is true.
			get { return _iniFile.GetValue(IniSection_Updater, IniSetting_UpdateFilePath, ""); }
			set { _iniFile.SetValue(IniSection_Updater, IniSetting_UpdateFilePath, value);}
		}

		public string ResolveDownloadURL(bool isNxConnection) {
			
			// Falls back to the standard HTTPS base when the UpdateWebUrl setting is absent.
			var dnldUrl = _iniFile.GetValue(IniSection_Updater, "UpdateWebUrl", Constants.UpdatesURLHttps);

			// Swaps only case-insensitive exact matches of the known base URLs between their plain
			// and NxS forms, keeping the scheme. For example, with isNxConnection true the HTTPS
			// base becomes the HTTPS NxS URL; any other URL passes through.
			if (isNxConnection) {
				if (dnldUrl.ToLower() == Constants.UpdatesURLHttps.ToLower()) {
					dnldUrl = Constants.UpdatesURLHttpsNxS;
				}
				if (dnldUrl.ToLower() == Constants.UpdatesURLHttp.ToLower()) {
					dnldUrl = Constants.UpdatesURLHttpNxS;
				}
			}
			else {
				if (dnldUrl.ToLower() == Constants.UpdatesURLHttpsNxS.ToLower()) {
					dnldUrl = Constants.UpdatesURLHttps;
				}
				if (dnldUrl.ToLower() == Constants.UpdatesURLHttpNxS.ToLower()) {
					dnldUrl = Constants.UpdatesURLHttp;
				}
				
			}

			// Writes the chosen URL back to the ini on every call, so the stored setting follows
			// the last connection type used.
			UpdateWebUrl = dnldUrl;
			return dnldUrl;
		}

		/// <summary>
		/// Write-only; the stored value is read back only through ResolveDownloadURL.
		/// </summary>
		internal string UpdateWebUrl {
			set { _iniFile.SetValue(IniSection_Updater, "UpdateWebUrl", value); }
		}

		internal string AppVersion
		{
			get { return _iniFile.GetValue(IniSection_Updater, IniSetting_AppVersion, ""); }
			set { _iniFile.SetValue(IniSection_Updater, IniSetting_AppVersion, value); }
		}

		internal int AppVersionMajor
		{
			get
			{
				// A missing or non-integer value yields 0, since TryParse sets the out value to 0
				// on failure.
				var vMajor = _iniFile.GetValue(IniSection_Updater, IniSetting_AppVersionMajor, "0");
				var vIntMajor = 0;
				int.TryParse(vMajor, out vIntMajor);
				return vIntMajor;
			}
			set { _iniFile.SetValue(IniSection_Updater, IniSetting_AppVersionMajor, value.ToString()); }
		}

		private bool ExtractUpdater(string zipFilename, string destPath) {
			try {
				var options = new ReadOptions();

				using (var zip = ZipFile.Read(zipFilename, options)) {
					// Flattening puts matching entries from any folder inside the zip directly
					// into destPath, which is where ShellToUpdater looks for the updater.
					zip.FlattenFoldersOnExtract = true;
					const string selectionCriteria = "name = WelraRix.Updater.exe";
					// Selects by file name only and overwrites existing copies without prompting,
					// so an older updater in the folder is replaced.
					zip.ExtractSelectedEntries(selectionCriteria, null, destPath, ExtractExistingFileAction.OverwriteSilently);
					const string selectionCriteria2 = "name = Ionic.Zip.dll";
					zip.ExtractSelectedEntries(selectionCriteria2, null, destPath, ExtractExistingFileAction.OverwriteSilently);
				}
				return true;
			} catch (Exception ex) {
				// Any failure, including a missing or unreadable zip, is written to standard error
				// and reported only as false.
				Console.Error.WriteLine("exception: " + ex);
				return false;
			}
		}

		public bool ShellToUpdater(UpdaterFileInfo fileInfo, ref string errMsg) {

			// Uses the default Updates directory beneath the executable.
			return ShellToUpdater(fileInfo, UpdatesDirectory, ref errMsg);
		}

		public bool ShellToUpdater(UpdaterFileInfo fileInfo, string updatesDir, ref string errMsg) {

			var fullAppPath = Path.Combine(updatesDir, Constants.UpdaterAppExe);

			// Changes the current directory of the whole process and leaves it changed after
			// returning. The updater is started from here and receives the zip's bare file name,
			// not its full path.
			Environment.CurrentDirectory = updatesDir;

			var commandLine = fileInfo.FileName;

			// Returns true once the process is started, without waiting for the updater or
			// checking its result; errMsg is left untouched on success.
			if (File.Exists(fullAppPath)) {

				Process.Start(fullAppPath, commandLine);

				return true;
			}
			else {
				errMsg = "The updater '" + fullAppPath + "' could not be found.";
				return false;
			}
		}

		public bool ShellToUpdater(UpdaterFileInfo fileInfo) {

			var errMsg = "";
			return ShellToUpdater(fileInfo, ref errMsg);
		}

		public string UpdatesDirectory
		{
			get
			{
				// Recomputed on every access; the path is lowercased, which Windows tolerates
				// because its paths are case-insensitive.
				var progPath = Path.GetDirectoryName(Application.ExecutablePath).ToLower();

				var fullPath = Path.Combine(progPath, Constants.UpdatesDir);
				return fullPath;
			}
		}

		internal bool GetInstallFile(UpdaterFileInfo fileInfo, bool isNxConnection)
		{
			// Creates the Updates folder on first use so the download or copy has a destination.
			if (!Directory.Exists(UpdatesDirectory))
			{
				Directory.CreateDirectory(UpdatesDirectory);
			}

			bool returnOk;
			// A local copy is reused only if its length equals the expected Size; otherwise it is
			// fetched again and overwritten.
			var fileIsLocal = FileIsLocal(UpdatesDirectory, fileInfo);

			if (fileIsLocal)
			{
				returnOk = true;
			}
			else
			{
				// Any source other than Web is treated as a copy from the UpdateFilePath folder.
				if (fileInfo.FileSource == UpdaterFileSource.Web)
				{
					returnOk = GetFileFromUrl(UpdatesDirectory, fileInfo, isNxConnection);
				}
				else
				{
					returnOk = GetFileFromPath(UpdatesDirectory, fileInfo, UpdateFilePath);
				}
			}
			return returnOk;
		}

		/// <summary>
		/// Same flow as the overload above, but failures are reported through errMsg instead of
		/// message boxes, and errMsg is left unchanged on success.
		/// </summary>
		internal bool GetInstallFile(UpdaterFileInfo fileInfo, bool isNxConnection, ref string errMsg)
		{
			if (!Directory.Exists(UpdatesDirectory))
			{
				Directory.CreateDirectory(UpdatesDirectory);
			}

			bool returnOk;
			var fileIsLocal = FileIsLocal(UpdatesDirectory, fileInfo);

			if (fileIsLocal)
			{
				returnOk = true;
			}
			else
			{
				if (fileInfo.FileSource == UpdaterFileSource.Web)
				{
					returnOk = GetFileFromUrl(UpdatesDirectory, fileInfo, isNxConnection, ref errMsg);
				}
				else
				{
					returnOk = GetFileFromPath(UpdatesDirectory, fileInfo, UpdateFilePath, ref errMsg);
				}
			}
			return returnOk;
		}


		private bool GetFileFromUrl(string updatesDirectory, UpdaterFileInfo fileInfo, bool isNxConnection, ref string errMsg) {

			var fileList = new List<string>();

			var dnldUrl = ResolveDownloadURL(isNxConnection);

			fileList.Add(fileInfo.FileName);

			// The download form runs modally and on top, and its CopyErrors list is read after
			// Dispose to decide success. Unlike the message-box overload, errMsg names only the
			// URL, not the individual errors.
			var downloadForm = new DownloadForm(dnldUrl, updatesDirectory, fileList) { TopMost = true };

			downloadForm.ShowDialog();
			downloadForm.Dispose();

			if (downloadForm.CopyErrors.Count > 0) {
				errMsg = "WelraRix updates failed to download from '" + dnldUrl + "'";
				return false;
			}

			return true;
		}

		private bool GetFileFromPath(string updatesDirectory, UpdaterFileInfo fileInfo, string sourceDirectory, ref string errMsg) {

			var sourceFile = Path.Combine(sourceDirectory, fileInfo.FileName);
			var destFile = Path.Combine(updatesDirectory, fileInfo.FileName);

			try {
				// Overwrites any existing destination file. On failure, errMsg reads: Error
				// copying 'source' To, a newline, 'dest', a blank line, then the exception
				// message.
				File.Copy(sourceFile, destFile, true);
			}
			catch (Exception ex) {
				errMsg = String.Format("Error copying '{0}' To {1}'{2}'{1}{1}{3}", sourceFile, Environment.NewLine, destFile, ex.Message);
				return false;
			}

			return true;
		}

		private bool FileIsLocal(string updatesDirectory, UpdaterFileInfo fileInfo) {

			var zipFile = Path.Combine(updatesDirectory, fileInfo.FileName);
			var zipFileInfo = new FileInfo(zipFile);

			if (!File.Exists(zipFile)) {
				return false;						// file does not exist
			}

			// Size comes from the web listing, or from the file length when listed from a path;
			// any mismatch is treated as a partial file.
			if (fileInfo.Size != zipFileInfo.Length) {
				return false;						// file is partial download
			}

			return true;
		}

		internal List<UpdaterFileInfo> GetUpdateFileList(bool isNxConnection)
		{
			var fileInfos = new List<UpdaterFileInfo>();

			if (UpdatesFromWeb)
			{
				// Both sources may contribute, so the same version can appear twice, once per
				// source; ResolveDownloadURL also persists the URL here.
				fileInfos.AddRange(FileListFromWeb(ResolveDownloadURL(isNxConnection)));
			}
			if (UpdatesFromPath)
			{
				fileInfos.AddRange(FileListFromPath(UpdateFilePath));
			}

			// Sorted ascending by version, so the newest package is last.
			fileInfos = fileInfos.OrderBy(p => p.VersionNumber).ToList();

			return fileInfos;
		}

		internal List<UpdaterFileInfo> LocalFileList() {

			var fileInfos = new List<UpdaterFileInfo>();

			// Lists zips already in the Updates folder, tagged with the File source.
			fileInfos.AddRange(FileListFromPath(UpdatesDirectory));

			fileInfos = fileInfos.OrderBy(p => p.VersionNumber).ToList();

			return fileInfos;
		}

		private bool GetFileFromUrl(string updatesDirectory, UpdaterFileInfo fileInfo, bool isNxConnection) {
			var dnldUrl = ResolveDownloadURL(isNxConnection);

			var fileList = new List<string>();

			fileList.Add(fileInfo.FileName);

			var downloadForm = new DownloadForm(dnldUrl, updatesDirectory, fileList);

			downloadForm.ShowDialog();
			downloadForm.Dispose();

			if (downloadForm.CopyErrors.Count > 0) {
				// Joins every copy error into the message box text, one per line.
				var copyErrorString = string.Join(Environment.NewLine, downloadForm.CopyErrors.ToArray());

				MessageBox.Show(String.Format("WelraRix updates failed to download from '{0}'{1}{1}{2}", dnldUrl, Environment.NewLine, copyErrorString),
					"Problem Downloading", MessageBoxButtons.OK, MessageBoxIcon.Error);

				return false;
			}

			return true;
		}

		private bool GetFileFromPath(string updatesDirectory, UpdaterFileInfo fileInfo, string sourceDirectory) {

			var sourceFile = Path.Combine(sourceDirectory, fileInfo.FileName);
			var destFile = Path.Combine(updatesDirectory, fileInfo.FileName);

			try {
				File.Copy(sourceFile, destFile, true);
			}
			catch (Exception ex) {
				MessageBox.Show("Could not copy \r\n" + sourceFile + "\r\nTo \r\n" + destFile + "\r\n\r\n" + ex.Message, "Problem Copying File", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			return true;
		}

		private List<UpdaterFileInfo> FileListFromPath(string path) {

			var fileInfos = new List<UpdaterFileInfo>();

			if (Directory.Exists(path)) {
				// Only names that pass IsUpdateFile are kept; other files in the folder are
				// ignored.
				var files = Directory.GetFiles(path, @"*.*");
				foreach (var file in files) {
					var fileInfo = new FileInfo(file);
					if (IsUpdateFile(fileInfo.Name)) {
						var zipInfo = new UpdaterFileInfo(fileInfo.Name, UpdaterFileSource.File);
						// "f" is the current culture's full date, short time pattern.
						zipInfo.DateTimeString = fileInfo.LastWriteTime.ToString("f");
						// The length is narrowed to int to match the Size compared in FileIsLocal.
						zipInfo.Size = (int)fileInfo.Length;
						fileInfos.Add(zipInfo);
					}
				}
			}

			return fileInfos;
		}

		private List<UpdaterFileInfo> FileListFromWeb(string URL) {

			var fileInfos = new List<UpdaterFileInfo>();

			var html = string.Empty;

			// Any download failure gives an empty list, so an unreachable server looks the same as
			// one with no updates.
			try {
				using (var webClient = new WebClient()) {
					html = webClient.DownloadString(URL);
					// The whole listing is lowercased, so file names found here come back in lower
					// case.
					html = html.ToLower();
				}
			}
			catch {
				// sometimes this bloody site fails to connect
				return fileInfos;
			}

			// list the directory listing that came back from the IIS server

			var textLines = html.Split(new[] { "<br>" }, StringSplitOptions.None);

			// Each <br>-separated line is expected to look like '<date> <time> pm 12345 <a
			// href="...">welrarix.6.0.19.zip</a>'. After whitespace is collapsed, that gives six
			// tokens: the fourth is the size and the sixth holds the link text.
			foreach (var textLine in textLines) {
				try {
					var filePart = Regex.Replace(textLine, @"\s+", " ").Trim();
					var fileComponents = filePart.Split(' ');
					if (fileComponents.Length == 6 && IsNumeric(fileComponents[3])) {
						// we have enough components to be a file
						var nameStart = fileComponents[5].IndexOf('>') + 1;
						// The name runs from after the first '>' up to the first '<' in the sixth
						// token, which is the anchor text before </a>.
						var nameLength = fileComponents[5].IndexOf('<') - nameStart;
						var filename = fileComponents[5].Substring(nameStart, nameLength);
						if (IsUpdateFile(filename)) {
							var zipInfo = new UpdaterFileInfo(filename, UpdaterFileSource.Web);
							// The listing's date, time and AM/PM tokens are stored as text, not
							// parsed.
							zipInfo.DateTimeString = fileComponents[0] + " " + fileComponents[1] + " " + fileComponents[2];
							// int.Parse throws for sizes beyond int range; the empty catch then
							// skips that line, as it does any line whose name cannot be cut out.
							zipInfo.Size = int.Parse(fileComponents[3]);
							fileInfos.Add(zipInfo);
						}
					}
				}
				catch {
				}
			}
			return fileInfos;
		}

		private bool IsNumeric(string txt) {
			double num;
			// Accepts anything double.TryParse accepts under the current culture, not only
			// integers.
			return double.TryParse(txt, out num);
		}

		private bool IsUpdateFile(string fileName) {
			// Requires exactly five dot-separated parts: welrarix, three numeric parts, then zip,
			// compared case-insensitively. For example, 'WelraRix.6.0.19.zip' passes, while
			// 'WelraRix.6.0.zip' has four parts and fails.
			var compsLower = fileName.ToLower().Split('.');
			if (compsLower.Length != 5) {
				return false;
			}

			if (compsLower[0] != "welrarix") {
				return false;
			}

			if (!IsNumeric(compsLower[1])) {
				return false;
			}

			if (!IsNumeric(compsLower[2])) {
				return false;
			}

			if (!IsNumeric(compsLower[3])) {
				return false;
			}

			if (compsLower[4] != "zip") {
				return false;
			}

			return true;
		}

		public bool ExtractUpdaterFiles(UpdaterFileInfo fileInfo) {
			return ExtractUpdaterFiles(fileInfo, UpdatesDirectory);
		}

		public bool ExtractUpdaterFiles(UpdaterFileInfo fileInfo, string destDir) {

			// The zip is looked up in destDir itself, so it must already be in the folder the
			// files are extracted to.
			var zipFile = Path.Combine(destDir, fileInfo.FileName);

			return ExtractUpdater(zipFile, destDir);
		}

		public void UpdateIniFile(string zipFileName) {
			// Expects a bare file name in the form IsUpdateFile checks; parts 1 to 3 must parse as
			// int, or int.Parse throws.
			var parts = zipFileName.Split('.');

			var appMajor = int.Parse(parts[1]);
			var appMinor = int.Parse(parts[2]);
			var appPatch = int.Parse(parts[3]);

			// Reformatting normalizes the numbers: 'welrarix.6.00.19.zip' stores AppVersion 6.0.19
			// and AppVersionMajor 6.
			var appVersion = string.Format("{0}.{1}.{2}", appMajor, appMinor, appPatch);

			_iniFile.SetValue(IniSection_Updater, IniSetting_AppVersion, appVersion);
			_iniFile.SetValue(IniSection_Updater, IniSetting_AppVersionMajor, appMajor.ToString());
		}
	}
}
