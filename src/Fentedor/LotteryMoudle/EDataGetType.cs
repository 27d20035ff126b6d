namespace Fentedor.LotteryMoudle
{
    /// <summary>
    /// Data loaders of the lottery module. Each name is the name of the IDataGetStrategy class in
    /// this namespace that DataGetTools creates for it.
    /// </summary>
    public enum EDataGetType
    {
        LotteryPanlDataTool,
        LotteryServiceDataTool
    }
}
