/*
 * Lists a box's items one per line and, on close, clears the AI stop flag before the normal close.
 */
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.VO.drop;
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 宝箱：列出箱里的物品，关闭后 AI 继续
    /// </summary>
    public class DropBoxWindow : BaseWindow
    {
        public UILabel labItems;

        public void Show(DropVO dropVo)
        {
            string text = string.Empty;
            foreach (ItemVO item in dropVo.items)
            {
                // One "name xnum" line per item, so items A with 3 and B with 1 give "A x3\nB x1"
                // after the trim.
                text += item.name + " x" + item.num + "\n";
            }
            // Drops the newline after the last line; an empty box gives an empty label.
            labItems.text = text.TrimEnd('\n');
        }

        public override void OnClose(GameObject button)
        {
            // Lets the AI run again by clearing BaseAIController.isStop before the base close.
            BaseAIController.isStop = false;
            base.OnClose(button);
        }
    }
}
