using System.IO;
using UnityEngine;

namespace Game.Manager
{
    /// <summary>
    /// 存档管理：存档为persistentDataPath下的json文件
    /// </summary>
    public class SaveManager
    {
        private const string UNLOCK_FILE = "unlock";

        //购买解锁后为true
        public bool IsUnlock
        {
            // Unlock state is only whether unlock.json exists; setting true writes it through
            // Save, and setting false deletes it.
            get { return File.Exists(GetPath(UNLOCK_FILE)); }
            set
            {
                if (value)
                {
                    Save(UNLOCK_FILE, value);
                }
                else
                {
                    File.Delete(GetPath(UNLOCK_FILE));
                }
            }
        }

        //不存在时返回null
        public T Load<T>(string name) where T : class
        {
            string path = GetPath(name);
            // A missing file gives null; a present file is parsed as JSON into T, which must be a
            // reference type.
            return File.Exists(path) ? JsonUtility.FromJson<T>(File.ReadAllText(path)) : null;
        }

        public void Save(string name, object data)
        {
            // Creating the folder first lets the first save succeed on a fresh install;
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(GetPath(name), JsonUtility.ToJson(data));
        }

        private string GetPath(string name)
        {
            return Path.Combine(Application.persistentDataPath, name + ".json");
        }
    }
}
