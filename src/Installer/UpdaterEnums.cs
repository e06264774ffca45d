/*
 * Two internal enums label an update file's source and its type.
 */
namespace WelraRix.Installer
{
	internal enum UpdaterFileSource
	{
		/// <summary>
		/// Value zero, so an unset source defaults to Invalid.
		/// </summary>
		Invalid,
		Web,
		File
	}

	internal enum UpdaterFileType
	{
		Major,
		Hotfix,
		Test
	}
}
