// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog: hands on to the WPF open-folder and open-file dialogs.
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
        /// The chosen folder (folder picker) or file.
        /// </summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            bool? picked;
            if (IsFolderPicker)
            {
                var dialog = new Microsoft.Win32.OpenFolderDialog { Title = Title, InitialDirectory = InitialDirectory };
                picked = dialog.ShowDialog();
                FileName = dialog.FolderName;
            }
            else
            {
                var dialog = new Microsoft.Win32.OpenFileDialog { Title = Title, InitialDirectory = InitialDirectory };
                picked = dialog.ShowDialog();
                FileName = dialog.FileName;
            }
            return picked == true ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        public void Dispose()
        {
        }
    }
}
