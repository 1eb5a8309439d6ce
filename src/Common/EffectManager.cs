/*
 * Keeps a shared list of spawned effect objects so a scene change can destroy them all at once
 * with Clean.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 场景特效和掉落物: ResourcesManager.InstantiateEffect、InstantiateDrop 生成的，离开场景时清掉
    /// </summary>
    public class EffectManager
    {
        private static EffectManager _instance;

        public static EffectManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EffectManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Filled by code elsewhere; Clean is the only place here that empties it.
        /// </summary>
        public List<GameObject> effects = new List<GameObject>();

        public void Clean()
        {
            foreach (GameObject effect in this.effects)
            {
                GameObject.Destroy(effect);
            }
            // Cleared after the loop, since removing items while a foreach walks the list would
            // throw.
            this.effects.Clear();
        }
    }
}
