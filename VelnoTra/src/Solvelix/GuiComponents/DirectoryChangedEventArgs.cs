using System;

namespace Solvelix.GuiComponents
{
	/// <summary>
	/// Summary description for DirectoryChangedEventArgs.
	/// </summary>
	public class DirectoryChangedEventArgs : EventArgs
	{
		#region Private Member Variables

		string directory;

		#endregion Private Member Variables

		#region Public Properties

		/// <summary>
		/// Gets the directory.
		/// </summary>
		/// <value>The directory.</value>
		public string Directory
		{
			get{return directory;}
		}

		#endregion Public Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="T:DirectoryChangedEventArgs"/> class.
		/// </summary>
		/// <param name="directory">The directory.</param>
		public DirectoryChangedEventArgs(string directory)
		{
			// Stored as given with no check, so a null or empty directory reaches handlers
			// unchanged and the getter returns it as is.
			this.directory = directory;
		}

		#endregion Constructors
	}
}
