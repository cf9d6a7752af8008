using System.Collections.Generic;

namespace SybeVo.Data
{
    /// <summary>
    /// A section of the save, read from and written to the save's dictionary under its Name.
    /// </summary>
    public abstract class SavableData
    {
        public abstract string Name { get; }

        public abstract void Load(Dictionary<string, object> data);

        public abstract void Save(ref Dictionary<string, object> data);
    }
}
