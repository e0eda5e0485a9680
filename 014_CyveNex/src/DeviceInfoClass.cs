/*
 * Reads Windows SetupAPI registry properties for HID devices. Each enumerator first looks up the
 * "HIDClass" setup class GUID with a zero-size query and retries it if needed. It then opens a set
 * of present devices and walks them by index. Each enSPDRP property is read into a 1000-character
 * StringBuilder, and a failed read yields an empty string instead of an error. EnumerateDevices_3
 * also gets each interface's path through GetDevicePath and keys DevEmployee records by that path.
 */
namespace CyveNex;

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using CommonExt;
using static DefineFunc;
using ErrorMessage;
using static Static_HID;
using ThirdPartyTools;

/// <summary>
/// 設備資訊Class
/// </summary>
public static class DeviceInfoClass
{
	/// <summary>
	/// 列舉裝置
	/// </summary>
	public static ErrMsg.HID_ErrCodes EnumerateDevices_1(int DeviceIndex, ref Dictionary<enSPDRP, string> lst)
	{
		// s is reused across properties and is replaced with an empty builder only when a read
		// fails, so lst stores an empty string for that property.
		var s = new System.Text.StringBuilder();
		uint N = 0;

		Guid ClassGuid = Guid.Empty;
		string HID_CLASS = "HIDClass";
		SP_DEVINFO_DATA did = new SP_DEVINFO_DATA();
		// The first call passes N = 0 as the buffer size, so SetupAPI writes into N how many GUIDs
		// match the name; N == 0 means no class was found.
		bool bStatue = SetupDiClassGuidsFromName(HID_CLASS, ref ClassGuid, N, out N);

		if (N == 0)
		{
			s = new System.Text.StringBuilder("");
			return ErrMsg.HID_ErrCodes.NO_DLL;
		}

		// A failed first call with a nonzero N is retried once with N as the buffer size; a second
		// failure returns NO_DLL.
		if (!bStatue)
		{
			bStatue = SetupDiClassGuidsFromName(HID_CLASS, ref ClassGuid, N, out N);
			if (!bStatue || N == 0)
			{
				s = new System.Text.StringBuilder("");
				return ErrMsg.HID_ErrCodes.NO_DLL;
			}
		}

		IntPtr hPreInfoSet = DefineFunc.SetupDiGetClassDevs(ref ClassGuid, 0, IntPtr.Zero, DIGCF.DIGCF_PRESENT);
		// cbSize must match the native SP_DEVINFO_DATA layout, chosen by pointer size: 32 bytes in
		// a 64-bit process, 28 in a 32-bit one.
		did.cbSize = IntPtr.Size == 8 ? 32 : 28;
		did.DevInst = 0;                             // Device instance.
		did.ClassGuid = Guid.Empty;          // GUID 
		did.Reserved = IntPtr.Zero;

		if (hPreInfoSet == Static_HID.INVALID_HANDLE_VALUE)
		{
			s = new System.Text.StringBuilder("");
			return ErrMsg.HID_ErrCodes.SetupDiGetClassDevs_Fail;
		}

		// An index past the last present device fails here, and the set is destroyed before
		// returning.
		if (!SetupDiEnumDeviceInfo(hPreInfoSet, DeviceIndex, ref did))
		{
			Static_HID.SetupDiDestroyDeviceInfoList(hPreInfoSet);
			s = new System.Text.StringBuilder("");
			return ErrMsg.HID_ErrCodes.SetupDiEnumDeviceInterfaces_Fail;
		}

		foreach (var item in EnumTool.EnumToList<enSPDRP>())
		{
			s.Capacity = 1000;

			if (!SetupDiGetDeviceRegistryPropertyA(hPreInfoSet, ref did, (uint)item, 0, s, 1000, IntPtr.Zero))
			{
				s = new System.Text.StringBuilder("");
			}

			// Add throws if lst already holds the key, so the caller must pass a dictionary with
			// no enSPDRP entries.
			lst.Add(item, s.ToString());
		}

		Static_HID.SetupDiDestroyDeviceInfoList(hPreInfoSet);

		return ErrMsg.HID_ErrCodes.NO_ERROR;
	}

	/// <summary>
	/// Appends one string per device to the list of each property key in args, in device-index
	/// order, so position i in every list refers to the same device.
	/// </summary>
	public static ErrMsg.HID_ErrCodes EnumerateDevices_2(Dictionary<enSPDRP, List<string>> args)
	{
		uint N = 0;
		Guid ClassGuid = Guid.Empty;
		string HID_CLASS = "HIDClass";
		bool bStatue = SetupDiClassGuidsFromName(HID_CLASS, ref ClassGuid, N, out N);

		if (N == 0)
		{
			return ErrMsg.HID_ErrCodes.NO_DLL;
		}

		if (!bStatue)
		{
			bStatue = SetupDiClassGuidsFromName(HID_CLASS, ref ClassGuid, N, out N);
			if (!bStatue || N == 0)
			{
				return ErrMsg.HID_ErrCodes.NO_DLL;
			}
		}

		IntPtr hPreInfoSet = DefineFunc.SetupDiGetClassDevs(ref ClassGuid, 0, IntPtr.Zero, DIGCF.DIGCF_PRESENT);
		if (hPreInfoSet == Static_HID.INVALID_HANDLE_VALUE)
		{
			return ErrMsg.HID_ErrCodes.SetupDiGetClassDevs_Fail;
		}

		SP_DEVINFO_DATA deviceInfoData = new SP_DEVINFO_DATA();
		// setting the size (in bytes) of the data structure.
		deviceInfoData.cbSize = Marshal.SizeOf(deviceInfoData);
		deviceInfoData.DevInst = 0;                             // Device instance.
		deviceInfoData.ClassGuid = Guid.Empty;          // GUID 
		deviceInfoData.Reserved = IntPtr.Zero;

		// The loop stops at the first index SetupDiEnumDeviceInfo rejects, which is the end of the
		// set.
		for (int i = 0; SetupDiEnumDeviceInfo(hPreInfoSet, i, ref deviceInfoData); i++)
		{
			Console.WriteLine("dev:{0}", i);
			StringBuilder s;

			foreach (var item in args)
			{
				s = new StringBuilder("");
				s.Capacity = 1000;
				if (!SetupDiGetDeviceRegistryPropertyA(hPreInfoSet, ref deviceInfoData, (uint)item.Key, 0, s, 1000, IntPtr.Zero))
				{
					// An empty string keeps all lists the same length even when a device lacks a
					// property.
					s = new StringBuilder("");
				}

				item.Value.Add(s.ToString());
			}
		}

		Static_HID.SetupDiDestroyDeviceInfoList(hPreInfoSet);

		return ErrMsg.HID_ErrCodes.NO_ERROR;
	}

	/// <summary>
	/// 列舉裝置(3)
	/// </summary>
	public static WinErrors EnumerateDevices_3(Guid giod, List<ushort> Filter, ref Dictionary<string, DevEmployee> buff)
	{
		uint N = 0;
		Guid[] guidList = { new Guid() };

		string cHidClassName = "HIDClass";

		bool bStatue = SetupDiClassGuidsFromName(cHidClassName, ref guidList[0], N, out N);

		if (N == 0)
		{
			// Every failure in this method returns the last Win32 error, cast to WinErrors.
			return (WinErrors)Marshal.GetLastWin32Error();
		}

		if (!bStatue)
		{
			bStatue = SetupDiClassGuidsFromName(cHidClassName, ref guidList[0], N, out N);
			if (!bStatue || N == 0)
			{
				return (WinErrors)Marshal.GetLastWin32Error();
			}
		}

		// With DIGCF_DEVICEINTERFACE, giod is treated as an interface class GUID, so the set holds
		// present devices exposing that interface.
		IntPtr hPreInfoSet = DefineFunc.SetupDiGetClassDevs(
						   ref giod,
							   0,
							   IntPtr.Zero,
							   DIGCF.DIGCF_DEVICEINTERFACE | DIGCF.DIGCF_PRESENT
						   );

		if (hPreInfoSet == Static_HID.INVALID_HANDLE_VALUE)
		{
			return (WinErrors)Marshal.GetLastWin32Error();
		}

		SP_DEVINFO_DATA deviceInfoData = new SP_DEVINFO_DATA();
		// setting the size (in bytes) of the data structure.
		deviceInfoData.cbSize = Marshal.SizeOf(deviceInfoData);
		deviceInfoData.DevInst = 0;                             // Device instance.
		deviceInfoData.ClassGuid = giod;          // GUID 
		deviceInfoData.Reserved = IntPtr.Zero;

		/*gets the device interface details.*/
		for (
			int iDev = 0;
				 SetupDiEnumDeviceInfo(
					 hPreInfoSet,
						 iDev,
						 ref deviceInfoData
						  );
				 iDev++)
		{
			Console.WriteLine("iDev = {0}", iDev);

			DeviceInterfaceData deviceInterfaceData = new DeviceInterfaceData();
			deviceInterfaceData.Size = Marshal.SizeOf(deviceInterfaceData);
			deviceInterfaceData.InterfaceClassGuid = giod;
			// Get information about device interfaces.
			if (SetupDiEnumDeviceInterfaces(
								hPreInfoSet,
								0,
								ref deviceInterfaceData.InterfaceClassGuid,
								(uint)iDev,
								ref deviceInterfaceData))
			{
				if (!SetupDiEnumDeviceInterfaces(
								hPreInfoSet,
								0,
								ref deviceInterfaceData.InterfaceClassGuid,
								(uint)iDev,
								ref deviceInterfaceData))
				{
					Console.Write((WinErrors)Marshal.GetLastWin32Error());
					continue;
				}

				// A null or empty path means the detail query failed; properties are still read
				// and printed, but no record is stored.
				string? DevicePath = GetDevicePath(hPreInfoSet, ref deviceInterfaceData);

				DevEmployee? record = null;
				if (!string.IsNullOrEmpty(DevicePath))
				{
					// Only a path not yet in buff gets a new record; for a repeated path, record
					// stays null and the existing entry is left unchanged.
					if (!buff.ContainsKey(DevicePath))
					{
						record = new DevEmployee { DevicePath = DevicePath };
						buff.Add(DevicePath, record);
					}

					Console.WriteLine("{0}", DevicePath);
				}

				// 列舉資訊
				var Contents = new List<KeyValuePair<enSPDRP, string>>();
				var s = new StringBuilder("");

				foreach (var item in EnumTool.EnumToList<enSPDRP>())
				{
					s = new StringBuilder("");
					s.Capacity = 1000;
					if (!SetupDiGetDeviceRegistryPropertyA(hPreInfoSet, ref deviceInfoData, (uint)item, 0, s, 1000, IntPtr.Zero))
					{
						s = new StringBuilder("");
					}

					Contents.Add(new(item, s.ToString()));
					if (record != null)
					{
						record._SPDRP[item] = s.ToString();
					}
				}

				// s holds only the last property read by the loop above.
				Console.WriteLine("[EnumerateDevices] enSPDRP:{0}", s.ToString());
				// The indexes are positions in Contents, in EnumToList order, so enSPDRP needs at
				// least 36 members or this throws ArgumentOutOfRangeException.
				Console.WriteLine
				(
					"SPDRP_DEVICEDESC:{0}\nSPDRP_HARDWAREID:{1}\nSPDRP_DRIVER:{2}\nSPDRP_PHYSICAL_DEVICE_OBJECT_NAME:{3}\nSPDRP_LOCATION_INFORMATION{4}\nSPDRP_LOCATION_PATHS{5}\n",
					Contents[0],
					Contents[1],
					Contents[9],
					Contents[14],
					Contents[13],
					Contents[35]
				);
			}
		}

		Static_HID.SetupDiDestroyDeviceInfoList(hPreInfoSet);
		// The loop ends when SetupDiEnumDeviceInfo runs out of devices (ERROR_NO_MORE_ITEMS): a normal end.
		return WinErrors.ERROR_SUCCESS;
	}

	/// <summary>
	/// 取得裝置路徑
	/// </summary>
	public static string? GetDevicePath(IntPtr hInfoSet, ref DeviceInterfaceData oInterface)
	{
		uint uiDetailLen = 0;

		// With no buffer, this call fails and writes the required byte count into uiDetailLen.
		if (!SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, IntPtr.Zero, 0, ref uiDetailLen, IntPtr.Zero))
		{
			DeviceInterfaceDetailData oDetail = new DeviceInterfaceDetailData();

			// Size is the native header size, not the full struct: 4 + 4 = 8 on 64-bit, and 4 plus
			// one character on 32-bit (6 with 2-byte characters).
			int size = IntPtr.Size == 8 ? 4 : Marshal.SystemDefaultCharSize;

			oDetail.Size = 4 + size;

			if (SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, ref oDetail, uiDetailLen, ref uiDetailLen, IntPtr.Zero))
			{
				return oDetail.DevicePath;
			}
		}

		// Reached when the sizing call succeeds or the detail read fails.
		return null;
	}
}

/// <summary>
/// Holds one device interface's path and its registry properties; EnumerateDevices_3 fills _SPDRP
/// only for records it creates.
/// </summary>
public class DevEmployee
{
	public Dictionary<enSPDRP, string> _SPDRP = new();
	public string DevicePath = "";
}
