/*
 * Declares a Border-based dialog element and a nested model that returns its outcome as a nullable
 * flag plus any data.
 */
namespace PosterProduction.Views.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// 交互对话框，通常需结合Border使用
    /// </summary>
    public partial class InteractiveDialog : Border
    {
        public InteractiveDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 交互结果模型
        /// </summary>
        public class InteractiveDialogResultModel
        {
            /// <summary>
            /// 可以自行定义DialogResult含义
            /// </summary>
            public bool? DialogResult { get; set; }

            public object[] Data { get; set; }

            /// <summary>
            /// The constructor always sets a true or false result; with no extra arguments, params
            /// makes Data an empty array.
            /// </summary>
            public InteractiveDialogResultModel(bool result, params object[] data)
            {
                DialogResult = result;
                Data = data;
            }
        }
    }
}
