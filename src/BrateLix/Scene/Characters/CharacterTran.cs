/*
 * Lets code that finds this object's collider get back to the Character that owns it.
 */
using UnityEngine;

namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 碰撞体所在物体指回它的角色
    /// </summary>
    public class CharacterTran : MonoBehaviour
    {
        public Character character;
    }
}
