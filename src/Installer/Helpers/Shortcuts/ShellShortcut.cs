/*
 * Reads and writes Windows shortcut files in the binary shell link layout. One constructor parses
 * an existing file only far enough to rebuild the target path from its LinkInfo block. The other
 * constructor builds the target and icon paths from a folder and two file names. Save writes the
 * header, then a LinkInfo that names a fixed drive with an empty volume label and the target as
 * its local base path, then the description, working folder and icon as counted UTF-16 strings.
 * The reader expects the same offsets Save writes, so a saved file reads back to the same Path
 * wherever the ANSI code page can hold its characters.
 */
using System;
using System.IO;
using System.Text;

namespace WelraRix.Installer.Helpers.Shortcuts
{
	/// <summary>
	/// A Windows shortcut (.lnk) file, read and written in the shell link binary format (MS-SHLLINK).
	/// </summary>
	public class ShellShortcut
	{
		/// <summary>
		/// The reader uses the header size both as the smallest allowed file length and as the
		/// value the first field must hold. LinkInfoHeaderSize is 0x1C because Save writes seven
		/// 4-byte header fields and no optional offsets.
		/// </summary>
		private const int HeaderSize = 0x4C;
		private const uint LinkInfoHeaderSize = 0x1C;
		private static readonly Guid LinkClsid = new Guid("00021401-0000-0000-C000-000000000046");

		// LinkFlags
		private const uint HasLinkTargetIDList = 0x01;
		private const uint HasLinkInfo = 0x02;
		private const uint HasName = 0x04;
		private const uint HasWorkingDir = 0x10;
		private const uint HasIconLocation = 0x40;
		private const uint IsUnicode = 0x80;

		// LinkInfoFlags
		private const uint VolumeIDAndLocalBasePath = 0x01;

		/// <summary>
		/// Both are written as 4-byte uint fields: the show command goes in the header and the
		/// drive type in the VolumeID.
		/// </summary>
		private const uint SW_SHOWNORMAL = 1;
		private const uint DRIVE_FIXED = 3;

		/// <summary>
		/// The reading constructor leaves these empty and recovers only Path, so a Save after it
		/// writes them as zero-length strings.
		/// </summary>
		private readonly string _linkFile;
		private readonly string _workingDirectory = "";
		private readonly string _iconLocation = "";
		private readonly string _description = "";

		/// <summary>
		/// Reads an existing shortcut file.
		/// </summary>
		/// <param name="linkFile">Full path of the .lnk file</param>
		public ShellShortcut(string linkFile)
		{
			_linkFile = linkFile;
			Path = ReadTargetPath(linkFile);
		}

		/// <summary>
		/// A shortcut to folder\targetFileName that starts in folder, with the icon folder\iconFileName.
		/// </summary>
		public ShellShortcut(string linkFile, string folder, string targetFileName, string iconFileName, string description)
		{
			_linkFile = linkFile;
			// The name is qualified because the Path property hides the System.IO.Path class
			// inside this type.
			Path = System.IO.Path.Combine(folder, targetFileName);
			_workingDirectory = folder;
			_iconLocation = System.IO.Path.Combine(folder, iconFileName);
			_description = description;
		}

		/// <summary>
		/// Full path of the shortcut's target.
		/// </summary>
		public string Path { get; private set; }

		/// <summary>
		/// Writes the shortcut to its link file.
		/// </summary>
		public void Save()
		{
			using (BinaryWriter writer = new BinaryWriter(File.Create(_linkFile)))
			{
				long now = DateTime.Now.ToFileTime();

				// ShellLinkHeader
				writer.Write((uint)HeaderSize);
				writer.Write(LinkClsid.ToByteArray());
				// The flags come to 0xD6. HasLinkTargetIDList is clear, so LinkInfo follows the
				// header directly.
				writer.Write(HasLinkInfo | HasName | HasWorkingDir | HasIconLocation | IsUnicode);
				writer.Write((uint)0);			// FileAttributes
				writer.Write(now);				// CreationTime
				writer.Write(now);				// AccessTime
				writer.Write(now);				// WriteTime
				writer.Write((uint)0);			// FileSize
				writer.Write(0);				// IconIndex
				writer.Write(SW_SHOWNORMAL);
				writer.Write((ushort)0);		// HotKey
				writer.Write((ushort)0);		// Reserved1
				writer.Write((uint)0);			// Reserved2
				writer.Write((uint)0);			// Reserved3

				// LinkInfo: a header of 0x1C bytes, the VolumeID, then LocalBasePath and CommonPathSuffix
				byte[] volumeLabel = new byte[] { 0 };
				byte[] localBasePath = AnsiString(Path);
				byte[] commonPathSuffix = new byte[] { 0 };
				// For the Path C:\A\b.exe, which takes 11 bytes with its terminator, the VolumeID
				// is 0x10 + 1 = 17 bytes. LocalBasePath then starts at 0x1C + 17 = 45,
				// CommonPathSuffix at 45 + 11 = 56, and LinkInfo is 57 bytes long.
				uint volumeIdSize = (uint)(0x10 + volumeLabel.Length);
				uint localBasePathOffset = LinkInfoHeaderSize + volumeIdSize;
				uint commonPathSuffixOffset = localBasePathOffset + (uint)localBasePath.Length;
				uint linkInfoSize = commonPathSuffixOffset + (uint)commonPathSuffix.Length;

				writer.Write(linkInfoSize);
				writer.Write(LinkInfoHeaderSize);
				writer.Write(VolumeIDAndLocalBasePath);
				writer.Write(LinkInfoHeaderSize);	// VolumeIDOffset
				writer.Write(localBasePathOffset);
				writer.Write((uint)0);				// CommonNetworkRelativeLinkOffset
				writer.Write(commonPathSuffixOffset);

				writer.Write(volumeIdSize);
				writer.Write(DRIVE_FIXED);
				writer.Write((uint)0);				// DriveSerialNumber
				// The label sits right after the VolumeID's four 4-byte fields, which is why its
				// offset is 0x10.
				writer.Write((uint)0x10);			// VolumeLabelOffset
				writer.Write(volumeLabel);
				writer.Write(localBasePath);
				writer.Write(commonPathSuffix);

				// StringData, in the order the format gives: name, working dir, icon location
				WriteUnicodeString(writer, _description);
				WriteUnicodeString(writer, _workingDirectory);
				WriteUnicodeString(writer, _iconLocation);

				// TerminalBlock
				writer.Write((uint)0);
			}
		}

		private static byte[] AnsiString(string text)
		{
			// The terminator is encoded along with the text, so LocalBasePath ends in a zero byte
			// in the current ANSI code page.
			return Encoding.Default.GetBytes(text + "\0");
		}

		private static void WriteUnicodeString(BinaryWriter writer, string text)
		{
			// The count is in UTF-16 code units and no terminator follows. An empty string writes
			// only a zero count.
			writer.Write((ushort)text.Length);
			writer.Write(Encoding.Unicode.GetBytes(text));
		}

		private static string ReadTargetPath(string linkFile)
		{
			using (BinaryReader reader = new BinaryReader(File.OpenRead(linkFile)))
			{
				// The length test comes first, so a short file fails here instead of failing on a
				// read past its end.
				if (reader.BaseStream.Length < HeaderSize || reader.ReadUInt32() != HeaderSize || new Guid(reader.ReadBytes(16)) != LinkClsid)
					throw new InvalidDataException("'" + linkFile + "' is not a shell link file.");

				uint linkFlags = reader.ReadUInt32();
				// Jumps to the end of the header, past the times, sizes and other fields that are
				// not needed.
				reader.BaseStream.Seek(HeaderSize, SeekOrigin.Begin);

				if ((linkFlags & HasLinkTargetIDList) != 0)
				{
					// The size counts the ID list after its own two bytes, so skipping that many
					// bytes lands on LinkInfo.
					ushort idListSize = reader.ReadUInt16();
					reader.BaseStream.Seek(idListSize, SeekOrigin.Current);
				}

				if ((linkFlags & HasLinkInfo) == 0)
					return "";

				long linkInfoStart = reader.BaseStream.Position;
				uint linkInfoSize = reader.ReadUInt32();
				// Rewinds so the array starts at LinkInfo's own size field. The offsets stored
				// inside LinkInfo are relative to that point, so they index the array directly.
				reader.BaseStream.Seek(linkInfoStart, SeekOrigin.Begin);
				byte[] linkInfo = reader.ReadBytes((int)linkInfoSize);
				// ReadBytes returns fewer bytes at the end of the stream. A size below the header
				// size would make the fixed-position reads below run off the array.
				if (linkInfo.Length != linkInfoSize || linkInfoSize < LinkInfoHeaderSize)
					throw new InvalidDataException("'" + linkFile + "' is not a shell link file: its LinkInfo is cut short.");

				uint linkInfoFlags = BitConverter.ToUInt32(linkInfo, 8);
				if ((linkInfoFlags & VolumeIDAndLocalBasePath) == 0)
					return "";

				// These positions match the order Save writes the fields: flags at 8,
				// LocalBasePathOffset at 16 and CommonPathSuffixOffset at 24.
				int localBasePathOffset = BitConverter.ToInt32(linkInfo, 16);
				int commonPathSuffixOffset = BitConverter.ToInt32(linkInfo, 24);
				// In a file from Save the suffix is a lone zero byte, so the result is the
				// LocalBasePath alone.
				return AnsiStringAt(linkInfo, localBasePathOffset) + AnsiStringAt(linkInfo, commonPathSuffixOffset);
			}
		}

		private static string AnsiStringAt(byte[] block, int offset)
		{
			// If no zero byte follows the offset, the string runs to the end of the block.
			int end = Array.IndexOf(block, (byte)0, offset);
			if (end < 0)
				end = block.Length;
			return Encoding.Default.GetString(block, offset, end - offset);
		}
	}
}
