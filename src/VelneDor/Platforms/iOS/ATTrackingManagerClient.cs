namespace VelneDor.Platforms.iOS
{
    /// <summary>
    /// Only the native callback type that Externs names for the tracking authorization request.
    /// It carries the raw status int, as TXADTrackingAuthorizationStatus returns it.
    /// </summary>
    internal static class ATTrackingManagerClient
    {
        internal delegate void TXADATTrackingAuthorizationCallback(int status);
    }
}
