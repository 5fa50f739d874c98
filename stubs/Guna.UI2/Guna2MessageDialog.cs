// 替身:代替Guna.UI2.WinForms的消息框(NuGet上没有),用WinForms的MessageBox显示,只含Program用到的成员
using System;
using System.Windows.Forms;

namespace Guna.UI2.WinForms
{
    public enum MessageDialogStyle { Dark }

    public enum MessageDialogIcon { Warning }

    public enum MessageDialogButtons { OKCancel }

    /// <summary>
    /// 消息对话框,按钮和图标按同名映射到MessageBox
    /// </summary>
    public class Guna2MessageDialog
    {
        public string Text { get; set; }

        public string Caption { get; set; }

        public MessageDialogStyle Style { get; set; }

        public MessageDialogIcon Icon { get; set; }

        public MessageDialogButtons Buttons { get; set; }

        /// <summary>
        /// 显示对话框,返回用户按下的按钮
        /// </summary>
        public DialogResult Show()
        {
            // This stub ignores Style and shows a plain MessageBox, not Guna's themed dialog.
            return MessageBox.Show(Text, Caption,
                (MessageBoxButtons)Enum.Parse(typeof(MessageBoxButtons), Buttons.ToString()),
                (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), Icon.ToString()));
        }
    }
}
