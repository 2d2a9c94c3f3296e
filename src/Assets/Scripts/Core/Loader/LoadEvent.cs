namespace Game.Core.Loader
{
    /// <summary>
    /// 加载事件
    /// </summary>
    public static class LoadEvent
    {
        public const string LOAD_COMPLETE = "loadComplete";
    }
}
