namespace PETranslator
{
    /// <summary>
    /// 在主窗口右侧显示一种资源的面板的基类。
    /// </summary>
    public class ResourcePanel : System.Windows.Forms.UserControl
    {
    }
}
