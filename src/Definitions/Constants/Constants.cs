/*
 * Holds the shared string constants for the application: module prefixes and screen codes that are
 * joined with a dot into screen keys, form function names, updater file and URL names, user-folder
 * file names and logging formats. Every member is a compile-time constant except LoggingDirectory,
 * a static field computed once when the class is first used. The screen keys are built entirely at
 * compile time, so the private module and code names reach other classes only through those keys.
 */
using System.IO;
using System.Windows.Forms;

namespace WelraRix.Definitions.Constants
{
	/// <summary>
	/// No instance is ever needed, because every member is either const or static.
	/// </summary>
	internal class Constants
	{
		// These are all used as a prefix for Screen Key, with a seperator of "." 
		public const string WelraRixAppExe = "WelraRix.App.exe";
		/// <summary>
		/// Module prefixes form the first segment of a screen key; the private ones reach other
		/// classes only through the ScreenKey constants below.
		/// </summary>
		public const string ProgModule_Pos = "ibispos";
		private const string ProgModule_Retail = "ibisretail";
		private const string ProgModule_Customer = "ibiscustomer";
		private const string ProgModule_Agent = "ibisagent";
		public const string ProgModule_Sys = "ibissys";
		public const string ProgModule_WelraRix = "welrarix";
		public const string ProgModule_IbisVb6 = "ibisvb6";
		private const string ProgModule_Tour = "ibistour";
		private const string ProgModule_Ops = "ibisops";

		//"Screens" in the above 'Programs' each have a "code"
		public const string ProgCode_Pos = "pos";
		/// <summary>
		/// Codes form the segment after the module; all but two of the screen keys below have just
		/// these two segments.
		/// </summary>
		public const string ProgCode_Maintenance = "maintenance";
		public const string ProgCode_Eftpos = "eftpos";
		public const string ProgCode_PrintToScreen = "printtoscreen";
		public const string ProgCode_Messaging = "messaging";
		private const string ProgCode_Purchase = "purchase";
		private const string ProgCode_Credit = "credit";
		private const string ProgCode_Adjustment = "adjustment";
		private const string ProgCode_Transfer = "transfer";
		private const string ProgCode_Lookup = "lookup";
		private const string ProgCode_CustomerTourTour = "customertour_tour";
		private const string ProgCode_Booking = "booking";
		private const string ProgCode_ThankYouEmail = "thankyouemail";
		private const string ProgCode_BookingConfirmationEmail = "bookingconfirmationemail";
		private const string ProgCode_BookingConfirmationText = "bookingconfirmationtext";
		private const string ProgCode_ImageLibrary = "imagelibrary";
		private const string ProgCode_ProformaEmail = "proformaemail";
		private const string ProgCode_AgentVouchersEmail = "agentvouchersemail";
		private const string ProgCode_PostToAccount = "posttoaccount";
		private const string ProgCode_DriverCommission = "drivercommission";
		private const string ProgCode_ItineraryEmail = "itineraryemail";
		private const string ProgCode_PrintLabels = "labelprinter";
		private const string ProgCode_PosPlus = "nxpos";
		private const string ProgCode_Departures = "departures";
		private const string ProgCode_Ticket = "ticket";
		private const string ProgCode_Availability = "avail";
		private const string ProgCode_Search = "search";
		private const string ProgCode_ResourcePlanner = "resourceplanner";
		private const string ProgCode_SchedulerBooking = "schedulerbooking";


		// These are based on the above Constant values, all are concatenated with special csharp form names where needed 
		public const string ScreenKey_LegacyPos = ProgModule_Pos + Seperator + ProgCode_Pos;
		/// <summary>
		/// Seperator is declared at the end of the class, but constant initializers may refer to a
		/// later constant, so declaration order does not matter. Example: ProgModule_Sys + "." +
		/// ProgCode_Maintenance gives "ibissys.maintenance".
		/// </summary>
		public const string ScreenKey_Maintenance = ProgModule_Sys + Seperator + ProgCode_Maintenance;
		public const string ScreenKey_PrintToScreen = ProgModule_IbisVb6 + Seperator + ProgCode_PrintToScreen;
		public const string ScreenKey_NxEftpos = ProgModule_WelraRix + Seperator + ProgCode_Eftpos;
		public const string ScreenKey_Messaging = ProgModule_WelraRix + Seperator + ProgCode_Messaging;
		/// <summary>
		/// Purchase and Credit are the only three-segment keys, and both use the purchase code as
		/// the middle segment: "ibisretail.purchase.purchase" and "ibisretail.purchase.credit".
		/// </summary>
		public const string ScreenKey_Purchase = ProgModule_Retail + Seperator + ProgCode_Purchase + Seperator + ProgCode_Purchase;
		public const string ScreenKey_Credit = ProgModule_Retail + Seperator + ProgCode_Purchase + Seperator + ProgCode_Credit;
		public const string ScreenKey_Adjustment = ProgModule_Retail + Seperator + ProgCode_Adjustment;
		public const string ScreenKey_Transfer = ProgModule_Retail + Seperator + ProgCode_Transfer;
		public const string ScreenKey_Lookup = ProgModule_Customer + Seperator + ProgCode_Lookup;
		public const string ScreenKey_CustomerTourTour = ProgModule_Tour + Seperator + ProgCode_CustomerTourTour;
		public const string ScreenKey_Booking = ProgModule_Tour + Seperator + ProgCode_Booking;
		public const string ScreenKey_ThankYouEmail = ProgModule_WelraRix + Seperator + ProgCode_ThankYouEmail;
		public const string ScreenKey_BookingConfirmationEmail = ProgModule_WelraRix + Seperator + ProgCode_BookingConfirmationEmail;
		public const string ScreenKey_BookingConfirmationText = ProgModule_WelraRix + Seperator + ProgCode_BookingConfirmationText;
		public const string ScreenKey_ImageLibrary = ProgModule_WelraRix + Seperator + ProgCode_ImageLibrary;
		public const string ScreenKey_ProformaEmail = ProgModule_WelraRix + Seperator + ProgCode_ProformaEmail;
		public const string ScreenKey_AgentVouchersEmail = ProgModule_WelraRix + Seperator + ProgCode_AgentVouchersEmail;
		public const string ScreenKey_PostToAccount = ProgModule_WelraRix + Seperator + ProgCode_PostToAccount;
		public const string ScreenKey_DriverCommission = ProgModule_WelraRix + Seperator + ProgCode_DriverCommission;
		public const string ScreenKey_ItineraryEmail = ProgModule_WelraRix + Seperator + ProgCode_ItineraryEmail;
		/// <summary>
		/// The codes here differ from the constant names, so these keys are "welrarix.labelprinter"
		/// and, on the next line, "welrarix.nxpos".
		/// </summary>
		public const string ScreenKey_PrintLabels = ProgModule_WelraRix + Seperator + ProgCode_PrintLabels;
		public const string ScreenKey_PosPlus = ProgModule_WelraRix + Seperator + ProgCode_PosPlus;
		public const string ScreenKey_Departures = ProgModule_WelraRix + Seperator + ProgCode_Departures;
		public const string ScreenKey_Ticket = ProgModule_Agent + Seperator + ProgCode_Ticket;
		/// <summary>
		/// Uses the short code "avail", giving "ibistour.avail".
		/// </summary>
		public const string ScreenKey_Availability = ProgModule_Tour + Seperator + ProgCode_Availability;
		public const string ScreenKey_Search = ProgModule_Tour + Seperator + ProgCode_Search;
		public const string ScreenKey_ResourcePlanner = ProgModule_Ops + Seperator + ProgCode_ResourcePlanner;
		public const string ScreenKey_SchedulerBooking = ProgModule_WelraRix + Seperator + ProgCode_SchedulerBooking;


		// Form Functions
		public const string NxFormsFunction_LoadTransaction = "LoadNxTransaction";
		public const string NxFormsFunction_EftposTransactionAddedOK = "EftposTransactionAddedOK";

		// csharp auto update stuff
		public const string UpdaterAppExe = "WelraRix.Updater.exe";
		/// <summary>
		/// Name of the subfolder beneath the executable's directory; Installer.UpdatesDirectory
		/// puts downloaded zips and the extracted updater there.
		/// </summary>
		public const string UpdatesDir = "Updates";
		/// <summary>
		/// Installer.ResolveDownloadURL compares the configured URL against these four values,
		/// ignoring case. Depending on the connection type, it swaps each base URL for the NxS
		/// variant with the same scheme, or swaps it back. A configured URL that matches none of
		/// them is kept unchanged.
		/// </summary>
		public const string UpdatesURLHttps = "https://updates.example/nx/";
		public const string UpdatesURLHttp = "http://updates.example/nx/";
		public const string UpdatesURLHttpsNxS = "https://updates.example/nx/NxS";
		public const string UpdatesURLHttpNxS = "http://updates.example/nx/NxS";

		// Files to put in users folder
		public const string FileName_WelraRixIcon = "WelraRix.ico";
		public const string FileName_WelraRixShortCut = "WelraRix.lnk";
		/// <summary>
		/// Installer locates the ini file with its own constant of the same value, so changing this
		/// one alone does not change which file it finds.
		/// </summary>
		public const string FileName_IbisIni = "ibis.ini";
		public const string FileName_EftposIni = "eftpos.ini";
		public const string FileName_AutoUpdateCheckIni = "AutoUpdateCheck.ini";
		public const string FileName_UpdaterIni = "Updater.ini";
		
		// Logging
		private const string Logging_Directory = "Logging";
		public const string Logging_NxFilename = "WelraRixLog";
		/// <summary>
		/// Produces only digits and underscores, avoiding the colons of LogDateFormat, which
		/// Windows does not allow in file names.
		/// </summary>
		public const string Logging_FileNameDateFormat = "yyyyMMdd_HH_mm_ss";
		public const string LogDateFormat = "yyyy-MM-dd HH:mm:ss";
		/// <summary>
		/// Evaluated once during type initialization from Application.ExecutablePath, giving a
		/// Logging folder next to the running executable. It is a non-readonly static field, so any
		/// code can reassign it afterwards.
		/// </summary>
		public static string LoggingDirectory = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Logging_Directory);
		// Other Stuff
		private const string Seperator = ".";
	}
}
