namespace Game.Const
{
    /// <summary>
    /// 物件放置类型
    /// </summary>
    public enum PlaceType
    {
        None,       //不放置，停在松手处
        Platform    //放置在平台上
    }
}
