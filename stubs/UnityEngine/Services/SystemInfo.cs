// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's SystemInfo, written from the project's calls.
// Device and processor values are read from the machine (.NET Environment, RuntimeInformation, /proc, /etc).
// Nothing is drawn, so the graphics values are those of a null graphics device.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Rendering;

namespace UnityEngine
{
	/// <summary>
	/// Always Desktop in this stub, whatever the machine; Unity reports the kind of device the
	/// player runs on.
	/// </summary>
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum NPOTSupport { None, Restricted, Full }

	public static class SystemInfo
	{
		static string Read(string path)
		{
			try { return File.Exists(path) ? File.ReadAllText(path).Trim() : null; } catch (Exception) { return null; }
		}

		// The value of the first /proc/cpuinfo line starting with key, or null.
		static string CpuInfo(string key)
		{
			string all = Read("/proc/cpuinfo");
			if (all == null) return null;
			foreach (string line in all.Split('\n')) {
				if (line.StartsWith(key) && line.Contains(":")) return line.Substring(line.IndexOf(':') + 1).Trim();
			}
			return null;
		}

		public static string deviceModel { get { return Read("/sys/class/dmi/id/product_name") ?? RuntimeInformation.OSArchitecture + " PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string deviceUniqueIdentifier {
			get {
				string id = Read("/etc/machine-id") ?? Environment.MachineName + Environment.UserName;
				return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(id))).ToLowerInvariant();
			}
		}
		public static string operatingSystem { get { return RuntimeInformation.OSDescription + (Environment.Is64BitOperatingSystem ? " 64bit" : ""); } }
		public static string processorType { get { return CpuInfo("model name") ?? RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int processorFrequency {
			get {
				double mhz;
				return double.TryParse(CpuInfo("cpu MHz"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out mhz) ? (int)mhz : 0;
			}
		}
		/// <summary>
		/// This is the memory the .NET garbage collector counts as available, which a container
		/// limit can make smaller than the machine's RAM; Unity reports the system's memory.
		/// </summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static GraphicsDeviceType graphicsDeviceType { get { return GraphicsDeviceType.Null; } }
		public static string graphicsDeviceVendor { get { return string.Empty; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return "NULL"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static bool graphicsMultiThreaded { get { return false; } }
		public static int graphicsShaderLevel { get { return 0; } }
		/// <summary>
		/// This is a fixed figure; Unity reports the limit of the graphics device in use.
		/// </summary>
		public static int maxTextureSize { get { return 16384; } }
		public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
		public static int supportedRenderTargetCount { get { return 0; } }
		public static bool supports3DTextures { get { return false; } }
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsComputeShaders { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsInstancing { get { return false; } }
		public static bool supportsLocationService { get { return false; } }
		public static bool supportsRawShadowDepthSampling { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsRenderToCubemap { get { return false; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsSparseTextures { get { return false; } }
		public static int supportsStencil { get { return 0; } }
		public static bool supportsVibration { get { return false; } }
	}
}

namespace UnityEngine.Rendering
{
	// Only the value the stand-in's SystemInfo reports.
	public enum GraphicsDeviceType { Null = 4 }
}
