/*
 * Tests PtFileTreeView against a temporary folder holding a .pt file, a .txt file, and a subfolder
 * with an empty folder and another .pt file. xUnit creates a new instance for each test. The
 * constructor therefore builds the folder, shows the form and sets RootDirectory, and Dispose
 * closes the form and deletes the folder. The tests cover node order and images, selection by
 * relative path, rebuilding when a file appears, and folder image switching.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PtSim.Controls;
using Xunit;

namespace PtSim.Tests
{
    // Hosts the real control in a shown form; run under Xvfb where there is no display.
    public class PtFileTreeViewTests : IDisposable
    {
        /// <summary>
        /// The random name gives every test its own folder, so tests never see each other's files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "PtSimTests-" + Guid.NewGuid().ToString("N"));
        private readonly Form form = new Form();
        private readonly PtFileTreeView tree = new PtFileTreeView { Dock = DockStyle.Fill };

        public PtFileTreeViewTests()
        {
            Directory.CreateDirectory(Path.Combine(this.root, "sub", "deep"));
            File.WriteAllText(Path.Combine(this.root, "a.pt"), "");
            File.WriteAllText(Path.Combine(this.root, "notes.txt"), "");
            File.WriteAllText(Path.Combine(this.root, "sub", "b.pt"), "");
            this.form.Controls.Add(this.tree);
            this.form.Show();
            this.tree.RootDirectory = this.root;
        }

        public void Dispose()
        {
            this.form.Dispose();
            // The recursive delete also removes files that a test writes during its run.
            Directory.Delete(this.root, true);
        }

        /// <summary>
        /// Pumps Windows Forms messages so that queued updates can reach the control. After ten
        /// seconds it returns without failing, leaving the following assertion to report the
        /// problem.
        /// </summary>
        private static void WaitUntil(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while(!condition() && watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                Application.DoEvents();
            }
        }

        private static string[] Names(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

        [Fact]
        public void ShowsFoldersFirstThenPtFilesWithoutExtension()
        {
            TreeNodeCollection top = this.tree.Nodes;
            // Folders come before files, notes.txt is omitted, and a.pt is shown without its
            // extension.
            Assert.Equal(new[] { "sub", "a" }, Names(top));
            // 0 is the collapsed folder image and 2 the .pt file image; 1 is the expanded folder
            // image, as the last test shows.
            Assert.Equal(new[] { 0, 2 }, top.Cast<TreeNode>().Select(n => n.ImageIndex));

            TreeNodeCollection sub = top[0].Nodes;
            Assert.Equal(new[] { "deep", "b" }, Names(sub));
            // The empty folder "deep" still appears, but it has no child nodes.
            Assert.Empty(sub[0].Nodes);

            // A missing folder leaves an empty tree.
            this.tree.RootDirectory = Path.Combine(this.root, "missing");
            Assert.Empty(this.tree.Nodes);
        }

        [Fact]
        public void SelectedFileIsSetAndReadRelativeToTheRoot()
        {
            // The path is relative to the root and uses backslash separators.
            this.tree.SelectedFile = @"sub\b.pt";
            Assert.Equal("b", this.tree.SelectedNode.Text);
            Assert.Equal(@"sub\b.pt", this.tree.SelectedFile);

            // A path with a missing part leaves the selection as it was.
            this.tree.SelectedFile = @"missing\b.pt";
            Assert.Equal(@"sub\b.pt", this.tree.SelectedFile);

            // A folder is no .pt file.
            this.tree.SelectedNode = this.tree.Nodes[0];
            Assert.Null(this.tree.SelectedFile);
        }

        [Fact]
        public void CreatedPtFileRebuildsTreeKeepingSelection()
        {
            this.tree.SelectedFile = @"sub\b.pt";
            File.WriteAllText(Path.Combine(this.root, "sub", "d.pt"), "");
            // The rebuild follows the file creation asynchronously, so the test waits before
            // asserting.
            WaitUntil(() => Names(this.tree.Nodes[0].Nodes).Contains("d"));
            Assert.Contains("d", Names(this.tree.Nodes[0].Nodes));

            File.WriteAllText(Path.Combine(this.root, "c.pt"), "");
            WaitUntil(() => Names(this.tree.Nodes).Contains("c"));
            Assert.Contains("c", Names(this.tree.Nodes));
            // The rebuild keeps the earlier selection of sub\b.pt.
            Assert.Equal(@"sub\b.pt", this.tree.SelectedFile);
        }

        [Fact]
        public void ExpandingAndCollapsingSwitchesFolderImage()
        {
            TreeNode folder = this.tree.Nodes[0];
            folder.Expand();
            Assert.Equal(1, folder.ImageIndex);
            folder.Collapse();
            Assert.Equal(0, folder.ImageIndex);
        }
    }
}
