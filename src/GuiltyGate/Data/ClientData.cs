/*
 * Keeps the player's saved progress as one game-wide record plus one record for each level, and
 * stores them all together as a single JSON string under one PlayerPrefs key. Save collects every
 * record into one dictionary, each entry keyed by the record's Name, then serializes and writes
 * it. Load reads that string back and hands the same dictionary to every record. The constructor
 * builds default records before loading, so a record whose entry is absent keeps its defaults.
 */
using UnityEngine;
using SybeVo.Data;
using SybeVo.Json;
using System.Collections.Generic;

namespace GuiltyGate.Data
{
    public class ClientData
    {
        public ClientData()
        {
            // This must run before Load because the properties start out null, and Load calls
            // methods on each of them.
            Reset();
            Load();
        }

        public GameData Game { get; private set; }
        public LevelData_03 Level_03 { get; private set; }
        public LevelData_04 Level_04 { get; private set; }
        public LevelData_05 Level_05 { get; private set; }
        public LevelData_06W Level_06W { get; private set; }
        public LevelData_06N Level_06N { get; private set; }

        public void Reset()
        {
            Game = new GameData();
            Level_03 = new LevelData_03();
            Level_04 = new LevelData_04();
            Level_05 = new LevelData_05();
            Level_06W = new LevelData_06W();
            Level_06N = new LevelData_06N();
        }

        public void Load()
        {
            // On the first run nothing is stored yet, so the default records are written first,
            // and the read below then finds the key.
            if(!PlayerPrefs.HasKey("ted"))
            {
                Save();
            }

            string json = PlayerPrefs.GetString("ted");
            // Each record looks up its own entry in this dictionary and ignores the others.
            var data = JsonConverter.Deserialize<Dictionary<string, object>>(json);
            Game.Load(data);
            Level_03.Load(data);
            Level_04.Load(data);
            Level_05.Load(data);
            Level_06W.Load(data);
            Level_06N.Load(data);
        }

        public void Save()
        {
            var data = new Dictionary<string, object>();
            // Every record writes its entry into the one shared dictionary under its own Name.
            Game.Save(ref data);
            Level_03.Save(ref data);
            Level_04.Save(ref data);
            Level_05.Save(ref data);
            Level_06W.Save(ref data);
            Level_06N.Save(ref data);

            string json =  JsonConverter.Serialize(data);
            PlayerPrefs.SetString("ted", json);
            SybeVo.Utils.Debugger.Log("[PlayerData] - Save Data : " + json);
        }
    }
}
