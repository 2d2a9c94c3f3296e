namespace Game.Const
{
    /// <summary>
    /// 客户端配置
    /// </summary>
    public static class ClientConfig
    {
        public static PlatformType PLATFORM = PlatformType.PC;    //启动时设置
    }
}
