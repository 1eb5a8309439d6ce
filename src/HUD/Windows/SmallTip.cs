/*
 * Shows a message in labMessage and removes its own GameObject five seconds after Start, through
 * Invoke by method name.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 小的提示信息，用于交易行的交易
    /// </summary>
    public class SmallTip:MonoBehaviour
    {
        public UILabel labMessage;

        private void Start()
        {
            Invoke("Destory", 5);
        }

        private void Destory()
        {
            Destroy(gameObject);
        }
    }
}
