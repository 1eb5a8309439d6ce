/*
 * Bump snaps the counter to 1.3 times its size and tweens it back to 1 over 0.2 s.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 金币、物品计数，收到飞来的掉落时跳动
    /// </summary>
    public class ValueItem : MonoBehaviour
    {
        public void Bump()
        {
            transform.localScale = Vector3.one * 1.3f;
            TweenScale.Begin(gameObject, 0.2f, Vector3.one);
        }
    }
}
