using System;

/// <summary>
/// Unix timestamps for the API requests.
/// </summary>
public class TimeFormatTools
{
    /// <summary>
    /// Unix 时间戳：1 秒，2 毫秒
    /// </summary>
    public static long GetTimestampForNetManager(int type)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        if (type == 1)
        {
            return now.ToUnixTimeSeconds();
        }
        return now.ToUnixTimeMilliseconds();
    }
}
