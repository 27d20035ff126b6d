/// <summary>
/// Goods config definitions.
/// </summary>
public class GoodsConfig
{
    /// <summary>
    /// GoodsItem.type values of the goods a stage can reward; the same codes as the top-level
    /// GOODS_TYPE.
    /// </summary>
    public enum GOODS_TYPE
    {
        GUN = 2,
        EQUIPMENT = 3
    }
}
