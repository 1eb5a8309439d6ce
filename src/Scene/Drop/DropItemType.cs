/*
 * Component that links a scene object to its DropItem data.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene.Drop
{
    /// <summary>
    /// 掉落物体上的掉落数据
    /// </summary>
    public class DropItemType : MonoBehaviour
    {
        public DropItem classType;
    }
}
