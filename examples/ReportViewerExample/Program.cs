/*
 * A console program runs the report viewer against an in-process host data source built from the
 * command line, and prints the resolved report URL instead of drawing anything. Main builds the
 * host from the Name=Value arguments, initializes the viewer with it, then hands over the URL;
 * SetSSRSContent and NotifyContextChange both call Render. Render asks the host for a value for
 * each query segment and rebuilds the URL from the answers. Initialize must run before
 * SetSSRSContent, and SetSSRSContent before NotifyContextChange, because Render reads both the
 * stored data source and the stored URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyviRel.Client.MFDashboardItf;
using CyviRel.Common.Definitions;


namespace CyviRel.Examples.ReportViewerExample
{
	public class ReportViewer : IMFManagedReport
	{
		private IMFSSRSDataSource dataSource;
		private ReportLayoutHint layoutHint;
		private string url;

		public void Initialize(IntPtr parentWindowHwnd, int posX, int posY, int width, int height, IMFSSRSDataSource paramDataSource,
			ReportLayoutHint layoutHint, int networkTimeoutMs, int renderingTimeoutMs, int timeoutRetryCount)
		{
			this.dataSource = paramDataSource;
			this.layoutHint = layoutHint;
		}

		public void Uninitialize() => this.dataSource = null;
		public void NotifyContextChange() => Render();

		public void NotifyResize(int posX, int posY, int width, int height)
		{
		}

		public void SetSSRSContent(string url)
		{
			this.url = url;
			Render();
		}

		private void Render()
		{
			// Example: "Rep?x&Region=old&Year" splits into "Rep?x", "Region=old" and "Year". The
			// segments after the first are taken as parameter names.
			string[] parts = this.url.Split('&');
			// Only the text before '=' is kept, so "old" is dropped and replaced by the host's
			// values. Every parameter is requested as a string.
			SSRSParameterInfo[] infos = parts.Skip(1).Select(part => new SSRSParameterInfo { parameterName = part.Split('=')[0], parametertype = SSRSParamType.String }).ToArray();
			this.dataSource.GetParameterValues(infos.Length, infos, out int count, out SSRSParameterValue[] values);
			// The loop relies on the host returning values in the same order as the infos. This is
			// what lets values[i] line up with infos[i] and parts[i + 1].
			for (int i = 0; i < count; i++)
			{
				// The first parameter with no value stops rendering. It is reported through
				// NotifyError, and NotifyReportReady is then never sent.
				if (!values[i].valueSet)
				{
					this.dataSource.NotifyError("No value for report parameter " + infos[i].parameterName);
					return;
				}
				// A multi-valued parameter becomes repeated pairs. With Region=North and
				// Region=South, the segment becomes "Region=North&Region=South".
				parts[i + 1] = string.Join("&", values[i].valueStrings.Select(value => infos[i].parameterName + "=" + value));
			}
			// Only zoomMode is used in the printed line; the other display properties are read but
			// ignored.
			this.dataSource.GetDisplayProperties(out bool defaults, out SSRSZoomMode zoomMode, out int zoomPercent, out bool paramsVisible);
			Console.WriteLine("Rendering " + string.Join("&", parts) + " (zoom " + zoomMode + ", layout " + this.layoutHint + ")");
			this.dataSource.NotifyReportReady();
		}
	}

	// Stands in for the M-Files desktop client, the native host that hands its IMFSSRSDataSource to the report viewer.
	public class HostDataSource : IMFSSRSDataSource
	{
		/// <summary>
		/// Repeated names collect several values in argument order. A name never given is simply
		/// absent from the lookup.
		/// </summary>
		private readonly ILookup<string, string> parameterValues;
		/// <summary>
		/// defaults stays true until SetDisplayProperties first runs.
		/// </summary>
		private (bool, SSRSZoomMode, int, bool) displayProperties = (true, SSRSZoomMode.PageWidth, 100, false);

		public HostDataSource(IEnumerable<string> nameValuePairs)
		{
			// Splitting with a limit of 2 keeps any later '=' in the value, so "F=a=b" gives "F"
			// and "a=b". An argument with no '=' gets an empty value.
			this.parameterValues = nameValuePairs.Select(pair => pair.Split('=', 2)).ToLookup(pair => pair[0], pair => pair.Length > 1 ? pair[1] : "");
		}

		public void GetParameterValues(int parameterInfoCount, SSRSParameterInfo[] parameterInfos, out int parameterValueCount, out SSRSParameterValue[] parameterValues)
		{
			parameterValues = parameterInfos.Take(parameterInfoCount)
				.Select(info => new SSRSParameterValue { valueSet = this.parameterValues.Contains(info.parameterName), valueStrings = this.parameterValues[info.parameterName].ToArray() }).ToArray();
			parameterValueCount = parameterValues.Length;
		}

		public void GetParameterValues35(int parameterInfoCount, SSRSParameterInfo[] parameterInfos, out int parameterValueCount, out SSRSParameterValueFixedArray parameterValues)
		{
			GetParameterValues(parameterInfoCount, parameterInfos, out parameterValueCount, out SSRSParameterValue[] values);
			// The fixed-size form holds 64 entries. With 3 values the count stays 3 and 61 default
			// entries pad the array; with 70 values only the first 64 are kept.
			parameterValueCount = Math.Min(parameterValueCount, 64);
			parameterValues = new SSRSParameterValueFixedArray { values = values.Concat(new SSRSParameterValue[64]).Take(64).ToArray() };
		}

		public string GetLocalizedString(int resID) => resID.ToString();

		public void GetReportAccessAccountDetails(out string username, out string domain, out string password, out bool useFormsAuthentication)
			=> (username, domain, password, useFormsAuthentication) = ("", "", "", false);

		public void GetDisplayProperties(out bool defaults, out SSRSZoomMode zoomMode, out int zoomPercent, out bool paramsVisible)
			=> (defaults, zoomMode, zoomPercent, paramsVisible) = this.displayProperties;

		public void SetDisplayProperties(SSRSZoomMode zoomMode, int zoomPercent, bool paramsVisible)
			=> this.displayProperties = (false, zoomMode, zoomPercent, paramsVisible);

		public void NotifyReportReady() => Console.WriteLine("Host: report ready");
		public void NotifyError(string error) => Console.WriteLine("Host: error: " + error);
		public void NotifyErrorHR(Int32 error) => Console.WriteLine("Host: error HRESULT 0x" + error.ToString("X8"));
		public void TriggerDatasetRefreshBasedOnURL(string url, out bool refreshStartedOrOngoing) => refreshStartedOrOngoing = false;
		public void QueryRefreshState(string url, out bool isFinished) => isFinished = true;
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			// args[0] is the report URL, and any further arguments are parameter values.
			if (args.Length == 0)
			{
				Console.Error.WriteLine("Usage: ReportViewerExample <report url> [Name=Value ...]");
				Environment.ExitCode = 1;
				return;
			}
			Console.WriteLine(VersionInfo.M_VERSION_INFO_PRODUCT_NAME + " " + VersionInfo.M_VERSION_STRING);
			IMFSSRSDataSource dataSource = new HostDataSource(args.Skip(1));
			IMFManagedReport viewer = new ReportViewer();
			// The window handle, position, size and timeouts are accepted but not used by this
			// viewer.
			viewer.Initialize(IntPtr.Zero, 0, 0, 800, 600, dataSource, ReportLayoutHint.Portrait, 30000, 60000, 2);
			viewer.NotifyResize(0, 0, 1024, 768);
			viewer.SetSSRSContent(args[0]);
			// This renders a second time with the URL already stored.
			viewer.NotifyContextChange();
			viewer.Uninitialize();
		}
	}
}
