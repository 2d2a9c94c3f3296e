/*
 * Shared instance per type T: the first read of Instance constructs T with new, and later reads
 * return that same object.
 */
namespace BasicScript
{
    /// <summary>
    /// 单例：第一次使用时创建
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
