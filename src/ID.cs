/*
 * Integer command IDs shared by the ribbon buttons, the system menu and the status bar panes of
 * frmMain, where CommandBars_Execute switches on the clicked control's ID.
 */
namespace FolderLockerFree
{
    public class ID
    {
        public const int ID_FILE_ABOUT = 9004;
        public const int ID_FILE_EXIT = 9005;
        public const int ID_GROUP_ADDFOLDER = 9001;
        public const int ID_GROUP_UNLOCKFOLDER = 9002;
        public const int ID_GROUP_LOCKFOLDER = 9003;
        public const int ID_GROUP_CHANGEPASS = 9006;
        public const int ID_SYSTEM_ICON = 9000;
        /// <summary>
        /// The three indicator IDs become status bar panes in frmMain_Load.
        /// </summary>
        public const int ID_INDICATOR_CAPS = 59137;
        public const int ID_INDICATOR_NUM = 59138;
        public const int ID_INDICATOR_SCRL = 59139;
        public const int ID_TAB_LOCKFOLDER = 59140;

    }
}
