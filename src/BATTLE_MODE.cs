public enum BATTLE_MODE
{
    /// <summary>
    /// The steps run roughly in this order, from loading through battle to result and the next
    /// scene.
    /// </summary>
    NONE = 0,

    LOAD_TBL,
    LOAD_ASSET_BUNDLE,
    LOAD,
    INIT,

    PVP_SELECT_ENEMY,
    PVP_BATTLE_WAIT,

    QUEST_BATTLE_INTRO,
    QUEST_BATTLE_WAIT,

    BATTLE,
    PRODUCT,
    RESULT,

    FRIEND_REQUEST,
    NEXT_SCENE,
    // Names BtlUI and Ship use for the battle step.
    WAIT = BATTLE, BATTLE_START = BATTLE, WIN_INFO = BATTLE,
}
