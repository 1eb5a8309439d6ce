/*
 * Opens UI windows by prefab name. ShowWindow has ResourcesManager instantiate the HUD prefab
 * under the UI root held in mRoot, then renames the clone to the plain window name so it can be
 * found by that name.
 */
using UnityEngine;
using BrateLix.Resources;

namespace BrateLix.HUD
{
    /// <summary>
    /// UI 根节点和窗口的打开
    /// </summary>
    public class HUDManager
    {
        private static HUDManager _instance;

        public static HUDManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HUDManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Must be set before any window or HUD object is created, because InstantiateHUDObject
        /// parents every clone under it.
        /// </summary>
        public static GameObject mRoot;

        public GameObject ShowWindow(string windowName)
        {
            GameObject window = ResourcesManager.Instance.InstantiateHUDObject(windowName);
            window.name = windowName;
            return window;
        }
    }
}
