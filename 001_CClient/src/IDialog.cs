using System.Windows.Threading;

namespace C_Client
{
    /// <summary>
    /// 显示忙碌提示的对话框（HelperFunctions.WaitTask的倒计时写入BusyText）
    /// </summary>
    public interface IDialog
    {
        string BusyText { set; }

        Dispatcher Dispatcher { get; }
    }
}
