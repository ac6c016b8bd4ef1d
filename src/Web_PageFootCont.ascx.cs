/*
 * A user control whose only member is a settable CoName string.
 */
using System;

/// <summary>
/// 页脚，显示公司名称。
/// </summary>
public class member_app_Web_PageFootCont : System.Web.UI.UserControl
{
    public string CoName { get; set; }
}
