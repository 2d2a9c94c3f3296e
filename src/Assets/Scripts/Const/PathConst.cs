/*
 * Path prefixes, ending in a slash, for model and effect bundles.
 */
namespace Game.Const
{
    /// <summary>
    /// 资源包路径
    /// </summary>
    public static class PathConst
    {
        public const string MODEL = "prefabs/model/";
        public const string EFFECT = "prefabs/effect/";
    }
}
