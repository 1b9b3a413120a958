using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base
{
    /// <summary>
    /// 确认前的操作条件
    /// </summary>
    /// <returns></returns>
    public delegate bool ValidatingHandle();

    /// <summary>
    /// 确认时的操作条件
    /// </summary>
    /// <returns></returns>
    public delegate bool ValidatedHandle();
}
