/*
 * Lazy singleton that holds the current tutorial step as a string. CheckNewStep compares that
 * string with the id it is given, exactly and case-sensitively.
 */
namespace BralaVio.FightCorpse.Scene.NewStep
{
    /// <summary>
    /// 新手引导: 当前进行到的引导步骤
    /// </summary>
    public class NewStepManager
    {
        private static NewStepManager _instance;

        public static NewStepManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Created on first access; there is no public constructor call elsewhere in
                    // this class.
                    _instance = new NewStepManager();
                }
                return _instance;
            }
        }

        /** 当前引导步骤，没有引导时为空 **/
        public string curStep = string.Empty;

        /// <summary>
        /// 引导是否正在这一步
        /// </summary>
        public bool CheckNewStep(string stepId, bool isCheck)
        {
            // The result depends only on stepId.
            return this.curStep == stepId;
        }
    }
}
