/*
 * Tracks open views as empty GameObjects keyed by name; while any of them is alive, the pointer
 * counts as over UI.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Manager
{
    /// <summary>
    /// 界面管理：界面打开时遮住整个屏幕
    /// </summary>
    public class UIManager
    {
        private Dictionary<string, GameObject> views = new Dictionary<string, GameObject>();

        public void OpenView(string name)
        {
            if (!IsViewOpen(name))
            {
                views[name] = new GameObject(name);
            }
        }

        public void CloseView(string name)
        {
            if (IsViewOpen(name))
            {
                Object.Destroy(views[name]);
            }
            // Removing the key even when the view is already gone drops stale entries.
            views.Remove(name);
        }

        public bool IsViewOpen(string name)
        {
            // A destroyed GameObject tests false, so a view destroyed elsewhere counts as closed,
            // and OpenView creates it anew.
            return views.TryGetValue(name, out GameObject view) && view;
        }

        public bool IsPointerOverUI(Vector2 screenPos)
        {
            foreach (var view in views)
            {
                if (view.Value)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
