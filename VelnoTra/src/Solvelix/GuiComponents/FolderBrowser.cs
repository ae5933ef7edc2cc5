/*
 * A user control showing a lazily loaded tree of drives and folders, all obtained through a
 * RemoteTypes object rather than the local file system. On Load, PopulateDrives adds one node per
 * drive that passes the Show* filters, each with a placeholder child so the tree draws an expand
 * glyph. BeforeExpand swaps a node's children for the directories ListDirs returns for its
 * FullPath, BeforeSelect may put a placeholder back on a childless node, and AfterSelect raises
 * DirectoryChanged with the node's path. RemoteIO must be set before the control loads, or no
 * drives appear.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.GuiComponents
{
	public class FolderBrowser : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView directorylistTreeView;
		private System.Windows.Forms.ImageList imageList1;

		public FolderBrowser()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FolderBrowser));
			this.directorylistTreeView = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(components);
			this.SuspendLayout();
			// 
			// directorylistTreeView
			// 
			this.directorylistTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.directorylistTreeView.ImageList = this.imageList1;
			this.directorylistTreeView.Location = new System.Drawing.Point(0, 0);
			this.directorylistTreeView.Name = "directorylistTreeView";
			this.directorylistTreeView.Size = new System.Drawing.Size(240, 184);
			this.directorylistTreeView.TabIndex = 5;
			this.directorylistTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.directorylistTreeView_AfterSelect);
			this.directorylistTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.directorylistTreeView_BeforeSelect);
			this.directorylistTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.directorylistTreeView_BeforeExpand);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// FolderBrowser
			// 
			this.Controls.Add(this.directorylistTreeView);
			this.Name = "FolderBrowser";
			this.Size = new System.Drawing.Size(240, 184);
			this.Load += new System.EventHandler(this.FolderBrowser_Load);
			this.ResumeLayout(false);
		}
		#endregion

		#region Public Events
		/// <summary>
		/// Raised after each selection with the node's FullPath, which the TreeView builds by
		/// joining the drive name and folder names with its PathSeparator.
		/// </summary>
		public event EventHandler<DirectoryChangedEventArgs> DirectoryChanged;
		private void OnDirectoryChanged(string directory)
		{
			// With no subscribers the event is null, so nothing is raised.
			if(DirectoryChanged != null)
				DirectoryChanged(this, new DirectoryChangedEventArgs(directory));
		}
		#endregion Public Events
		#region Public Properties
		/// <summary>
		/// Supplies drives, directory lists and directory counts; while null, the tree stays empty
		/// and expanding a node leaves it with no children.
		/// </summary>
		public RemoteTypes RemoteIO
		{
			get { return remoteIO; }
			set	{ remoteIO = value;}
		}

		/// <summary>
		/// The Show* flags are read only by PopulateDrives at Load, so changing them afterwards
		/// does not alter drives already listed.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		public bool ShowFloppy
		{
			get	{ return showFloppy; }
			set { showFloppy = value; }

		}
		[System.ComponentModel.DefaultValue(true)]
		public bool ShowRemovable
		{
			get { return showRemovable; }
			set { this.showRemovable = value; }
		}
		[System.ComponentModel.DefaultValue(true)]
		public bool ShowLocal
		{
			get	{ return showLocal;	}
			set	{ showLocal = value; }

		}
		[System.ComponentModel.DefaultValue(true)]
		public bool ShowNetwork
		{
			get { return showNetwork; }
			set	{ showNetwork = value; }
		}
		[System.ComponentModel.DefaultValue(true)]
		public bool ShowOptical
		{
			get	{ return showOptical; }
			set { showOptical = value; }
		}
		#endregion Public Properties
		#region Private Properties
		private	Solvelix.Products.VelnoTra.Settings.RemoteTypes remoteIO;
		/// <summary>
		/// Text of the placeholder child that gives an unexpanded node its expand glyph;
		/// ContainsFakeDir recognises it purely by this text.
		/// </summary>
		private string fakeDirString = "Fake Directory That Should Never Ever Exist But That Is Ok Because I'm Bored And What Not";
		private bool showFloppy = true;
		private bool showRemovable = true;
		private bool showLocal = true;
		private bool showNetwork = true;
		private bool showOptical = true;
		#endregion Private Properties

		#region Private Methods
		/// <summary>
		/// Drive types outside the five cases fall through to true and are always shown.
		/// </summary>
		private bool ShouldShowDrive(Solvelix.Products.VelnoTra.Settings.RemoteTypes.DriveType type)
		{
			switch (type)
			{
			case Solvelix.Products.VelnoTra.Settings.RemoteTypes.DriveType.Floppy:
				return showFloppy;
			case Solvelix.Products.VelnoTra.Settings.RemoteTypes.DriveType.Removable:
				return showRemovable;
			case Solvelix.Products.VelnoTra.Settings.RemoteTypes.DriveType.Local:
				return showLocal;
			case Solvelix.Products.VelnoTra.Settings.RemoteTypes.DriveType.CdRom:
                return showOptical;
            case Solvelix.Products.VelnoTra.Settings.RemoteTypes.DriveType.Network:
				return showNetwork;
			}
			return true;
		}
		/// <summary>
		/// Each value is an index into imageList1, so the order must match the images stored in its
		/// embedded image stream.
		/// </summary>
		private enum Images
		{
			MyComputer = 0,
			Floppy = 1,
			Local = 2,
			CD = 3,
			Network = 4,
			Folder = 5,
			FolderOpen = 6,
            Removable = 7
		}
		
		void PopulateDrives()
		{
			TreeNode drive;

			// Reassigned in every branch of the switch below, so one drive's icon never carries
			// over to the next.
			FolderBrowser.Images image = Images.Folder;
            Solvelix.Products.VelnoTra.Settings.RemoteTypes.DriveInfo[] drives = null;
            if (remoteIO != null)
            {
                drives = remoteIO.GetDrives();
                // A null result from GetDrives leaves the tree with no drive nodes.
                if (drives != null)
                {

                    TreeNodeCollection nodes = directorylistTreeView.Nodes;

                    foreach (Solvelix.Products.VelnoTra.Settings.RemoteTypes.DriveInfo info in drives)
                    {
                        switch (info.DriveType)
                        {
                            case Solvelix.Products.VelnoTra.Settings.RemoteTypes.DriveType.Removable:
                                image = Images.Removable;
                                break;
                            case Solvelix.Products.VelnoTra.Settings.RemoteTypes.DriveType.Floppy:
                                image = Images.Floppy;
                                break;
                            case Solvelix.Products.VelnoTra.Settings.RemoteTypes.DriveType.Local:
                                image = Images.Local;
                                break;
                            case Solvelix.Products.VelnoTra.Settings.RemoteTypes.DriveType.CdRom:
                                image = Images.CD;
                                break;
                            case Solvelix.Products.VelnoTra.Settings.RemoteTypes.DriveType.Network:
                                image = Images.Network;
                                break;
                            default:
                                image = Images.Folder;
                                break;
                        }
                        if (ShouldShowDrive(info.DriveType))
                        {
                            // The same index is used for the normal and selected image, so a
                            // drive's icon does not change when it is selected.
                            drive = new TreeNode(info.Name, (int)image, (int)image);

                            // Placeholder only; BeforeExpand clears it and loads the real folders
                            // the first time the drive is expanded.
                            drive.Nodes.Add(new TreeNode(fakeDirString));

                            nodes.Add(drive);
                        }
                    }
                }
            }
		}
		/// <summary>
		/// Appends a backslash only when one is missing, e.g. "C:" becomes "C:\" while "C:\" is
		/// returned unchanged; a null argument throws.
		/// </summary>
		private static string VerifyDirectory(string dir)
		{
			if(!dir.EndsWith("\\", StringComparison.Ordinal))
				return dir + "\\";
			return dir;

		}

		/// <summary>
		/// Wraps the blocking remote calls in BeforeExpand so the user sees a wait cursor while
		/// folders are fetched.
		/// </summary>
		private static void SetBusyCursor(bool busy)
		{
			if(busy)
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			else
				System.Windows.Forms.Cursor.Current = Cursors.Default;
		}
		#endregion Private Methods

		#region TreeView EventHandlers
		private void directorylistTreeView_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// Read before the children are cleared; this path is what ListDirs receives, e.g.
			// "C:\Data" for folder Data under drive node "C:".
			string fullFolderName = e.Node.FullPath;
			SetBusyCursor(true);
			// Clearing removes the placeholder and any earlier results, so every expansion fetches
			// the listing again.
			e.Node.Nodes.Clear();
			TreeNode node;

            string[] dirs = null;
            if (remoteIO != null)
            {
                dirs = remoteIO.ListDirs(fullFolderName);
            }
			if (dirs != null)
			{
				foreach(string s in dirs)
				{
					// Parent-directory entries are dropped so the tree cannot loop back upward;
					// other names, including ".", are added as they come.
					if(s != "..")
					{
						node = new TreeNode(s, (int)Images.Folder, (int)Images.Folder);
						e.Node.Nodes.Add(node);
					}
				}
			}
			SetBusyCursor(false);
		}

		private void directorylistTreeView_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
            // if this node doesn't have child nodes then check and see if
			// it has child dirs - if it does - add the fake node back.

			if(e.Node.Nodes.Count == 0)
			{
				int dirCount = 0;
                if (remoteIO != null)
                {
                    // Only nodes with no children reach here, such as folders that were expanded
                    // and found empty.
                    dirCount = remoteIO.GetDirCount(e.Node.FullPath);
                }

                // With a zero count the node's collection is empty, so ContainsFakeDir finds
                // nothing and the node is left childless.
                if (dirCount == 0)
                {
                    // see if there is already a fake node

                    if (!ContainsFakeDir(e.Node.Nodes))
                        return;

                    e.Node.Nodes.Add(new TreeNode(fakeDirString));
                }
                else
                {
                    // A placeholder is added so the node shows an expand glyph and BeforeExpand
                    // will load its folders.
                    e.Node.Nodes.Add(new TreeNode(fakeDirString));
                }		
			}
		}
		
		private void directorylistTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			OnDirectoryChanged(e.Node.FullPath);
		}
		#endregion TreeView EventHandlers

		/// <summary>
		/// Matches by text alone, so a real folder whose name equals the placeholder text would
		/// also count.
		/// </summary>
		private bool ContainsFakeDir(TreeNodeCollection nodes)
		{
			foreach(TreeNode node in nodes)
			{
				if(node.Text == fakeDirString)
					return true;

			}
			return false;
		}

		private void FolderBrowser_Load(object sender, System.EventArgs e)
		{
			// Drives are loaded once here; the Show* filters and RemoteIO must already hold their
			// final values.
			PopulateDrives();
		}
	}
}
