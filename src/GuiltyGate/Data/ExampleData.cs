/*
 * Small savable record that follows the same pattern as the level records. Reset creates a private
 * data object, and Name is that object's key in the shared save dictionary. Load and Save turn the
 * object into a JSON string and back under that key. ClientData does not hold this record.
 */
using System.Collections.Generic;
using SybeVo.Data;
using SybeVo.Json;

namespace GuiltyGate.Data
{
    public class ExampleData : SavableData
    {
        public class Example
        {
            public int example { get; set; }
        }

        private Example m_example = null;

        public ExampleData()
        {
            Reset();
        }

        public Example Data
        {
            get { return m_example; }
        }

        private void Reset()
        {
            m_example = new Example();
        }

        public override string Name
        {
            get { return "ExampleData"; }
        }

        public override void Load(Dictionary<string, object> data)
        {
            // A missing entry leaves the current object as it is, so the defaults from
            // construction remain.
            if (!data.ContainsKey(Name))
            {
                return;
            }

            try
            {
                // The entry is itself a JSON string nested inside the outer save JSON.
                m_example = JsonConverter.Deserialize<Example>((string)data[Name]);
            }
            catch
            {
                // If the cast or parse fails, the record falls back to defaults instead of passing
                // the error on.
                Reset();
            }
        }

        public override void Save(ref Dictionary<string, object> data)
        {
            data[Name] = JsonConverter.Serialize(m_example);
        }
    }
}
