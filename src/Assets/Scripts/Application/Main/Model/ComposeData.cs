/*
 * Entry of the config's composes list; SceneModel looks entries up by id1 or id2.
 */
using System;

namespace Game.Main.Model
{
    /// <summary>
    /// 合成配置：id1与id2合成id3
    /// </summary>
    [Serializable]
    public class ComposeData
    {
        public string id1;
        public string id2;
        public string id3;
    }
}
