using System;

/// <summary>
/// 取得指定时区的当前时间。
/// </summary>
public class ClsGetNow
{
    //时区为相对于 UTC 的小时数，例如 8
    public static DateTime GetNowTimeZone(string TimeZone)
    {
        return DateTime.UtcNow.AddHours(double.Parse(TimeZone));
    }
}
