/*
 * Three buttons share one click handler that only closes the window. Which button was pressed is
 * never read, so all three act the same.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ChooseTribalWindow : BrateLix.HUD.Windows.BaseWindow
    {
        public Transform btn1;
        public Transform btn2;
        public Transform btn3;

        public override void Initialize()
        {
            btn1.gameObject.AddComponent<UIEventListener>().onClick = OnButtonClick;
            btn2.gameObject.AddComponent<UIEventListener>().onClick = OnButtonClick;
            btn3.gameObject.AddComponent<UIEventListener>().onClick = OnButtonClick;
        }

        private void OnButtonClick(GameObject button)
        {
            Close();
        }
    }
}
