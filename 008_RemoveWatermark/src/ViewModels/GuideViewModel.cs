using System;
using System.Windows;
using HandyControl.Tools.Extension;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace RemoveWatermark.ViewModels
{
    public class GuideViewModel : ViewModelBase, IDialogResultable<bool?>
    {
        private int count;
        private bool? dialogResult;
        public string image;
        private int index;
        private Thickness pos;

        /// <summary>
        /// One margin per step, indexed like the images, so entry i places /Resources/guide/i.png.
        /// </summary>
        private readonly Thickness[] posarr =
        {
            new Thickness(356, 242, 0, 0), new Thickness(565, 242, 0, 0), new Thickness(660, 508, 0, 0),
            new Thickness(535, 538, 0, 0), new Thickness(445, 289, 0, 0), new Thickness(462, 424, 0, 0), new Thickness(372, 317, 0, 0), new Thickness(485, 526, 0, 0),
        };

        public GuideViewModel()
        {
            index = 0;
            Image = $"/Resources/guide/{index}.png";
            Pos = posarr[index];

            // The subscription fires at once with the initial null, so only a non-null Result
            // closes the overlay.
            this.ObserveProperty(o => o.Result, true)
                .Subscribe(x =>
                {
                    if (Result != null)
                        CloseAction?.Invoke();
                });

            CloseCmd = new ReactiveCommand()
                .WithSubscribe(() => { Result = true; })
                .AddTo(Disposables);

            NextCmd = new ReactiveCommand()
                .WithSubscribe(() =>
                {
                    count++;
                    // count tracks Next presses, not the shown index. With StepNum 4, the video
                    // tour shows steps 4 to 7 and the fourth press closes. The start index plus
                    // StepNum must stay within the 8 positions.
                    if (count == StepNum)
                    {
                        Result = true;
                        return;
                    }

                    index++;
                    Image = $"/Resources/guide/{index}.png";
                    Pos = posarr[index];
                })
                .AddTo(Disposables);
        }

        public Action CloseAction { get; set; }

        public bool? Result
        {
            get => dialogResult;
            set => SetProperty(ref dialogResult, value);
        }

        public string Image
        {
            get => image;

            set => SetProperty(ref image, value);
        }

        public bool IsVidoe
        {
            set
            {
                // The video tour starts at step 4 instead of 0.
                if (value)
                    index = 4;
                else
                    index = 0;
                Pos = posarr[index];
                Image = $"/Resources/guide/{index}.png";
            }
        }

        public int StepNum { get; set; }

        public Thickness Pos
        {
            get => pos;

            set => SetProperty(ref pos, value);
        }

        public ReactiveCommand NextCmd { get; }
        public ReactiveCommand CloseCmd { get; }
    }
}
