/*
 * Turns main window events into page navigation and reacts to language changes. On load it shows
 * the index page and sets a default save folder when none is stored. The navigate and back
 * commands pass straight to the injected frame navigation handler. A language change is saved to
 * settings and applied at once by repointing the loaded language resource dictionaries.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using Common.Utilities.Handlers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using PosterProduction.Handlers;
using PosterProduction.ViewModels.ControlViewModels;
using PosterProduction.Views.Controls;

namespace PosterProduction.ViewModels
{
    public class MainWindowViewModel : ViewModelBase
    {
        private readonly FrameNavigateHandler _frameNavigateHandler;
        private SettingHandler _settingHandler;

        public RelayCommand LoadedEventCommand { get; private set; }

        public RelayCommand GoBackButtonClickedCommand { get; private set; }

        public RelayCommand<string> NavigateEventCommand { get; private set; }

        public MainWindowViewModel(FrameNavigateHandler frameNavigateHandler, SettingHandler setterHandler)
        {
            _frameNavigateHandler = frameNavigateHandler;

            // The setting handler is used only for this subscription, which keeps the app in step
            // with language switches for the life of this view model.
            setterHandler.LanguageChangedHandler += SetterHandler_LanguageChangedHandler;

            LoadedEventCommand = new RelayCommand(LoadedEvent);
            NavigateEventCommand = new RelayCommand<string>(NavigateEvent);

            GoBackButtonClickedCommand = new RelayCommand(GoBackButtonClicked);
        }

        private void NavigateEvent(string uri)
        {
            _frameNavigateHandler.NavigateTo(uri);
        }

        private void GoBackButtonClicked()
        {
            _frameNavigateHandler.GoBack();
        }

        private void LoadedEvent()
        {
            _frameNavigateHandler.NavigateTo("IndexPage");

            // A blank or whitespace-only path gets a default: a folder named after the WindowTitle
            // resource inside the user's Personal (Documents) folder, saved so that later runs
            // keep it.
            if (string.IsNullOrWhiteSpace(Properties.Settings.Default.SaveFolderPath))
            {
                Properties.Settings.Default.SaveFolderPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Application.Current.FindResource("WindowTitle").ToString());
                Properties.Settings.Default.Save();
            }

        }

        private void SetterHandler_LanguageChangedHandler(string language)
        {


            PosterProduction.Properties.Settings.Default.Language = language;
            PosterProduction.Properties.Settings.Default.Save();

            // Matches pack URIs ending in Languages/Language.<code>.xaml; the namespace group
            // keeps everything up to and including "Language." so that only the region code is
            // swapped.
            Regex regex1 = new Regex(@"(?<namespace>pack:\/\/application:,,,\/.+;[Cc]omponent\/(.*\/)?Languages\/Language\.)(?<regioncode>\S*-?\S+)\.xaml");

            foreach (var item in Application.Current.Resources.MergedDictionaries)
            {
                // A dictionary without a Source is matched against an empty string, fails, and is
                // left alone.
                Match match = regex1.Match(item.Source?.OriginalString ?? "");
                if (match.Groups["regioncode"].Success && !match.Groups["regioncode"].Value.Equals(language))
                {
                    // For example, ...Languages/Language.en-US.xaml with language zh-CN becomes
                    // ...Languages/Language.zh-CN.xaml; assigning Source reloads that dictionary,
                    // so DynamicResource references pick up the new strings.
                    item.Source = new Uri($"{match.Groups["namespace"]}{language}.xaml");
                }
            }

        }
    }
}
