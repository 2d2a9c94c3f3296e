/*
 * Drives the Stars child: InitStars activates each star under it, while SetStarVisible shows or
 * hides the whole node without touching each star's own flag.
 */
using UnityEngine;

namespace Game.Component
{
    /// <summary>
    /// 星星：Stars节点下的每颗星
    /// </summary>
    public class StarItem : BaseItem
    {
        //点亮所有星星
        public void InitStars()
        {
            Transform stars = transform.Find("Stars");
            for (int i = 0; i < stars.childCount; i++)
            {
                stars.GetChild(i).gameObject.SetActive(true);
            }
        }

        public void SetStarVisible(bool isVisible)
        {
            transform.Find("Stars").gameObject.SetActive(isVisible);
        }
    }
}
