/*
 * Exposes a native device-detection library to managed code: device counts, per-index type and
 * serial queries, an initialization call and a device-information text query. The information
 * query is wrapped so callers get a managed string while unmanaged buffer handling stays inside
 * the wrapper.
 */
using System;
using System.ServiceProcess;
using System.Runtime.InteropServices;

namespace Solvelix.Products.VelnoTra
{
	public static class DtuDetect
	{
		#region DLL Imports

		[DllImport("GarleRioDetection.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		[return:MarshalAs(UnmanagedType.I8)]
		public static extern Int64    GARLERIO_DEVICE_GetDeviceSerial( [In] Int32 deviceIndex);
		[DllImport("GarleRioDetection.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern Int32    GARLERIO_DEVICE_GetDtuDeviceCount();
		[DllImport("GarleRioDetection.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern Int32    GARLERIO_DEVICE_GetDeviceCount();
		[DllImport("GarleRioDetection.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern Int32    GARLERIO_DEVICE_GetDeviceType([In] Int32 deviceIndex);
		[DllImport("GarleRioDetection.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool     GARLERIO_DEVICE_Initialize();
		/// <summary>
		/// The returned ANSI text is copied into a managed string while the native buffer it
		/// points into is still allocated.
		/// </summary>
		public static string   GARLERIO_DEVICE_GetDeviceInfo([In] Int32 CardIndex,[In][MarshalAs(UnmanagedType.LPStr)]string returnBuffer, [In] Int32 length)
		{
			// Unmanaged buffer of length bytes for the native call to fill; the finally block
			// releases it even if the call or the copy throws.
			IntPtr buffer = Marshal.AllocHGlobal(length);
			try
			{
				IntPtr result = GetDeviceInfoNative(CardIndex, buffer, length);
				// A null pointer from the native call becomes a null string, not an empty one.
				return result == IntPtr.Zero ? null : Marshal.PtrToStringAnsi(result);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}
		/// <summary>
		/// EntryPoint binds this private import to the native export that the public wrapper shares
		/// its name with.
		/// </summary>
		[DllImport("GarleRioDetection.dll", EntryPoint = "GARLERIO_DEVICE_GetDeviceInfo", ExactSpelling = true, CharSet = CharSet.Ansi)]
		private static extern IntPtr GetDeviceInfoNative([In] Int32 CardIndex, IntPtr returnBuffer, [In] Int32 length);

		#endregion
	}
}
