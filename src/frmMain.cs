/*
 * Hides folders by packing each one into a password-protected zip archive in a data folder beside
 * the executable, then deleting the original folder. Locking runs LockFolder and then
 * CompressFolder, which store the folder's full path as the archive comment. LoadLockedFolders
 * lists archives by that comment, and UnlockFolder matches on it to restore the folder through
 * ExtractZipFile. Every archive operation gets its password by decrypting the setting stored under
 * c_App, so all archives depend on that one stored value. The skin, ribbon and status bar are
 * built in frmMain_Load, and the folder list is filled in frmMain_Shown only after a password
 * dialog returns OK.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System.Diagnostics;
using System.IO;
using AxXtremeSkinFramework;
using XtremeCommandBars;
using XtremeSkinFramework;

namespace FolderLockerFree
{
	/// <summary>
	/// Main window listing the locked folders.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		/// <summary>Setting KEY to assist with settings saving</summary>
		internal const string c_App = "Folder Locker Free";

		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.GroupBox grpBxFolders;
		private System.Windows.Forms.ListView lvwFolders;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private AxXtremeCommandBars.AxImageManager ImageManagerGalleryStyles;
		public AxXtremeCommandBars.AxCommandBars CommandBars;
		private System.Windows.Forms.ComboBox comboBox2;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.ToolTip toolTip1;
		public XtremeCommandBars.CommandBarGalleryItems ItemsStyles;
		public XtremeCommandBars.CommandBarGalleryItems GalleryShapeItems;
		public XtremeCommandBars.CommandBarGalleryItems GalleryColorItems;
		public XtremeCommandBars.CommandBarGalleryItems GalleryLargeColorItems;
		/// <summary>
		/// Created and attached in frmMain_Load; it is static, so every frmMain instance shares it.
		/// </summary>
		public static AxSkinFramework skinFramework;

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// GenerateTempFileName draws six values from this one generator for each archive name.
		/// </summary>
		private Random random = new Random();

		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components held in the container, such as toolTip1, are disposed only on the
			// Dispose() path, not from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.grpBxFolders = new System.Windows.Forms.GroupBox();
            this.lvwFolders = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.ImageManagerGalleryStyles = new AxXtremeCommandBars.AxImageManager();
            this.CommandBars = new AxXtremeCommandBars.AxCommandBars();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpBxFolders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ImageManagerGalleryStyles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBxFolders
            // 
            this.grpBxFolders.Controls.Add(this.lvwFolders);
            this.grpBxFolders.Controls.Add(this.comboBox2);
            this.grpBxFolders.Location = new System.Drawing.Point(16, 145);
            this.grpBxFolders.Name = "grpBxFolders";
            this.grpBxFolders.Size = new System.Drawing.Size(650, 358);
            this.grpBxFolders.TabIndex = 18;
            this.grpBxFolders.TabStop = false;
            // 
            // lvwFolders
            // 
            this.lvwFolders.AllowDrop = true;
            this.lvwFolders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvwFolders.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvwFolders.FullRowSelect = true;
            this.lvwFolders.Location = new System.Drawing.Point(17, 23);
            this.lvwFolders.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lvwFolders.MultiSelect = false;
            this.lvwFolders.Name = "lvwFolders";
            this.lvwFolders.Size = new System.Drawing.Size(619, 320);
            this.lvwFolders.TabIndex = 16;
            this.toolTip1.SetToolTip(this.lvwFolders, "Drag and Drop Folders Here");
            this.lvwFolders.UseCompatibleStateImageBehavior = false;
            this.lvwFolders.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Hidden Folders";
            this.columnHeader1.Width = 442;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Status";
            this.columnHeader2.Width = 153;
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Items.AddRange(new object[] {
            "FLV Video - 240p",
            "MP4 Video - Medium Quality (if available)",
            "FLV HQ - 360p",
            "FLV HQ - 480p (if available)",
            "MP4 Video - HD 720p (if available)",
            "MP4 Video - Full HD 1080 (if available)",
            "MP4 Video - High Resolution 4K (if available)"});
            this.comboBox2.Location = new System.Drawing.Point(65, 167);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(520, 24);
            this.comboBox2.TabIndex = 28;
            this.comboBox2.Visible = false;
            // 
            // ImageManagerGalleryStyles
            // 
            this.ImageManagerGalleryStyles.Enabled = true;
            this.ImageManagerGalleryStyles.Location = new System.Drawing.Point(61, 3);
            this.ImageManagerGalleryStyles.Name = "ImageManagerGalleryStyles";
            this.ImageManagerGalleryStyles.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ImageManagerGalleryStyles.OcxState")));
            this.ImageManagerGalleryStyles.Size = new System.Drawing.Size(24, 24);
            this.ImageManagerGalleryStyles.TabIndex = 17;
            // 
            // CommandBars
            // 
            this.CommandBars.Enabled = true;
            this.CommandBars.Location = new System.Drawing.Point(13, 3);
            this.CommandBars.Name = "CommandBars";
            this.CommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CommandBars.OcxState")));
            this.CommandBars.Size = new System.Drawing.Size(24, 24);
            this.CommandBars.TabIndex = 16;
            this.CommandBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.CommandBars_Execute);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(14, 515);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(137, 16);
            this.linkLabel1.TabIndex = 20;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "About the software";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(678, 540);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.ImageManagerGalleryStyles);
            this.Controls.Add(this.CommandBars);
            this.Controls.Add(this.grpBxFolders);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Folder Locker Free v1.1";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.grpBxFolders.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ImageManagerGalleryStyles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// This cast works only once CreateRibbonBar has added the ribbon, so frmMain_Load calls it
		/// after CreateRibbonBar.
		/// </summary>
		private RibbonBar RibbonBar()
		{
			return ((RibbonBar)(CommandBars.ActiveMenuBar));
		}

        /// <summary>
        /// Writes every file entry of the archive under outFolder, keeping each entry's relative
        /// path and creating intermediate directories as needed.
        /// </summary>
        public void ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
        {
            ZipFile zf = null;
            try
            {
                // The root is normalised to end in exactly one separator, so C:\Locked and
                // C:\Locked\ both give C:\Locked\; that separator keeps a sibling folder such as
                // C:\LockedX from passing the prefix test below.
                string baseFolder = Path.GetFullPath(outFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                FileStream fs = File.OpenRead(archiveFilenameIn);
                zf = new ZipFile(fs);
                // With an empty password the archive's password is left unset.
                if (!String.IsNullOrEmpty(password))
                {
                    zf.Password = password;     // AES encrypted entries are handled automatically
                }
 
                foreach (ZipEntry zipEntry in zf)
                {
                    // Folders are recreated only as parents of files, so an empty subfolder does
                    // not come back.
                    if (!zipEntry.IsFile)
                    {
                        continue;           // Ignore directories
                    }
                    String entryFileName = zipEntry.Name;
 
                    // Example: with outFolder C:\Locked, an entry named ..\x.txt resolves to
                    // C:\x.txt, fails the prefix test and is skipped.
                    String fullZipToPath = Path.GetFullPath(Path.Combine(outFolder, entryFileName));
                    if (!fullZipToPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;           // Entry would land outside the output folder
                    }
 
                    byte[] buffer = new byte[4096];
                    Stream zipStream = zf.GetInputStream(zipEntry);
 
                    string directoryName = Path.GetDirectoryName(fullZipToPath);
                    if (directoryName.Length > 0)
                        Directory.CreateDirectory(directoryName);
 
                    // Unzip file in buffered chunks. This is just as fast as unpacking
                    // to a buffer the full size
                    // of the file, but does not waste memory.
                    // The "using" will close the stream even if an exception occurs.
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }
            finally
            {
                // zf stays null if opening the file threw, so there is nothing to close; otherwise
                // setting IsStreamOwner first makes Close also close fs.
                if (zf != null)
                {
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
            }
        }

        /// <summary>
        /// Looks in the data folder for the archive whose comment equals folderName exactly (an
        /// ordinal, case-sensitive comparison), restores its files into that folder and deletes the
        /// archive. Only the first match is handled; if nothing matches, nothing on disk changes.
        /// </summary>
        private void UnlockFolder(string folderName)
        {
            var allFiles = Directory.GetFiles(Path.GetDirectoryName(Application.ExecutablePath) + "\\data\\");
            foreach(var file in allFiles)
            {
                using (ZipFile zip = new ZipFile(file))
                {
                    AESStringEncryption aes = new AESStringEncryption();
                    zip.Password = aes.DecryptString(RegistryHelper.GetSetting(c_App, "Password", ""));
                    if (zip.ZipFileComment == folderName)
                    {
                        // Closing here releases this archive's handle before ExtractZipFile
                        // reopens the file and File.Delete removes it; otherwise the using block
                        // would still be holding it open.
                        zip.Close();

                        if(!Directory.Exists(folderName))
                            Directory.CreateDirectory(folderName);

                        // The password is decrypted again from the stored setting, so it has to
                        // match the one the archive was locked with.
                        ExtractZipFile(file, aes.DecryptString(RegistryHelper.GetSetting(c_App, "Password", "")), folderName);
                        File.Delete(file);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one row per archive in the data folder, using the archive comment as the folder
        /// path. The folder is created first so that GetFiles does not throw on a first run.
        /// </summary>
        private void LoadLockedFolders()
        {
            if (!Directory.Exists(Path.GetDirectoryName(Application.ExecutablePath) + "\\data\\"))
                Directory.CreateDirectory(Path.GetDirectoryName(Application.ExecutablePath) + "\\data\\");

            var allFiles = Directory.GetFiles(Path.GetDirectoryName(Application.ExecutablePath) + "\\data\\");
            foreach (var file in allFiles)
            {
                using (ZipFile zip = new ZipFile(file))
                {
                    AESStringEncryption aes = new AESStringEncryption();
                    zip.Password = aes.DecryptString(RegistryHelper.GetSetting(c_App, "Password", ""));
                    // TestArchive(true) checks the entry data as well as the headers, using the
                    // current password; an archive for which it returns false is left off the
                    // list.
                    if (zip.TestArchive(true))
                    {
                        var item = lvwFolders.Items.Add(zip.ZipFileComment);
                        item.SubItems.Add("Locked");
                    }
                }
            }
        }

        /// <summary>
        /// Adds every file under path to zipStream, recursing into subfolders after the files of
        /// each folder. folderOffset is the number of leading characters cut from each full path to
        /// get its entry name.
        /// </summary>
        private void CompressFolder(string path, ZipOutputStream zipStream, int folderOffset)
        {
            string[] files = Directory.GetFiles(path);

            foreach (string filename in files)
            {

                FileInfo fi = new FileInfo(filename);

                // Example: folder C:\Docs gives an offset of 8, so C:\Docs\sub\a.txt becomes
                // sub\a.txt, which CleanName turns into sub/a.txt.
                string entryName = filename.Substring(folderOffset);
                entryName = ZipEntry.CleanName(entryName);
                ZipEntry newEntry = new ZipEntry(entryName);
                newEntry.DateTime = fi.LastWriteTime;
                newEntry.Size = fi.Length;
                // AES-256 instead of the legacy ZIP password scheme; ZipFile reads both.
                newEntry.AESKeySize = 256;

                zipStream.PutNextEntry(newEntry);

                byte[] buffer = new byte[4096];
                using (FileStream streamReader = File.OpenRead(filename))
                {
                    StreamUtils.Copy(streamReader, zipStream, buffer);
                }
                zipStream.CloseEntry();
            }

            // Subfolders reuse the same offset, so their entries keep paths relative to the top
            // folder being locked.
            string[] folders = Directory.GetDirectories(path);
            foreach (string folder in folders)
            {
                CompressFolder(folder, zipStream, folderOffset);
            }
        }

        /// <summary>
        /// Builds eight hex digits, then -0000, then four more hex digits and .dat. Next(255)
        /// returns 0 to 254, so each pair runs from 00 to FE; for example, draws of 26, 43, 0, 254,
        /// 5 and 16 give 1A2B00FE-00000510.dat.
        /// </summary>
        public string GenerateTempFileName()
        {
            StringBuilder str = new StringBuilder(10);
            str.AppendFormat("{0:X2}", random.Next(255));
            str.AppendFormat("{0:X2}", random.Next(255));
            str.AppendFormat("{0:X2}", random.Next(255));
            str.AppendFormat("{0:X2}", random.Next(255));
            str.Append("-0000");
            str.AppendFormat("{0:X2}", random.Next(255));
            str.AppendFormat("{0:X2}", random.Next(255));
            str.Append(".dat");

            return str.ToString();
        }

        /// <summary>
        /// Packs folderName into a new archive in the data folder, then deletes the folder and
        /// everything in it. If compression throws, Directory.Delete is never reached and the
        /// folder stays where it was.
        /// </summary>
        private void LockFolder(string folderName)
        {
            string tempFileName = GenerateTempFileName();

            if (!Directory.Exists(Path.GetDirectoryName(Application.ExecutablePath) + "\\data\\"))
                Directory.CreateDirectory(Path.GetDirectoryName(Application.ExecutablePath) + "\\data\\");

            using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(Path.GetDirectoryName(Application.ExecutablePath) + "\\data\\" + tempFileName)))
            {
                AESStringEncryption aes = new AESStringEncryption();
                // Level 9 is the strongest Deflate compression.
                zipStream.SetLevel(9);
                // The password is set before CompressFolder writes any entry, so each entry is
                // encrypted with the stored password.
                zipStream.Password = aes.DecryptString(RegistryHelper.GetSetting(c_App, "Password", ""));
                // The full folder path stored as the comment is what LoadLockedFolders shows and
                // what UnlockFolder matches against.
                zipStream.SetComment(folderName);
                // The extra character skips the separator after the folder name unless the path
                // already ends in one; for example, C:\Docs (7 characters) gives 8, and C:\Docs\
                // (8 characters) also gives 8.
                int folderOffset = folderName.Length + (folderName.EndsWith("\\") ? 0 : 1);
                CompressFolder(folderName, zipStream, folderOffset);
                // Owning the stream makes Close also close the FileStream, so the archive is
                // complete and released before the folder is deleted.
                zipStream.IsStreamOwner = true;
                zipStream.Close();
            }
            Directory.Delete(folderName, true);
        }

		/// <summary>
		/// Routes ribbon and system menu clicks by the clicked control's Id, using the constants in
		/// ID.
		/// </summary>
		private void CommandBars_Execute(object eventSender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent eventArgs)
		{

			switch (eventArgs.control.Id)
			{
				case ID.ID_FILE_ABOUT:

					MessageBox.Show("Folder Locker Free\nCopyright (c) 2013", c_App, MessageBoxButtons.OK, MessageBoxIcon.Information);
					break;

				case ID.ID_FILE_EXIT:

					Close();
					break;

                case ID.ID_GROUP_UNLOCKFOLDER:
                    // MultiSelect is off, so SelectedItems[0] is the only selected row.
                    if (lvwFolders.SelectedItems.Count > 0)
                    {
                        lvwFolders.SelectedItems[0].SubItems[1].Text = "Unlocking...Please Wait";
                        // DoEvents lets the new status text paint before the unlock runs
                        // synchronously on the UI thread.
                        Application.DoEvents();
                        // The row's first column holds the folder path, which has to equal the
                        // archive comment written by LockFolder.
                        UnlockFolder(lvwFolders.SelectedItems[0].SubItems[0].Text);
                        // The row is removed once UnlockFolder returns, whether or not an archive
                        // matched.
                        lvwFolders.Items.Remove(lvwFolders.SelectedItems[0]);
                    }
                    else
                        MessageBox.Show("You forgot to select a folder to unlock.", "Select Folder To Unlock", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    break;

                case ID.ID_GROUP_CHANGEPASS:
                    // Every listed archive was locked with the current password, so a change is
                    // refused while any row remains.
                    if (lvwFolders.Items.Count > 0)
                        MessageBox.Show("Changing password will make all currently locked folders unavailable.\r\nUnlock all folders before changing password.", "Unlock All Folders", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    else
                    {
                        using (frmChangePassword pass = new frmChangePassword())
                        if (pass.ShowDialog() == DialogResult.OK)
                            MessageBox.Show("You security password has been changed.", "Security Password Changed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    break;

                case ID.ID_GROUP_ADDFOLDER:

                    // The row is added before locking so that its status text shows while
                    // LockFolder runs.
                    if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    {
                        var item = lvwFolders.Items.Add(folderBrowserDialog1.SelectedPath);
                        item.SubItems.Add("Locking...Please Wait");
                        Application.DoEvents();
                        LockFolder(folderBrowserDialog1.SelectedPath);
                        item.SubItems[1].Text = "Locked";
                    }
                    break;
			}
		}

		/// <summary>
		/// Gives the command bars the image manager's icon set and sets 32x32 icons with tooltips
		/// that show a title and a description.
		/// </summary>
		private void LoadIcons()
		{
			CommandBars.Icons = ImageManagerGalleryStyles.Icons;
			CommandBars.Options.UseDisabledIcons = false;
			CommandBars.Options.SetIconSize(true, 32, 32);

			ToolTipContext context = CommandBars.ToolTipContext;

			context.Style = XTPToolTipStyle.xtpToolTipOffice2007;
			context.ShowTitleAndDescription(true, XTPToolTipIcon.xtpToolTipIconNone);

			context.SetMargin(2, 2, 2, 2);
			context.MaxTipWidth = 180;

			
		}

        RibbonBar MyRibbonBar = null;
		/// <summary>
		/// Builds a system button menu holding About and Exit, plus one Lock Folders tab with three
		/// groups. Each group and its button share one ID, and that ID is what CommandBars_Execute
		/// receives when the button is clicked.
		/// </summary>
		private void CreateRibbonBar()
		{

			RibbonTab tab = null;
			RibbonGroup group = null;
			CommandBarControl control = null;

            MyRibbonBar = CommandBars.AddRibbonBar("The Ribbon");
			MyRibbonBar.EnableDocking(XTPToolBarFlags.xtpFlagStretched);

			CommandBarPopup popupSystem = MyRibbonBar.AddSystemButton();
			popupSystem.IconId = ID.ID_SYSTEM_ICON;
			popupSystem.SetIconSize(32, 32);

			popupSystem.CommandBar.Controls.Add(XTPControlType.xtpControlButton, ID.ID_FILE_ABOUT, "&About Software", false, false);
            popupSystem.CommandBar.Controls.Add(XTPControlType.xtpControlButton, ID.ID_FILE_EXIT, "E&xit", false, false);

			tab = MyRibbonBar.InsertTab(0, "Lock Folders");
			tab.Id = ID.ID_TAB_LOCKFOLDER;

            group = tab.Groups.AddGroup("&Add Folder", ID.ID_GROUP_ADDFOLDER);
            control = group.Add(XTPControlType.xtpControlButton, ID.ID_GROUP_ADDFOLDER, "", false, false);
            control.Width = 100;
            control.Height = 65;
            control.SetIconSize(64, 64);

            group = tab.Groups.AddGroup("&Unlock Folder", ID.ID_GROUP_UNLOCKFOLDER);
            control = group.Add(XTPControlType.xtpControlButton, ID.ID_GROUP_UNLOCKFOLDER, "", false, false);
            control.Width = 100;
            control.Height = 65;
            control.SetIconSize(64, 64);

            group = tab.Groups.AddGroup("&Change Password", ID.ID_GROUP_CHANGEPASS);
            control = group.Add(XTPControlType.xtpControlButton, ID.ID_GROUP_CHANGEPASS, "", false, false);
            control.Width = 100;
            control.Height = 65;
            control.SetIconSize(64, 64);

		}

		/// <summary>
		/// Sets up the skin, ribbon and status bar. Locked folders are listed in frmMain_Shown, only
		/// once the password has been set or typed.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
            string path = "";

            // The skin control is created at run time, added to Controls, and then loaded and
            // applied to this window's handle.
            skinFramework = new AxSkinFramework();
            ((System.ComponentModel.ISupportInitialize)(skinFramework)).BeginInit();
            this.Controls.Add(skinFramework);
            ((System.ComponentModel.ISupportInitialize)(skinFramework)).EndInit();

            path = Path.GetDirectoryName(Application.ExecutablePath) + "\\styles\\";
            // The skin file is read from the styles folder beside the executable.
            skinFramework.LoadSkin(path + "Office2007.cjstyles", "");
            skinFramework.ApplyOptions = SkinFrameworkApplyOptions.xtpSkinApplyColors;
            // The AutoApply settings extend the skin to windows and threads created later, such as
            // the password dialogs opened in frmMain_Shown.
            skinFramework.AutoApplyNewWindows = true;
            skinFramework.AutoApplyNewThreads = true;
            skinFramework.ApplyWindow(this.Handle.ToInt32());

			LoadIcons();

			CreateRibbonBar();

			

			XtremeCommandBars.StatusBar statusBar = CommandBars.StatusBar;
			statusBar.Visible = true;
			// Pane 0 comes first, followed by the three keyboard indicator panes from ID.
			statusBar.AddPane(0);
			statusBar.AddPane(ID.ID_INDICATOR_CAPS);
			statusBar.AddPane(ID.ID_INDICATOR_NUM);
			statusBar.AddPane(ID.ID_INDICATOR_SCRL);

			RibbonBar().EnableFrameTheme();
			CommandBars.Options.KeyboardCuesShow = XTPKeyboardCuesShow.xtpKeyboardCuesShowWindowsDefault;
			CommandBars.EnableCustomization(true);
			// Restores a saved command bar layout stored under c_App, the assembly name and
			// Layout, after the ribbon and panes exist.
			CommandBars.LoadCommandBars(c_App, System.Reflection.Assembly.GetExecutingAssembly().GetName().Name, "Layout");
            CommandBars.PaintManager.RefreshMetrics();

            CommandBars.RecalcLayout();

			this.BackColor = skinFramework.GetColor(XTPColorManagerColor.xtpColorBtnFace);

            // One link spans the whole label text, so a click anywhere on it raises LinkClicked
            // carrying LinkData.
            LinkLabel.Link l = new LinkLabel.Link(0, linkLabel1.Text.Length);
            l.LinkData = "http://www.vendor-site.example/";
            linkLabel1.Links.Add(l);


            // AllowDrop was already set in InitializeComponent; these handlers complete drag and
            // drop support for the list.
            lvwFolders.DragDrop += new DragEventHandler(lvwFolders_DragDrop);
            lvwFolders.DragEnter += new DragEventHandler(lvwFolders_DragEnter);
		}

        /// <summary>
        /// Every drag is accepted as a copy; lvwFolders_DragDrop decides what to keep.
        /// </summary>
        void lvwFolders_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        void lvwFolders_DragDrop(object sender, DragEventArgs e)
        {
            // Only dropped paths that are existing directories get locked; plain files are
            // ignored.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                // A single try surrounds the loop, so the first failure shows its message and any
                // remaining dropped folders are not locked.
                try
                {
                    foreach (string f in files)
                    {
                        if (Directory.Exists(f))
                        {
                            var item = lvwFolders.Items.Add(f);
                            item.SubItems.Add("Locking...Please Wait");
                            Application.DoEvents();
                            LockFolder(f);
                            item.SubItems[1].Text = "Locked";
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Shown runs after Load, so the ribbon exists before a password dialog opens. An empty
        /// stored password leads to frmInitialPassword, and otherwise frmPassword asks for the
        /// password. Cancelling either dialog closes the form, and the list loads only when the
        /// dialog returns OK.
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e)
        {
            if(RegistryHelper.GetSetting(c_App, "Password", "") == "")
            {
                using (frmInitialPassword pass = new frmInitialPassword())
                if(pass.ShowDialog() != DialogResult.OK)
                    this.Close();
                else
                {
                    // The list is loaded only after the password is set, as below after it is typed.
                    if (RegistryHelper.GetSetting(c_App, "Password", "") != "")
                        LoadLockedFolders();
                }
            }
            else
            {
                using (frmPassword pass = new frmPassword())
                if (pass.ShowDialog() != DialogResult.OK)
                    this.Close();
                else
                    LoadLockedFolders();
            }
        }

        /// <summary>
        /// Process.Start receives the LinkData string set in frmMain_Load and opens it through the
        /// shell.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(e.Link.LinkData as string); 
        }      
	}
}
