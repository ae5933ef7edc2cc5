/*
 * Exposes the host machine's file system to remoting clients through a MarshalByRefObject whose
 * lease never expires. Most listing calls swallow errors and return null or an empty array.
 * One-argument ListFiles first creates a missing directory. GetDrives asks WMI's Win32_LogicalDisk
 * and falls back to System.IO drives when that yields nothing. The serializable DriveInfo and the
 * DriveType enum carry drive results to the caller by value.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Management;
using System.Security.Permissions;

namespace Solvelix.Products.VelnoTra.Settings {
	/// <summary>
	/// File access on the server's machine, published by the server as "RemoteIO" so that
	/// clients read and write its plans, profiles, logs and recordings.
	/// </summary>
	public class RemoteTypes : MarshalByRefObject {

		public string DefaultDir { get; set; }

	  public RemoteTypes() {

		}

		/// <summary>
		/// LinkDemand for Infrastructure limits direct callers of this override to code granted
		/// that permission.
		/// </summary>
		[ SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure ) ]
		public override object InitializeLifetimeService() {

			// Never expire this object
			return null;

		}

		/// <summary>
		/// Returns null when the directory cannot be created or enumeration throws; otherwise file
		/// paths (not subdirectories) combined with the given path.
		/// </summary>
		public String[] ListFiles(String path) {

			String[] files = null;

			if (!CheckDirectory(path)) {

				return files;

			}

			try {

				files = Directory.GetFiles(path);

			} catch { }

			return (files);

		}

	  /// <summary>
	  /// Creates a missing directory and reports whether it then exists; any creation failure gives
	  /// false instead of an exception.
	  /// </summary>
	  private bool CheckDirectory(String path) {

			if (!Directory.Exists(path)) {

				try {

					Directory.CreateDirectory(path);

					return (Directory.Exists(path));

				} catch {

					return false;

				}

			} else {

				return true;

			}

		}

		/// <summary>
		/// Unlike the overload above, this neither creates the directory nor catches errors;
		/// extension is a search pattern such as "*.xml".
		/// </summary>
		public String[] ListFiles(String path, String extension) {

			return (Directory.GetFiles(path, extension));

		}

		public void DeleteFile(String path) {

			try {

				FileInfo file = new FileInfo(path);

				// Delete throws on a read-only file, so the flag is cleared first.
				if (file.Exists && (file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {

					file.Attributes = file.Attributes & ~FileAttributes.ReadOnly;

				}

				file.Delete();

			} catch (Exception ex) {

				// Failures are shown in a message box on the host machine, not passed to the
				// caller.
				MessageBox.Show(ex.Message);

			}

		}

		public bool FileExists(String path) {

			FileInfo file = new FileInfo(path);

			return (file.Exists);

		}

		public void Move(String sourceFileName, String destFileName) {

			File.Move(sourceFileName, destFileName);

		}

		public void Create(String path) {

			// Creates or truncates the file to empty; disposing the stream at once releases the
			// handle.
			System.IO.File.Create(path).Dispose();

		}

		public DriveInfo[] GetDrives() {

			ArrayList list = new ArrayList();

			try {

				ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * From Win32_LogicalDisk ");

				ManagementObjectCollection disks = searcher.Get();

				foreach (ManagementObject disk in disks) {

					// WMI's DriveType numbers 0 to 6 equal this enum's values, so the cast maps
					// directly; Name looks like "C:".
					list.Add(new DriveInfo(disk["Name"].ToString(), (DriveType) int.Parse(disk["DriveType"].ToString())));

				}

			} catch (Exception) {


			}

			// Without WMI (Mono) the system's drives are listed instead, named as WMI names them,
			// without the trailing separator (on Linux the root "/" is the drive with no name).
			if (list.Count == 0) {

				foreach (System.IO.DriveInfo drive in System.IO.DriveInfo.GetDrives()) {

					// System.IO.DriveType uses the same numbers 0 to 6; "C:\" becomes "C:".
					list.Add(new DriveInfo(drive.Name.TrimEnd(Path.DirectorySeparatorChar), (DriveType) drive.DriveType));

				}

			}

			return (DriveInfo[]) list.ToArray(typeof(DriveInfo));

		}

		[Serializable]

		public class DriveInfo {

			public string Name { get; internal set; }

			public DriveType DriveType { get; internal set; }

		  public DriveInfo() {

				Name = "";

				DriveType = DriveType.Unknown;

			}

			public DriveInfo(string name, DriveType driveType) {

				Name = name;

				// A and B are reported as Floppy whatever type was given, with or without a
				// trailing backslash.
				if (name == "A:" || name == "B:" || name == "A:\\" || name == "B:\\") {

					DriveType = DriveType.Floppy;

					return;

				}

				DriveType = driveType;

			}

			public override string ToString() {

				return Name;

			}

		}

		public enum DriveType {

			Unknown = 0,

			NoRootDrive = 1,

			Removable = 2,

			Local = 3,

			Network = 4,

			CdRom = 5,

			RAMDrive = 6,

			/// <summary>
			/// Outside both source ranges, so only the A/B rule produces it.
			/// </summary>
			Floppy = 128

		}

		/// <summary>
		/// Returns bare names of non-hidden subdirectories; an IO or access error gives an empty
		/// array.
		/// </summary>
		public string[] ListDirs(string dir) {

			ArrayList paths = new ArrayList();

			// "C:" becomes "C:\", so DirectoryInfo means the drive root rather than that drive's
			// current directory.
			dir = VerifyDirectory(dir);

			try {

				DirectoryInfo directory = new DirectoryInfo(dir);
				DirectoryInfo[] directories = directory.GetDirectories();

				foreach (var info in directories) {

					if ((info.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden) {

						paths.Add(info.Name);

					}

				}

			} catch (IOException) {

			} catch (UnauthorizedAccessException) {

			}

			return (string[]) paths.ToArray(typeof(string));

		}

		public int GetDirCount(string dir) {

			dir = VerifyDirectory(dir);

			string[] dirs = ListDirs(dir);

			if (dirs == null) {

				return 0;

			}

			return (dirs.Length);

		}

		private string VerifyDirectory(string dir) {

			if (!dir.EndsWith(@"\")) {

				return (dir + @"\");

			}

			return dir;

		}

	}

}
