namespace Fentedor.LotteryMoudle
{
    /// <summary>
    /// A way of loading the module's data from a config file. DataGetTools creates the
    /// implementation named by an EDataGetType value, so implementations need a parameterless
    /// constructor.
    /// </summary>
    public interface IDataGetStrategy<T>
    {
        T GetFileData(string path);
    }
}
