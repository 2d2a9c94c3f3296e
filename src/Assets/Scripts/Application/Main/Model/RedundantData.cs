namespace Game.Main.Model
{
    /// <summary>
    /// 冗余数据
    /// </summary>
    public class RedundantData
    {
        public enum DataType
        {
            CreateIndex,        //生成者存档中的生成索引
            CreateParentIndex   //被生成者存档中的生成者索引
        }
    }
}
