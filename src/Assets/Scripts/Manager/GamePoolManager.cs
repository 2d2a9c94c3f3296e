/*
 * Keeps named lists of inactive prefab copies; InitPrefabPool fills one list once per name, and
 * ClearPerfabPool destroys every copy and forgets all names.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Manager
{
    /// <summary>
    /// 对象池管理
    /// </summary>
    public class GamePoolManager
    {
        private Dictionary<string, List<Transform>> pools = new Dictionary<string, List<Transform>>();

        //建立预制体的对象池，预先生成preloadAmount个未激活的副本
        public void InitPrefabPool(string name, Transform prefab, int preloadAmount, int limitAmount, int cullAbove, int cullDelay)
        {
            // A name already pooled is left as it is, even if the prefab or amounts differ.
            if (pools.ContainsKey(name))
            {
                return;
            }
            List<Transform> pool = new List<Transform>();
            // Preload 5 with limit 3 gives 3 copies; zero or negative amounts give an empty pool.
            for (int i = 0; i < preloadAmount && i < limitAmount; i++)
            {
                Transform copy = Object.Instantiate(prefab.gameObject).transform;
                copy.gameObject.SetActive(false);
                pool.Add(copy);
            }
            pools.Add(name, pool);
        }

        public void ClearPerfabPool()
        {
            foreach (var pool in pools)
            {
                for (int i = 0; i < pool.Value.Count; i++)
                {
                    Object.Destroy(pool.Value[i].gameObject);
                }
            }
            pools.Clear();
        }
    }
}
