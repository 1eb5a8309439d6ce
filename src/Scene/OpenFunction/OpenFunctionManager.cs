/*
 * Unlocks features by role level. The private constructor loads the FunctionLock table once, on
 * first access to Instance, into a dictionary keyed by id. A later row with the same id overwrites
 * an earlier one. A feature is open when the role level is at least the row's level.
 */
using System.Collections.Generic;
using BrateLix.Resources;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.VO.Funciton;

namespace BralaVio.FightCorpse.Scene.OpenFunction
{
    /// <summary>
    /// 按功能 id 的等级开放
    /// </summary>
    public enum IDEnum
    {
        FOREST = 1
    }

    /// <summary>
    /// 功能开放的检查
    /// </summary>
    public class OpenFunctionManager
    {
        private static OpenFunctionManager _instance;

        public static OpenFunctionManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new OpenFunctionManager();
                }
                return _instance;
            }
        }

        private Dictionary<int, FuncitonLockVO> lockDic = new Dictionary<int, FuncitonLockVO>();

        private OpenFunctionManager()
        {
            foreach (FuncitonLockVO vo in ResourcesManager.Instance.LoadTable<FuncitonLockVO>("FunctionLock"))
            {
                // The indexer is used instead of Add, so a duplicate id replaces the earlier row
                // and does not throw.
                lockDic[vo.id] = vo;
            }
        }

        public bool CheckFunctionOpen(int id)
        {
            // Level 10 against a required 12 gives false. An id that is not in the table throws
            // KeyNotFoundException.
            return RoleManager.Instance.roleBaseInfo.level >= lockDic[id].level;
        }

        public FuncitonLockVO GetFuncitonLockVO(int id)
        {
            return lockDic[id];
        }
    }
}
