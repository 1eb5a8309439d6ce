/*
 * Loads assets from Unity Resources by folder path and reads tab-separated config tables into
 * objects. Every instantiation helper builds its clone through InstantiateGameObject. HUD objects
 * are then parented under HUDManager.mRoot, while effects and drops are placed at a world position
 * and added to EffectManager's effects list. LoadTable reads Config/<table> as a TextAsset, and
 * ParseTable maps its columns onto public fields by header name.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using BrateLix.HUD;

namespace BrateLix.Resources
{
    /// <summary>
    /// 资源加载和配置表读取
    /// </summary>
    public class ResourcesManager
    {
        public const string HUD_Prefab_Path = "Prefab/HUD/";
        public const string Effect_Prefab_Path = "Prefab/Effect/";
        public const string Drop_Prefab_Path = "Prefab/Drop/";
        public const string Monster_Prefab_Path = "Prefab/Monster/";
        public const string NPC_Prefab_Path = "Prefab/NPC/";
        public const string Role_Prefab_Path = "Prefab/Role/";
        public const string Weapon_Prefab_Path = "Prefab/Weapon/";

        private static ResourcesManager _instance;

        public static ResourcesManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ResourcesManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 新建一个HUD预设，放在UI根节点下
        /// </summary>
        public GameObject InstantiateHUDObject(string name)
        {
            GameObject go = InstantiateGameObject(HUD_Prefab_Path + name);
            // HUDManager.mRoot must already be set. Assigning Transform.parent keeps the clone's
            // world position.
            go.transform.parent = HUDManager.mRoot.transform;
            return go;
        }

        public GameObject InstantiateGameObject(string path)
        {
            // Resources.Load returns null for a path with no asset, and Instantiate then throws;
            // the cast assumes the asset is a GameObject prefab.
            return (GameObject)Object.Instantiate(UnityEngine.Resources.Load(path));
        }

        public GameObject InstantiateEffect(string name, Vector3 pos)
        {
            GameObject effect = InstantiateGameObject(Effect_Prefab_Path + name);
            effect.transform.position = pos;
            BralaVio.FightCorpse.Common.EffectManager.Instance.effects.Add(effect);
            return effect;
        }

        public GameObject InstantiateDrop(string name, Vector3 pos)
        {
            GameObject drop = InstantiateGameObject(Drop_Prefab_Path + name);
            drop.transform.position = pos;
            BralaVio.FightCorpse.Common.EffectManager.Instance.effects.Add(drop);
            return drop;
        }

        public Texture LoadGoodsIcon(string name)
        {
            return UnityEngine.Resources.Load<Texture>("Icon/Goods/" + name);
        }

        public Texture LoadSkillIcon(string name)
        {
            return UnityEngine.Resources.Load<Texture>("Icon/Skill/" + name);
        }

        public Texture LoadMonsterSkin(string skinId)
        {
            return UnityEngine.Resources.Load<Texture>("Texture/Monster/" + skinId);
        }

        public PhysicMaterial LoadPhysicMaterial(string name)
        {
            return UnityEngine.Resources.Load<PhysicMaterial>("Physic/" + name);
        }

        /// <summary>
        /// 读取 Config 下的配置表
        /// </summary>
        public List<T> LoadTable<T>(string table) where T : new()
        {
            // A missing table makes Load return null, and reading .text then throws
            // NullReferenceException.
            return ParseTable<T>(UnityEngine.Resources.Load<TextAsset>("Config/" + table).text);
        }

        /// <summary>
        /// 第一行为字段名，其余每行一条记录，用制表符分隔，按字段名填入
        /// </summary>
        public List<T> ParseTable<T>(string text) where T : new()
        {
            List<T> list = new List<T>();
            // Carriage returns are stripped so CRLF files split like LF ones; row 0 holds the
            // field names.
            string[] lines = text.Replace("\r", "").Split('\n');
            string[] names = lines[0].Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                // Blank or whitespace-only lines, such as the one after a trailing newline, are
                // skipped and produce no record.
                if (lines[i].Trim().Length == 0)
                {
                    continue;
                }
                string[] cells = lines[i].Split('\t');
                T vo = new T();
                // Only columns present in both the header and the row are read; extra cells are
                // ignored and missing ones leave fields at their defaults.
                for (int j = 0; j < names.Length && j < cells.Length; j++)
                {
                    FieldInfo field = typeof(T).GetField(names[j]);
                    // Headers with no matching public field are skipped, as are empty cells, so
                    // the field keeps its initializer value.
                    if (field != null && cells[j].Length > 0)
                    {
                        // E.g. header "id\tclip" and row "3\tshot" give id 3 and clip "shot"; a
                        // non-numeric cell for an int field throws FormatException.
                        field.SetValue(vo, System.Convert.ChangeType(cells[j], field.FieldType, CultureInfo.InvariantCulture));
                    }
                }
                list.Add(vo);
            }
            return list;
        }
    }
}
