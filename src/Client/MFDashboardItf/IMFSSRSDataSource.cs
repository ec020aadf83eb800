/*
 * Declares the IUnknown-based COM callback interface that a report view uses to pull parameter
 * values, localized strings, account details and display settings from its host. The same
 * interface carries back readiness, error and dataset-refresh signals. The file also declares the
 * enums and sequential structs that cross the boundary with it.
 */
using System;
using System.Runtime.InteropServices;


namespace CyviRel.Client.MFDashboardItf
{
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid(Common.Definitions.ComGuids.UUID_STRING_IMFSSRSParamDataSource)]
	public interface IMFSSRSDataSource
	{
		/// <summary>
		/// Both arrays are marshaled as C-style arrays: SizeParamIndex 0 sizes the input from
		/// parameterInfoCount, and SizeParamIndex 2 sizes the output from parameterValueCount.
		/// </summary>
		void GetParameterValues(
			int parameterInfoCount,
			[In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
			SSRSParameterInfo[] parameterInfos,
			[Out]
			out int parameterValueCount,
			[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)]
			out SSRSParameterValue[] parameterValues);

		/// <summary>
		/// Same request as GetParameterValues, but the values come back in one struct whose array
		/// is always 64 elements inline, whatever parameterValueCount reports.
		/// </summary>
		void GetParameterValues35(
			int parameterInfoCount,
			[In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
			SSRSParameterInfo[] parameterInfos,
			[Out]
			out int parameterValueCount,
			[Out]
			out SSRSParameterValueFixedArray parameterValues);

		string GetLocalizedString(
			int resID);

		void GetReportAccessAccountDetails(
			[Out]
			out string username,
			[Out]
			out string domain,
			[Out]
			out string password,
			[Out]
			out bool useFormsAuthentication);

		void GetDisplayProperties(
			[Out]
			out bool defaults,
			[Out]
			out SSRSZoomMode zoomMode,
			[Out]
			out int zoomPercent,
			[Out]
			out bool paramsVisible);

		void SetDisplayProperties(
			[In]
			SSRSZoomMode zoomMode,
			[In]
			int zoomPercent,
			[In]
			bool paramsVisible);

		void NotifyReportReady();
		void NotifyError(
			[In]
			string error);
		void NotifyErrorHR(
			[In]
			Int32 error);

		/// <summary>
		/// QueryRefreshState takes the same URL and reports through isFinished whether the refresh
		/// has completed.
		/// </summary>
		void TriggerDatasetRefreshBasedOnURL(
			[In]
			string url,
			[Out]
			out bool refreshStartedOrOngoing);

		void QueryRefreshState(
			[In]
			string url,
			[Out]
			out bool isFinished);
	}


	/// <summary>
	/// Members take default values starting at 0 and cross COM as integers, so reordering them
	/// changes what native code receives.
	/// </summary>
	[ComVisible(true)]
	public enum SSRSParamType
	{
		Boolean,
		DateTime,
		Float,
		Integer,
		String,
	}

	[ComVisible(true)]
	public enum SSRSZoomMode
	{
		FullPage,
		PageWidth,
		Percent
	}

    [ComVisible(true)]
    public enum ReportLayoutHint
    {
        Portrait,
        Landcsape,
        Floating
    }

    /// <summary>
    /// Sequential layout with the Unicode charset keeps field order and passes parameterName as a
    /// wide-character string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	[ComVisible(true)]
	public struct SSRSParameterInfo
	{
		public string parameterName;
		public SSRSParamType parametertype;
		public bool canReceiveMultipleValues;
	}
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	[ComVisible(true)]
	public struct SSRSParameterValue
	{
		public bool valueSet;
		/// <summary>
		/// Marshaled as a SAFEARRAY of BSTR, so one parameter can carry several strings.
		/// </summary>
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		public string[] valueStrings;
	}
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	[ComVisible(true)]
	public struct SSRSParameterValueFixedArray
	{
		/// <summary>
		/// ByValArray with SizeConst 64 embeds exactly 64 SSRSParameterValue elements directly in
		/// the struct instead of a pointer.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
		public SSRSParameterValue[] values;
	}

}
