/*
 * Per-map config entry: the map id and its basic and sun light levels.
 */
using System;

namespace Game.Main.Model
{
    /// <summary>
    /// 地图配置
    /// </summary>
    [Serializable]
    public class MapData
    {
        public int id;
        public float basicLight;
        public float sunLight;
    }
}
