/// <summary>
/// Kind of a goods item, the value of GoodsItem.type in the goods config.
/// </summary>
public enum GOODS_TYPE
{
    PROP = 1,
    GUN = 2,
    EQUIP = 3,
    GUN_FRAGMENT = 4
}
