using System;
using System.ServiceProcess;
using System.Runtime.InteropServices;

namespace Solvelix.Products.VelnoTra
{
	public static class DtuDetect
	{
		#region DLL Imports

		/// <summary>
		/// With ExactSpelling, each entry point is looked up by exactly this name, with no A or W
		/// suffix variant tried.
		/// </summary>
		[DllImport("GarleRioDetection.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		[return:MarshalAs(UnmanagedType.I8)]
		public static extern Int64    GARLERIO_DEVICE_GetDeviceSerial( [In] Int32 deviceIndex);
		[DllImport("GarleRioDetection.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern Int32    GARLERIO_DEVICE_GetDtuDeviceCount();
		[DllImport("GarleRioDetection.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern Int32    GARLERIO_DEVICE_GetDeviceCount();
		[DllImport("GarleRioDetection.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern Int32    GARLERIO_DEVICE_GetDeviceType([In] Int32 deviceIndex);
		/// <summary>
		/// The bool return is marshaled as a 4-byte Win32 BOOL by default.
		/// </summary>
		[DllImport("GarleRioDetection.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool     GARLERIO_DEVICE_Initialize();
		/// <summary>
		/// The marshaler copies the returned ANSI text into a managed string and then frees the
		/// native pointer with CoTaskMemFree.
		/// </summary>
		[DllImport("GarleRioDetection.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		[return:MarshalAs(UnmanagedType.LPStr)]
		public static extern string   GARLERIO_DEVICE_GetDeviceInfo([In] Int32 CardIndex,[In][MarshalAs(UnmanagedType.LPStr)]string returnBuffer, [In] Int32 length);

		#endregion
	}
}
