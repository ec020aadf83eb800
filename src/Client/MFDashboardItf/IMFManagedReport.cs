/*
 * Declares an IUnknown-based COM interface that a host uses to place a report view inside a parent
 * window, hand it a data source and a content URL, resize it and later tear it down.
 */
using System;
using System.Runtime.InteropServices;


namespace CyviRel.Client.MFDashboardItf
{
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid(Common.Definitions.ComGuids.UUID_STRING_IMFManagedReport)]
	public interface IMFManagedReport
	{
		void Initialize(
			IntPtr parentWindowHwnd,
			int posX,
			int posY,
			int width,
			int height,
			[In]
			IMFSSRSDataSource paramDataSource,
			[In]
			ReportLayoutHint layoutHint,
			int networkTimeoutMs,
			int renderingTimeoutMs,
			int timeoutRetryCount);

		void Uninitialize();

		/// <summary>
		/// Takes the same position and size values that Initialize received, so the view can follow
		/// its parent window.
		/// </summary>
		void NotifyResize(
			int posX,
			int posY,
			int width,
			int height);

		void SetSSRSContent(
			[In]
			string url);

		void NotifyContextChange();
	}
}
