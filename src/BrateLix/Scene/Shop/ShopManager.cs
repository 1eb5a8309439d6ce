/*
 * Opens a gift-pack window by name through the HUD manager. No scene records the window, so a
 * scene's Dispose does not close it.
 */
using BrateLix.HUD;

namespace BrateLix.Scene.Shop
{
    /// <summary>
    /// 商城: 礼包窗口
    /// </summary>
    public class ShopManager
    {
        private static ShopManager _instance;

        public static ShopManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ShopManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 打开礼包窗口
        /// </summary>
        public void ShowLiBaoWin(int type, string windowName)
        {
            // The type argument does not affect which window opens; only windowName does.
            HUDManager.Instance.ShowWindow(windowName);
        }
    }
}
