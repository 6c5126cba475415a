// Stands in for HandyControl's IDialogResultable: the view model of a dialog that gives a result.
using System;

namespace HandyControl.Tools.Extension
{
    public interface IDialogResultable<T>
    {
        T Result { get; set; }

        Action CloseAction { get; set; }
    }
}
