/*
 * xUnit tests that drive the app's forms end to end. Each test stores a password through the same
 * AES and registry helpers the app uses, and starts frmMain while Answering fills in and accepts
 * the modal dialogs. It then clicks ribbon items found by caption or fakes a file drop, and checks
 * the data folder, the ZIP archives in it and the folder list. xUnit makes a new instance per
 * test, so the constructor resets the stored password and the data folder, and each test gets its
 * own temp work folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FolderLockerFree;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

/// <summary>
/// Runs with HOME on a temp folder (the stored password) and MONO_IOMAP=all (data\ beside the exe).
/// </summary>
public class FolderLockerTests
{
    const string App = "Folder Locker Free";
    /// <summary>
    /// Folder where the tests look for locked archives; it is emptied before each test.
    /// </summary>
    static readonly string DataFolder = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "data");
    /// <summary>
    /// A new GUID per instance, so the source folders of different tests never share a path.
    /// </summary>
    readonly string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    public FolderLockerTests()
    {
        // Forms that earlier tests left behind are finalized now, where a fault in that shows.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        // With this blank value the first start asks for a new password, as
        // FirstStartRefusesAnEmptyOrMismatchedPasswordAndStoresAGoodOne shows.
        RegistryHelper.SaveSetting(App, "Password", "");
        // Directory.Delete throws on a missing folder, hence the check; the recursive delete also
        // removes archives left by earlier tests.
        if (Directory.Exists(DataFolder))
            Directory.Delete(DataFolder, true);
        Directory.CreateDirectory(work);
    }

    /// <summary>
    /// Runs act while a timer plays the user at each modal window: a password dialog gets the next
    /// answer's texts in tab order, then OK (Cancel for a null answer); any other modal window has
    /// its caption noted and is closed. Clicks are posted, as a timer does not tick again while its
    /// own handler waits in a nested message loop.
    /// </summary>
    static List<string> Answering(Action act, params string[][] answers)
    {
        List<string> captions = new List<string>();
        Queue<string[]> queue = new Queue<string[]>(answers);
        bool pending = false;
        using (Timer timer = new Timer { Interval = 50 })
        {
            timer.Tick += delegate
            {
                // OpenForms lists forms in the order they opened, so the last modal one is the
                // dialog on top.
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                // While a click is posted but not yet run, the same dialog is not answered a
                // second time.
                if (top == null || pending)
                    return;
                TextBox[] boxes = top.Controls.OfType<TextBox>().OrderBy(b => b.TabIndex).ToArray();
                // A modal window with no text box, or any window once the answers run out, counts
                // as a message: its caption is noted and it is closed.
                if (boxes.Length == 0 || queue.Count == 0)
                {
                    captions.Add(top.Text);
                    top.Close();
                    return;
                }
                string[] texts = queue.Dequeue();
                // Boxes past the end of texts keep their text; {"wrong","new","new"} fills
                // current, new and confirm in frmChangePassword.
                for (int i = 0; texts != null && i < texts.Length; i++)
                    boxes[i].Text = texts[i];
                IButtonControl button = texts == null ? top.CancelButton : top.AcceptButton;
                pending = true;
                // The click is posted to the dialog's own message loop; pending is cleared just
                // before the click runs, so the next tick can answer whatever opens next.
                top.BeginInvoke((Action)(() => { pending = false; button.PerformClick(); }));
            };
            timer.Start();
            // act returns only after the dialogs it opened have closed; disposing the timer
            // afterwards stops any further answers.
            act();
        }
        // Every answer must have been used, so a dialog that never appeared fails the test.
        Assert.Empty(queue);
        return captions;
    }

    static void StorePassword(string password)
    {
        RegistryHelper.SaveSetting(App, "Password", new AESStringEncryption().EncryptString(password));
    }

    static frmMain Start(string password)
    {
        frmMain main = new frmMain();
        // Starts at -1, so a Load that never ran also fails the check below.
        int listedBeforePassword = -1;
        main.Load += delegate { listedBeforePassword = Folders(main).Items.Count; };
        // No caption means no message box appeared: the password was taken at the first try.
        Assert.Empty(Answering(main.Show, new[] { password }));
        // No locked folder is shown while the password dialog is up.
        Assert.Equal(0, listedBeforePassword);
        return main;
    }

    static ListView Folders(frmMain main)
    {
        // Find searches nested controls; Single fails unless exactly one list view has this name.
        return (ListView)main.Controls.Find("lvwFolders", true).Single();
    }

    static ToolStripItem Ribbon(frmMain main, string caption)
    {
        IEnumerable<ToolStripItem> items = main.CommandBars.Items.Cast<ToolStripItem>();
        // Searches the strip items and one level of drop-down items, which holds the File button's
        // menu; captions keep their & markers.
        return items.Concat(items.OfType<ToolStripDropDownItem>().SelectMany(d => d.DropDownItems.Cast<ToolStripItem>())).Single(i => i.Text == caption);
    }

    static void Drop(frmMain main, params string[] paths)
    {
        DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, paths), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
        // OnDragDrop is protected, so reflection calls it on the list view, raising DragDrop as a
        // real drop would, without a mouse drag.
        typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Folders(main), new object[] { drop });
    }

    [Fact]
    public void ExitOnTheSystemMenuClosesTheMainWindow()
    {
        StorePassword("secret");
        frmMain main = Start("secret");
        Assert.True(main.Visible);
        // The E&xit item is found among the File drop-down's items.
        Ribbon(main, "E&xit").PerformClick();
        Assert.True(main.IsDisposed);
    }

    [Fact]
    public void DroppedFolderIsLockedListedAtNextStartAndUnlocked()
    {
        StorePassword("secret");
        string folder = Path.Combine(work, "Private");
        Directory.CreateDirectory(Path.Combine(folder, "sub"));
        File.WriteAllText(Path.Combine(folder, "a.txt"), "alpha");
        byte[] bytes = new byte[20000];
        // The fixed seed gives the same 20000 bytes every run, so the binary round trip is checked
        // byte for byte.
        new Random(1).NextBytes(bytes);
        File.WriteAllBytes(Path.Combine(folder, "sub", "b.bin"), bytes);
        string plainFile = Path.Combine(work, "plain.txt");
        File.WriteAllText(plainFile, "plain");

        using (frmMain main = Start("secret"))
        {
            // Only the folder is locked; the plain file dropped with it must stay where it is.
            Drop(main, folder, plainFile);
            Assert.False(Directory.Exists(folder));
            Assert.True(File.Exists(plainFile));
            using (ZipFile zip = new ZipFile(Assert.Single(Directory.GetFiles(DataFolder))))
                Assert.All(zip.Cast<ZipEntry>(), entry => Assert.Equal(256, entry.AESKeySize));
            // SubItems[1] is the status column of the folder's row.
            Assert.Equal("Locked", Assert.Single(Folders(main).Items.Cast<ListViewItem>()).SubItems[1].Text);
        }
        // A second start lists the folder again from the archive left in DataFolder.
        using (frmMain main = Start("secret"))
        {
            ListViewItem row = Assert.Single(Folders(main).Items.Cast<ListViewItem>());
            Assert.Equal(folder, row.Text);
            // With no row selected, Unlock only shows a message and changes nothing.
            Assert.Equal(new[] { "Select Folder To Unlock" }, Answering(Ribbon(main, "&Unlock Folder").PerformClick));
            row.Selected = true;
            // No messages this time; the folder comes back with its contents and its archive is
            // removed.
            Assert.Empty(Answering(Ribbon(main, "&Unlock Folder").PerformClick));
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(folder, "a.txt")));
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(folder, "sub", "b.bin")));
            Assert.Empty(Directory.GetFiles(DataFolder));
            Assert.Empty(Folders(main).Items);
        }
    }

    [Fact]
    public void ArchiveLockedUnderAnotherPasswordIsNotListed()
    {
        string folder = Path.Combine(work, "Private");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "a.txt"), "alpha");
        StorePassword("first");
        using (frmMain main = Start("first"))
            Drop(main, folder);

        StorePassword("second");
        using (frmMain main = Start("second"))
            Assert.Empty(Folders(main).Items);
        // The archive locked under the first password is kept, though it is not listed under the
        // second.
        Assert.Single(Directory.GetFiles(DataFolder));
    }

    [Fact]
    public void ExtractZipFileSkipsAnEntryThatClimbsOutOfTheTarget()
    {
        string archive = Path.Combine(work, "archive.zip");
        using (ZipOutputStream zip = new ZipOutputStream(File.Create(archive)))
        {
            foreach (string name in new[] { "../x", "in.txt" })
            {
                zip.PutNextEntry(new ZipEntry(name));
                zip.WriteByte(1);
            }
        }
        string target = Path.Combine(work, "target");
        // frmMain is built but never shown, so no password dialog opens; ExtractZipFile is called
        // directly with an empty password.
        using (frmMain main = new frmMain())
            main.ExtractZipFile(archive, "", target);
        Assert.True(File.Exists(Path.Combine(target, "in.txt")));
        // "../x" would resolve to the work folder, one level above target.
        Assert.False(File.Exists(Path.Combine(work, "x")));
    }

    [Fact]
    public void FirstStartRefusesAnEmptyOrMismatchedPasswordAndStoresAGoodOne()
    {
        frmMain main = new frmMain();
        // A null answer cancels the first-run dialog, and the main window is disposed.
        Answering(main.Show, new string[][] { null });
        Assert.True(main.IsDisposed);

        main = new frmMain();
        // The empty pair gives Password Required, the mismatch gives Passwords Do Not Match, and
        // the third pair is stored; the dialog itself is answered, not captioned.
        List<string> captions = Answering(main.Show, new[] { "", "" }, new[] { "abc", "abd" }, new[] { "abc", "abc" });
        Assert.Equal(new[] { "Password Required", "Passwords Do Not Match" }, captions);
        Assert.True(main.Visible);
        string stored = RegistryHelper.GetSetting(App, "Password", "");
        // The registry holds the encrypted form, not the plain password.
        Assert.NotEqual("abc", stored);
        Assert.Equal("abc", new AESStringEncryption().DecryptString(stored));
        main.Dispose();
    }

    [Fact]
    public void LaterStartTakesOnlyTheStoredPassword()
    {
        StorePassword("secret");
        frmMain main = new frmMain();
        Answering(main.Show, new string[][] { null });
        Assert.True(main.IsDisposed);

        main = new frmMain();
        Assert.Equal(new[] { "Wrong Password" }, Answering(main.Show, new[] { "wrong" }, new[] { "secret" }));
        Assert.True(main.Visible);
        main.Dispose();
    }

    [Fact]
    public void ChangePasswordChecksBothPasswordsAndIsRefusedWhileFoldersAreLocked()
    {
        StorePassword("old");
        using (frmMain main = Start("old"))
        {
            // Four answers: a wrong current password, an empty new one, a mismatch, then a good
            // change, whose confirmation message comes from frmMain after the dialog closes.
            List<string> captions = Answering(Ribbon(main, "&Change Password").PerformClick,
                new[] { "wrong", "new", "new" }, new[] { "old", "", "" }, new[] { "old", "new", "newer" }, new[] { "old", "new", "new" });
            Assert.Equal(new[] { "Wrong Password", "Password Required", "Passwords Do Not Match", "Security Password Changed" }, captions);
            Assert.Equal("new", new AESStringEncryption().DecryptString(RegistryHelper.GetSetting(App, "Password", "")));

            Directory.CreateDirectory(Path.Combine(work, "Private"));
            Drop(main, Path.Combine(work, "Private"));
            // No answers are queued, so had the password dialog opened, its caption would be noted
            // too and this check would fail.
            Assert.Equal(new[] { "Unlock All Folders" }, Answering(Ribbon(main, "&Change Password").PerformClick));
        }
    }
}
