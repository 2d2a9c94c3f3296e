/*
 * Spawns a new GameObject with an AudioSource for every sound and tracks them until they finish or
 * Clear stops them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Manager
{
    /// <summary>
    /// 音效管理
    /// </summary>
    public class AudioManager
    {
        private List<AudioSource> players = new List<AudioSource>();

        //播放Resources/Sound下的音效
        public void PlaySound(string name)
        {
            AudioSource player = new GameObject(name).AddComponent<AudioSource>();
            // A name with no clip in Resources/Sound still gets a player; it plays nothing, and
            // the next update removes it.
            player.clip = Resources.Load<AudioClip>("Sound/" + name);
            player.Play();
            players.Add(player);
        }

        //移除播放完的播放器
        public void UpdateAudioPlayers(float cameraX)
        {
            // Iterates backward so RemoveAt never shifts an entry that is still to be checked.
            for (int i = players.Count - 1; i >= 0; i--)
            {
                if (!players[i].isPlaying)
                {
                    Object.Destroy(players[i].gameObject);
                    players.RemoveAt(i);
                }
            }
        }

        public void Clear()
        {
            for (int i = 0; i < players.Count; i++)
            {
                players[i].Stop();
                Object.Destroy(players[i].gameObject);
            }
            players.Clear();
        }
    }
}
