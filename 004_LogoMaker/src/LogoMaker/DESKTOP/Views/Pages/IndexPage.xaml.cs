/*
 * Home page code-behind. It listens on the default messenger for (string, string) tuples addressed
 * to IndexPage and checks IndexRadioButton when the command is CreateWorkCommand; other commands
 * are ignored.
 */
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Controls;

namespace LogoMaker.DESKTOP.Views.Pages
{
    /// <summary>
    /// 主页
    /// </summary>
    public partial class IndexPage : Page
    {
        /// <summary>
        /// 实例化
        /// </summary>
        public IndexPage()
        {
            InitializeComponent();

            // Registered with this page as the recipient and unregistered only in the finalizer.
            Messenger.Default.Register<(string, string)>(this, ReceiveMessageAction);
        }
        /// <summary>
        /// 析构时注销消息
        /// </summary>
        ~IndexPage()
        {
            Messenger.Default.Unregister(this);
        }
        /// <summary>
        /// 消息处理器，处理ViewModel发送给View的消息
        /// </summary>
        /// <param name="param"></param>
        private void ReceiveMessageAction((string, string) param)
        {
            // Putting the literal first means a null Item1 just compares false instead of
            // throwing.
            if ("IndexPage".Equals(param.Item1))
            {
                switch (param.Item2)
                {
                    case "CreateWorkCommand":
                        IndexRadioButton.IsChecked = true;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
