/*
 * Read-only map table loaded from a JSON text asset at a fixed path. Each entry gives a room, a
 * starting angle and a starting direction per key. DataManager fills it through Load, and GetData
 * scans it linearly.
 */
using SybeVo;
using SybeVo.Json;
using SybeVo.Resource;
using UnityEngine;

namespace GuiltyGate.Data
{
    public class MapData
    {
        public string Key;
        public string Room;
        public float InitialAngle;
        /// <summary>
        /// Kept as text here, while GameData stores the last direction as a Direction value.
        /// </summary>
        public string InitialDirection;
    }

    public class MapDataType : IDataType
    {
        public const uint TYPE_ID = 5;
        public const string DATA_PATH = "Database/Map";

        /// <summary>
        /// Null until Load has run.
        /// </summary>
        private MapData[] m_datas = null;

        public uint TypeID()
        {
            return TYPE_ID;
        }

        public string DataPath()
        {
            return DATA_PATH;
        }

        public void Load(string value)
        {
            m_datas = JsonConverter.DeserializeClasses<MapData>(value);
        }

        /// <summary>
        /// Returns the first entry whose Key matches exactly, or null.
        /// </summary>
        public MapData GetData(string key)
        {
            for (int i = 0; i < m_datas.Length; ++i)
            {
                if (m_datas[i].Key == key)
                {
                    return m_datas[i];
                }
            }

            return null;
        }

        public int GetCount()
        {
            return m_datas.Length;
        }
    }
}
