namespace Fentedor.DataTool
{
    /// <summary>
    /// The value type of a CSV column, as its definition row names it ("string", "int",
    /// "float").
    /// </summary>
    public enum EBaseType
    {
        String,
        Int,
        Float
    }
}
