/*
 * Holds update-check state for binding: the version text, the download address, a new-version flag
 * and a dialog result. NowUpdate opens the address in the default browser.
 */
using System;
using ReactiveUI;
using System.Diagnostics;
using System.Reactive;

namespace RemoveWatermark.ViewModels
{
    public class UpdateViewModel : ReactiveObject
    {
        bool newVer;

        private bool? dialogResult;

        private string  newVersion;

        private string url;

        public bool NewVer
        {
            get { return newVer; }
            set { this.RaiseAndSetIfChanged(ref newVer, value); }
        }
    

        public bool? DialogResult
        {
            get { return dialogResult; }
            set { this.RaiseAndSetIfChanged(ref dialogResult, value); }
        }

        public string NewVersion
        {
            get { return newVersion; }
            set { this.RaiseAndSetIfChanged(ref newVersion, value); }
        }

        public string Url
        {
            get { return url; }
            set { this.RaiseAndSetIfChanged(ref url, value); }
        }

        public UpdateViewModel()
        {
            NowUpdate = ReactiveCommand.Create(() =>
            {
                // Only absolute http or https addresses are opened; a relative path, another
                // scheme or a null Url makes the command do nothing. The check reads the backing
                // field, which Url's setter keeps in step.
                if (Uri.TryCreate(url, UriKind.Absolute, out var uri)
                    && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
                }
            });
        }
        public ReactiveCommand<Unit, Unit> NowUpdate { get; }
    }
}
