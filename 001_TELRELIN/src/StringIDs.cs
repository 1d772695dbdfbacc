/// <summary>
/// Row ids in the string table (_STRINGDATA_) of the texts that the screens name instead of
/// numbering; the screens read them as _GAMEDATA_&lt;uint, _STRINGDATA_&gt;.GetData((uint)id).
/// </summary>
public enum _STRING
{
    FirstCharaName = 9001,          // name length outside 1 to 8 characters
    RecommendName = 9002,           // name has characters that cannot be used
    NameAlreadExist = 9003,         // name contains a filtered word
    NameAlreadUse = 9004,           // name already taken on the server
    ExitGame = 9005,                // title of the exit prompt
    DlgExeitGame = 9006,            // text of the exit prompt
    SelectServant = 9007,           // confirm the servant, {0} = servant name
    Witch = 9008,                   // servant name, cServant 1
    Erohime = 9009,                 // servant name, cServant 2
    WitchExp = 9010,                // synopsis of servant 1
    ErohomeExp = 9011,              // synopsis of servant 2
    SelectAdvChar = 9012,           // confirm the first adventurer, {0} = adventurer name
    InputInviteCode = 9013,         // invite code prompt, {0} = the player's own invite id
    InputSuccess = 9014,            // title when the invite code is accepted
    InputFail = 9015,               // title when the invite code is refused
}

/// <summary>
/// String table ids of the peculiarity change screen.
/// </summary>
public enum PECULIARITYCHANGE_STRING
{
    TITLE = 9101,
    MAIN = 9102,                    // choose the adventurer to change
    SAC = 9103,                     // choose the sacrifice
    NEED_SELECT = 9104,             // both are needed before confirming
    EAT_CRYSTAL = 9105,             // use the bonus, {0} = extra crystals
    LESS_CRYSTAL = 9106,            // not enough crystals
    WARNING = 9107,                 // the sacrifice is of a high rank
    CHG_SUCCESS = 9108,
    CHG_FAIL = 9109,
}

/// <summary>
/// String table ids shared by several screens.
/// </summary>
public enum SCENE_STRING
{
    BTN_BACK = 9201,
}
