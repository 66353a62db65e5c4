/*
 * Shows a directory as a tree, with subfolders as folder nodes and .pt files as leaf nodes named
 * without their extension. Setting RootDirectory builds the nodes recursively and, if the
 * directory exists, points a FileSystemWatcher at it. Any change, creation, deletion or rename is
 * marshalled to the UI thread and rebuilds the whole tree, and the previously selected file is
 * selected again. SelectedFile is a path relative to the root, joined with PathSeparator and
 * ending in ".pt". Folder icons switch between open and closed as nodes expand and collapse.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace PtSim.Controls
{
    public class PtFileTreeView : TreeView
    {
        // Image indexes.
        private const int closedFolderImageIndex = 0;
        /// <summary>
        /// These indexes match the key positions 0 to 2 set on the image list in
        /// InitializeComponent.
        /// </summary>
        private const int openFolderImageIndex = 1;
        private const int ptFileImageIndex = 2;

        // Fields.
        private string _topDir;
        /// <summary>
        /// The watcher raises no events until RootDirectory is set to an existing directory.
        /// </summary>
        private readonly FileSystemWatcher _watcher = new FileSystemWatcher();
        private IContainer components;
        private ImageList imageList;

        // Constructor.
        public PtFileTreeView()
        {
            this.InitializeComponent();
            // The container disposes the watcher with the control.
            this.components.Add(this._watcher);
            // Subdirectories are included so that changes in nested folders also trigger a
            // rebuild.
            this._watcher.IncludeSubdirectories = true;
            // All four event kinds go to one handler, which rebuilds the entire tree whatever
            // changed.
            this._watcher.Changed += FilesystemWatcherHandler;
            this._watcher.Created += FilesystemWatcherHandler;
            this._watcher.Deleted += FilesystemWatcherHandler;
            this._watcher.Renamed += FilesystemWatcherHandler;
        }

        // Public properties.
        public string RootDirectory
        {
            set
            {
                this._topDir = value;
                this.BeginUpdate();
                SetNodes(this.Nodes, this._topDir);
                this.EndUpdate();

                // For a missing directory the tree is left empty and the watcher is not pointed at
                // it.
                if(Directory.Exists(this._topDir))
                {
                    this._watcher.Path = this._topDir;
                    this._watcher.EnableRaisingEvents = true;
                }
            }
        }
        public string SelectedFile
        {
            get
            {
                if(this.SelectedNode == null)
                {
                    return null;
                }
                else
                {
                    // FullPath joins node texts from the root with PathSeparator. For example,
                    // node "b" under folder "a" with the default "\" separator gives "a\b.pt".
                    // Folder nodes yield null because no file with that name exists.
                    string fileName = this.SelectedNode.FullPath + ".pt";
                    return File.Exists(Path.Combine(this._topDir, fileName)) ? fileName : null;
                }
            }
            set
            {
                if(value == null)
                {
                    return;
                }

                TreeNodeCollection nodes = this.Nodes;
                // Drops the last three characters, so "a\b.pt" becomes "a\b". The loop then
                // matches "a" and then "b" one level at a time. If any part is not found, the
                // current selection is left unchanged.
                string path = value.Substring(0, value.Length - 3);
                TreeNode selected = null;
                foreach(string part in path.Split(new[] { PathSeparator }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Node keys are the names given in SetNodes, and only the current level is
                    // searched.
                    TreeNode[] found = nodes.Find(part, false);
                    if(found.Length == 0)
                    {
                        return;
                    }
                    else
                    {
                        selected = found[0];
                        nodes = selected.Nodes;
                    }
                }
                this.SelectedNode = selected;
            }
        }

        /// <summary>
        /// Update the tree nodes
        /// </summary>
        private static void SetNodes(TreeNodeCollection nodes, string path)
        {
            // The collection is cleared first so that repeated calls replace the nodes rather than
            // appending to them.
            nodes.Clear();
            if(!Directory.Exists(path))
            {
                return;
            }

            // Folders are added before files, and each recursive call fills that folder's
            // children. Folders with no .pt files still appear.
            foreach(string dir in Directory.GetDirectories(path))
            {
                string name = Path.GetFileName(dir);
                SetNodes(nodes.Add(name, name, closedFolderImageIndex, closedFolderImageIndex).Nodes, dir);
            }
            foreach(string file in Directory.GetFiles(path, "*.pt"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                nodes.Add(name, name, ptFileImageIndex, ptFileImageIndex);
            }
        }

        #region Filesystem Watcher - detect changes to program tree

        /// <summary>
        /// FileSystem watcher has detected a change
        /// </summary>
        private void FilesystemWatcherHandler(object source, FileSystemEventArgs e)
        {
            // Watcher events arrive off the UI thread, so Invoke runs the rebuild on the control's
            // thread and waits for it to finish.
            this.Invoke(new MethodInvoker(this.UpdateNodes));
        }

        /// <summary>
        /// Rebuild the tree nodes
        /// </summary>
        private void UpdateNodes()
        {
            this.BeginUpdate();
            // The selection must be read before SetNodes clears the nodes. If the file has been
            // deleted, this is null and nothing is reselected.
            string selectedFile = this.SelectedFile;
            SetNodes(this.Nodes, this._topDir);
            this.SelectedFile = selectedFile;
            this.EndUpdate();
        }
        #endregion

        #region Set image for folder and file icons

        /// <summary>
        /// Set the correct image for closed folder
        /// </summary>
        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCollapse(e);
            // Both indexes are set so the icon stays the same whether or not the node is selected.
            e.Node.ImageIndex = e.Node.SelectedImageIndex = closedFolderImageIndex;
        }

        /// <summary>
        /// Set the correct image for open folder
        /// </summary>
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            e.Node.ImageIndex = e.Node.SelectedImageIndex = openFolderImageIndex;
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container holds both the image list and the watcher, so disposing it releases
            // both.
            if(disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PtFileTreeView));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "CloseFolder.ico");
            this.imageList.Images.SetKeyName(1, "OpenFolder.ico");
            this.imageList.Images.SetKeyName(2, "Pt.ico");
            // 
            // PtFileTreeView
            // 
            this.ImageIndex = 0;
            this.ImageList = this.imageList;
            this.LineColor = System.Drawing.Color.Black;
            this.SelectedImageIndex = 0;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
