/*
 * Exposes one bindable string, TotalPrice, whose initial value is the local time at construction,
 * formatted by the current culture.
 */
using System;
using ReactiveUI;
namespace RemoveWatermark.ViewModels
{
    public class UcViewModel : ReactiveObject
    {

        public string TotalPrice
        {
            get { return totalPrice; }
            set { this.RaiseAndSetIfChanged(ref totalPrice, value); }
        }

        private string totalPrice = DateTime.Now.ToString();
        public UcViewModel()
        {
        }
    }
}
