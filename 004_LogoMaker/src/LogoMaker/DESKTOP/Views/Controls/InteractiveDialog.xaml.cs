/*
 * Border-based dialog control whose nested model pairs a nullable outcome with any extra values
 * returned.
 */
using System.Windows;
using System.Windows.Controls;

namespace LogoMaker.DESKTOP.Views.Controls
{
    public partial class InteractiveDialog : Border
    {
        public class InteractiveDialogResultModel
        {
            public bool? DialogResult { get; set; }

            public object[] Data { get; set; }
            /// <summary>
            /// The constructor always sets a true or false result; DialogResult is null only if it
            /// is assigned later.
            /// </summary>
            public InteractiveDialogResultModel(bool result, params object[] data)
            {
                DialogResult = result;
                Data = data;
            }
        }

        public InteractiveDialog()
        {
            InitializeComponent();
        }
    }
}
