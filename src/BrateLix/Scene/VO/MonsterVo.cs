namespace BrateLix.Scene.VO
{
    /// <summary>
    /// 怪物: 配置表 Monster。type 1 Boss、4 道具、6 掉试用武器、7 掉试用技能，其他为普通怪
    /// </summary>
    public class MonsterVo : LiveThingVo
    {
        public int type;
        public int modleId;
        public string skinId = string.Empty;
        /** 大于0时从地下升起出生，用时(秒) **/
        public float retime;
        public int hpUp;
        public int attackUp;
        public float speed;
        /** 攻击间隔(秒) **/
        public float weapon_speed;
        /** 死亡后多久移除(秒) **/
        public float deathTime;

        public MonsterVo Clone()
        {
            return (MonsterVo)MemberwiseClone();
        }
    }

    /// <summary>
    /// NPC: y 记的是世界坐标 z
    /// </summary>
    public class NPCVo
    {
        public int id;
        public string name;
        public float x;
        public float y;
    }
}
