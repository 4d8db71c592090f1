using UnityEngine;

/// <summary>
/// Shared game constants and tuning values; most are read-only, but the arrays and non-const
/// statics can be reassigned at runtime by any caller.
/// </summary>
public class Global
{
    //全局静态变量
    #region Global
    /// <summary>
    /// 帧率
    /// </summary>
    public const int FRAME_RATE = 45;

    /// <summary>
    /// 玩家汽车预制体路径
    /// </summary>
    public const string PLAYER_PATH = "Car/";
    /// <summary>
    /// 场景组件路径
    /// </summary>
    public const string SCENE_SRC_PATH = "Scene/";
    /// <summary>
    /// 关卡场景路径
    /// </summary>
    public const string LEVEL_SCENE_PATH = "LevelScenes/";
    /// <summary>
    /// 数据路径
    /// </summary>
    public const string DATA_PATH = "Data/";
    /// <summary>
    /// 关卡1、2、3预制体路径
    /// </summary>
    public static string[] LEVEL_PATH = new string[] {
        "MatchaScene/", "CakeScene/", "FactoryScene/"
    };

    /// <summary>
    /// 玩家预制体名字
    /// </summary>
    public const string CAR_NAME = "Player";
    /// <summary>
    /// Name of the collider behind the car that recycles the items it passes.
    /// </summary>
    public const string CYCLE_FLAG = "Cycle";
    /// <summary>
    /// NPC阿怪预制体名字
    /// </summary>
    public const string NPC_NAME = "Npc";


    /// <summary>
    /// NPC激活阿怪出现距离
    /// </summary>
    public const float ACTIVATE_DIS = 150f;
    /// <summary>
    /// NPC阿怪赛车受吃到物品加速度影响，会逐渐减速加速
    /// </summary>
    public const float EAT_SPEED_ADD_NPC_DIS = 3f;
    /// <summary>
    /// NPC阿怪赛车受撞到刷子加速度影响，会逐渐减速加速
    /// </summary>
    public const float BRUSH_PAST_ADD_NPC_DIS = 2f;
    /// <summary>
    /// NPC阿怪赛车受氮气加速度影响，会逐渐减速加速
    /// </summary>
    public const float SPRINT_ADD_NPC_DIS = 6f;
    /// <summary>
    /// 金币自动吸收开始距离
    /// </summary>
    public const float COIN_ATTRACTED_DIS = 80f;
    /// <summary>
    /// 汽车种类
    /// </summary>
    public const int TOTAL_CAR = 8;

    /// <summary>
    /// 道具预制体路径
    /// </summary>
    public const string PROP_PATH = "Props/";
    /// <summary>
    /// Boss预制体名字
    /// </summary>
    public static string[] BOSS_NAME = new string[] {
        "Boss1", "Boss2", "Boss3"
    };
    /// <summary>
    /// 场景数量
    /// </summary>
    public const int SCENE_LEVEL_NUM = 10;
    /// <summary>
    /// 开始场景名字
    /// </summary>
    public const string START_SCENE = "Start";
    /// <summary>
    /// 关卡1、2、3开始场景序列
    /// </summary>
    public static string[] START_SCENES = new string[] {
        "MatcheStart", "CakeStart", "FactoryStart"
    };

    /// <summary>
    /// 关卡1、2、3终点场景序列
    /// </summary>
    public static string[] END_SCENES = new string[] {
        "MatchaLevel_End1", "CakeLevel_End1", "FactoryLevel_End1"
    };

    /// <summary>
    /// 判定combo限制时间
    /// </summary>
    public const float COMBO_TIME = 2f;
    /// <summary>
    /// 香蕉电动车减速时间
    /// </summary>
    public const float BANANA_TIME = 1f;
    /// <summary>
    /// 道具撞爆时间
    /// </summary>
    public const float ITEM_CRASH_TIME = 1.5f;

    /// <summary>
    /// combo增加的氮气比例
    /// </summary>
    public static float[] COMBO_NITRO = new float[] {
        0.07f, 0.08f, 0.09f, 0.1f, 0.11f, 0.12f
    };
    /// <summary>
    /// combo增加的分数
    /// </summary>
    public static int[] COMBO_SCORE = new int[] {
        50, 100, 150, 200, 250, 250
    };
    /// <summary>
    /// Distance threshold used when checking player input; the unit follows whatever distance the
    /// caller compares against.
    /// </summary>
    public const float CHECK_INPUT_DIS = 15f;

    /// <summary>
    /// 分数除数
    /// </summary>
    public const float NITRO_DENUM = 30f;

    /// <summary>
    /// 星星道具增加氮气比例
    /// </summary>
    public const float NITRO_ITEM_ADDNUM = 0.3f;

    /// <summary>
    /// 每分钟转换氮气比例
    /// </summary>
    public const float NITRO_ADD_RATE = 0.03f;

    /// <summary>
    /// 刷子触发Combo的相对X坐标最大绝对值
    /// </summary>
    public const float BRUSH_PAST_POS_Z = 2f;
    /// <summary>
    /// 刷子触发Combo尺寸（长度）
    /// </summary>
    public const float BRUSH_PAST_SIZE_Z = 6f;
    /// <summary>
    /// 主角摄像机超出道具超过一定距离，再逐渐拉近
    /// </summary>
    public const float SPEED_CAM_DIS = 6f;

    //事件触发的副作用影响时长
    /// <summary>
    /// 道具存在时长
    /// </summary>
    public const float ITEM_STAY_TIME = 12f;
    /// <summary>
    /// 增益状态触发效果时长
    /// </summary>
    public const float PLAYER_STATE_TIME = 3f;
    /// <summary>
    /// 正常赛道长度，道具根据这个长度增加
    /// </summary>
    public const float NORMAL_ROAD_LEN = 250f;

    //外部资源
    /// <summary>
    /// 游戏BGM
    /// </summary>
    public enum GameMusic
    {
        /// <summary>
        /// Enum names are in Chinese; if music clips are looked up by ToString(), renaming a member
        /// also renames the asset it loads.
        /// </summary>
        关卡游戏背景,
        无尽游戏背景
    };
    /// <summary>
    /// 音效/无论关卡
    /// </summary>
    public enum GameSound
    {
        Click
    };


    /// <summary>
    /// 关卡场景
    /// </summary>
    public enum LoadingMusic
    { 
         Bg
    };
    public enum BigMapMusic
    { 
        Bg
    };
    public enum BigMapSound
    { 
        Click
    };
    #endregion
    /// <summary>
    /// Named directions paired with the cached VECTOR_* fields below, in the same order.
    /// </summary>
    public enum Axis
    {
        Up, Down, Left, Right, Forward, Back
    }
    /// <summary>
    /// Static copies of the Vector3 constants; being mutable fields, a caller that assigns to one
    /// changes it for every later reader.
    /// </summary>
    public static Vector3 VECTOR_UP = Vector3.up;
    public static Vector3 VECTOR_DOWN = Vector3.down;
    public static Vector3 VECTOR_LEFT = Vector3.left;
    public static Vector3 VECTOR_RIGHT = Vector3.right;
    public static Vector3 VECTOR_FORWARD = Vector3.forward;
    public static Vector3 VECTOR_BACK = Vector3.back;

    public static Vector3 VECTOR_ONE = Vector3.one;
    public static Vector3 VECTOR_ZERO = Vector3.zero;
    /// <summary>
    /// Negative value, so it pulls the car down while jumping; JUMP_FORCE below is the upward
    /// counterpart.
    /// </summary>
    public const float JUMP_DOWN_FORCE = -0.7f;
    public const float JUMP_FORCE = 16f;
    public const float SUGAR_SCORE = 10f;

    #region 游戏参数
    /// <summary>
    /// Speed ratios are applied inversely, so a larger value means a slower effective speed under
    /// that formula.
    /// </summary>
    public static float CAR_NORMAL_SPEED_INVERSE_RATIO = 27.5f;
    public static float CAR_MAX_SPEED_INVERSE_RATIO = 37.5f;
    public static float CAR_SPEED_STATE_INVERSE_RATIO = 10f;
    #endregion
    public const string MAN_NPC_NAME = "ManNpc";

    public const float FLY_SPEED = 0.17f;

    #region 配置文件路径
    /// <summary>
    /// Item prefab names, distinct from the PROP_PATH folder prefix.
    /// </summary>
    public static string[] ITEM_NAMES = new string[] {
        "Coin2", "Fenshu"
    };
    #endregion

    /// <summary>
    /// 当前关卡，0为第一关 主页显示为1
    /// </summary>
    public static int curLevel = 0;
    /// <summary>
    /// 关卡BOSS阶段距离，非确定
    /// </summary>
    public static float[] STAGE_DISTANCE = new float[] {
        2000f, 5000f, 10000f, 20000f, float.MaxValue
    };

    /// <summary>
    /// 开始场景依次的雷达提示距离
    /// </summary>
    public static int[] TIP_DIS = new int[] {
        1000, 2000, 2000, 3000, 1000, 2000, 1000
    };
    /// <summary>
    /// 道具刷新间隔
    /// </summary>
    public const float PROP_REFRESH_TIME = 1f;

}
