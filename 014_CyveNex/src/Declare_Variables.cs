/*
 * Wraps Windows HID calls behind instance methods, so a device can be opened by path, read,
 * written, queried for feature reports and closed. Declare_Variables holds device-change event
 * codes and the USB_ReportID values that pick which write call is used. HID_WinAPI forwards each
 * call to Static_HID, and HID_API builds on it with a single monitor handle, m_HID_Handle. HID_API
 * also fills a process-wide report-ID table in Static_HID the first time it is constructed. Writes
 * and feature reads each open their own short-lived handle by device path. Reads and closes go
 * through the monitor handle, which HID_CreateHandle or HID_FLUSH_DATA must set first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

using CommonExt;
using ThirdPartyTools;

namespace CyveNex
{
	public class Declare_Variables
	{
		#region Constant Variable Setting
		/// <summary>
		/// Event codes as delivered in the wParam of a WM_DEVICECHANGE message; nothing in this
		/// document switches on them.
		/// </summary>
		public enum DeviceEvent
		{
			DBT_CONFIGCHANGECANCELED   = 0x0019,							// A request to change the current configuration (dock or undock) has been canceled.
			DBT_CONFIGCHANGED          = 0x0018,							// The current configuration has changed, due to a dock or undock.
			DBT_CUSTOMEVENT            = 0x8006,							// A custom event has occurred.
			DBT_DEVICE_ARRIVAL         = 0x8000,							// A device or piece of media has been inserted and is now available.
			DBT_DEVICE_QUERY_REMOVE    = 0x8001,							// Permission is requested to remove a device or piece of media. 
																			// Any application can deny this request and cancel the removal.
			DBT_DEVICE_QUERY_REMOVE_FAILED = 0x8002,						// A request to remove a device or piece of media has been canceled.
			DBT_DEVICE_REMOVE_PENDING  = 0x8003,							// A device or piece of media is about to be removed. Cannot be denied.
			DBT_DEVICE_REMOVE_COMPLETE = 0x8004,							// A device or piece of media has been removed.
			DBT_DEVICE_TYPE_SPECIFIC   = 0x8005,							// A device-specific event has occurred.
			DBT_DEVNODES_CHANGED       = 0x0007,							// A device has been added to or removed from the system.
			DBT_QUERYCHANGECONFIG      = 0x0017,							// Permission is requested to change the current configuration (dock or undock).
			DBT_USERDEFINED            = 0xFFFF,							// The meaning of this message is user-defined.
		}
		/// <summary>
		/// HID_WriteData switches on this value: 0x00 goes to WriteFile, 0x03 to
		/// HidD_SetOutputReport, and 0x04 or any other value to HidD_SetFeature.
		/// </summary>
		public enum USB_ReportID
		{
			HID_Default         = 0x00,										// Sent by WriteFile.
			HID_SetOutputReport = 0x03,										// Sent by HidD_SetOutputReport.
			HID_SetFeature      = 0x04,										// Sent by HidD_SetFeature.
		}
		#endregion
	}
	/// <summary>
	/// Each method forwards its arguments unchanged to the matching Static_HID call and returns
	/// that call's Boolean result, so failure details come from GetLastError afterwards.
	/// </summary>
	public class HID_WinAPI : Declare_Variables
	{
		public Boolean HIDD_Get_Feature(IntPtr HidDeviceObject, [Out] byte[] ReportBuffer, Int32 ReportBufferLength)
		{
			return Static_HID.HidD_GetFeature(HidDeviceObject, ReportBuffer, ReportBufferLength);
		}
		public Boolean HIDD_Set_Feature(IntPtr HidDeviceObject, byte[] ReportBuffer, Int32 ReportBufferLength)
		{
			return Static_HID.HidD_SetFeature(HidDeviceObject, ReportBuffer, ReportBufferLength);
		}
		public Boolean HIDD_Set_OutputReport(IntPtr HidDeviceObject, byte[] ReportBuffer, Int32 ReportBufferLength)
		{
			return Static_HID.HidD_SetOutputReport(HidDeviceObject, ReportBuffer, ReportBufferLength);
		}
		/// <summary>
		/// The OVERLAPPED structure is passed by ref, so the callee can update the caller's copy.
		/// </summary>
		public Boolean Read_File(IntPtr HidDeviceObject, [Out] byte[] buffer, Int32 numberOfBytesToRead, out Int32 numberOfBytesRead, ref OVERLAPPED flag)
		{
			return Static_HID.thReadFile(HidDeviceObject, buffer, numberOfBytesToRead, out numberOfBytesRead, ref flag);
		}
		public Boolean Write_File(IntPtr HidDeviceObject, byte[] lpBuffer, Int32 nNumberOfBytesToWrite, out Int32 lpNumberOfBytesWritten, IntPtr lpOverlapped)
		{
			return Static_HID.WriteFile(HidDeviceObject, lpBuffer, nNumberOfBytesToWrite, out lpNumberOfBytesWritten, lpOverlapped);
		}
	}
	public class HID_API : HID_WinAPI
	{
		#region Parameters Declare.
		/// <summary>
		/// Shared monitor handle; IntPtr.Zero means closed. HID_CreateHandle and HID_FLUSH_DATA
		/// overwrite it, and Close_USBMonitor resets it.
		/// </summary>
		IntPtr m_HID_Handle = IntPtr.Zero;

		public IntPtr HID_Handle
		{
			get
			{
				return m_HID_Handle;
			}
		}
		#endregion

		/// <summary>
		/// Serialises the cancel-and-close sequence in Close_USBMonitor so two callers don't tear
		/// down a handle at the same time.
		/// </summary>
		readonly Object _lock = new Object();
		public HID_API()
		{
			// The table is static and built once, by the first HID_API made while it is null, with
			// one DEV_FEATURE_DESCRIPT per REPORT_ID value. The name has its underscores removed,
			// so REPORT_ID_2 becomes "REPORTID2". Each comma-separated description entry
			// containing "I2C" or "HID" sets the matching buffer size from the text after its
			// first colon. If TryParse fails, the size becomes 0, and an entry with no colon makes
			// Split(':')[1] throw.
			if(Static_HID.m_Report_ID == null)
			{
				Static_HID.m_Report_ID = new Dictionary<REPORT_ID, DEV_FEATURE_DESCRIPT>();
				foreach(REPORT_ID enID in (REPORT_ID[])Enum.GetValues(typeof(REPORT_ID)))
				{
					DEV_FEATURE_DESCRIPT   _DevFeatDesc = new DEV_FEATURE_DESCRIPT();
					_DevFeatDesc.strReport_ID = Enum.GetName(typeof(REPORT_ID), enID).Replace("_", "");
					foreach(String strI in enID.DescArr(','))
					{
						if(strI.Contains("I2C"))
						{
							int.TryParse(strI.Split(':')[1], out _DevFeatDesc.I2C_Buff_Size);
						}
						else if(strI.Contains("HID"))
						{
							int.TryParse(strI.Split(':')[1], out _DevFeatDesc.HID_Buff_Size);
						}
					}
					Static_HID.m_Report_ID.Add(enID, _DevFeatDesc);
				}
			}
		}
		/// <summary>
		/// 切換Touch IC並且對所有相關變數進行重新賦值.
		/// </summary>
		public void Change_Vid(int idev)
		{
			// Overwrites slot idev of the main device list with the first entry of the newly found
			// device list.
			StaticVar.lsMain_USBDevInfo[idev] = Static_HID.m_New_USBDevInfo[0];
		}
		#region HID Function.
		/// <summary>
		/// Returns whether m_HID_Handle is still set. When a handle was open, the field is cleared
		/// before the close, so the result is false on both the normal and the catch path.
		/// </summary>
		public Boolean Close_USBMonitor()
		{
			if(m_HID_Handle != IntPtr.Zero)
			{
				try
				{
					Action build_close = null;					
					// The handle is moved to a local and the field is zeroed first, so other code
					// sees the monitor as closed while the slower cancel and close run on the
					// copy.
					IntPtr ptrWaitDisconnecting = m_HID_Handle;
					m_HID_Handle = IntPtr.Zero;
					//Start blocking code.
					Boolean lockTaken = false;
					try
					{
						Monitor.Enter(_lock, ref lockTaken);
						//Cancelling all pending I/O operations.
						Static_HID.CancelIoEx(ptrWaitDisconnecting, IntPtr.Zero);
						if(build_close == null)
						{
							build_close = delegate
							{
								Static_HID.CloseHandle(ptrWaitDisconnecting);
							};
						}
						// CloseHandle runs on a task and the caller waits at most 2000 ms, so a
						// slow close can't hold the lock for longer than that; if the wait times
						// out, the task carries on by itself.
						Task close_pool = new Task(build_close);
						close_pool.Start();
						close_pool.Wait(2000);
					}
					finally
					{
						if(lockTaken)
						{
							Monitor.Exit(_lock);
						}
					}
					//End blocking code.
				}
				catch
				{
					m_HID_Handle = IntPtr.Zero;
					return m_HID_Handle != IntPtr.Zero;
				}
			}
			return m_HID_Handle != IntPtr.Zero;
		}
		public Boolean HID_CreateHandle(String strDevName)
		{
			// Opens the device for reading and stores the result as the monitor handle; success
			// means the result is not INVALID_HANDLE_VALUE.
			m_HID_Handle = Static_HID.CreateFile(strDevName,						// File name.
									enFILE.GENERIC_READ,						// Read access.
									enFILE.OPEN_EXISTING,
									IntPtr.Zero,								// No security attributes.
									enFILE.OPEN_EXISTING,						// Open existing file.
									enFILE.FILE_ATTRIBUTE_NORMAL,				// Normal file.
									IntPtr.Zero);								// No template file.
			return m_HID_Handle != Static_HID.INVALID_HANDLE_VALUE;
		}
		public Boolean HID_FLUSH_DATA(String strDevName)
		{
			// Reopens the device with FILE_FLAG_OVERLAPPED, replacing m_HID_Handle without closing
			// the old value. A zero handle counts as success without flushing; otherwise the
			// result is HidD_FlushQueue's.
			m_HID_Handle = Static_HID.CreateFile(strDevName,						// File name.
									(enFILE.FILE_FLAG_OVERLAPPED | enFILE.GENERIC_READ),// Read access.
									enFILE.OPEN_EXISTING,
									IntPtr.Zero,								// No security attributes.
									enFILE.OPEN_EXISTING,						// Open existing file.
									(enFILE.FILE_ATTRIBUTE_NORMAL | enFILE.FILE_FLAG_OVERLAPPED), // Normal file.
									IntPtr.Zero);								// No template file.
			return m_HID_Handle == IntPtr.Zero ? true : Static_HID.HidD_FlushQueue(m_HID_Handle);
		}
		/// <summary>
		/// Reads one 64-byte input report from m_HID_Handle, so the monitor must be open. pBuffer
		/// always receives the buffer, even when the read failed, so callers must check the return
		/// value.
		/// </summary>
		public Boolean HID_MonitorRead(out byte[] pBuffer, ref Boolean bUSBMonitor_Opened)
		{ // 獲取回傳訊息.
			Int32 uValue = 0;
			OVERLAPPED flag = new OVERLAPPED();
			byte[] in_buf = new byte[64];
			Int16 in_buf_len = (Int16)in_buf.Length;
			Boolean is_read_flag = Read_File(m_HID_Handle,
				in_buf,															// A buffer to hold the unit's response.
				in_buf_len,														// The read buffer size.
				out uValue,														// The number of bytes read.
				ref flag);														// An "overlapped" structure.

			if(!is_read_flag)
			{
				// When the device is gone (1167), the monitor is closed and the caller's open flag
				// takes Close_USBMonitor's result, which is false there.
				if(Static_HID.GetLastError() == 1167u)						// ERROR_DEVICE_NOT_CONNECTED
				{
					bUSBMonitor_Opened = Close_USBMonitor();//關閉USBMonitor的Handle (m_USBMonitor_Handle).
				}
			}
			pBuffer = in_buf;
			return is_read_flag;
		}
		/// <summary>
		/// Opens a write handle by path for this call only, lets ReAssignOutputBuf pick the report
		/// type and build a padded buffer, sends it, and closes the handle. A null buffer or a
		/// failed open returns false before anything is sent.
		/// </summary>
		public Boolean HID_WriteData(USBHID_DATA _in, byte[] pBuffer, Boolean bBlockMode)
		{
			Boolean isOK = true;
			String strDevPath = _in.strDevPath;
			Int32 nWrite_Size = 0;

			if(pBuffer == null)
				return false;
			IntPtr WriteHandle = Static_HID.CreateFile(strDevPath,						        // File name.
										enFILE.FILE_FLAG_OVERLAPPED,					        // I/O overlappe 專門寫資料進去.
                                        enFILE.OPEN_EXISTING,
										IntPtr.Zero,								            // No security attributes.
										enFILE.OPEN_EXISTING,						            // Open existing file.
										enFILE.FILE_ATTRIBUTE_NORMAL,				            // Normal file.
										IntPtr.Zero);								            // No template file.
			if(WriteHandle == Static_HID.INVALID_HANDLE_VALUE)
			{
				CommonFlowLog.tp_err(null, $"GetLastError = {Static_HID.GetLastError()}\n");
				return false;
			}

			DEV_INTERFACE_TYPE HID_Type = _in.stuDeviceType;
			Int32 uLen = pBuffer.Length;
			// This starting value is always replaced, because ReAssignOutputBuf sets the report
			// type from the buffer length.
			USB_ReportID HID_ReportID = USB_ReportID.HID_SetOutputReport;
			byte[] input_data = ReAssignOutputBuf(HID_Type, pBuffer, ref HID_ReportID);
			// -------------------------------------------------------------------------
			switch(HID_ReportID)
			{
				case USB_ReportID.HID_Default:
					// A short write counts as a failure: WriteFile must report exactly uLen bytes
					// written.
					isOK = Write_File(WriteHandle,
						pBuffer,
						uLen,
						out nWrite_Size,
						IntPtr.Zero);
					if(nWrite_Size != uLen)
						isOK = false;
					break;
				case USB_ReportID.HID_SetOutputReport:
					{
						// This branch sends the caller's pBuffer as given rather than the rebuilt
						// buffer, so its byte 0 must already hold the report ID.
						isOK = HIDD_Set_OutputReport(WriteHandle,
							pBuffer,
							uLen);//Byte 0 already holds the Report ID.
						break;
					}
				case USB_ReportID.HID_SetFeature:
					{
						// Feature reports send the rebuilt buffer at the length taken from the
						// report-ID description, not the caller's length.
						isOK = HIDD_Set_Feature(WriteHandle,
							input_data,
							input_data.Length);
						break;
					}
				default:
					{
						isOK = HIDD_Set_Feature(WriteHandle,
							input_data,
							input_data.Length);
						break;
					}
			}
			// -------------------------------------------------------------------------
			if(WriteHandle != Static_HID.INVALID_HANDLE_VALUE)
			{
				Static_HID.CloseHandle(WriteHandle);
			}
			return isOK;
		}
		/// <summary>
		/// The caller's buffer sets the request length, and its first byte goes to HidD_GetFeature
		/// as the report ID. On success, the same array holds the returned report. The handle is
		/// closed before the error is checked.
		/// </summary>
		public Boolean USB_GetFeature(USBHID_DATA _in, ref byte[] pBuffer, ref Boolean bUSBMonitor_Opened)
		{
			IntPtr pWriteHandle = Static_HID.CreateFile(_in.strDevPath,				// File name.
									enFILE.GENERIC_READ,					// Read access.
									enFILE.OPEN_EXISTING,
									IntPtr.Zero,							// No security attributes.
									enFILE.OPEN_EXISTING,					// Open existing file.
									enFILE.FILE_ATTRIBUTE_NORMAL,			// Normal file.
									IntPtr.Zero);							// No template file.

			Boolean isGet_OK = HIDD_Get_Feature(pWriteHandle,
												pBuffer,
												pBuffer.Length);
			Static_HID.CloseHandle(pWriteHandle);
			if(!isGet_OK)
			{
				// As in HID_MonitorRead, a disconnected device closes the monitor and clears the
				// caller's open flag.
				if(Static_HID.GetLastError() == 1167u)						// ERROR_DEVICE_NOT_CONNECTED
				{
					bUSBMonitor_Opened = Close_USBMonitor();//關閉USBMonitor的Handle (m_USBMonitor_Handle).
				}
				isGet_OK = false;
			}
			return isGet_OK;
		}

		/// <summary>
		/// Chooses the report type and output buffer from the input length and interface type. A
		/// length that fits in NumberInRange(64, 64) selects SetOutputReport; any other length
		/// selects SetFeature. Any length outside every branch below returns a zeroed 64-byte
		/// array.
		/// </summary>
		private byte[] ReAssignOutputBuf(DEV_INTERFACE_TYPE HID_Type, byte[] pBuffer, ref USB_ReportID HID_SendType)
		{
			byte[] output_data = new byte[64];
			HID_SendType = pBuffer.Length.NumberInRange(64, 64) ? USB_ReportID.HID_SetOutputReport : USB_ReportID.HID_SetFeature;

			if(HID_Type == DEV_INTERFACE_TYPE.I2C)
			{
				// A 100-byte I2C buffer is copied as is, and no report ID is written into byte 0.
				if(pBuffer.Length == 100)
				{
					output_data = new byte[pBuffer.Length];
					Array.Copy(pBuffer, output_data, pBuffer.Length);
				}
				else if(pBuffer.Length.NumberInRange(0, 33))
				{
					// Example: a 20-byte I2C buffer is copied into a buffer sized by the number
					// after the colon in REPORT_ID_2's first description entry, then byte 0 is
					// overwritten with REPORT_ID_2. Array.Copy throws if that size is smaller than
					// the input.
					String[] _target = REPORT_ID.REPORT_ID_2.DescArr(',');
					int nBufLen = int.Parse(_target[0].Split(':')[1]);
					output_data = new byte[nBufLen];
					Array.Copy(pBuffer, output_data, pBuffer.Length);
					output_data[0] = (byte)REPORT_ID.REPORT_ID_2;
				}
				else if(pBuffer.Length.NumberInRange(65, 139))
				{
					String[] _target = REPORT_ID.REPORT_ID_3.DescArr(',');
					int nBufLen = int.Parse(_target[0].Split(':')[1]);
					output_data = new byte[nBufLen];
					Array.Copy(pBuffer, output_data, pBuffer.Length);
					output_data[0] = (byte)REPORT_ID.REPORT_ID_3;
					// Byte 1 is forced to 0xA4 unless it already holds 0xD1; the 0–33 branch above
					// leaves byte 1 as the caller set it.
					if(output_data[1] != 0xD1)
					{
						output_data[1] = 0xA4;
					}
				}
				else if(pBuffer.Length.NumberInRange(140, 273))
				{

					String[] _target = REPORT_ID.REPORT_ID_6.DescArr(',');
					int nBufLen = int.Parse(_target[0].Split(':')[1]);
					output_data = new byte[nBufLen];
					Array.Copy(pBuffer, output_data, pBuffer.Length);
					output_data[0] = (byte)REPORT_ID.REPORT_ID_6;
					if(output_data[1] != 0xD1)
					{
						output_data[1] = 0xA4;
					}
				}
				else if(pBuffer.Length.NumberInRange(274, 1089))
				{
					String[] _target = REPORT_ID.REPORT_ID_4.DescArr(',');
					int nBufLen = int.Parse(_target[0].Split(':')[1]);
					output_data = new byte[nBufLen];
					Array.Copy(pBuffer, output_data, pBuffer.Length);
					output_data[0] = (byte)REPORT_ID.REPORT_ID_4;
					if(output_data[1] != 0xD1)
					{
						output_data[1] = 0xA4;
					}
				}
				else if(pBuffer.Length.NumberInRange(1090, 2177))
				{
					String[] _target = REPORT_ID.REPORT_ID_5.DescArr(',');
					int nBufLen = int.Parse(_target[0].Split(':')[1]);
					output_data = new byte[nBufLen];
					Array.Copy(pBuffer, output_data, pBuffer.Length);
					output_data[0] = (byte)REPORT_ID.REPORT_ID_5;
					if(output_data[1] != 0xD1)
					{
						output_data[1] = 0xA4;
					}
				}
				else if(pBuffer.Length.NumberInRange(2178, 4096))
				{
					// The I2C branches use the first description entry for the size, while the
					// non-I2C branches below use the second.
					String[] _target = REPORT_ID.REPORT_ID_8.DescArr(',');
					int nBufLen = int.Parse(_target[0].Split(':')[1]);
					output_data = new byte[nBufLen];
					Array.Copy(pBuffer, output_data, pBuffer.Length);
					output_data[0] = (byte)REPORT_ID.REPORT_ID_8;
					if(output_data[1] != 0xD1)
					{
						output_data[1] = 0xA4;
					}
				}
			}
			else if(HID_SendType == USB_ReportID.HID_SetOutputReport)
			{
				// Reached for non-I2C 64-byte input: a plain copy with no report ID inserted.
				output_data = new byte[64];
				Array.Copy(pBuffer, output_data, pBuffer.Length);
			}
			else if(pBuffer.Length.NumberInRange(65, 263))
			{
				// Example: a 200-byte non-I2C buffer falls in 65–263, so it is padded to the size
				// in REPORT_ID_7's second description entry, and byte 0 becomes REPORT_ID_7.
				String[] _target = REPORT_ID.REPORT_ID_7.DescArr(',');
				int nBufLen = int.Parse(_target[1].Split(':')[1]);
				output_data = new byte[nBufLen];
				Array.Copy(pBuffer, output_data, pBuffer.Length);
				output_data[0] = (byte)REPORT_ID.REPORT_ID_7;
			}
			else if(pBuffer.Length.NumberInRange(264, 1031))
			{
				String[] _target = REPORT_ID.REPORT_ID_8.DescArr(',');
				int nBufLen = int.Parse(_target[1].Split(':')[1]);
				output_data = new byte[nBufLen];
				Array.Copy(pBuffer, output_data, pBuffer.Length);
				output_data[0] = (byte)REPORT_ID.REPORT_ID_8;
			}
			else if(pBuffer.Length.NumberInRange(1032, 2055))
			{
				String[] _target = REPORT_ID.REPORT_ID_9.DescArr(',');
				int nBufLen = int.Parse(_target[1].Split(':')[1]);
				output_data = new byte[nBufLen];
				Array.Copy(pBuffer, output_data, pBuffer.Length);
				output_data[0] = (byte)REPORT_ID.REPORT_ID_9;
			}
			else if(pBuffer.Length.NumberInRange(2056, 4103))
			{
				String[] _target = REPORT_ID.REPORT_ID_10.DescArr(',');
				int nBufLen = int.Parse(_target[1].Split(':')[1]);
				output_data = new byte[nBufLen];
				Array.Copy(pBuffer, output_data, pBuffer.Length);
				output_data[0] = (byte)REPORT_ID.REPORT_ID_10;
			}
			// HID_WriteData gets the report type through the ref parameter, and the array returned
			// here is sent only by its feature-report branches.
			return output_data;
		}
		#endregion
	}
}
