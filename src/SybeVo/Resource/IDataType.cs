namespace SybeVo.Resource
{
    /// <summary>
    /// A data table: its id, the resource path of its text, and how it reads that text.
    /// </summary>
    public interface IDataType
    {
        uint TypeID();

        string DataPath();

        void Load(string value);
    }
}
