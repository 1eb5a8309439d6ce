/*
 * Loads the Part table once, on the first GetById call, parses each row's hole and fire strings
 * into vectors, and keeps the rows in a static dictionary for every later lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Resources;
using BralaVio.FightCorpse.Utils;

namespace BrateLix.Scene.VO.BackPack
{
    /// <summary>
    /// 配置表 Part 的一行：枪身或消音器的枪孔、开火位置("x,y,z")
    /// </summary>
    public class PartVO
    {
        public int id;
        public string hole;
        public string fire;
        public Vector3 holePos;
        public Vector3 firePos;

        /// <summary>
        /// Null until the first GetById; after that it is filled and never reloaded.
        /// </summary>
        private static Dictionary<int, PartVO> partDic;

        public static PartVO GetById(int id)
        {
            if (partDic == null)
            {
                partDic = new Dictionary<int, PartVO>();
                foreach (PartVO vo in ResourcesManager.Instance.LoadTable<PartVO>("Part"))
                {
                    // Parsed here, once per row, so holePos and firePos are ready for any caller
                    // without parsing the strings again.
                    vo.holePos = VectorUtils.String2Vet3(vo.hole);
                    vo.firePos = VectorUtils.String2Vet3(vo.fire);
                    partDic[vo.id] = vo;
                }
            }
            PartVO part;
            // TryGetValue leaves part null on an unknown id, which gives the null return the
            // summary describes.
            partDic.TryGetValue(id, out part);
            return part;
        }
    }
}
