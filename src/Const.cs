/// <summary>
/// Shared string keys for saved settings, config file names and event names. Changing a value
/// breaks existing data or listeners stored under the old string.
/// </summary>
public class Const
{
    /// <summary>
    /// 游戏界面
    /// </summary>
    public const string GAMEPAGE = "GamePage";

    /// <summary>
    /// 背景音乐是否开启
    /// </summary>
    public const string MUSIC_CHOOSED = "Music_Choosed";

    /// <summary>
    /// 消息通知是否开启
    /// </summary>
    public const string NOTIFY_CHOOSED = "Notify_Choosed";

    /// <summary>
    /// 音效是否开启
    /// </summary>
    public const string MUSIC_EFFECT_CHOOSED = "Music_Effect_Choosed";

    /// <summary>
    /// 灵敏度该变量，储存当前1中值对应的灵敏度百分比
    /// </summary>
    public const string SENSITIVE_PERCENT = "sensitive_parcent";

    /// <summary>
    /// 玩家姓名
    /// </summary>
    public const string USER_NAME = "User_Name";

    /// <summary>
    /// 玩家金币
    /// </summary>
    public const string GOLD_VALUE = "Gold_Value";

    /// <summary>
    /// 玩家钻石
    /// </summary>
    public const string DIAMOND_VALUE = "Diamond_Value";

    /// <summary>
    /// 玩家体力
    /// </summary>
    public const string ENERGY_VALUE = "Energy_Value";

    /// <summary>
    /// 枪支配置文件路径
    /// </summary>
    public const string WEAPON_CONFIG_PATH = "weapon_config";

    /// <summary>
    /// 波数配置文件
    /// </summary>
    public const string ROUND_INFO_PATH = "Json/pve_config";

    /// <summary>
    /// 手枪
    /// </summary>
    public const string HANDGUN = "HandGun";

    /// <summary>
    /// 机枪
    /// </summary>
    public const string TUMMYGUN = "TummyGun";

    /// <summary>
    /// 霰弹枪
    /// </summary>
    public const string SHOTGUN = "ShotGun";

    /// <summary>
    /// 狙击枪
    /// </summary>
    public const string SNIPINGRIFLE = "SnipingRifle";

    /// <summary>
    /// 文件夹
    /// </summary>
    public const string EQUIP = "Equip";

    /// <summary>
    /// 玩家数据存储路径
    /// </summary>
    public const string PLAYER_DATA_PATH = "Player_Data";

    /// <summary>
    /// 玩家武器升级路径
    /// </summary>
    public const string UPGRADE_CONFIG_PATH = "client_weapon_config";

    /// <summary>
    /// 签到页面奖励配置文件
    /// </summary>
    public const string AWARD_PATH = "dayreward_config";

    /// <summary>
    /// 功能开启的配置文件
    /// </summary>
    public const string OPEN_SETTINGS_PATH = "functionopen_config";

    /// <summary>
    /// 每日战斗配置文件
    /// </summary>
    public const string DAILY_FIGHT_PATH = "dailyfight_config";

    /// <summary>
    /// Key names for stored login values.
    /// </summary>
    public const string OpenId = "OpenId";
    public const string OpenKey = "OpenKey";
    public const string Account = "Account";
    public const string PwdLength = "PwdLength";
    public const string MD5 = "MD5";

    //配置更新
    // 配置文件版本
    public const string Config_Version = "Config_Version";
    /// <summary>
    ///新建一个文件夹保存错误码与错误提示
    /// </summary>
    public const string ErrorPath = "errorcode_config";
    /// <summary>
    /// 错误码
    /// </summary>
    public const string NormalErrorPath = "NormalError";
    /// <summary>
    /// 任务成就
    /// </summary>
    public const string Task_Config = "achieve_config";

    /// <summary>
    /// vip
    /// </summary>
    public const string VIP_Config = "vip_config";

    /// <summary>
    /// 购买体力配置文件
    /// </summary>
    public const string Energy_config = "energy_config";

    /// <summary>
    /// 购买金币配置文件
    /// </summary>
    public const string Cash_config = "buycash_config";

    /// <summary>
    /// 购买钻石配置文件
    /// </summary>
    public const string Coins_config = "buycoins_config";

    /// <summary>
    /// 商城商品配置
    /// </summary>
    public const string Shop_config = "shop_config";
    /// <summary>
    /// 装备配置表
    /// </summary>
    public const string Equips_config = "equips_config";
    /// <summary>
    /// 人物配置表
    /// </summary>
    public const string Character_config = "character_config";

    /// <summary>
    /// 视频
    /// </summary>

    public const string Movie = "Movie";

    /// <summary>
    /// File extension suffixes appended to config names.
    /// </summary>
    public const string TXT = ".txt";

    public const string JSON = ".json";

    public const string CSV = ".csv";

    /// <summary>
    /// 服务器配置
    /// </summary>

    public const string Server_Config = "svrinfo_config";

    /// <summary>
    /// 自动命名表
    /// </summary>

    public const string Name_Config = "name_config";

    /// <summary>
    /// 商城物品配置（配置所有的：钻石、金币、枪支、装备等）
    /// </summary>
    public const string GoodsItem_Config = "client_items";


    /// <summary>
    /// Flags for first run and first mission completion.
    /// </summary>
    public const string IsNewUser = "IsNewUser";

    public const string FinishFirstMission = "FinishFirstMission";
    /// <summary>
    /// PVP配置文件
    /// </summary>
    public const string PVP_CONFIG = "spvp_config";
    /// <summary>
    /// 怪物配置
    /// </summary>
    public const string MONSTER_CONFIG = "monster_config";
    /// <summary>
    /// begin配置
    /// </summary>
    public const string BEGIN_CONFIG = "begin_config";
    /// <summary>
    /// 自定义事件通知
    /// </summary>
    public const string VALUE_UPDATE = "Value_Update";
    /// <summary>
    /// Event names for the EventManager bus; the send and register sides must use the same string.
    /// </summary>
    public const string SHADOW_ON = "Shadow_On";
    public const string SHADOW_OFF = "Shadow_Off";
    public const string FAVOR_ON = "Favor_On";
    public const string BUYGUN = "Buy_Gun";
    public const string EQUIPGUN = "Equip_Gun";
    public const string EVOLUPCLOSE = "EvolupClose";
    public const string BUY_COLD = "BuyGold";
    public const string BUY_CASH = "BuyCash";
    public const string BUY_EQUIP = "BuyEquip";
    public const string STORE_CLOSE = "Store_Close";
    public const string AFFECT_CONFIG = "affect_config";
    public const string RECOVER_COUNT = "Recover";
    //更新玩家数据
    public const string UPDATE_PLAYERINFO = "update_player";
    //更新VIP数据
    public const string UPDATEVIP = "update_vip";
    #region 商城购买
    /// <summary>
    /// Both card names hold the same text, so lookups by these values cannot tell the two apart.
    /// </summary>
    public const string MONTHCARD = "月卡";
    public const string SEASONCARD = "月卡";
    /// <summary>
    /// Pack names give the diamond amount in the text itself.
    /// </summary>
    public const string GEMPACK1 = "100钻石";
    public const string GEMPACK2 = "600钻石";
    public const string GEMPACK3 = "1400钻石";
    public const string GEMPACK4 = "3000钻石";
    public const string GEMPACK5 = "9000钻石";
    public const string GEMPACK6 = "20000钻石";
    #endregion
}
