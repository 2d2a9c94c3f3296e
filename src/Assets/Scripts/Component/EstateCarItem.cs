/*
 * Moves a car into its parking spot: PlayMoveAnim places it back by a gap, and Update closes the
 * gap each frame.
 */
using UnityEngine;

namespace Game.Component
{
    /// <summary>
    /// 游览车：到达时从左边开到停车处
    /// </summary>
    public class EstateCarItem : BaseItem
    {
        private const float MOVE_DISTANCE = 6f;
        private const float MOVE_SPEED = 6f;
        private float moveX = 0;     //离停车处还有多远

        //isPlay为true时开进来，false时停在停车处
        public void PlayMoveAnim(bool isPlay)
        {
            // Adding the gap still left recovers the parking x even mid-slide: at x 2 with 4 left,
            // parking is 6, so replaying starts at 0.
            float parkX = transform.position.x + moveX;
            moveX = isPlay ? MOVE_DISTANCE : 0;
            SetPosition(parkX - moveX, transform.position.y);
        }

        private void Update()
        {
            if (moveX > 0)
            {
                float dist = Mathf.Min(moveX, MOVE_SPEED * Time.deltaTime);
                moveX -= dist;
                SetPosition(transform.position.x + dist, transform.position.y);
            }
        }
    }
}
