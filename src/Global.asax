<%@ Application Language="C#" %>
<script runat="server">
    //把 Web.config 的 appSettings 读入 Application
    void Application_Start(object sender, EventArgs e)
    {
        foreach (string LKey in System.Configuration.ConfigurationManager.AppSettings.AllKeys)
        {
            Application[LKey] = System.Configuration.ConfigurationManager.AppSettings[LKey];
        }
    }
</script>
