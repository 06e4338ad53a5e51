namespace Velletra.Base.Settings
{
    /// <summary>
    /// Shared settings that never change, for bindings that are always on.
    /// </summary>
    public static class ConstantSettings
    {
        public static readonly IReadonlySetting<bool> True = new ConstantSetting<bool>(true);
    }
}
