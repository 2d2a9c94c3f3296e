namespace Game.Const
{
    /// <summary>
    /// 平台类型
    /// </summary>
    public enum PlatformType
    {
        PC,
        Mobile
    }
}
