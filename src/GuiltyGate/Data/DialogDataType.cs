/*
 * Dialog table for the current chapter. Unlike most tables, its resource path is built from the
 * saved LastChapter, so each chapter reads its own file. DataManager reads the asset at DataPath
 * and passes the text to Load, and GetData finds entries by key. GameData.SetLastChapter reloads
 * every table, which switches this one to the new chapter's file.
 */
using System.Collections.Generic;
using SybeVo;
using SybeVo.Json;
using SybeVo.Resource;
using UnityEngine;

namespace GuiltyGate.Data
{
    public class DialogData
    {
        public string       Key;
        public string       SaveAfterDialog;
        public string       TriggerAfterMap;
        public string       TriggerBeforeMap;
        public string       NextDialog;
        public bool         TriggerOnce;
        public string       Title;
        public string       CharacterImage;
        public string       BackgroundImage;
        public List<string> ImageAnimation;
        public string       Description;
        public string       TriggerItem;
        public List<string> TriggerOption;
        public string       TriggerFlash;
        public string       OptionImage;
        public string       SetChapter;
    }

    public class DialogDataType : IDataType
    {
        public const uint TYPE_ID = 2;
        public const string DATA_PATH = "Database/Dialog";

        /// <summary>
        /// Null until Load has run.
        /// </summary>
        private DialogData[] m_datas = null;

        public uint TypeID()
        {
            return TYPE_ID;
        }

        public string DataPath()
        {
            // LastChapter is padded with leading zeros to three characters, so "5" gives
            // "Database/Dialog_005" and the default "0" gives "Database/Dialog_000". ClientData
            // must already be available as a service when this runs.
            return "Database/Dialog_" + Services.Get<ClientData>().Game.Data.LastChapter.PadLeft(3, '0');
        }

        public void Load(string value)
        {
            m_datas = JsonConverter.DeserializeClasses<DialogData>(value);
        }
            
        /// <summary>
        /// Returns the first entry with an exactly matching Key, or null.
        /// </summary>
        public DialogData GetData(string key)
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
