/*
 * Drives the main window. When the window loads it migrates the database first, then navigates to
 * the index page and sets a default save folder if none is stored. The commands pass navigation
 * keys and back requests to the shared FrameNavigateHandler. Language-change events from
 * SettingHandler save the chosen region and repoint the merged language resource dictionaries, so
 * DynamicResource texts switch without a restart.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LogoMaker.DESKTOP.Handlers;
using LogoMaker.DESKTOP.Properties;
using System.IO;
using System.Windows;
using System;
using System.Text.RegularExpressions;
using Common.Utilities.Handlers;
using Common.Sqlite.Service.Shared;

namespace LogoMaker.DESKTOP.ViewModels
{
    /// <summary>
    /// 视图ViewModel
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        #region 字段
        /// <summary>
        /// 窗口页面导航处理类
        /// </summary>
        private FrameNavigateHandler _frameNavigateHandler = null;

        /// <summary>
        /// 设置处理器
        /// </summary>
        private SettingHandler _settingHandler = null;
        /// <summary>
        /// 加载完成后执行命令
        /// </summary>
        public RelayCommand LoadedEventCommand { get; private set; }

        /// <summary>
        /// 返回按钮点击命令
        /// </summary>
        public RelayCommand GoBackButtonClickedCommand { get; private set; }

        /// <summary>
        /// 导航点击命令
        /// </summary>
        public RelayCommand<string> NavigateEventCommand { get; private set; }

        #endregion


        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public MainWindowViewModel
        (
             FrameNavigateHandler frameNavigateHandler,
             SettingHandler setterHandler
        )
        {
            _frameNavigateHandler = frameNavigateHandler;

            // The subscription means the handler holds a reference to this instance, and every
            // language change raised by it reaches this method.
            setterHandler.LanguageChangedHandler += SetterHandler_LanguageChangedHandler;

            LoadedEventCommand = new RelayCommand(LoadedEvent);
            NavigateEventCommand = new RelayCommand<string>(NavigateEvent);
            GoBackButtonClickedCommand = new RelayCommand(GoBackButtonClicked);
        }
        #endregion

        #region 方法
        /// <summary>
        /// 切换语言处理
        /// </summary>
        /// <param name="region"></param>
        private void SetterHandler_LanguageChangedHandler(string region)
        {
            // Stored in user settings so the chosen region is kept across restarts.
            Settings.Default.Language = region;
            Settings.Default.Save();

            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                Match match = Regex.Match(dictionary.Source?.OriginalString ?? "", @"(?<namespace>pack:\/\/application:,,,\/.+;[Cc]omponent\/(.*\/)?Languages\/Language\.)(?<regioncode>\S*-?\S+)\.xaml");

                // Only language dictionaries whose region differs are reloaded; assigning Source
                // replaces their contents, and bindings that use DynamicResource update.
                if (match.Groups["regioncode"].Success && !match.Groups["regioncode"].Value.Equals(region))
                {
                    // Keeps the matched prefix and swaps the region, so switching the example
                    // above to "en-US" loads ".../Languages/Language.en-US.xaml".
                    dictionary.Source = new Uri($"{match.Groups["namespace"]}{region}.xaml");
                }
            }
        }

        /// <summary>
        /// 导航事件处理
        /// </summary>
        /// <param name="uri"></param>
        private void NavigateEvent(string uri)
        {
            _frameNavigateHandler.NavigateTo(uri);
        }

        /// <summary>
        /// 返回按钮点击事件处理
        /// </summary>
        private void GoBackButtonClicked()
        {
            _frameNavigateHandler.GoBack();
        }

        /// <summary>
        /// 页面加载完成事件处理
        /// </summary>
        private async void LoadedEvent()
        {
            // Navigation waits until the database is migrated.
            await DBContextService.Instance.MigrateAsync();

            // "IndexPage" is one of the keys that the navigation handler registered in
            // ViewModelLocator maps to a page URI.
            _frameNavigateHandler.NavigateTo("IndexPage");

            // Set only when empty or whitespace, so a folder the user already chose is kept; the
            // default is a folder named after the current WindowTitle resource under the user's
            // personal (Documents) folder.
            if (string.IsNullOrWhiteSpace(Settings.Default.SaveFolderPath))
            {
                Settings.Default.SaveFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Application.Current.FindResource("WindowTitle").ToString());
                Settings.Default.Save();
            }
        }
        #endregion
    }
}
