/*
 * Holds the build's version numbers and version-resource text as compile-time constants.
 */
namespace CyviRel.Common.Definitions
{
	public class VersionInfo
	{
		public const int M_MAJOR_VERSION = 22;
		public const int M_MINOR_VERSION = 5;
		public const int M_BUILD_NUMBER = 11436;
		public const int M_PATCH_NUMBER = 3;

		/// <summary>
		/// Both strings repeat the four numeric constants, joined by dots or underscores. Changing
		/// any number means editing these two strings to match.
		/// </summary>
		public const string M_VERSION_STRING = "22.5.11436.3";
		public const string M_VERSION_STRING_WITH_UNDERSCORES = "22_5_11436_3";

		public const string M_VERSION_INFO_COMMENTS = "";
		public const string M_VERSION_INFO_COMPANY_NAME = "M-Files Corporation";
		public const string M_VERSION_INFO_LEGAL_COPYRIGHT = "Copyright M-Files Corporation";
		public const string M_VERSION_INFO_LEGAL_TRADEMARKS = "M-Files is a registered trademark of M-Files Corporation.";
		public const string M_VERSION_INFO_PRIVATE_BUILD = "";
		public const string M_VERSION_INFO_PRODUCT_NAME = "M-Files";
		public const string M_VERSION_INFO_SPECIAL_BUILD = "";
	}

}
