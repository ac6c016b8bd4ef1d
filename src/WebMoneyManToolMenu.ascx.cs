using System;

/// <summary>
/// 会员页面的工具菜单。
/// </summary>
public class member_app_WebMoneyManToolMenu : System.Web.UI.UserControl
{
}
