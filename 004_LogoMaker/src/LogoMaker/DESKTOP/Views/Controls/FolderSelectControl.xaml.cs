/*
 * A button that opens a folder-picker dialog and exposes the chosen folder as the bindable
 * FilePath. On Loaded, FilePath comes from the saved SaveFolderPath setting. If that setting is
 * blank, it falls back to a subfolder named after the WindowTitle resource in the user's documents
 * folder. The host sets Title for the dialog caption. When the host sets Save to true, each chosen
 * folder is also written to settings, with the same subfolder name appended.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace LogoMaker.DESKTOP.Views.Controls
{
    /// <summary>
    /// FolderSelectControl.xaml 的交互逻辑
    /// </summary>
    public partial class FolderSelectControl : Button, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The CLR wrapper also raises PropertyChanged, but only when the wrapper is called.
        /// Bindings and styles call SetValue directly, so they raise no PropertyChanged event.
        /// </summary>
        public static readonly DependencyProperty TitleDependencyProperty = DependencyProperty.Register("Title", typeof(string), typeof(FolderSelectControl), new PropertyMetadata(default));
        public string Title
        {
            get
            {
                return (string)GetValue(TitleDependencyProperty);
            }
            set
            {
                this.SetValue(TitleDependencyProperty, value);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Title"));
            }
        }

        public static readonly DependencyProperty FilePathDependencyProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(FolderSelectControl), new PropertyMetadata(default));
        public string FilePath
        {
            get
            {
                return (string)GetValue(FilePathDependencyProperty);
            }
            set
            {
                this.SetValue(FilePathDependencyProperty, value);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FilePath"));
            }
        }

        public static readonly DependencyProperty SaveDependencyProperty = DependencyProperty.Register("Save", typeof(bool), typeof(FolderSelectControl), new PropertyMetadata(false));
        public bool Save
        {
            get
            {
                return (bool)GetValue(SaveDependencyProperty);
            }
            set
            {
                this.SetValue(SaveDependencyProperty, value);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Save"));
            }
        }

        #region 构造

        public FolderSelectControl()
        {
            InitializeComponent();
            this.Loaded += FileSelectionControl_Loaded;
        }

        private void FileSelectionControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs on every Loaded event and replaces any FilePath set or bound before it.
            FilePath = Properties.Settings.Default.SaveFolderPath;
            if (string.IsNullOrWhiteSpace(FilePath))
            {
                // The Personal special folder is the documents folder. For example, a WindowTitle
                // of "LogoMaker" gives "…\Documents\LogoMaker".
                FilePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Application.Current.FindResource("WindowTitle").ToString());
            }
        }

        #endregion

        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            // A null Title falls back to the localized caption resource. The dialog starts in the
            // saved folder, not in the current FilePath, and is disposed when the handler exits.
            using var open = new CommonOpenFileDialog
            {
                Title = Title ?? Application.Current.FindResource("SettingPage_DefaultSavePathText_Change")?.ToString(),
                IsFolderPicker = true,
                InitialDirectory = Properties.Settings.Default.SaveFolderPath
            };

            if (open.ShowDialog() == CommonFileDialogResult.Ok)
            {
                // FilePath shows the folder exactly as chosen. The stored setting differs:
                // choosing "D:\Out" saves "D:\Out\<WindowTitle>", and the next Loaded shows that
                // longer path.
                FilePath = open.FileName;
                if (Save)
                {
                    Properties.Settings.Default.SaveFolderPath = Path.Combine(open.FileName, Application.Current.FindResource("WindowTitle").ToString());
                    Properties.Settings.Default.Save();
                }
            }
        }
    }
}
