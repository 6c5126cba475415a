using System.Windows;
using System.Windows.Input;

namespace RemoveWatermark
{
    /// <summary>
    /// 把控件事件连同事件参数交给视图模型的命令（拖放、鼠标绘制）
    /// </summary>
    public static class EventCommands
    {
        /// <summary>
        /// Each property hooks one event and hands its args to the bound command.
        /// </summary>
        public static readonly DependencyProperty DragEnterProperty = Register("DragEnter", (e, h) => e.DragEnter += (s, a) => h(e, a));
        public static readonly DependencyProperty DropProperty = Register("Drop", (e, h) => e.Drop += (s, a) => h(e, a));
        public static readonly DependencyProperty MouseDownProperty = Register("MouseDown", (e, h) => e.MouseDown += (s, a) => h(e, a));
        public static readonly DependencyProperty MouseMoveProperty = Register("MouseMove", (e, h) => e.MouseMove += (s, a) => h(e, a));
        public static readonly DependencyProperty MouseUpProperty = Register("MouseUp", (e, h) => e.MouseUp += (s, a) => h(e, a));

        public static ICommand GetDragEnter(DependencyObject o) => (ICommand)o.GetValue(DragEnterProperty);
        public static void SetDragEnter(DependencyObject o, ICommand v) => o.SetValue(DragEnterProperty, v);
        public static ICommand GetDrop(DependencyObject o) => (ICommand)o.GetValue(DropProperty);
        public static void SetDrop(DependencyObject o, ICommand v) => o.SetValue(DropProperty, v);
        public static ICommand GetMouseDown(DependencyObject o) => (ICommand)o.GetValue(MouseDownProperty);
        public static void SetMouseDown(DependencyObject o, ICommand v) => o.SetValue(MouseDownProperty, v);
        public static ICommand GetMouseMove(DependencyObject o) => (ICommand)o.GetValue(MouseMoveProperty);
        public static void SetMouseMove(DependencyObject o, ICommand v) => o.SetValue(MouseMoveProperty, v);
        public static ICommand GetMouseUp(DependencyObject o) => (ICommand)o.GetValue(MouseUpProperty);
        public static void SetMouseUp(DependencyObject o, ICommand v) => o.SetValue(MouseUpProperty, v);

        /// <summary>
        /// ConditionalWeakTable does not keep elements alive, so the record of hooked events goes
        /// away with its control.
        /// </summary>
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<UIElement, System.Collections.Generic.HashSet<string>> hooked = new();

        /// <summary>
        /// 第一次设置命令时挂上事件（每个控件每个事件只挂一次）；事件发生时执行当时绑定的命令
        /// </summary>
        private static DependencyProperty Register(string name, System.Action<UIElement, System.Action<UIElement, System.EventArgs>> hook)
        {
            // Declared first so the handler can read this same property when the event fires.
            DependencyProperty property = null;
            property = DependencyProperty.RegisterAttached(name, typeof(ICommand), typeof(EventCommands), new PropertyMetadata(null, (d, e) =>
            {
                // HashSet.Add returns false for a name already seen, so rebinding the command
                // never adds a second handler.
                if (d is UIElement element && hooked.GetOrCreateValue(element).Add(name))
                {
                    hook(element, (s, args) =>
                    {
                        // The command is read at event time, so a later binding takes effect
                        // without rehooking; a null command ignores the event.
                        var command = (ICommand)s.GetValue(property);
                        // The raw event args are passed to CanExecute and Execute as the
                        // parameter.
                        if (command != null && command.CanExecute(args))
                        {
                            command.Execute(args);
                        }
                    });
                }
            }));
            return property;
        }
    }
}
