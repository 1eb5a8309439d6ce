using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 副本列表的一项
    /// </summary>
    public class FuBenListItem : MonoBehaviour
    {
    }
}
