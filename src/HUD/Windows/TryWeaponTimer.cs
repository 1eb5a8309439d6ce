/*
 * Counts down time each frame and shows the whole seconds rounded up, so 0.4 shows "1". When it
 * reaches zero it destroys itself and has the scene check the trial equipment.
 */
using UnityEngine;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 主角头上的试用倒计时，时间到时让场景检查试用武器
    /// </summary>
    public class TryWeaponTimer : MonoBehaviour
    {
        public UILabel labTime;
        public float time;

        private void Update()
        {
            time -= Time.deltaTime;
            labTime.text = Mathf.CeilToInt(time).ToString();
            if (time <= 0)
            {
                // Destroy takes effect at the end of the frame, so the scene call below still runs
                // in this same Update.
                Destroy(gameObject);
                SceneManager.Instance.CurrentSence.CheckTryEquip();
            }
        }
    }
}
