/*
 * Registry of the static game tables, keyed by each table's TypeID. The constructor registers all
 * seven tables and loads them at once. Load can run again later to re-read every table, and tables
 * whose path depends on saved state then pick up their new file. Each table's text asset is
 * checked out of the ResourceManager service, its text is copied, the asset is checked back in,
 * and only then is the text parsed.
 */
using System.Collections.Generic;
using SybeVo;
using SybeVo.Resource;
using UnityEngine;
namespace GuiltyGate.Data
{
    public class DataManager
    {
        /// <summary>
        /// Maps TypeID to the single registered table instance.
        /// </summary>
        private Dictionary<uint, IDataType> m_dataTypes = null;

        public DataManager()
        {
            m_dataTypes = new Dictionary<uint, IDataType>();
            RegisterDataType(new MapDataType());
            RegisterDataType(new OptionDataType());
            RegisterDataType(new ItemDataType());
            RegisterDataType(new DialogDataType());
            RegisterDataType(new OSDataType());
            RegisterDataType(new CodeDataType());
            RegisterDataType(new ItemUIDataType());

            Load();
        }

        public void Load()
        {
            foreach (var data in m_dataTypes)
            {
                // The text is read before CheckIn, so the string stays in hand after the asset is
                // returned.
                var textAsset = Services.Get<ResourceManager>().CheckOut<TextAsset>(data.Value.DataPath(), true);
                string dataText = textAsset.text;
                Services.Get<ResourceManager>().CheckIn(data.Value.DataPath());

                data.Value.Load(dataText);
            }
        }

        public T GetDataType<T>() where T : IDataType, new()
        {
            // A throwaway instance is built only to ask its TypeID, which is why T needs a
            // parameterless constructor.
            T dataType = new T();
            if (m_dataTypes.ContainsKey(dataType.TypeID()) == true)
            {
                // Returns the registered, loaded instance, not the fresh one.
                return (T)m_dataTypes[dataType.TypeID()];
            }

            // If no table has that ID, the result is default(T), which is null for these class
            // types.
            return default(T);
        }

        private void RegisterDataType(IDataType dataType)
        {
            // Indexer assignment means a second table with the same ID replaces the first instead
            // of throwing.
            m_dataTypes[dataType.TypeID()] = dataType;
        }
    }
}
