/*
 * xUnit tests pin the COM contract. They check each interface's IID, its IUnknown base and its
 * method order, the native layout of SSRSParameterInfo, that the GUID constants are unique, and
 * that the version strings agree with the version numbers.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using CyviRel.Common.Definitions;
using Xunit;


namespace CyviRel.Client.MFDashboardItf.Tests
{
	public class ContractTests
	{
		/// <summary>
		/// The method names are listed in declaration order, which is the vtable order native
		/// callers expect.
		/// </summary>
		public static TheoryData<Type, string, string[]> Interfaces = new TheoryData<Type, string, string[]>
		{
			{
				typeof(IMFManagedReport),
				ComGuids.UUID_STRING_IMFManagedReport,
				new[] { "Initialize", "Uninitialize", "NotifyResize", "SetSSRSContent", "NotifyContextChange" }
			},
			{
				typeof(IMFSSRSDataSource),
				ComGuids.UUID_STRING_IMFSSRSParamDataSource,
				new[]
				{
					"GetParameterValues", "GetParameterValues35", "GetLocalizedString", "GetReportAccessAccountDetails",
					"GetDisplayProperties", "SetDisplayProperties", "NotifyReportReady", "NotifyError", "NotifyErrorHR",
					"TriggerDatasetRefreshBasedOnURL", "QueryRefreshState"
				}
			},
		};

		[Theory]
		[MemberData(nameof(Interfaces))]
		public void InterfaceHasItsIidIUnknownBaseAndVtableOrder(Type itf, string iid, string[] methods)
		{
			Assert.Equal(Guid.Parse(iid), itf.GUID);
			Assert.Equal(ComInterfaceType.InterfaceIsIUnknown, itf.GetCustomAttribute<InterfaceTypeAttribute>().Value);
			// The interface must declare no base interfaces, so its first slot comes right after
			// IUnknown.
			Assert.Empty(itf.GetInterfaces());
			// Sorting by MetadataToken recovers declaration order. Reordering methods in the
			// source would shift their vtable slots and fail this test.
			Assert.Equal(methods, itf.GetMethods().OrderBy(m => m.MetadataToken).Select(m => m.Name));
		}

		[Fact]
		public void ParameterInfoRoundTripsThroughNativeMemory()
		{
			var info = new SSRSParameterInfo { parameterName = "Region", parametertype = SSRSParamType.String, canReceiveMultipleValues = true };
			IntPtr native = Marshal.AllocHGlobal(Marshal.SizeOf<SSRSParameterInfo>());
			try
			{
				Marshal.StructureToPtr(info, native, false);
				// The first native field must be a pointer to a UTF-16 copy of parameterName.
				Assert.Equal("Region", Marshal.PtrToStringUni(Marshal.ReadIntPtr(native)));
				Assert.Equal(info, Marshal.PtrToStructure<SSRSParameterInfo>(native));
				// DestroyStructure frees the string that StructureToPtr allocated. The finally
				// block then frees only the outer block.
				Marshal.DestroyStructure<SSRSParameterInfo>(native);
			}
			finally
			{
				Marshal.FreeHGlobal(native);
			}
		}

		[Fact]
		public void ComGuidsAreValidAndDistinct()
		{
			// Only const string fields are parsed, so a malformed GUID throws and fails the test.
			var guids = typeof(ComGuids).GetFields().Where(f => f.IsLiteral).Select(f => Guid.Parse((string)f.GetRawConstantValue())).ToList();
			Assert.NotEmpty(guids);
			Assert.Equal(guids.Count, guids.Distinct().Count());
		}

		[Fact]
		public void VersionStringsAgreeWithVersionNumbers()
		{
			var numbers = new[] { VersionInfo.M_MAJOR_VERSION, VersionInfo.M_MINOR_VERSION, VersionInfo.M_BUILD_NUMBER, VersionInfo.M_PATCH_NUMBER };
			Assert.Equal(VersionInfo.M_VERSION_STRING, string.Join(".", numbers));
			Assert.Equal(VersionInfo.M_VERSION_STRING_WITH_UNDERSCORES, string.Join("_", numbers));
		}
	}
}
