namespace ZenvoRo.Shared
{
    /// <summary>
    /// Device kind sent with the push registration (DeviceInfo.DeviceType).
    /// </summary>
    public enum eDeviceType
    {
        Android = 2
    }
}
