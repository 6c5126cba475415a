using System;
using System.Reactive.Disposables;

namespace RemoveWatermark.ViewModels
{
    public class ViewModelBase : BindableBase, IDisposable
	{        
        /// <summary>
        /// Commands added here are all released together by Dispose.
        /// </summary>
        protected CompositeDisposable Disposables { get; } = new CompositeDisposable();

        public void Dispose()
        {
            Disposables.Dispose();
        }
    }
}
