/*
 * Describes one update file whose name carries a version. The constructor splits the name on dots,
 * requires exactly five segments and parses segments two to four as major, minor and revision.
 * From these it derives a release type, a packed integer and a dotted string. VersionStringToInt
 * packs a plain dotted string the same way so that the two can be compared.
 */
using System;

namespace WelraRix.Installer
{
    class UpdaterFileInfo
    {
        private int _major, _minor, _revision;
        private UpdaterFileSource _fileSource;
        private string _fileName = "";

        internal UpdaterFileInfo(string fileName, UpdaterFileSource source)
        {
            _fileSource = source;
            _fileName = fileName;
            // Example: "pkg.3.2.0.zip" gives major 3, minor 2, revision 0; a non-numeric segment
            // makes int.Parse throw FormatException.
            string[] parts = fileName.Split('.');

            if (parts.Length != 5)
            {
                throw new Exception("Invalid file name - must contain 5 segments " + fileName);
            }

            _major = int.Parse(parts[1]);
            _minor = int.Parse(parts[2]);
            _revision = int.Parse(parts[3]);
        }


        public string DateTimeString { get; set; }

        public int Size { get; set; }

        public string FileName
        {
            get { return _fileName; }
        }

        public bool IsCopyLocal { get; set; }

        public bool CurrentVersion { get; set; }

        public UpdaterFileSource FileSource { get { return _fileSource; } set { _fileSource = value; } }

        public UpdaterFileType UpdaterFileType
        {
            get
            {
                // Revision is checked first, so 3.2.1 is Test, 3.2.0 is Hotfix and 3.0.0 is Major.
                if (_revision != 0)
                    return UpdaterFileType.Test;
                else if (_minor != 0)
                    return UpdaterFileType.Hotfix;
                else
                    return UpdaterFileType.Major;
            }
        }

        public int Major
        {
            get { return _major; }
        }

        public int Minor
        {
            get { return _minor; }
        }

        public int Revision
        {
            get { return _revision; }
        }

        public string UnlockCode { get; set; }

        public int VersionNumber
        {
            get
            {
                // Example: 3.2.15 packs to 3,002,015; ordering holds only while minor and revision
                // stay below 1000.
                return (1000000 * Major) + (1000 * Minor) + Revision;
            }
        }
        public string VersionString
        {
            get
            {
                return string.Format("{0}.{1}.{2}", Major, Minor, Revision);
            }
        }

        /// <summary>
        /// Missing or non-numeric parts count as zero, so "3.2" gives 3,002,000, "x.2.1" gives
        /// 2,001 and "" gives 0.
        /// </summary>
        public static int VersionStringToInt(string verString)
        {
            string[] parts = verString.Split('.');
            int ret = 0;
            int part1 = 0, part2 = 0, part3 = 0;

            if (int.TryParse(parts[0], out part1))
                ret = part1 * 1000000;

            if (parts.Length > 1 && int.TryParse(parts[1], out part2))
                ret = ret + (part2 * 1000);

            if (parts.Length > 2 && int.TryParse(parts[2], out part3))
                ret = ret + part3;

            return ret;
        }
    }
}
