

namespace DRADETO.UI.Base.Main
{
    /// <summary>
    /// 显示HART菜单
    /// </summary>
    /// <param name="formName">Form名称</param>
    /// <returns></returns>
    public delegate object ShowHartFormsEventHandler(string formName);

}
