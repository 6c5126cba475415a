// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog: hands on to the WPF open-folder dialog.
using System;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
    }

    public class CommonOpenFileDialog : IDisposable
    {
        public string Title { get; set; }

        public bool IsFolderPicker { get; set; }

        public string InitialDirectory { get; set; }

        /// <summary>
        /// The chosen folder.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Callers use it only as a folder picker (IsFolderPicker = true).
        /// </summary>
        public CommonFileDialogResult ShowDialog()
        {
            var dialog = new Microsoft.Win32.OpenFolderDialog { Title = Title, InitialDirectory = InitialDirectory };
            var picked = dialog.ShowDialog();
            FileName = dialog.FolderName;
            return picked == true ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        public void Dispose()
        {
        }
    }
}
