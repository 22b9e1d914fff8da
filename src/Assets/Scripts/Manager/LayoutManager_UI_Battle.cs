/*
 * Runs the battle scene of a turn-based map game. A loading coroutine reads the tables, builds the
 * popups and the level, puts the player's map first in turn order, links neighbouring schools, and
 * then starts the turn loop. GameStart shows the current map, checks for the end of the game,
 * shows prompts and missions, and then asks that map to run its turn. NextTurn moves the index on
 * and wraps it into a new week. Player commands lock input, check mana and play ActionEffect
 * chains. Popup OK buttons resume play through CallbackCommonPopupOkClick and ContinueTurn.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Pelsavan.Table;

/// <summary>
/// Awake starts loading, so the inspector references below must be assigned before the scene runs.
/// Loading returns to the lobby when the table data or the common popup prefab is missing.
/// </summary>
public class LayoutManager_UI_Battle : MonoBehaviour
{
    /// <summary>
    /// Key pattern for in-game tips. The 00 specifier pads the tip number to two digits, so tip 3
    /// becomes STR_TIP_03 and tip 12 becomes STR_TIP_12.
    /// </summary>
    private const string UI_TIP_NAME = "STR_TIP_{0:00}";

    /// <summary>
    /// 레벨 프리팹
    /// </summary>
    public GameObject PrefLevel;
    /// <summary>
    /// 맵 루트
    /// </summary>
    public Transform MapRoot;
    /// <summary>
    /// 플레이어 상태 정보 컴포넌트
    /// </summary>
    public Component_UI_PlayerState PlayerStateUI;
    /// <summary>
    /// 초점이 맞춰진 맵 상태 컴포넌트
    /// </summary>
    public Component_UI_SelectedMapState SelectedMapStateUI;
    /// <summary>
    /// 메뉴 리스트 프리팹
    /// </summary>
    public Component_UI_Command CmdMenu;
    /// <summary>
    /// 커맨드 팝업
    /// </summary>
    public Component_UI_CommandPopup CmdPopup;
    /// <summary>
    /// Instantiated once during loading into PopupCommon. When it is unassigned, loading logs an
    /// error and leaves for the lobby before any map is built.
    /// </summary>
    public GameObject PrefPopup;    
    /// <summary>
    /// 날짜 라벨
    /// </summary>
    public UILabel DateLabel;
    /// <summary>
    /// 턴 알 표시 마크
    /// </summary>
    public GameObject TurnMark;
    /// <summary>
    /// 액션 이펙트
    /// </summary>
    public Component_Effect ActionEffect;
    /// <summary>
    /// 로딩 패널
    /// </summary>
    public UIPanel LoadingPanel;
    /// <summary>
    /// 로딩 타이틀
    /// </summary>
    public UILabel LabelLoadingTitle;
    /// <summary>
    /// 로딩 팁
    /// </summary>
    public UILabel LabelTip;
    /// <summary>
    /// 감추기
    /// </summary>
    public GameObject Blinder;
    /// <summary>
    /// 종료 팝업
    /// </summary>
    public GameObject ExitPopup;
    /// <summary>
    /// 공유버튼
    /// </summary>
    public GameObject ShareBtn;
    /// <summary>
    /// 종료팝업
    /// </summary>
    public UILabel ShareTitleLabel;
    /// <summary>
    /// 종료팝업 메시지
    /// </summary>
    public UILabel ShareMsgLabel;
    /// <summary>
    /// 종료버튼
    /// </summary>
    public UILabel ExitLabel;
    /// <summary>
    /// 취소버튼
    /// </summary>
    public UILabel CancelLabel;
    /// <summary>
    /// 공유버튼
    /// </summary>
    public UILabel ShareLabel;

    /// <summary>
    /// 게임에서의 TIP UI
    /// </summary>
    public GameObject GameTipBg;
    /// <summary>
    /// 게임 중에 사용되는 TIP 라벨
    /// </summary>
    public UILabel LabelGameTip;
    /// <summary>
    /// Highest tip number that ShowTip cycles through. Tips run up to this value and then wrap back
    /// to 1.
    /// </summary>
    public int GameTipNum;

    /// <summary>
    /// 따라 하기 패널
    /// </summary>
    public UIPanel TutoPanel;
    /// <summary>
    /// 따라하기 프리팹
    /// </summary>
    public GameObject PrefTuto;
    /// <summary>
    /// 따라 하기 팝업
    /// </summary>
    private Component_UI_Tuto tutoPopup;
    /// <summary>
    /// 설정 팝업
    /// </summary>
    public GameObject SettingPopupRoot;
    /// <summary>
    /// 설정 팝업 프리팹
    /// </summary>
    public GameObject PrefSettingPopup;

    /// <summary>
    /// Set by LockBtn when a command starts and cleared by UnLockBtn. IsClickLock combines it with
    /// index, so clearing it alone does not open input during other maps' turns.
    /// </summary>
    private bool isLock;

    /// <summary>
    /// Every Component_Map found under the instantiated level, including maps whose IsValid is
    /// false. Those invalid maps get Init but never enter listMap.
    /// </summary>
    private Component_Map[] mapArray;
    /// <summary>
    /// Valid maps in turn order. The player's map is inserted at position 0, so it always acts
    /// first in a week. The others keep the order GetComponentsInChildren returned them in.
    /// </summary>
    private List<Component_Map> listMap;
    /// <summary>
    /// Position in listMap of the map whose turn it is. 0 means the player's turn. NextTurn
    /// increments it, and GameStart wraps it from listMap.Count back to 0 and advances the week.
    /// </summary>
    private int index;
    /// <summary>
    /// Map the player last clicked, or null. The mark displays fall back to CurMap when it is null,
    /// and command popups and menus read it to know which map to show.
    /// </summary>
    private Component_Map selectedMap;
    /// <summary>
    /// Toggled by the ally and battle info buttons. ShowFriendlyMark gives battle mode priority
    /// when both are set, and NextTurn clears both before the next map acts.
    /// </summary>
    private bool IsAllyInfoMode, IsBattleInfoMode;
    /// <summary>
    /// Raw toggle behind IsSkipMode. The property ignores it during the player's own turn.
    /// </summary>
    private bool skipMode;

    /// <summary>
    /// Balance table row read in Loading. Besides the week limits it supplies the review and like
    /// weeks and rewards, so it must be present before GameStart first reaches those checks.
    /// </summary>
    private ConfigData_Balance config;
    /// <summary>
    /// Reloaded from the string table on every SetDateLabel call instead of being cached once.
    /// </summary>
    private string DATE_FORMAT;

    /// <summary>
    /// Created in Loading after the maps exist, because Init receives this manager. CheckMission
    /// and the mission query methods all delegate to it.
    /// </summary>
    private Manager_Mission missionManager;
    /// <summary>
    /// Receives progress posts for attack, defence, gold, command use, building counts and wins
    /// from the week, command and ending code.
    /// </summary>
    private Manager_AchievementAndScore achievementManager;

    #region Member
    /// <summary>
    /// 최종 주간
    /// </summary>
    private int LAST_WEEK = 48;
    /// <summary>
    /// 학생 추가 주간
    /// </summary>
    private int ADD_STUDENT_WEEK = 4;
    /// <summary>
    /// 급여 지급 주간
    /// </summary>
    private int ADD_GOLD_WEEK = 4;
    #endregion

    #region 메시지
    /// <summary>
    /// Each field holds the format string last fetched for one kind of result message. Every use
    /// reloads it from the table just before string.Format, so the stored value only lives for that
    /// call.
    /// </summary>
    private string MSG_ATTACK_SUCCESS;
    private string MSG_ATTACK_FAIL;
    private string MSG_JOIN_SUCCESS;
    private string MSG_JOIN_FAIL;
    private string MSG_APPOINT;
    private string MSG_BUILD_SUCCESS;
    private string MSG_HIRE_SUCCESS;
    private string MSG_TRAINING;
    private string MSG_ALLY_SUCCESS;
    private string MSG_ALLY_FAIL;
    private string MSG_BREAK;
    private string MSG_COLLECT_SUCCESS;
    private string MSG_SUPPORT_SUCCESS;
    private string MSG_PROTEST_SUCCESS;
    private string MSG_PROTEST_FAIL;

    /// <summary>
    /// Format strings for notices and command popups. They are fetched on demand the same way,
    /// right before each popup is shown.
    /// </summary>
    private string MSG_ERROR_012;
    private string MSG_BUILD_FAIL;
    private string MSG_RECRUIT_FAIL;
    private string MSG_APPOINT_FAIL;
    private string MSG_DISMISS;
    private string MSG_DISMISS_FAIL;
    private string MSG_SUPPORT;
    private string MSG_COLLECT;
    private string MSG_FIND;
    private string MSG_MEMBER;
    private string MSG_HIRE;
    private string MSG_BUILD;
    private string MSG_CALL_ALLY;
    private string MSG_ERROR_014;
    private string MSG_ERROR_015;
    #endregion

    #region 프로퍼티

    /// <summary>
    /// Shared notice popup created in Loading right after the tables. Every later error path,
    /// including the level and player-map checks, depends on it already existing.
    /// </summary>
    public Component_Popup_Common PopupCommon { get; private set; }
    /// <summary>
    /// Settings popup added under SettingPopupRoot. Its OnSave event runs OnSaveSetting, which
    /// reapplies cheats and refreshes the state panels.
    /// </summary>
    public Component_Popup_GameSetting SettingPopup { get; private set; }

    /// <summary>
    /// True while another map is taking its turn or while a command is in progress. OnSelectMap and
    /// every player button handler return at once when it is true.
    /// </summary>
    public bool IsClickLock
    {
        get
        {
            // Example: index 2 with isLock false still reports locked, because it is an opponent's
            // turn. Index 0 with isLock false accepts input.
            return index > 0 || isLock;
        }
    }

    /// <summary>
    /// 맵 리스트
    /// </summary>
    public List<Component_Map> MapList
    {
        // Hands out listMap itself rather than a copy, so a caller that reorders or edits it
        // changes the turn order and the CurMap lookup.
        get
        {
            return listMap;
        }
    }

    /// <summary>
    /// 이동 가능 거리
    /// </summary>
    public int Mana { get; private set; }
    /// <summary>
    /// 플레이어 데이터
    /// </summary>
    public Data_Play Manager_PlayData { get; private set; }
    /// <summary>
    /// 현재 맵
    /// </summary>
    public Component_Map CurMap
    {
        // Indexes listMap directly, so it is valid only while index is below listMap.Count.
        // NextTurn increments index, and GameStart wraps it before reading CurMap.
        get
        {
            return listMap[index];
        }
    }
    /// <summary>
    /// 타겟 맵
    /// </summary>
    public Component_Map targetMap { get; private set; }
    /// <summary>
    /// 자신의 맵
    /// </summary>
    public Component_Map MyMap { get; private set; }
    /// <summary>
    /// 자신의 학교 ID
    /// </summary>
    public int PlayerSchoolId { get; private set; }

    /// <summary>
    /// 주간
    /// </summary>
    public int Day { get { return GameCalculator.GetDay(Week); } }
    /// <summary>
    /// 주간
    /// </summary>
    public int Week { get { return Manager_PlayData.Week; } set { Manager_PlayData.Week = value; } }
    /// <summary>
    /// 개월
    /// </summary>
    public int Month { get { return GameCalculator.GetMonth(Week); } }
    /// <summary>
    /// 년도
    /// </summary>
    public int Year { get { return GameCalculator.GetYear(Week); } }

    /// <summary>
    /// 내 학교 수
    /// </summary>
    public int MySchoolNum
    {
        // Counts the maps whose owning school is the player's school. The player's own map counts
        // as long as it is still its own parent.
        get
        {
            int ret = 0;
            foreach (Component_Map map in listMap)
            {
                // Example: with 10 maps, if the player's school owns its own map and three
                // captured ones, the count is 4.
                if (map.School.ParentSchoolId == PlayerSchoolId)
                {
                    ret++;
                }
            }
            return ret;
        }
    }

    /// <summary>
    /// 완전 정복했는지여부
    /// </summary>
    public bool IsClear
    {
        get
        {
            // True once the player's school owns every map in the list. With 10 maps, MySchoolNum
            // must reach 10.
            return MySchoolNum >= listMap.Count;
        }
    }

    /// <summary>
    /// 스킵 모드 여부
    /// </summary>
    public bool IsSkipMode
    {
        get
        {
            // The player's own turn always plays full animations whatever the toggle says. Only
            // other maps' turns can be skipped.
            if (CurMap == MyMap)
            {
                return false;
            }

            return skipMode;
        }
        // Only OnClick_SkipMode writes this. Reads go through the getter's player-turn rule.
        private set
        {
            skipMode = value;
        }
    }
    #endregion


    /// <summary>
    /// Unity calls Awake once when the object loads, so the whole loading sequence starts here.
    /// </summary>
    public void Awake()
    {
        Init();
    }

    /// <summary>
    /// Starts two coroutines in parallel. ShowLoading keeps the loading panel up and polls isInit.
    /// Loading does the real work and sets isInit as its last step before the first turn.
    /// </summary>
    public void Init()
    {
        // Must be false before ShowLoading starts, or the panel would hide on its first frame.
        isInit = false;
        if (LabelTip != null)
        {
            LabelTip.text = string.Empty;
        }
        StartCoroutine(ShowLoading());
        StartCoroutine(Loading());
    }

    /// <summary>
    /// 초기화
    /// </summary>
    private IEnumerator Loading()
    {
        // 중요 데이터 로딩 대기 시간
        yield return null;

        //데이터 로딩
        if (TableManager.Load(GameProcess.Instance.ConfigVersion))
        {
            // After the tables load, the loading screen shows a tip chosen by GameProcess. Before
            // that, LabelTip stays empty because Init cleared it.
            if (LabelTip != null)
            {
                LabelTip.text = TableManager.GetString(GameProcess.Instance.GetTipName());
            }
        }
        else
        {
            // Without table data nothing can continue, so the coroutine logs, loads the lobby
            // scene and stops.
            Debug.LogError("테이블 데이터가 로딩되지 않았습니다.");
            Exit();
            yield break;
        }

        // 중요 데이터 로딩 대기 시간
        yield return null;

        // 공용 팝업 생성
        if (PrefPopup == null)
        {
            // The common popup is needed for every later error message, so a missing prefab also
            // ends loading and returns to the lobby.
            Debug.LogError("공용 팝업 프리팹이 연결되어 있지 않습니다.");
            Exit();
            yield break;
        }

        // The instance is then parented under this object, and its local position, rotation and
        // scale are reset, so it sits at the origin of the UI root whatever the prefab carried.
        GameObject objPopup = Instantiate(PrefPopup) as GameObject;
        PopupCommon = objPopup.GetComponent<Component_Popup_Common>();
        // If the prefab has no Component_Popup_Common, loading stops and returns to the lobby,
        // because later errors could not be shown.
        if (PopupCommon != null)
        {
            Transform tr = PopupCommon.transform;
            tr.name = "CommonPopup";
            // Assigning Transform.parent keeps the world pose, so the local values are reset right
            // after.
            tr.parent = transform;
            tr.localPosition = Vector3.zero;
            tr.localRotation = Quaternion.identity;
            tr.localScale = Vector3.one;

        }
        else
        {
            Debug.LogError("공용 팝업 프리팹에 스크립트가 없습니다.");
            Exit();
            yield break;
        }

        // NGUITools.AddChild parents the settings prefab under SettingPopupRoot. Init and the
        // OnSave registration happen only when the component is found.
        GameObject objSetting = NGUITools.AddChild(SettingPopupRoot, PrefSettingPopup);
        SettingPopup = objSetting.GetComponent<Component_Popup_GameSetting>();
        if (SettingPopup != null)
        {
            SettingPopup.Init();
            // Registers the save callback, so confirming settings reapplies any pending cheat and
            // refreshes the displays.
            SettingPopup.OnSave += OnSaveSetting;
        }

        // 밸런스 값  읽어오기
        config = TableManager.GetConfigBalance();
        // Each balance value replaces its default only when it is positive. A zero or negative
        // LastWeek keeps 48, and zero StudentWeek or GoldWeek keeps 4.
        if (config != null)
        {
            if (config.LastWeek > 0)
            {
                LAST_WEEK = config.LastWeek;
            }
            if (config.StudentWeek > 0)
            {
                ADD_STUDENT_WEEK = config.StudentWeek;
            }
            if (config.GoldWeek > 0)
            {
                ADD_GOLD_WEEK = config.GoldWeek;
            }

        }

        // 데이터 로딩
        int saveSlot = 1;
        // The save slot comes from PlayerPrefs. When the key is absent, slot 1 is used and a
        // warning is logged.
        if (PlayerPrefs.HasKey("SaveSlot"))
        {
            saveSlot = PlayerPrefs.GetInt("SaveSlot");
        }
        else
        {
            Debug.LogWarning("SaveSlot이 설정되지 않아 기본 값으로 설정합니다.");
        }
        // Play data is created for the chosen slot before the level, because maps read school data
        // through this manager during their Init.
        Manager_PlayData = new Data_Play(saveSlot, 10001);
        // 자신의 학교 ID
        PlayerSchoolId = 0;

        // 맵 데이터 준비
        GameObject objLevel = Instantiate(PrefLevel) as GameObject;
        // When no level object results, an error popup is shown and its OK button goes to the
        // lobby. isInit is never set, so the loading panel stays behind the popup.
        if (objLevel != null)
        {
            Transform tr = objLevel.transform;
            // The level is placed under MapRoot with an identity local transform, so the map
            // layout keeps the prefab's own coordinates relative to that root.
            tr.parent = MapRoot;
            tr.localPosition = Vector3.zero;
            tr.localRotation = Quaternion.identity;
            tr.localScale = Vector3.one;

            listMap = new List<Component_Map>();
            // Collects the map components of the new level. The loop below sorts the valid ones
            // into turn order.
            mapArray = tr.GetComponentsInChildren<Component_Map>();

            foreach (Component_Map map in mapArray)
            {
                // Init runs before the validity check, so invalid maps are still initialised. They
                // just get no select handler and no turn.
                map.Init(this);

                if (!map.IsValid)
                {
                    continue;
                }

                // 선택 이벤트 처리
                map.SelectEvent += OnSelectMap;

                // 학교 리스트 인덱스 구성
                if (map.School.IsPlayer)
                {
                    // The player's map goes to the front and defines PlayerSchoolId and MyMap. If
                    // several maps report IsPlayer, the last one found ends up first and wins.
                    listMap.Insert(0, map);
                    PlayerSchoolId = map.School.Id;
                    MyMap = map;
                }
                else
                {
                    // Non-player maps keep their discovery order after the player's map.
                    listMap.Add(map);
                }
            }
        }
        else
        {
            // Clears the loading title so the error popup is the only message shown.
            LabelLoadingTitle.text = string.Empty;
            string t = TableManager.GetString("STR_TITLE_ERROR");
            string msg = TableManager.GetString("STR_MSG_ERROR_023");
            string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent callback = new ClickButtonEvent(Exit);
            PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
            yield break;
        }

        // PlayerSchoolId 0 or a missing MyMap means no map reported IsPlayer. The game cannot run
        // without a player, so an error popup with a lobby exit is shown and loading stops.
        if (PlayerSchoolId == 0 || MyMap == null)
        {
            LabelLoadingTitle.text = string.Empty;
            string t = TableManager.GetString("STR_TITLE_ERROR");
            string msg = TableManager.GetString("STR_MSG_ERROR_009");
            string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent callback = new ClickButtonEvent(Exit);
            PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
            yield break;
        }

        // 상성 초기화
        // 1. 리스트를 순회하며 잘못된 상성 데이터를 초기화 시킨다.
        foreach (Component_Map map in listMap)
        {
            // Maps with no link list or no school are skipped and keep whatever LinkedSchoolList
            // they had.
            if (map.LinkedMapList == null || map.School == null)
            {
                continue;
            }
            // 초기화 했던 기록 지우기
            map.School.LinkedSchoolList.Clear();

            // Rebuilds each school's linked-school list from the map links. Clearing it first
            // means the list mirrors the current level. Null links or links without a school are
            // skipped.
            foreach (Component_Map linkMap in map.LinkedMapList)
            {
                if (linkMap == null || linkMap.School == null)
                {
                    continue;
                }

                // 해당 학교 리스트에 상성에 있는 정보를 추가 시켜준다.
                map.School.LinkedSchoolList.Add(linkMap.School);

            }
        }


        // 2. 다시 리스트를 순회하며 하위 학교에 대해 처리한다.
        foreach (Component_Map map in listMap)
        {
            // A school whose parent id is its own id is independent and keeps its own colour.
            // Every other school is tinted below with its parent's colour.
            if (map.School.Id == map.School.ParentSchoolId)
            {
                continue;
            }

            // 해당 지도 리스트를 선형 탐색하여 학교 학교 ID에 맞는 부모 학교가 있는지 검색한다.
            Component_Map parentMap = listMap.Find(
                delegate (Component_Map x) {
                    // 학교의 ID와 하위 정보에 있는 부모 ID가 같은지 확인한다.
                    if (x.SchoolId == map.School.ParentSchoolId)
                    {
                        return true;
                    }
                    return false;
                });

            // 찾을 수 없는 경우
            if (parentMap == null)
            {
                // If no map in the list carries the parent id, the link is logged and the
                // sub-school keeps its original colour.
                Debug.LogError("[LayoutManager_UI_Battle] 해당 아이디의 맵이 없어 링크를 설정할 수 없습니다. ID: " + map.School.ParentSchoolId);
                continue;
            }
            // The colour is stored on the map and also applied to its image, so the owner's colour
            // shows at once.
            map.MapColor = parentMap.MapColor;
            map.Img.color = map.MapColor;
        }

        // Mission tracking starts only after the player's map is known, since CheckMission and
        // rewards are tied to MyMap.
        missionManager = new Manager_Mission();
        missionManager.Init(this);

        achievementManager = new Manager_AchievementAndScore();

        // Any pending cheat is applied before the initial spawn and the first save, so its effect
        // is written to the save slot.
        ExcuteCheat();
        // 소환 관리자
        Manager_Spawn spawn = new Manager_Spawn();
        // The spawn manager is only initialised with this manager and is not kept.
        spawn.Init(this);
        // Maps without a school are skipped. Every other map gets its new students and a turn
        // reset once at load, before the play data is saved.
        foreach (Component_Map map in listMap)
        {
            if (map.School == null)
            {
                continue;
            }
            // 신규 학생 생성 및 학교 습득
            map.AddNewStudent();
            // 턴 초기화
            map.Despawn();
        }

        // 저장
        Manager_PlayData.Save(saveSlot);

        // 이후 초기화
        CmdMenu.Init(this);
        // The date label and UI panels are initialised only after maps and play data exist,
        // because they read Week, MyMap and this manager.
        SetDateLabel();
        PlayerStateUI.Init();
        SelectedMapStateUI.Init(this);
        CmdPopup.Init(this);
        // Exit popup texts are filled from the string table. The share message itself is chosen
        // later in OnClick_Exit.
        ExitLabel.text = TableManager.GetString("UI_MENU_BUTTON_12");
        CancelLabel.text = TableManager.GetString("UI_COMMON_BUTTON_1");
        ShareLabel.text = TableManager.GetString("UI_MENU_BUTTON_20");
        ShareTitleLabel.text = TableManager.GetString("STR_TITLE_EXIT");
        // The blinder and exit popup start hidden. OnClick_Exit shows them, and Callback_Cancel
        // hides them again.
        Blinder.SetActive(false);
        ExitPopup.SetActive(false);

        // 게임 튜토리얼 추가
        GameObject objTuto = NGUITools.AddChild(TutoPanel.gameObject, PrefTuto);
        // The tutorial popup is added under TutoPanel. ShowHowTo and the fresh-game check in
        // ShowLoading call it later.
        tutoPopup = objTuto.GetComponent<Component_UI_Tuto>();
        if (tutoPopup != null)
        {
            tutoPopup.Init();
        }

        // 사운드 실행
        GameProcess.PlaySound(SOUND_EFFECT.BGM, "bgm_02");
        // Half a second passes after the battle music starts, before the in-game tips and the
        // first turn begin.
        yield return new WaitForSeconds(0.5f);
        // The handle is kept so Callback_Exit can stop the endless tip loop before leaving the
        // scene.
        tipRoutine = StartCoroutine(ShowTip());
        // Setting isInit releases ShowLoading, which hides the panel on its next frame. GameStart
        // below runs immediately in this same frame.
        isInit = true;
        GameStart();
    }

    /// <summary>
    /// Flag shared by the two loading coroutines. Loading sets it true only after every step has
    /// succeeded.
    /// </summary>
    bool isInit;
    /// <summary>
    /// Handle to the running ShowTip coroutine, started at the end of Loading.
    /// </summary>
    Coroutine tipRoutine;

    /// <summary>
    /// Picks the loading title by system language: Korean and Japanese get their own text, and
    /// English and every other language get the English text.
    /// </summary>
    private IEnumerator ShowLoading()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                if (LabelLoadingTitle != null)
                {
                    LabelLoadingTitle.text = "데이터 로딩 중....";
                }
                break;
            case SystemLanguage.Japanese:
                if (LabelLoadingTitle != null)
                {
                    LabelLoadingTitle.text = "データの読み込み中....";
                }
                break;
            case SystemLanguage.English:
                if (LabelLoadingTitle != null)
                {
                    LabelLoadingTitle.text = "Loading....";
                }
                break;
            default:
                if (LabelLoadingTitle != null)
                {
                    LabelLoadingTitle.text = "Loading....";
                }
                break;
        }

        // NGUI panel alpha 1 shows the whole loading panel. Alpha 0 at the end hides it without
        // deactivating it.
        if (LoadingPanel != null)
        {
            LoadingPanel.alpha = 1f;
        }
        // Polls once per frame until Loading sets isInit. If loading stopped on an error, this
        // loop keeps waiting.
        while (!isInit)
        {
            yield return null;
        }
        if (LoadingPanel != null)
        {
            LoadingPanel.alpha = 0f;
        }
        // Week 0 means a game that has not yet passed its first week, so the how-to popup opens
        // when loading ends.
        if (Week == 0)
        {
            ShowHowTo();
        }
    }

    /// <summary>
    /// 게임 방법 팝업 생성
    /// </summary>
    private void ShowHowTo()
    {
        // Shows the tutorial popup created in Loading. It is used both for fresh games and for the
        // help button.
        tutoPopup.Show();
    }


    /// <summary>
    /// 미션 클리어 시 팝업 보여주기
    /// </summary>
    /// <param name="mission"></param>
    private void ShowMissionClear(TableData_Mission mission)
    {
        // The mission title popup uses left-aligned text. Its OK goes to
        // CallbackCommonPopupOkClick, so ContinueTurn checks missions again before resuming the
        // player's turn.
        string t = TableManager.GetString("STR_TITLE_MISSION_CLEAR");
        string msg = string.Format(TableManager.GetString("STR_MSG_MISSION_CLEAR"), TableManager.GetString(mission.Str));
        string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
        ClickButtonEvent callback = CallbackCommonPopupOkClick;
        PopupCommon.Show(NoticeType.OK, t, msg, btn, callback, NGUIText.Alignment.Left);
        GameProcess.PlaySound(SOUND_EFFECT.SUCCESS, string.Empty);
    }

    /// <summary>
    /// 졸업 시 팝업 보여주기
    /// </summary>
    /// <param name="name"></param>
    /// <param name="num"></param>
    private void ShowGraduation(string name, int num)
    {
        string t = TableManager.GetString("UI_NOTICE_TITLE");
        // With more than one graduate, the message names the first one plus the count of the
        // others. For 3 graduates it passes the first name and 2. A single graduate uses the
        // second format with the name only.
        string msg = (num > 1) ? string.Format(TableManager.GetString("STR_MSG_GRADUATION"), name, num - 1) : string.Format
        (TableManager.GetString("STR_MSG_GRADUATION_02"), name);
        string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
        ClickButtonEvent callback = CallbackCommonPopupOkClick;
        PopupCommon.Show(NoticeType.OK, t, msg, btn, callback, NGUIText.Alignment.Left);
        GameProcess.PlaySound(SOUND_EFFECT.SUCCESS, string.Empty);
    }

    /// <summary>
    /// Yes runs OnReview, which opens the review page and marks a reward as pending. No just
    /// resumes the turn. The message shows config.RewardReview as the reward.
    /// </summary>
    private void ShowReview()
    {
        string t = TableManager.GetString("STR_TITLE_REVIEW");
        string msg = string.Format(TableManager.GetString("STR_MSG_REVIEW"), config.RewardReview);
        string btn = TableManager.GetString("STR_BUTTON_YES");
        string btn2 = TableManager.GetString("STR_BUTTON_NO");
        ClickButtonEvent callback = OnReview;
        ClickButtonEvent callback2 = CallbackCommonPopupOkClick;
        PopupCommon.Show(NoticeType.YES_NO, t, msg, btn, callback, btn2, callback2, NGUIText.Alignment.Left);
    }

    /// <summary>
    /// Same flow as ShowReview, but for the like prompt, with OnLike on yes and config.RewardLike
    /// in the message.
    /// </summary>
    private void ShowLike()
    {
        string t = TableManager.GetString("STR_TITLE_LIKE");
        string msg = string.Format(TableManager.GetString("STR_MSG_LIKE"), config.RewardLike);
        string btn = TableManager.GetString("STR_BUTTON_YES");
        string btn2 = TableManager.GetString("STR_BUTTON_NO");
        ClickButtonEvent callback = OnLike;
        ClickButtonEvent callback2 = CallbackCommonPopupOkClick;
        PopupCommon.Show(NoticeType.YES_NO, t, msg, btn, callback, btn2, callback2, NGUIText.Alignment.Left);
    }

    /// <summary>
    /// 선택한 맵이 너의 맵일 경우 특별 미션을 처리한다.
    /// </summary>
    /// <returns></returns>
    private bool CheckMission()
    {
        // Missions are checked only while the player's own map is current. When one is completed,
        // its popup is shown and the caller must stop and wait for OK.
        if (CurMap == MyMap)
        {
            TableData_Mission mission = missionManager.GetCompletedMission(MyMap);
            if (mission != null)
            {
                ShowMissionClear(mission);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 해당 학교에 대한 미션 리스트를 받아 온다.
    /// </summary>
    /// <returns></returns>
    public List<TableData_Mission> GetMissionList(GameEnum.MissionSort sort = GameEnum.MissionSort.NONE)
    {
        // Thin delegates to missionManager. The mission UI reads the list, completion, received
        // state and counts through these.
        return missionManager.GetMissionList(sort);
    }

    public bool IsCompletedMission(TableData_Mission mission)
    {
        return missionManager.IsCompleted(mission.Id);
    }

    public bool IsReceivedMission(TableData_Mission mission)
    {
        return missionManager.IsReceived(mission.Id);
    }

    public int GetMissionCount(TableData_Mission mission)
    {
        return missionManager.GetCount(mission.Id);
    }

    /// <summary>
    /// 보상 처리 함수
    /// </summary>
    /// <param name="mission"></param>
    public void RewardMission(TableData_Mission mission)
    {
        // 보상 적용
        missionManager.ReceiveReward(MyMap, mission);
        // After the reward is applied, the player panel, the selected-map panel and the command
        // menu are refreshed, so gold and stats changed by the reward show at once.
        PlayerStateUI.Show(MyMap);
        SelectedMapStateUI.Show(selectedMap);
        CmdMenu.Show(selectedMap);

        // 보상 팝업
        string t = TableManager.GetString("STR_UI_REWARD");
        string msg = string.Format(TableManager.GetString("STR_MSG_REWARD"), TableManager.GetString(mission.Str), mission.Reward);
        // NoticeType.NONE with no button and no callback shows an informational popup. It does not
        // go through ContinueTurn.
        PopupCommon.Show(NoticeType.NONE, t, msg, string.Empty, null, NGUIText.Alignment.Left);
    }

    /// <summary>
    /// 해당 주차 학생 처리
    /// </summary>
    private void GameStart()
    {
        // 라운드의 마지막 차례
        if (index == listMap.Count)
        {
            // When the last map in the round has acted, index returns to the player's map and the
            // week advances. IncreaseWeek may load the ending scene when the week limit is
            // reached.
            index = 0;

            // 주간 초기화
            IncreaseWeek();
        }

        // 플레이어 스테이터스 초기화
        PlayerStateUI.Show(MyMap);
        // 선택된 맵 스테이터스 초기화
        SelectedMapStateUI.Show(CurMap);
        // 상세 정보 표시
        OnSelectMap(CurMap);

        // 특정 모드에 각 도시별 개별 메뉴를 보여주는 함수
        ShowCmdMenu(CurMap);

        // Moves the turn marker to the current map's marker bone.
        TurnMark.transform.position = CurMap.MarkBone.position;

        // 완전 정복했는지 확인
        if (IsClear)
        {
            // Input is locked before leaving for the ending scene. The rank, win and score posts
            // use Week + 1, and the ending scene reads the static fields set here.
            LockBtn();

            GameProcess.Instance.SetRank(MyMap.Gu.Id, MyMap.SchoolName, MyMap.LeaderName, Week + 1, true);
            achievementManager.PostWinAchievement(Week + 1, MyMap.Gu.Id);
            achievementManager.PostATKAchievement(MyMap.AttackPoint);
            achievementManager.PostDEFAchievement(MyMap.DefencePoint);
            LayoutManager_UI_Ending.IsGameClear = true;
            LayoutManager_UI_Ending.PlayerSchoolData = Manager_PlayData.GetSchoolData(PlayerSchoolId);
            UnityEngine.SceneManagement.SceneManager.LoadScene("EndingScene");
            return;
        }

        // The review, like and graduation prompts are considered only at the start of a round,
        // when the player's map is current.
        if (index == 0)
        {
            // REVIEW 1 means the reward was given. An absent key or any other value counts as not
            // reviewed, including 2, which marks a review that was opened but not yet rewarded.
            bool isReview = PlayerPrefs.HasKey("REVIEW") ? PlayerPrefs.GetInt("REVIEW") == 1 : false;
            if (!isReview)
            {
                // Example with ReviewWeek 10: week 10 always prompts, and week 20 prompts only
                // while the player holds less than 1,000,000 gold.
                if (Week == config.ReviewWeek || (Week % config.ReviewWeek == 0 && MyMap.Gold < 1000000))
                {
                    ShowReview();
                    // Returning leaves the lock set. Both popup buttons lead to
                    // CallbackCommonPopupOkClick, whose ContinueTurn resumes the turn and unlocks.
                    return;
                }
            }

            // Same rule for the LIKE key and LikeWeek. Only one prompt is shown per round start,
            // because each branch returns.
            bool isLike = PlayerPrefs.HasKey("LIKE") ? PlayerPrefs.GetInt("LIKE") == 1 : false;
            if (!isLike)
            {
                if (Week == config.LikeWeek || (Week % config.LikeWeek == 0 && MyMap.Gold < 1000000))
                {
                    ShowLike();
                    return;
                }
            }

            // Graduates collected by IncreaseWeek are announced once at the start of the round,
            // and the list is cleared so the popup does not repeat.
            if (graduatingMemList.Count > 0)
            {
                ShowGraduation(graduatingMemList[0].Name, graduatingMemList.Count);
                graduatingMemList.Clear();
                return;
            }
        }

        // 미션 체크
        if (CheckMission())
        {
            // A mission popup is up, so the turn waits for its OK to resume through ContinueTurn.
            return;
        }

        // Unlocks and then hands control to the map. On the player's map this opens input. On
        // other maps IsClickLock stays true because index is above 0.
        UnLockBtn();

        // 해당 지도에 턴 넘기기 요청
        CurMap.ExcuteTurn();
    }

    /// <summary>
    /// 주간을 증가 시킨다.
    /// </summary>
    private void IncreaseWeek()
    {
        // Week writes through to Manager_PlayData, so the saved data advances along with the label
        // updated next.
        Week++;
        SetDateLabel();
        // Attack, defence and gold progress are posted every week, before the week limit is
        // checked.
        achievementManager.PostATKAchievement(MyMap.AttackPoint);
        achievementManager.PostDEFAchievement(MyMap.DefencePoint);
        achievementManager.PostGoldAchievement(MyMap.Gold);
        // 최종 주간 도달 시
        if (Week >= LAST_WEEK)
        {
            // Reaching LAST_WEEK ends the game as not cleared. The rank is recorded with LAST_WEEK
            // itself, and the maps are not processed for that week.
            GameProcess.Instance.SetRank(MyMap.Gu.Id, MyMap.SchoolName, MyMap.LeaderName, LAST_WEEK, false);
            LayoutManager_UI_Ending.IsGameClear = false;
            LayoutManager_UI_Ending.PlayerSchoolData = Manager_PlayData.GetSchoolData(PlayerSchoolId);
            UnityEngine.SceneManagement.SceneManager.LoadScene("EndingScene");
            return;
        }

        // Maps without a school are skipped. Every other map gets its weekly update here.
        foreach (Component_Map map in listMap)
        {
            if (map.School == null)
            {
                continue;
            }
            // Every 48th week each school upgrades. With the default LAST_WEEK of 48 the method
            // has already returned at week 48, so this runs only when config raises the limit, for
            // example LastWeek 100 gives weeks 48 and 96.
            if (Week % 48 == 0)
            {
                if (map.IsPlayerMap)
                {
                    // Only the player's upgrade result is kept, as the graduation list for the
                    // next round start. It replaces any earlier list.
                    graduatingMemList = map.Upgrade();
                }
                else
                {
                    map.Upgrade();
                }
            }

            // 1주차 마다 학생 추가
            if (Week % 1 == 0)
            {
                // 신규 학생 생성 및 학교 습득
                map.AddNewStudent();
                // 턴 초기화
                map.Despawn();
            }

            // 주기에 맞춰서 가입 가능 인원수 추가
            if (Week % ADD_STUDENT_WEEK == 0)
            {
                // Recruit capacity grows every ADD_STUDENT_WEEK weeks, so with 4 it grows in weeks
                // 4, 8 and 12. The new-student block above runs every week, because any week mod 1
                // is 0.
                map.AddStudentNum();
            }

            // 주기에 맞춰서 급여 지급
            if (Week % ADD_GOLD_WEEK == 0)
            {
                // Salary is paid every ADD_GOLD_WEEK weeks. With the default 4, that is weeks 4, 8
                // and so on.
                map.ReceiveSalary();   
            }

            // 시위발생
            if (Week % 1 == 0)
            {
                // Any week mod 1 is 0, so protests are added for every map each week.
                map.AddProtest();
            }

            // Every map starts the week with fresh mana and may attack again.
            map.ResetMana();
            map.IsAttackable = true;
        }

        // 진동 실행
        if (GameProcess.GetSettingManager().VibrationMode == 1)
        {
            // Vibration happens only when the setting's VibrationMode is 1.
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// 라벨에 DATE 표시
    /// </summary>
    private void SetDateLabel()
    {
        // The format is reread on each call, so a string table change is picked up. Year, month
        // and day fill placeholders 0, 1 and 2 in that order.
        DATE_FORMAT = TableManager.GetString("UI_FORMAT_DATE");
        DateLabel.text = string.Format(DATE_FORMAT, Year, Month, Day);
    }

    #region 락 처리
    private void LockBtn()
    {
        // Sets the command lock read by IsClickLock.
        isLock = true;
    }

    private void UnLockBtn()
    {
        // Clears the command lock. Other maps' turns stay locked through index.
        isLock = false;
    }
    #endregion

    private IEnumerator ShowTip()
    {
        // UnityEngine.Random.Range with ints excludes the upper bound, so the first tip is between
        // 1 and GameTipNum - 1. Later tips go up one at a time.
        int tipNum = UnityEngine.Random.Range(1, GameTipNum);
        while (true)
        {
            // 내가 점령한 지도 선택 시 비활성화
            if (CurMap == MyMap)
            {
                // On the player's turn the tip box is hidden, and the loop only waits a frame
                // without advancing the tip number.
                if (GameTipBg.activeSelf)
                {
                    GameTipBg.SetActive(false);
                }
                yield return null;
                continue;
            }
            else
            {
                // Outside the player's turn the tip box is shown again before typing.
                if (!GameTipBg.activeSelf)
                {
                    GameTipBg.SetActive(true);
                }
            }

            // Wraps after the last tip. With GameTipNum 5 the order is ..., 4, 5, 1, 2, and so on.
            if (tipNum > GameTipNum)
            {
                tipNum = 1;
            }

            string msg = TableManager.GetString(string.Format(UI_TIP_NAME, tipNum));
            // Runs length + 1 steps so the final step shows the whole text.
            for (int i = 0; i < msg.Length + 1; i++)
            {
                // 내가 점령한 맵 선택 시 팁을 강제로 멈춘다.
                if (CurMap == MyMap)
                {
                    // Typing stops at once when the player's turn starts. tipNum still advances,
                    // so a different tip is typed next time.
                    break;
                }

                // Typewriter effect. For "ABC" the label shows "", "A" and "AB" for 0.1 s each,
                // then "ABC".
                LabelGameTip.text = msg.Substring(0, i);
                if (i < msg.Length)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    // The complete tip stays up for one second before the next one starts.
                    yield return new WaitForSeconds(1.0f);
                }
            }

            tipNum++;
        }
    }

    /// <summary>
    /// 특정 커맨드 메뉴 보여주기
    /// </summary>
    /// <param name="map"></param>
    private void ShowCmdMenu(Component_Map map)
    {
        // Shows the command menu for the selected map, not for the argument. The menu follows the
        // player's last selection.
        CmdMenu.Show(selectedMap);
    }

    /// <summary>
    /// 우방/적 표시 출력
    /// </summary>
    private void ShowFriendlyMark()
    {
        // Battle mode takes priority and hides the turn marker while battle flags are shown.
        if (IsBattleInfoMode)
        {
            if (TurnMark.activeSelf)
            {
                TurnMark.SetActive(false);
            }
            ShowBattleMark();
        }
        else if (IsAllyInfoMode)
        {
            if (!TurnMark.activeSelf)
            {
                TurnMark.SetActive(true);
            }
            // In ally mode the turn marker is shown again alongside the alliance flags.
            ShowAllyMark();
        }
        else
        {
            if (!TurnMark.activeSelf)
            {
                TurnMark.SetActive(true);
            }
            // With both modes off, every map's mark is cleared.
            HideFriendlyMark();
        }
    }

    private void ShowAllyMark()
    {
        // Picks the reference school. With no selection it is the current map. A selected
        // independent school is its own reference, and a sub-school is replaced by its owner's
        // map.
        Component_Map target;
        if (selectedMap == null)
        {
            target = CurMap;
        }
        else if (selectedMap.SchoolId == selectedMap.School.ParentSchoolId)
        {
            target = selectedMap;
        }
        else
        {
            target = MapList.Find(x => x.SchoolId == selectedMap.School.ParentSchoolId);
        }

        foreach (Component_Map map in MapList)
        {
            // The current map never carries an alliance flag.
            if (map == CurMap)
            {
                map.HideMark();
                continue;
            }

            // Each map's relation to the reference map decides its flag.
            FriendlyType type = map.GetFriendly(target);
            switch (type)
            {
                case FriendlyType.Self:
                    // Maps of the reference school get one flag when their school is allied with
                    // the current map and another flag otherwise.
                    if (map.School.AllianceIdList.Contains(CurMap.SchoolId))
                    {
                        map.ShowMark("flag_01");
                    }
                    else
                    {
                        map.ShowMark("flag_02");
                    }
                    break;
                case FriendlyType.Sub:
                    // Sub relations get the knife flag, with the extra flag argument set to true.
                    map.ShowMark("flag_knife", true);
                    break;
                case FriendlyType.Friend:
                    // Friend maps get one flag when their owner is the current map or is allied
                    // with it, and a different flag otherwise.
                    if (CurMap.SchoolId == map.School.ParentSchoolId || CurMap.School.AllianceIdList.Contains(map.School.ParentSchoolId))
                    {
                        map.ShowMark("flag_03");
                    }
                    else
                    {
                        map.ShowMark("flag_04");
                    }
                    break;
                default:
                    // Maps with no listed relation lose their mark.
                    map.HideMark();
                    break;

            }
        }
    }

    private void ShowBattleMark()
    {
        // The battle target is the selection, or the current map when nothing is selected. Its
        // owner's map and that owner's relation to the current map drive every flag below.
        Component_Map target = (selectedMap == null) ? CurMap : selectedMap;
        Component_Map targetOwnerMap = MapList.Find(x => x.SchoolId == target.School.ParentSchoolId);

        FriendlyType targetOwnerFriendly = targetOwnerMap.GetFriendly(CurMap);
        for (int i = 0; i < MapList.Count; i++)
        {
            if (MapList[i] == CurMap)
            {
                // The current map always shows the friendly-side flag.
                MapList[i].ShowBattleMark("flag_06");
            }
            else if (MapList[i] == target)
            {
                // The target's own flag follows its owner. Friend, Sub, MyChild and Self owners
                // get the friendly flag, Enemy gets flag_05 with the extra argument true, and any
                // other relation hides it.
                switch (targetOwnerFriendly)
                {
                    case FriendlyType.Friend:
                    case FriendlyType.Sub:
                    case FriendlyType.MyChild:
                    case FriendlyType.Self:
                        MapList[i].ShowBattleMark("flag_06");
                        break;
                    case FriendlyType.Enemy:
                        MapList[i].ShowBattleMark("flag_05", true);
                        break;
                    default:
                        MapList[i].HideMark();
                        break;
                }
            }
            else if (target.LinkedMapList.Contains(MapList[i]))
            {
                // For each neighbour of the target, typeA is its relation to the current map and
                // typeB its relation to the target's owner.
                FriendlyType typeA = MapList[i].GetFriendly(CurMap);
                FriendlyType typeB = MapList[i].GetFriendly(targetOwnerMap);
                // A neighbour sides with the current map when it is the current map's Sub or
                // MyChild, when the owner is a Friend and the neighbour is the owner's Sub, or
                // when it is a Friend of the current map and an Enemy or Self of the owner.
                if (typeA == FriendlyType.Sub || typeA == FriendlyType.MyChild)
                {
                    MapList[i].ShowBattleMark("flag_06");
                }
                else if (targetOwnerFriendly == FriendlyType.Friend && typeB == FriendlyType.Sub)
                {
                    MapList[i].ShowBattleMark("flag_06");
                }
                else if(typeA == FriendlyType.Friend && typeB == FriendlyType.Enemy)
                {
                    MapList[i].ShowBattleMark("flag_06");
                }
                else if (typeA == FriendlyType.Friend && typeB == FriendlyType.Self)
                {
                    MapList[i].ShowBattleMark("flag_06");
                }
                else if (targetOwnerFriendly == FriendlyType.Enemy)
                {
                    // Enemy-side flags are shown only when the target's owner is an Enemy of the
                    // current map. Then the owner's Sub, and any Enemy of the current map that is
                    // a Friend or Self of the owner, get flag_05.
                    if (typeB == FriendlyType.Sub)
                    {
                        MapList[i].ShowBattleMark("flag_05", true);
                    }
                    else if (typeA == FriendlyType.Enemy && typeB == FriendlyType.Friend)
                    {
                        MapList[i].ShowBattleMark("flag_05", true);
                    }
                    else if (typeA == FriendlyType.Enemy && typeB == FriendlyType.Self)
                    {
                        MapList[i].ShowBattleMark("flag_05", true);
                    }
                    else
                    {
                        MapList[i].HideMark();
                    }
                }
                else
                {
                    // Neighbours matching no rule lose their flag.
                    MapList[i].HideMark();
                }
            }
            else
            {
                // Maps that are not neighbours of the target carry no battle flag.
                MapList[i].HideMark();
            }
        }
    }
    /// <summary>
    /// 우방/적 표시 숨기기
    /// </summary>
    private void HideFriendlyMark()
    {
        // Clears every map's flag. Commands call this before their animation so stale marks do not
        // stay on screen.
        foreach (Component_Map map in MapList)
        {
            map.HideMark();
        }
    }

    #region 치트
    private void ExcuteCheat()
    {

        // A null cheat means nothing is pending, and the method returns without calling
        // UseCheatKey.
        CheetManager manager = GameProcess.GetCheatManager();
        TableData_Cheet cheat = manager.GetCheet();

        if (cheat == null)
        {
            return;
        }

        switch (cheat.Type)
        {
            case TableEnum.CheetType.ADD_GOLD:
                {
                    // ADD_GOLD adds R1 directly to the player's school gold.
                    MyMap.School.Gold += cheat.R1;
                    break;
                }
            case TableEnum.CheetType.EDIT_PARAM:
                {
                    // R5 picks the member slot: 1 Leader, 2 Chongmu, 3 Sundo, 4 Haksub, 5 Bongsa.
                    // R1, R2 and R3 set power, wisdom and charm only when positive, so 0 leaves
                    // that stat as it was. An empty slot is skipped.
                    switch (cheat.R5)
                    {
                        case 1:
                            if (MyMap.School.Leader != null)
                            {
                                if (cheat.R1 > 0)
                                {
                                    MyMap.School.Leader.Power = cheat.R1;
                                }
                                if (cheat.R2 > 0)
                                {
                                    MyMap.School.Leader.Wisdom = cheat.R2;
                                }
                                if (cheat.R3 > 0)
                                {
                                    MyMap.School.Leader.Charm = cheat.R3;
                                }
                            }
                            break;
                        case 2:
                            if (MyMap.School.Chongmu != null)
                            {
                                if (cheat.R1 > 0)
                                {
                                    MyMap.School.Chongmu.Power = cheat.R1;
                                }
                                if (cheat.R2 > 0)
                                {
                                    MyMap.School.Chongmu.Wisdom = cheat.R2;
                                }
                                if (cheat.R3 > 0)
                                {
                                    MyMap.School.Chongmu.Charm = cheat.R3;
                                }
                            }
                            break;
                        case 3:
                            if (MyMap.School.Sundo != null)
                            {
                                if (cheat.R1 > 0)
                                {
                                    MyMap.School.Sundo.Power = cheat.R1;
                                }
                                if (cheat.R2 > 0)
                                {
                                    MyMap.School.Sundo.Wisdom = cheat.R2;
                                }
                                if (cheat.R3 > 0)
                                {
                                    MyMap.School.Sundo.Charm = cheat.R3;
                                }
                            }
                            break;
                        case 4:
                            if (MyMap.School.Haksub != null)
                            {
                                if (cheat.R1 > 0)
                                {
                                    MyMap.School.Haksub.Power = cheat.R1;
                                }
                                if (cheat.R2 > 0)
                                {
                                    MyMap.School.Haksub.Wisdom = cheat.R2;
                                }
                                if (cheat.R3 > 0)
                                {
                                    MyMap.School.Haksub.Charm = cheat.R3;
                                }
                            }
                            break;
                        case 5:
                            if (MyMap.School.Bongsa != null)
                            {
                                if (cheat.R1 > 0)
                                {
                                    MyMap.School.Bongsa.Power = cheat.R1;
                                }
                                if (cheat.R2 > 0)
                                {
                                    MyMap.School.Bongsa.Wisdom = cheat.R2;
                                }
                                if (cheat.R3 > 0)
                                {
                                    MyMap.School.Bongsa.Charm = cheat.R3;
                                }
                            }
                            break;
                    }
                    break;
                }
        }

        // UseCheatKey runs for any non-null cheat, including types this switch does not handle.
        manager.UseCheatKey(cheat);
    }
    #endregion
    #region 종료 처리
    /// <summary>
    /// Hides the exit popup and asks GameProcess to share the player's area, school name and
    /// owned-map count. Exit is passed as the callback, so the lobby loads when sharing reports
    /// back.
    /// </summary>
    public void Share()
    {
        ExitPopup.SetActive(false);
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        GameProcess.Instance.Share(MyMap.GuName, MyMap.SchoolName, MySchoolNum, Exit);
    }

    public void Callback_Exit()
    {
        ExitPopup.SetActive(false);
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        // The tip coroutine is stopped before leaving. The lobby then loads after a short delay.
        StopCoroutine(tipRoutine);
        StartCoroutine(WaitExit());
    }
    private IEnumerator WaitExit()
    {
        // Half a second passes before the lobby scene loads.
        yield return new WaitForSeconds(0.5f);
        Exit();
    }

    private void Exit()
    {
        // Loading another scene replaces this one. The loading errors and the exit popup both lead
        // here.
        UnityEngine.SceneManagement.SceneManager.LoadScene("LobbyScene");
    }
    #endregion

    /// <summary>
    /// 공용 팝업 보여주기
    /// </summary>
    /// <param name="msg"></param>
    public void ShowCommonPopup(string title, string msg, string btnTxt, ClickButtonEvent callback)
    {
        // Public wrapper for other components to show a one-button notice with their own callback.
        PopupCommon.Show(NoticeType.OK, title, msg, btnTxt, callback);
    }

    /// <summary>
    /// 공격 연출
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="isWin"></param>
    public void ShowAttackResult(Component_Map from, Component_Map to, bool isWin)
    {
        // The skip decision is captured once, so the whole animation chain uses the same value.
        bool isSkip = IsSkipMode;
        // A successful attack on the player's own map is always animated in full, even when skip
        // mode is on.
        if (to == MyMap && isWin)
        {
            isSkip = false;
        }

        List<Component_Map> listAlly = new List<Component_Map>();
        List<Component_Map> listEnemy = new List<Component_Map>();
        // Sorts the target's neighbours other than attacker and target. Maps owned by the
        // attacker's owner are allies. Maps owned by the target's owner are enemies. Maps allied
        // only with the attacker's owner are allies, and maps allied only with the target's owner
        // are enemies. Allied with both or neither leaves them out.
        foreach (Component_Map linked in to.LinkedMapList)
        {
            if (linked == from)
            {
                continue;
            }
            if (linked == to)
            {
                continue;
            }
            if (linked.School.ParentSchoolId == from.School.ParentSchoolId)
            {
                listAlly.Add(linked);
                continue;
            }
            if (linked.School.ParentSchoolId == to.School.ParentSchoolId)
            {
                listEnemy.Add(linked);
                continue;
            }
            if (from.ParentSchool.AllianceIdList.Contains(linked.School.ParentSchoolId) && !to.ParentSchool.AllianceIdList.Contains(linked.School.ParentSchoolId))
            {
                listAlly.Add(linked);
                continue;
            }
            if (!from.ParentSchool.AllianceIdList.Contains(linked.School.ParentSchoolId) && to.ParentSchool.AllianceIdList.Contains(linked.School.ParentSchoolId))
            {
                listEnemy.Add(linked);
                continue;
            }
        }

        // The chain runs the ally display, the attack, hiding enemies, the win or lose animation,
        // hiding allies, and finally the result message, each step starting in the previous step's
        // callback.
        ActionEffect.ShowAlly(to, listAlly, listEnemy, isSkip, () =>
        {
            ActionEffect.Show(GameEnum.CommandType.ATTACK, from, to, from.School.Leader.Sex == TableEnum.SexType.Male, isSkip, () =>
            {
                ActionEffect.HideEnemy();
                string msg = string.Empty;
                if (isWin)
                {
                    ActionEffect.Show(GameEnum.CommandType.WIN, to, to, from.School.Leader.Sex == TableEnum.SexType.Male, isSkip, () =>
                    {
                        ActionEffect.HideAlly();

                        // The captured map is handed to the attacker only after the win animation
                        // ends.
                        to.SetLoseBattle(from);

                        MSG_ATTACK_SUCCESS = TableManager.GetString("STR_MSG_ATTACK_SUCCESS");
                        msg = string.Format(MSG_ATTACK_SUCCESS, from.SchoolName, to.SchoolName);
                        SelectedMapStateUI.SetMsg(msg);
                        PlayerStateUI.Show(MyMap);
                    });
                }
                else
                {
                    // The loss animation uses the defender leader's sex, while the win animation
                    // uses the attacker's.
                    ActionEffect.Show(GameEnum.CommandType.LOSE, to, to, to.School.Leader.Sex == TableEnum.SexType.Male, isSkip, () =>
                    {
                        ActionEffect.HideAlly();

                        MSG_ATTACK_FAIL = TableManager.GetString("STR_MSG_ATTACK_FAIL");
                        msg = string.Format(MSG_ATTACK_FAIL, from.SchoolName, to.SchoolName);
                        SelectedMapStateUI.SetMsg(msg);
                        PlayerStateUI.Show(MyMap);
                    });
                }
            });
        });
    }

    /// <summary>
    /// 인원 가입 연출
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    public void ShowAddMemberResult(Component_Map from, Data_Member to, bool isSuccess)
    {
        // Announces a recruitment decided elsewhere. The search animation runs from CurMap to the
        // recruiting map, and the result plays in its callback.
        ActionEffect.Show(GameEnum.CommandType.FIND, CurMap, from, from.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
        {
            if (isSuccess)
            {
                ActionEffect.Show(GameEnum.CommandType.JOIN_SUCCESS, from, CurMap, to.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                {
                    // When the recruiting map is the current map, the message is written right
                    // away. Otherwise a second JOIN_SUCCESS plays at the current map, and its
                    // callback writes the message only if from equals CurMap at that time.
                    if (from == CurMap)
                    {
                        MSG_JOIN_SUCCESS = TableManager.GetString("STR_MSG_JOIN_SUCCESS");
                        string msg = string.Format(MSG_JOIN_SUCCESS, to.Name, from.SchoolName);
                        SelectedMapStateUI.SetMsg(msg);
                        PlayerStateUI.Show(MyMap);
                    }
                    else
                    {
                        ActionEffect.Show(GameEnum.CommandType.JOIN_SUCCESS, CurMap, CurMap, to.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                        {
                            if (from == CurMap)
                            {
                                MSG_JOIN_SUCCESS = TableManager.GetString("STR_MSG_JOIN_SUCCESS");
                                string msg = string.Format(MSG_JOIN_SUCCESS, to.Name, from.SchoolName);
                                SelectedMapStateUI.SetMsg(msg);
                                PlayerStateUI.Show(MyMap);
                            }
                        });
                    }
                });
            }
            else
            {
                // Failure plays JOIN_FAIL on the recruiting map and reports the candidate's name
                // and that school.
                ActionEffect.Show(GameEnum.CommandType.JOIN_FAIL, from, from, to.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                {
                    MSG_JOIN_FAIL = TableManager.GetString("STR_MSG_JOIN_FAIL");
                    string msg = string.Format(MSG_JOIN_FAIL, to.Name, from.SchoolName);
                    SelectedMapStateUI.SetMsg(msg);
                    PlayerStateUI.Show(MyMap);
                });
            }
        });
    }

    /// <summary>
    /// 임관 해제 연출
    /// </summary>
    /// <param name="from"></param>
    /// <param name="member"></param>
    public void ShowGetOutResult(Component_Map from, Data_Member member)
    {
        // Looks up the member's table row and spawn region to find where the dismissed member
        // returns. If either lookup fails, the animation stays on the source map.
        TableData_Member member_data = TableManager.GetGameData(member.Id) as TableData_Member;
        if (member_data != null)
        {
            TableData_Region dataRegion = TableManager.GetGameData(member_data.SpawnRegion) as TableData_Region;
            if (dataRegion != null)
            {
                // The destination is the map whose Gu id equals the region id.
                Component_Map to = MapList.Find(
                    delegate (Component_Map x) {
                        return x.Gu.Id == dataRegion.Id;
                    });
                ActionEffect.Show(GameEnum.CommandType.DISMISS, from, to, member.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                {

                    // When the member returns to the same map only one animation plays. Otherwise
                    // a second DISMISS plays at the destination before the message.
                    if (from == to)
                    {
                        MSG_DISMISS = TableManager.GetString("STR_MSG_DISMISS");
                        string msg = string.Format(MSG_DISMISS, member.Name);
                        SelectedMapStateUI.SetMsg(msg);
                        PlayerStateUI.Show(MyMap);
                    }
                    else
                    {
                        ActionEffect.Show(GameEnum.CommandType.DISMISS, to, to, member.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                        {
                            MSG_DISMISS = TableManager.GetString("STR_MSG_DISMISS");
                            string msg = string.Format(MSG_DISMISS, member.Name);
                            SelectedMapStateUI.SetMsg(msg);
                            PlayerStateUI.Show(MyMap);
                        });
                    }
                });
            }
            else
            {
                // The region row is missing, so the dismissal animates only on the source map.
                ActionEffect.Show(GameEnum.CommandType.DISMISS, from, from, member.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                {
                    MSG_DISMISS = TableManager.GetString("STR_MSG_DISMISS");
                    string msg = string.Format(MSG_DISMISS, member.Name);
                    SelectedMapStateUI.SetMsg(msg);
                    PlayerStateUI.Show(MyMap);
                });
            }
        }
        else
        {
            // The member row is missing, so the same single-map fallback is used.
            ActionEffect.Show(GameEnum.CommandType.DISMISS, from, from, member.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
            {
                MSG_DISMISS = TableManager.GetString("STR_MSG_DISMISS");
                string msg = string.Format(MSG_DISMISS, member.Name);
                SelectedMapStateUI.SetMsg(msg);
                PlayerStateUI.Show(MyMap);
            });
        }
    }

    /// <summary>
    /// 인사 연출
    /// </summary>
    /// <param name="from"></param>
    /// <param name="member"></param>
    public void ShowAppointResult(Component_Map from, Data_Member member)
    {
        ActionEffect.Show(GameEnum.CommandType.APPOINT, from, from, member.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
        {
            // The position name key is built from the enum's integer value, so a position with
            // value 2 reads UI_POS_2.
            string posStr = TableManager.GetString("UI_POS_" + (int)member.Position);
            MSG_APPOINT = TableManager.GetString("STR_MSG_APPOINT");
            string msg = string.Format(MSG_APPOINT, member.Name, posStr);
            SelectedMapStateUI.SetMsg(msg);
            PlayerStateUI.Show(MyMap);
        });
    }
    /// <summary>
    /// 건물 및 인력 추가 결과 표시 연출
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    public void ShowAddOptionResult(Component_Map from, TableData_Option to)
    {
        // Structures play the build animation, and any other option category plays the recruit
        // animation. The boolean passed is fixed per branch instead of coming from a leader's sex.
        if (to.Category == TableEnum.OptionCategory.Structure)
        {
            ActionEffect.Show(GameEnum.CommandType.BUILD, from, from, true, IsSkipMode, () =>
            {
                MSG_BUILD_SUCCESS = TableManager.GetString("STR_MSG_BUILD");
                string msg = string.Format(MSG_BUILD_SUCCESS, from.SchoolName, TableManager.GetString(to.Str));
                SelectedMapStateUI.SetMsg(msg);
                PlayerStateUI.Show(MyMap);
            });
        }
        else
        {
            ActionEffect.Show(GameEnum.CommandType.RECRUIT, from, from, false, IsSkipMode, () =>
            {
                MSG_HIRE_SUCCESS = TableManager.GetString("STR_MSG_RECRUIT");
                string msg = string.Format(MSG_HIRE_SUCCESS, from.SchoolName, TableManager.GetString(to.Str));
                SelectedMapStateUI.SetMsg(msg);
                PlayerStateUI.Show(MyMap);
            });
        }
    }

    /// <summary>
    /// 훈련 연출
    /// </summary>
    /// <param name="from"></param>
    public void ShowTrainingResult(Component_Map from)
    {
        // Plays the training animation on the map and reports its school name.
        ActionEffect.Show(GameEnum.CommandType.TRAIN, from, from, from.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
        {
            MSG_TRAINING = TableManager.GetString("STR_MSG_TRAINING");
            string msg = string.Format(MSG_TRAINING, from.SchoolName);
            SelectedMapStateUI.SetMsg(msg);
            PlayerStateUI.Show(MyMap);
        });
    }

    /// <summary>
    /// 동맹 추가 및 해제 연출
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    public void ShowAllyResult(Component_Map from, Component_Map to, bool isSuccess)
    {
        // Find returns the map of the target's owning school. For an independent school that is
        // the map itself, and for a sub-school it is its owner, so the animation targets the
        // owner.
        Component_Map parent = MapList.Find(x => x.SchoolId == to.School.ParentSchoolId);
        // 하위 학교가 아닌 경우라면 부모 학교로 변경한다.
        if (parent != null)
        {
            to = parent;
        }
        // The ALLY animation plays first, and the success or failure animation then plays on the
        // owner's map.
        ActionEffect.Show(GameEnum.CommandType.ALLY, from, to, from.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
        {
            if (isSuccess)
            {
                ActionEffect.Show(GameEnum.CommandType.ALLY_SUCCESS, to, to, from.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                {
                    MSG_ALLY_SUCCESS = TableManager.GetString("STR_MSG_ALLY_SUCCESS");
                    string msg = string.Format(MSG_ALLY_SUCCESS, from.SchoolName, to.SchoolName);
                    SelectedMapStateUI.SetMsg(msg);
                    PlayerStateUI.Show(MyMap);
                });
            }
            else
            {
                ActionEffect.Show(GameEnum.CommandType.ALLY_FAIL, to, to, from.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                {
                    MSG_ALLY_FAIL = TableManager.GetString("STR_MSG_ALLY_FAIL");
                    // The failure message passes the target before the requester, the reverse of
                    // the success message.
                    string msg = string.Format(MSG_ALLY_FAIL, to.SchoolName, from.SchoolName);
                    SelectedMapStateUI.SetMsg(msg);
                    PlayerStateUI.Show(MyMap);
                });
            }
        });
    }

    /// <summary>
    /// 파훼 결과 표시 연출
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    public void ShowBreakResult(Component_Map from, Component_Map to, bool isSuccess)
    {
        Component_Map parent = MapList.Find(x => x.SchoolId == to.School.ParentSchoolId);
        // 하위 학교가 아닌 경우라면 부모 학교로 변경한다.
        if (parent != null)
        {
            to = parent;
        }
        ActionEffect.Show(GameEnum.CommandType.BREAK, from, to, from.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
        {
            if (isSuccess)
            {
                ActionEffect.Show(GameEnum.CommandType.BREAK_SUCCESS, to, to, from.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                {
                    MSG_BREAK = TableManager.GetString("STR_MSG_BREAK");
                    string msg = string.Format(MSG_BREAK, from.SchoolName, to.SchoolName);
                    SelectedMapStateUI.SetMsg(msg);
                    PlayerStateUI.Show(MyMap);
                });
            }
            else
            {
                // A failed break plays no second animation. The panel is refreshed and the turn
                // resumes at once through CallbackCommonPopupOkClick.
                PlayerStateUI.Show(MyMap);
                CallbackCommonPopupOkClick();
            }
        });
    }

    /// <summary>
    /// 지원금 거두기 결과 표시 연출
    /// </summary>
    /// <param name="collector"></param>
    /// <param name="from"></param>
    public void ShowCollectTexResult(Component_Map collector, Component_Map from, int gold)
    {
        // The collection animation runs from CurMap to the source map. The message names the
        // collector, the source and the gold amount.
        ActionEffect.Show(GameEnum.CommandType.COLLECTE, CurMap, from, true, IsSkipMode, () =>
        {
            MSG_COLLECT_SUCCESS = TableManager.GetString("STR_MSG_COLLECT");
            string msg = string.Format(MSG_COLLECT_SUCCESS, collector.SchoolName, from.SchoolName, gold);
            SelectedMapStateUI.SetMsg(msg);
            PlayerStateUI.Show(MyMap);
        });
    }

    /// <summary>
    /// 지원금 보내기 결과 표시 연출
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    public void ShowGiveGoldResult(Component_Map from, Component_Map to, int gold)
    {
        // The support animation runs from CurMap to the receiving map. The message names the
        // giver, the receiver and the amount.
        ActionEffect.Show(GameEnum.CommandType.SUPPORT, CurMap, to, true, IsSkipMode, () =>
        {
            MSG_SUPPORT_SUCCESS = TableManager.GetString("STR_MSG_SUPPORT");
            string msg = string.Format(MSG_SUPPORT_SUCCESS, from.SchoolName, to.SchoolName, gold);
            SelectedMapStateUI.SetMsg(msg);
            PlayerStateUI.Show(MyMap);
        });
    }

    /// <summary>
    /// 시위 결과 표시 연출
    /// </summary>
    /// <param name="protester"></param>
    /// <param name="from"></param>
    /// <param name="isSuccess"></param>
    public void ShowProtestResult(Component_Map protester, Component_Map from, bool isSuccess)
    {
        // Both outcomes animate on the protesting map. Only the animation type and the message key
        // differ.
        if (isSuccess)
        {
            ActionEffect.Show(GameEnum.CommandType.PROTEST_SUCCESS, protester, protester, protester.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
            {
                MSG_PROTEST_SUCCESS = TableManager.GetString("STR_MSG_PROTEST_SUCCESS");
                string msg = string.Format(MSG_PROTEST_SUCCESS, protester.SchoolName, from.SchoolName);
                SelectedMapStateUI.SetMsg(msg);
                PlayerStateUI.Show(MyMap);
            });
        }
        else
        {
            ActionEffect.Show(GameEnum.CommandType.PROTEST_FAIL, protester, protester, protester.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
            {
                MSG_PROTEST_FAIL = TableManager.GetString("STR_MSG_PROTEST_FAIL");
                string msg = string.Format(MSG_PROTEST_FAIL, protester.SchoolName, from.SchoolName);
                SelectedMapStateUI.SetMsg(msg);
                PlayerStateUI.Show(MyMap);
            });
        }
    }
    #region 버튼

    /// <summary>
    /// 게임 오버 체크
    /// </summary>
    /// <returns></returns>
    private bool CheckGameOver()
    {
        // The player loses when their own map has been taken over by another school. The ending
        // scene receives the player's data and the new owner's data as EnemySchool.
        if (MyMap.School.ParentSchoolId != PlayerSchoolId)
        {
            GameProcess.Instance.SetRank(MyMap.Gu.Id, MyMap.SchoolName, MyMap.LeaderName, Week + 1, false);
            achievementManager.PostATKAchievement(MyMap.AttackPoint);
            achievementManager.PostDEFAchievement(MyMap.DefencePoint);
            LayoutManager_UI_Ending.IsGameClear = false;
            LayoutManager_UI_Ending.PlayerSchoolData = Manager_PlayData.GetSchoolData(PlayerSchoolId);
            LayoutManager_UI_Ending.EnemySchool = Manager_PlayData.GetSchoolData(MyMap.School.ParentSchoolId);
            UnityEngine.SceneManagement.SceneManager.LoadScene("EndingScene");
            return true;
        }
        return false;
    }

    /// <summary>
    /// 게임 완전 정복 체크
    /// </summary>
    /// <returns></returns>
    private bool CheckGameClear()
    {
        // 완전 정복했는지 확인
        if (IsClear)
        {
            // Same clear handling as in GameStart, for use when a popup closes after the last
            // conquest.
            GameProcess.Instance.SetRank(MyMap.Gu.Id, MyMap.SchoolName, MyMap.LeaderName, Week + 1, true);
            achievementManager.PostWinAchievement(Week + 1, MyMap.Gu.Id);
            achievementManager.PostATKAchievement(MyMap.AttackPoint);
            achievementManager.PostDEFAchievement(MyMap.DefencePoint);
            LayoutManager_UI_Ending.IsGameClear = true;
            LayoutManager_UI_Ending.PlayerSchoolData = Manager_PlayData.GetSchoolData(PlayerSchoolId);
            UnityEngine.SceneManagement.SceneManager.LoadScene("EndingScene");
            return true;
        }
        return false;
    }

    /// <summary>
    /// 연출 이후 처리
    /// </summary>
    /// <returns></returns>
    private IEnumerator ContinueTurn()
    {
        // Waits one frame before the checks, so work started in the same frame as the popup's OK
        // has run.
        yield return null;

        if (CheckGameClear())
        {
            yield break;
        }

        if (CheckGameOver())
        {
            yield break;
        }

        if (!CheckMission())
        {
            // With no game end and no new mission popup, the current map continues its turn and
            // input is unlocked.
            CurMap.ExcuteTurn();
            UnLockBtn();
        }
    }
    #endregion

    /// <summary>
    /// 다음 턴 실행
    /// </summary>
    private IEnumerator NextTurn()
    {
        // Waits one frame so the Next click and its unselect are processed first.
        yield return null;

        // 선택 리스트에 맵이 있는 경우
        if (selectedMap != null)
        {
            // Passes the old selection back through OnSelectMap, which returns at once while
            // clicks are locked.
            OnSelectMap(selectedMap);
        }
        // Info modes and flags are cleared, so the next map starts with a clean board.
        IsAllyInfoMode = false;
        IsBattleInfoMode = false;
        HideFriendlyMark();
        // Moves to the next map. GameStart wraps the index when it passes the last map.
        index++;
        GameStart();
    }

    #region 공용 버튼 콜백
    /// <summary>
    /// 공격 버튼 콜백
    /// </summary>
    /// <param name="map"></param>
    public void OnClick_Attack(Component_Map map)
    {
        // Input is refused during other maps' turns and while a command is running.
        if (IsClickLock)
        {
            return;
        }
        // The lock stays set after an error popup until its OK resumes the turn through
        // ContinueTurn.
        LockBtn();

        if (CurMap == null)
        {
            ShowError_NoCurMap();
            return;
        }

        // 유효성 체크
        if (!CurMap.CheckMana(GameEnum.CommandType.ATTACK))
        {
            // CheckMana looks at the cost of this command type. Failing it shows a notice and
            // leaves mana untouched.
            ShowError_NotEnoughMana();
            return;
        }

        // The target is stored on the manager for OnAttack and the later result handling.
        targetMap = map;
        OnAttack();
    }

    /// <summary>
    /// 공격 실행
    /// </summary>
    private void OnAttack()
    {
        // Flags are cleared, and the attack mana is spent before the outcome is known, so a lost
        // attack still costs mana.
        HideFriendlyMark();
        CurMap.UseMana(GameEnum.CommandType.ATTACK);
        Component_Map to = targetMap;
       

        // 우방/적대 여부를 판정하여 출력한다.
        List<Component_Map> listAlly = new List<Component_Map>();
        List<Component_Map> listEnemy = new List<Component_Map>();
        // Sorts the target's neighbours into allies and enemies with the same rules as
        // ShowAttackResult, with the current map as the attacker.
        foreach (Component_Map linked in to.LinkedMapList)
        {
            if (linked == CurMap)
            {
                continue;
            }
            if (linked == to)
            {
                continue;
            }
            if (linked.School.ParentSchoolId == CurMap.School.ParentSchoolId)
            {
                listAlly.Add(linked);
                continue;
            }
            if (linked.School.ParentSchoolId == to.School.ParentSchoolId)
            {
                listEnemy.Add(linked);
                continue;
            }
            if (CurMap.ParentSchool.AllianceIdList.Contains(linked.School.ParentSchoolId) && !to.ParentSchool.AllianceIdList.Contains(linked.School.ParentSchoolId))
            {
                listAlly.Add(linked);
                continue;
            }
            if (!CurMap.ParentSchool.AllianceIdList.Contains(linked.School.ParentSchoolId) && to.ParentSchool.AllianceIdList.Contains(linked.School.ParentSchoolId))
            {
                listEnemy.Add(linked);
                continue;
            }
        }

        ActionEffect.ShowAlly(to, listAlly, listEnemy, IsSkipMode, () =>
        {
            ActionEffect.Show(GameEnum.CommandType.ATTACK, CurMap, to, CurMap.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
            {
                ActionEffect.HideEnemy();
                string msg = string.Empty;
                // The battle is resolved inside the attack animation's callback, so the outcome is
                // computed only after that animation finishes.
                if (CurMap.Attack(to))
                {
                    ActionEffect.Show(GameEnum.CommandType.WIN, to, to, CurMap.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                    {
                        ActionEffect.HideAlly();

                        // Ownership changes after the win animation ends. The attack achievement
                        // is posted as soon as the win animation starts.
                        to.SetLoseBattle(CurMap);

                        MSG_ATTACK_SUCCESS = TableManager.GetString("STR_MSG_ATTACK_SUCCESS");
                        msg = string.Format(MSG_ATTACK_SUCCESS, CurMap.SchoolName, to.SchoolName);
                        SelectedMapStateUI.SetMsg(msg);
                        PlayerStateUI.Show(MyMap);
                    });
                    achievementManager.PostCmdAchievement(GameEnum.CommandType.ATTACK);
                }
                else
                {
                    ActionEffect.Show(GameEnum.CommandType.LOSE, to, to, to.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                    {
                        ActionEffect.HideAlly();

                        MSG_ATTACK_FAIL = TableManager.GetString("STR_MSG_ATTACK_FAIL");
                        msg = string.Format(MSG_ATTACK_FAIL, CurMap.SchoolName, to.SchoolName);
                        SelectedMapStateUI.SetMsg(msg);
                        PlayerStateUI.Show(MyMap);
                    });
                }
            });
        });
    }

    /// <summary>
    /// 인원/인력 팝업 보여주기
    /// </summary>
    /// <param name="map"></param>
    public void OnClick_Member(Component_Map map)
    {
        if (IsClickLock)
        {
            return;
        }
        LockBtn();

        // A missing current or target map shows an error. Otherwise the member popup opens.
        if (CurMap == null || map == null)
        {
            ShowError_NoCurMap();
        }
        else
        {
            targetMap = map;
            string t = TableManager.GetString("STR_TITLE_MEMBER");
            MSG_MEMBER = TableManager.GetString("STR_MSG_MEMBER");
            string msg = string.Format(MSG_MEMBER, map.SchoolName);
            CommandEvent callbackOK = null;
            // A null callback makes this popup view-only, so no command follows it.
            CmdPopup.Show(GameEnum.CommandType.MEMBER, t, msg, callbackOK);
        }

        // Viewing members starts no action, so the lock is released right away.
        UnLockBtn();
    }

    /// <summary>
    /// 미션 팝업 보여주기
    /// </summary>
    /// <param name="map"></param>
    public void OnClick_Mission(Component_Map map)
    {
        if (IsClickLock)
        {
            return;
        }
        LockBtn();

        if (CurMap == null || map == null)
        {
            ShowError_NoCurMap();
        }
        else
        {
            targetMap = map;
            string t = TableManager.GetString("STR_TITLE_MISSION");
            string msg = TableManager.GetString("STR_MSG_MISSION");
            CommandEvent callbackOK = null;
            // Opens the mission list popup without an OK action. The lock is released right after,
            // as for the member view.
            CmdPopup.Show(GameEnum.CommandType.MISSION, t, msg, callbackOK);
        }

        UnLockBtn();
    }
    /// <summary>
    /// 외교 버튼 콜백
    /// </summary>
    /// <param name="map"></param>
    public void OnClick_Diplomacy(Component_Map map)
    {
        if (IsClickLock)
        {
            return;
        }
        LockBtn();

        if (CurMap == null)
        {
            ShowError_NoCurMap();
            return;
        }

        // Sub 여부, Friend 여부에 따라 조작하는 것이 다르다.
        Component_Map parent = MapList.Find(x => x.SchoolId == map.School.ParentSchoolId);
        // 하위 학교가 아닌 경우라면 부모 학교로 변경한다.
        if (parent != null)
        {
            // Diplomacy always deals with the owning school. A click on a sub-school is redirected
            // to its owner's map.
            map = parent;
        }
        Data_Force target = Manager_PlayData.GetSchoolData(map.SchoolId);
        // If the current school is already allied with the target's owner the command breaks the
        // alliance, otherwise it proposes one.
        if (CurMap.School.AllianceIdList.Contains(target.ParentSchoolId))
        {
            // 유효성 체크
            if (!CurMap.CheckMana(GameEnum.CommandType.BREAK))
            {
                ShowError_NotEnoughMana();
                return;
            }

            HideFriendlyMark();
            // BreakAlliance decides success first, and mana is spent only when it succeeds.
            if (CurMap.BreakAlliance(map))
            {
                CurMap.UseMana(GameEnum.CommandType.BREAK);

                ActionEffect.Show(GameEnum.CommandType.BREAK, CurMap, map, CurMap.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                {
                    ActionEffect.Show(GameEnum.CommandType.BREAK_SUCCESS, map, map, CurMap.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                    {
                        MSG_BREAK = TableManager.GetString("STR_MSG_BREAK");
                        string msg = string.Format(MSG_BREAK, CurMap.SchoolName, map.SchoolName);
                        SelectedMapStateUI.SetMsg(msg);
                        PlayerStateUI.Show(MyMap);
                    });
                });
                // The break achievement is posted when the animation starts, not when it ends.
                achievementManager.PostCmdAchievement(GameEnum.CommandType.BREAK);
            }
            else
            {
                // A refused break shows a notice naming the school, and its OK resumes the turn.
                string t = TableManager.GetString("STR_TITLE_NOTICE");
                MSG_ERROR_012 = TableManager.GetString("STR_MSG_ERROR_012");
                string msg = string.Format(MSG_ERROR_012, map.SchoolName);
                string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
                ClickButtonEvent callback = CallbackCommonPopupOkClick;
                PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
            }
        }
        else
        {
            // 유효성 체크
            if (!CurMap.CheckMana(GameEnum.CommandType.ALLY))
            {
                ShowError_NotEnoughMana();
                return;
            }

            HideFriendlyMark();
            // Alliance mana is spent up front. AllyWith decides the outcome inside the first
            // animation's callback.
            CurMap.UseMana(GameEnum.CommandType.ALLY);

            ActionEffect.Show(GameEnum.CommandType.ALLY, CurMap, map, CurMap.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
            {
                string msg = string.Empty;
                if (CurMap.AllyWith(map))
                {
                    ActionEffect.Show(GameEnum.CommandType.ALLY_SUCCESS, map, map, CurMap.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                    {
                        MSG_ALLY_SUCCESS = TableManager.GetString("STR_MSG_ALLY_SUCCESS");
                        msg = string.Format(MSG_ALLY_SUCCESS, map.SchoolName, CurMap.SchoolName);
                        SelectedMapStateUI.SetMsg(msg);
                        PlayerStateUI.Show(MyMap);
                    });
                    achievementManager.PostCmdAchievement(GameEnum.CommandType.ALLY);
                }
                else
                {
                    ActionEffect.Show(GameEnum.CommandType.ALLY_FAIL, map, map, CurMap.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                    {
                        MSG_ALLY_FAIL = TableManager.GetString("STR_MSG_ALLY_FAIL");
                        msg = string.Format(MSG_ALLY_FAIL, map.SchoolName, CurMap.SchoolName);
                        SelectedMapStateUI.SetMsg(msg);
                        PlayerStateUI.Show(MyMap);
                    });
                }

            });
        }
    }

    /// <summary>
    /// 지원 금액 팝업 보여주기
    /// </summary>
    /// <param name="map"></param>
    public void OnClick_GiveGold(Component_Map map)
    {
        if (IsClickLock)
        {
            return;
        }
        LockBtn();
        if (CurMap == null)
        {
            ShowError_NoCurMap();
        }
        else
        {
            targetMap = map;
            string t = TableManager.GetString("STR_TITLE_SUPPORT");
            MSG_SUPPORT = TableManager.GetString("STR_MSG_SUPPORT_02");
            string msg = string.Format(MSG_SUPPORT, map.SchoolName);
            CommandEvent callbackOK = OnGiveGold;
            // OK sends the chosen amount to OnGiveGold, and cancel resumes the turn. The lock
            // stays until one of them finishes.
            CmdPopup.Show(GameEnum.CommandType.SUPPORT, t, msg, callbackOK, CallbackCommonPopupOkClick);
        }
    }

    /// <summary>
    /// 세금 팝업 보여주기
    /// </summary>
    /// <param name="map"></param>
    public void OnClick_CollectTexes(Component_Map map)
    {
        if (IsClickLock)
        {
            return;
        }
        LockBtn();

        if (CurMap == null)
        {
            ShowError_NoCurMap();
        }
        else
        {
            targetMap = map;
            string t = TableManager.GetString("STR_TITLE_COLLECT");
            MSG_COLLECT = TableManager.GetString("STR_MSG_COLLECT_02");
            string msg = string.Format(MSG_COLLECT, map.SchoolName);
            CommandEvent callbackOK = OnCollectTexes;
            // OK sends the requested amount to OnCollectTexes, and cancel resumes the turn.
            CmdPopup.Show(GameEnum.CommandType.COLLECTE, t, msg, callbackOK, CallbackCommonPopupOkClick);
        }
    }

    /// <summary>
    /// 훈련 팝업 보여주기
    /// </summary>
    /// <param name="map"></param>
    public void OnClick_Training(Component_Map map)
    {
        if (IsClickLock)
        {
            return;
        }
        LockBtn();

        // 유효성 체크
        if (!CurMap.CheckMana(GameEnum.CommandType.TRAIN))
        {
            // Without enough training mana a notice is shown and nothing is trained.
            ShowError_NotEnoughMana();
            return;
        }

        HideFriendlyMark();
        // Training is applied to the clicked map, while mana is charged to the current map. The
        // charge happens only when Train succeeds.
        if (map.Train())
        {
            CurMap.UseMana(GameEnum.CommandType.TRAIN);
            ActionEffect.Show(GameEnum.CommandType.TRAIN, map, map, map.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
            {
                MSG_TRAINING = TableManager.GetString("STR_MSG_TRAINING");
                string msg = string.Format(MSG_TRAINING, map.SchoolName);
                SelectedMapStateUI.SetMsg(msg);
                PlayerStateUI.Show(MyMap);
            });
            achievementManager.PostCmdAchievement(GameEnum.CommandType.TRAIN);
        }
        else
        {
            string t = TableManager.GetString("STR_TITLE_NOTICE");
            // A failed training shows the MSG_ERROR_016 notice, and its OK resumes the turn.
            string msg = TableManager.GetString("MSG_ERROR_016");
            string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent callback = CallbackCommonPopupOkClick;
            PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
        }
    }

    /// <summary>
    /// 인원 처리 팝업 보여주기
    /// </summary>
    /// <param name="map"></param>
    public void OnClick_Find(Component_Map map)
    {
        if (IsClickLock)
        {
            return;
        }
        LockBtn();

        if (CurMap == null)
        {
            ShowError_NoCurMap();
        }
        else
        {
            targetMap = map;
            string t = TableManager.GetString("STR_TITLE_FIND");
            MSG_FIND = TableManager.GetString("STR_MSG_FIND");
            string msg = string.Format(MSG_FIND, map.SchoolName);
            CommandEvent callbackOK = OnFind;
            // Only an OK callback is passed. The chosen candidate, or null when cancelled, arrives
            // in OnFind.
            CmdPopup.Show(GameEnum.CommandType.FIND, t, msg, callbackOK);
        }
    }

    /// <summary>
    /// 인력 처리 팝업 보여주기
    /// </summary>
    /// <param name="map"></param>
    public void OnClick_Hr(Component_Map map)
    {
        if (IsClickLock)
        {
            return;
        }
        LockBtn();

        if (CurMap == null)
        {
            ShowError_NoCurMap();
        }
        else
        {
            targetMap = map;
            string t = TableManager.GetString("STR_TITLE_APPOINT");
            string msg = TableManager.GetString("STR_MSG_APPOINT_02");
            CommandEvent callbackOK = OnHr;
            // The popup returns the chosen member and position to OnHr.
            CmdPopup.Show(GameEnum.CommandType.APPOINT, t, msg, callbackOK);
        }
    }

    /// <summary>
    /// 건물 보여주기
    /// </summary>
    /// <param name="map"></param>
    public void OnClick_Recruit(Component_Map map)
    {
        if (IsClickLock)
        {
            return;
        }
        LockBtn();

        if (CurMap == null)
        {
            ShowError_NoCurMap();
            return;
        }

        targetMap = map;
        string t = TableManager.GetString("STR_TITLE_HIRE");
        MSG_HIRE = TableManager.GetString("STR_MSG_HIRE_02");
        string msg = string.Format(MSG_HIRE, map.SchoolName);
        CommandEvent callbackOK = OnAddOption;
        // Recruit and build share OnAddOption. The command type tells the popup which option list
        // to offer.
        CmdPopup.Show(GameEnum.CommandType.RECRUIT, t, msg, callbackOK);
    }

    /// <summary>
    /// 건물 보여주기
    /// </summary>
    /// <param name="map"></param>
    public void OnClick_Build(Component_Map map)
    {
        if (IsClickLock)
        {
            return;
        }
        LockBtn();

        if (CurMap == null)
        {
            ShowError_NoCurMap();
            return;
        }

        targetMap = map;
        string t = TableManager.GetString("STR_TITLE_BUILD");
        MSG_BUILD = TableManager.GetString("STR_MSG_BUILD_02");
        string msg = string.Format(MSG_BUILD, map.SchoolName);
        CommandEvent callbackOK = OnAddOption;
        // Build variant of the same popup. OnAddOption separates structures by the option's
        // category.
        CmdPopup.Show(GameEnum.CommandType.BUILD, t, msg, callbackOK);
    }

    /// <summary>
    /// 도움말 보여주기
    /// </summary>
    public void OnClick_Help()
    {
        if (IsClickLock)
        {
            return;
        }
        LockBtn();

        // The help popup needs no turn logic, so the lock is released right away.
        ShowHowTo();

        UnLockBtn();
    }

    private void OnGiveGold(object value)
    {
        if (CurMap == null)
        {
            ShowError_NoCurMap();
            return;
        }
        if (targetMap == null)
        {
            ShowError_NoTargetMap();
            return;
        }
        // Support may go only to a school directly owned by the current map. A target whose parent
        // id is 5 is accepted only when CurMap.SchoolId is 5.
        if (targetMap.School.ParentSchoolId != CurMap.SchoolId)
        {
            string t = TableManager.GetString("STR_TITLE_NOTICE");
            MSG_ERROR_014 = TableManager.GetString("STR_MSG_ERROR_014");
            string msg = string.Format(MSG_ERROR_014, targetMap.SchoolName);
            string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent callback = CallbackCommonPopupOkClick;
            PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
            return;
        }

        // 유효성 체크
        if (!CurMap.CheckMana(GameEnum.CommandType.SUPPORT))
        {
            ShowError_NotEnoughMana();
            return;
        }

        HideFriendlyMark();
        // The popup value is a boxed int. Support returns the amount actually sent, and 0 or less
        // shows the STR_MSG_ERROR_027 notice without spending mana.
        int gold = CurMap.Support(targetMap, (int)value);
        if (gold > 0)
        {
            CurMap.UseMana(GameEnum.CommandType.SUPPORT);
            ActionEffect.Show(GameEnum.CommandType.SUPPORT, CurMap, targetMap, true, IsSkipMode, () =>
            {
                MSG_SUPPORT_SUCCESS = TableManager.GetString("STR_MSG_SUPPORT");
                string msg = string.Format(MSG_SUPPORT_SUCCESS, CurMap.SchoolName, targetMap.SchoolName, gold);
                SelectedMapStateUI.SetMsg(msg);
                PlayerStateUI.Show(MyMap);
            });
            achievementManager.PostCmdAchievement(GameEnum.CommandType.SUPPORT);
        }
        else
        {
            string t = TableManager.GetString("STR_TITLE_NOTICE");
            string msg = TableManager.GetString("STR_MSG_ERROR_027");
            string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent callback = CallbackCommonPopupOkClick;
            PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
        }
    }

    private void OnCollectTexes(object value)
    {
        if (CurMap == null)
        {
            ShowError_NoCurMap();
            return;
        }
        if (targetMap == null)
        {
            ShowError_NoTargetMap();
            return;
        }

        // 자신의 소속 국가인지 확인
        HideFriendlyMark();

        // Collection is allowed only from schools directly owned by the current map. Any other
        // target gets the STR_MSG_ERROR_015 notice.
        if (targetMap.School.ParentSchoolId == CurMap.SchoolId)
        {
            // 유효성 체크
            if (!CurMap.CheckMana(GameEnum.CommandType.COLLECTE))
            {
                ShowError_NotEnoughMana();
                return;
            }

            // Collect returns the gold taken. Mana is spent and achievements are posted only when
            // it is positive.
            int gold = CurMap.Collect(targetMap, (int)value);
            if (gold > 0)
            {
                CurMap.UseMana(GameEnum.CommandType.COLLECTE);
                ActionEffect.Show(GameEnum.CommandType.COLLECTE, targetMap, CurMap, true, IsSkipMode, () =>
                {
                    MSG_COLLECT_SUCCESS = TableManager.GetString("STR_MSG_COLLECT");
                    // The success message shows the requested amount from the popup, not the
                    // returned gold.
                    string msg = string.Format(MSG_COLLECT_SUCCESS, CurMap.SchoolName, targetMap.SchoolName, (int)value);
                    SelectedMapStateUI.SetMsg(msg);
                    PlayerStateUI.Show(MyMap);
                });
                achievementManager.PostCmdAchievement(GameEnum.CommandType.COLLECTE);
                // Gold progress is posted right away, because collection raises the player's gold.
                achievementManager.PostGoldAchievement(MyMap.Gold);
            }
            else
            {
                string t = TableManager.GetString("STR_TITLE_NOTICE");
                // A collection that yields nothing shows the STR_MSG_ERROR_028 text, stored in the
                // same field as the not-own-school error.
                MSG_ERROR_015 = TableManager.GetString("STR_MSG_ERROR_028");
                string msg = string.Format(MSG_ERROR_015, targetMap.SchoolName);
                string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
                ClickButtonEvent callback = CallbackCommonPopupOkClick;
                PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
            }
        }
        else
        {
            string t = TableManager.GetString("STR_TITLE_NOTICE");
            // The target does not belong to the current school, so only a notice is shown.
            MSG_ERROR_015 = TableManager.GetString("STR_MSG_ERROR_015");
            string msg = string.Format(MSG_ERROR_015, targetMap.SchoolName);
            string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent callback = CallbackCommonPopupOkClick;
            PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
        }
    }

    private void OnFind(object value)
    {
        if (CurMap == null)
        {
            ShowError_NoCurMap();
            return;
        }
        if (targetMap == null)
        {
            ShowError_NoTargetMap();
            return;
        }

        // A null value means the player cancelled, so the turn simply resumes.
        if (value == null)
        {
            CallbackCommonPopupOkClick();
            return;
        }

        // Any value that is not a Data_Member is reported as an error instead of being used.
        Data_Member target = value as Data_Member;
        if (target == null)
        {
            string t = TableManager.GetString("STR_TITLE_ERROR");
            string msg = TableManager.GetString("STR_MSG_ERROR_017");
            string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent callback = CallbackCommonPopupOkClick;
            PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
            return;
        }

        // 인원이 최대 개수라면 오류를 출력한다.
        if (CurMap.School.CurMemberNum == CurMap.School.MaxMemberNum)
        {
            // A full roster, with the current count equal to the maximum, blocks recruiting before
            // any mana is checked.
            string t = TableManager.GetString("STR_TITLE_NOTICE");
            string msg = TableManager.GetString("STR_MSG_ERROR_018");
            string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent callback = CallbackCommonPopupOkClick;
            PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
            return;
        }

        // 이미 들어가 있는 인원이면 오류를 출력한다
        if (CurMap.School.MemberList.Contains(target))
        {
            // Picking someone already on the roster shows an error instead of a duplicate join.
            string t = TableManager.GetString("STR_TITLE_ERROR");
            string msg = TableManager.GetString("STR_MSG_ERROR_019");
            string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent callback = CallbackCommonPopupOkClick;
            PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
            return;
        }

        // 유효성 체크
        if (!CurMap.CheckMana(GameEnum.CommandType.FIND))
        {
            ShowError_NotEnoughMana();
            return;
        }

        HideFriendlyMark();
        // Mana is spent before the join outcome is known. AddMember runs inside the search
        // animation's callback.
        CurMap.UseMana(GameEnum.CommandType.FIND);

        ActionEffect.Show(GameEnum.CommandType.FIND, CurMap, targetMap, CurMap.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
        {
            if (CurMap.AddMember(target,targetMap))
            {
                ActionEffect.Show(GameEnum.CommandType.JOIN_SUCCESS, targetMap, CurMap, target.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                {
                    // When the candidate came from the current map one join animation suffices.
                    // Otherwise a second one plays at the current map before the message.
                    if (targetMap == CurMap)
                    {
                        MSG_JOIN_SUCCESS = TableManager.GetString("STR_MSG_JOIN_SUCCESS");
                        string msg = string.Format(MSG_JOIN_SUCCESS, target.Name, CurMap.SchoolName);
                        SelectedMapStateUI.SetMsg(msg);
                        PlayerStateUI.Show(MyMap);
                    }
                    else
                    {
                        ActionEffect.Show(GameEnum.CommandType.JOIN_SUCCESS, CurMap, CurMap, target.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                        {
                            MSG_JOIN_SUCCESS = TableManager.GetString("STR_MSG_JOIN_SUCCESS");
                            string msg = string.Format(MSG_JOIN_SUCCESS, target.Name, CurMap.SchoolName);
                            SelectedMapStateUI.SetMsg(msg);
                            PlayerStateUI.Show(MyMap);
                        });
                    }
                });
                // The recruit achievement is posted at the start of the success animation.
                achievementManager.PostCmdAchievement(GameEnum.CommandType.FIND);
            }
            else
            {
                // On failure the JOIN_FAIL animation plays on the map the candidate was sought at.
                ActionEffect.Show(GameEnum.CommandType.JOIN_FAIL, targetMap, targetMap, target.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                {
                    MSG_JOIN_FAIL = TableManager.GetString("STR_MSG_JOIN_FAIL");
                    string msg = string.Format(MSG_JOIN_FAIL, target.Name, CurMap.SchoolName);
                    SelectedMapStateUI.SetMsg(msg);
                    PlayerStateUI.Show(MyMap);
                });
            }
        });
    }

    private void OnHr(object value)
    {
        if (CurMap == null)
        {
            ShowError_NoCurMap();
            return;
        }
        if (targetMap == null)
        {
            ShowError_NoTargetMap();
            return;
        }

        // The popup returns an ArrayList of the chosen member followed by the position as a boxed
        // int. A null list means cancel.
        ArrayList list = value as ArrayList;

        if (list == null)
        {
            CallbackCommonPopupOkClick();
            return;
        }

        // Fewer than two entries, or a first entry that is not a member, is reported as an error.
        if (list.Count < 2 || !(list[0] is Data_Member))
        {
            string t = TableManager.GetString("STR_TITLE_ERROR");
            string msg = TableManager.GetString("STR_MSG_ERROR_020");
            string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent callback = CallbackCommonPopupOkClick;
            PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
            return;
        }

        HideFriendlyMark();
        Data_Member member = list[0] as Data_Member;
        // The second entry is unboxed to int before converting to the position enum, so it must
        // hold an int.
        GameEnum.PositionType pos = (GameEnum.PositionType)(int)list[1];

        // Position None means the member is dismissed. Any other position appoints the member to
        // it.
        if (pos == GameEnum.PositionType.None)
        {
            if (CurMap.CheckMana(GameEnum.CommandType.DISMISS))
            {
                // GetOutMember decides the dismissal first, and mana is spent only when it
                // succeeds.
                if (CurMap.GetOutMember(member))
                {
                    CurMap.UseMana(GameEnum.CommandType.DISMISS);

                    TableData_Member member_data = TableManager.GetGameData(member.Id) as TableData_Member;
                    if (member_data != null)
                    {
                        TableData_Region dataRegion = TableManager.GetGameData(member_data.SpawnRegion) as TableData_Region;
                        if (dataRegion != null)
                        {
                            // The dismissal animation runs toward the map of the member's spawn
                            // region, with a second animation there when it differs from the
                            // target map.
                            Component_Map to = MapList.Find(
                                delegate (Component_Map x) {
                                    return x.Gu.Id == dataRegion.Id;
                                });

                            ActionEffect.Show(GameEnum.CommandType.DISMISS, targetMap, to, member.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                            {
                                if (targetMap == to)
                                {
                                    MSG_DISMISS = TableManager.GetString("STR_MSG_DISMISS");
                                    string msg = string.Format(MSG_DISMISS, member.Name);
                                    SelectedMapStateUI.SetMsg(msg);
                                    PlayerStateUI.Show(MyMap);
                                }
                                else
                                {
                                    ActionEffect.Show(GameEnum.CommandType.DISMISS, to, to, member.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                                    {
                                        MSG_DISMISS = TableManager.GetString("STR_MSG_DISMISS");
                                        string msg = string.Format(MSG_DISMISS, member.Name);
                                        SelectedMapStateUI.SetMsg(msg);
                                        PlayerStateUI.Show(MyMap);
                                    });
                                }
                            });
                        }
                        else
                        {
                            ActionEffect.Show(GameEnum.CommandType.DISMISS, targetMap, targetMap, member.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                            {
                                MSG_DISMISS = TableManager.GetString("STR_MSG_DISMISS");
                                string msg = string.Format(MSG_DISMISS, member.Name);
                                SelectedMapStateUI.SetMsg(msg);
                                PlayerStateUI.Show(MyMap);
                            });
                        }
                    }
                    else
                    {
                        ActionEffect.Show(GameEnum.CommandType.DISMISS, targetMap, targetMap, member.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                        {
                            MSG_DISMISS = TableManager.GetString("STR_MSG_DISMISS");
                            string msg = string.Format(MSG_DISMISS, member.Name);
                            SelectedMapStateUI.SetMsg(msg);
                            PlayerStateUI.Show(MyMap);
                        });
                    }
                }
                else
                {
                    string t = TableManager.GetString("STR_TITLE_NOTICE");
                    MSG_DISMISS_FAIL = TableManager.GetString("STR_MSG_DISMISS_FAIL");
                    string msg = string.Format(MSG_DISMISS_FAIL, member.Name);
                    string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
                    ClickButtonEvent callback = CallbackCommonPopupOkClick;
                    PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
                    // A refused dismissal returns here, skipping the menu and panel refresh at the
                    // end.
                    return;
                }
            }
            else
            {
                ShowError_NotEnoughMana();
            }
        }
        else
        {
            if (CurMap.CheckMana(GameEnum.CommandType.APPOINT))
            {
                // Appoint decides success first, and mana is spent only on success. Failure shows
                // a notice naming the member and position.
                if (CurMap.Appoint(member, pos))
                {
                    CurMap.UseMana(GameEnum.CommandType.APPOINT);

                    ActionEffect.Show(GameEnum.CommandType.APPOINT, targetMap, targetMap, member.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
                    {
                        MSG_APPOINT = TableManager.GetString("STR_MSG_APPOINT");
                        string msg = string.Format(MSG_APPOINT, member.Name, TableManager.GetString("UI_POS_" + (int)pos));
                        SelectedMapStateUI.SetMsg(msg);
                        PlayerStateUI.Show(MyMap);
                    });
                }
                else
                {
                    string t = TableManager.GetString("STR_TITLE_NOTICE");
                    MSG_APPOINT_FAIL = TableManager.GetString("STR_MSG_APPOINT_FAIL");
                    string msg = string.Format(MSG_APPOINT_FAIL, member.Name, TableManager.GetString("UI_POS_" + (int)pos));
                    string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
                    ClickButtonEvent callback = CallbackCommonPopupOkClick;
                    PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
                }
            }
            else
            {
                ShowError_NotEnoughMana();
            }
        }

        // After a dismissal or appointment attempt, the selected map's menu and the player panel
        // are refreshed.
        ShowCmdMenu(targetMap);
        PlayerStateUI.Show(MyMap);
    }

    private void OnAddOption(object value)
    {
        if (CurMap == null)
        {
            ShowError_NoCurMap();
            return;
        }

        // A null value means the popup was cancelled, so the turn simply resumes.
        if (value == null)
        {
            CallbackCommonPopupOkClick();
            return;
        }

        HideFriendlyMark();
        TableData_Option option = value as TableData_Option;

        // 유효성 체크
        if (CurMap.CheckMana(GameEnum.CommandType.ADD_OPTION))
        {
            // AddOption decides whether the option is added. Mana is checked beforehand and spent
            // only after success.
            if (CurMap.AddOption(option))
            {
                CurMap.UseMana(GameEnum.CommandType.ADD_OPTION);
                if (option.Category == TableEnum.OptionCategory.Structure)
                {
                    // 기술력을 위해 건물 개수를 확인
                    int num = 0;
                    // Counts how many of three specific structure options the school now owns,
                    // from 0 to 3, including the one just built. The count goes to the building
                    // achievement.
                    if (CurMap.School.OptionList.Find(x => x.Id == 50803 /*경마장*/) != null)
                    {
                        num++;
                    }
                    if (CurMap.School.OptionList.Find(x => x.Id == 50804 /*서점*/) != null)
                    {
                        num++;
                    }
                    if (CurMap.School.OptionList.Find(x => x.Id == 50805 /*만화방*/) != null)
                    {
                        num++;
                    }

                    ActionEffect.Show(GameEnum.CommandType.BUILD, CurMap, CurMap, true, IsSkipMode, () =>
                    {
                        // The achievement is posted only for options of type ARCHITECTURE, and
                        // only when the animation ends.
                        if (option.Type == TableEnum.OptionType.ARCHITECTURE)
                        {
                            achievementManager.PostAddOptionAchievement(option.Category, option.Id, num);
                        }
                        MSG_BUILD_SUCCESS = TableManager.GetString("STR_MSG_BUILD");
                        string msg = string.Format(MSG_BUILD_SUCCESS, CurMap.SchoolName, TableManager.GetString(option.Str));
                        SelectedMapStateUI.SetMsg(msg);
                        PlayerStateUI.Show(MyMap);
                    });
                }
                else
                {
                    // Same 0 to 3 count for three staff option ids, passed to the same achievement
                    // call.
                    int num = 0;
                    if (CurMap.School.OptionList.Find(x => x.Id == 50800 /*해커*/) != null) 
                    {
                        num++;
                    }
                    if (CurMap.School.OptionList.Find(x => x.Id == 50801 /*관객*/) != null)
                    {
                        num++;
                    }
                    if (CurMap.School.OptionList.Find(x => x.Id == 50802 /*응원단*/) != null)
                    {
                        num++;
                    }

                    ActionEffect.Show(GameEnum.CommandType.RECRUIT, CurMap, CurMap, false, IsSkipMode, () =>
                    {
                        if (option.Type == TableEnum.OptionType.ARCHITECTURE)
                        {
                            achievementManager.PostAddOptionAchievement(option.Category, option.Id, num);
                        }
                        MSG_HIRE_SUCCESS = TableManager.GetString("STR_MSG_RECRUIT");
                        string msg = string.Format(MSG_HIRE_SUCCESS, CurMap.SchoolName, TableManager.GetString(option.Str));
                        SelectedMapStateUI.SetMsg(msg);
                        PlayerStateUI.Show(MyMap);
                    });
                }
            }
            else
            {
                string t = TableManager.GetString("STR_TITLE_NOTICE");
                MSG_BUILD_FAIL = TableManager.GetString("STR_MSG_BUILD_FAIL");
                MSG_RECRUIT_FAIL = TableManager.GetString("STR_MSG_RECRUIT_FAIL");
                // The failure message uses the build or recruit format, depending on the option's
                // category.
                string msg = (option.Category == TableEnum.OptionCategory.Structure) ? string.Format(MSG_BUILD_FAIL, TableManager.GetString(option.Str)) : string.Format(MSG_RECRUIT_FAIL, TableManager.GetString(option.Str));
                string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
                ClickButtonEvent callback = CallbackCommonPopupOkClick;
                PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
                PlayerStateUI.Show(MyMap);
            }
        }
        else
        {
            ShowError_NotEnoughMana();
        }
    }

    /// <summary>
    /// 저장 실행
    /// </summary>
    /// <param name="obj"></param>
    private void OnSave(object obj)
    {
        // The save popup returns the chosen slot component. Anything else is logged and ignored.
        Component_UI_Item_SaveSlot slot = obj as Component_UI_Item_SaveSlot;

        if (slot != null)
        {
            // 슬롯 저장
            Manager_PlayData.Save(slot.Id);
            // After saving to the chosen slot, a buttonless notice confirms it and is given
            // UnLockBtn as its callback.
            string t = TableManager.GetString("STR_TITLE_NOTICE");
            string msg = TableManager.GetString("STR_MSG_SAVE");
            ClickButtonEvent callback = UnLockBtn;
            PopupCommon.Show(NoticeType.NONE, t, msg, string.Empty, callback);
        }
        else
        {
            Debug.LogError("잘못된 인자가 전달되었습니다.");
        }
    }

    private void OnClick_Back()
    {
        // Back behaves exactly like the exit button.
        OnClick_Exit();
    }

    /// <summary>
    /// 설정 저장 시 실행
    /// </summary>
    private void OnSaveSetting()
    {
        // Confirming the settings reapplies any pending cheat, so the player and selected-map
        // panels are refreshed right after.
        ExcuteCheat();
        PlayerStateUI.Show(MyMap);
        SelectedMapStateUI.UpdateUI();
        string t = TableManager.GetString("STR_TITLE_NOTICE");
        string msg = TableManager.GetString("STR_MSG_SAVE");
        PopupCommon.Show(NoticeType.NONE, t, msg, string.Empty, null);
    }
    #endregion

    #region 종료
    public void OnClick_Exit()
    {
        LockBtn();

        // Effects are muted while the exit popup is open. Cancel turns the sound back on.
        ActionEffect.IsMute = true;
        // When sharing is possible, the share message and button are shown. Otherwise the plain
        // exit message is shown and the share button is hidden.
        if (GameProcess.Instance.CanShare())
        {
            ShareMsgLabel.text = TableManager.GetString("STR_MSG_EXIT_SHARE");
            ShareBtn.SetActive(true);
        }
        else
        {
            ShareMsgLabel.text = TableManager.GetString("STR_MSG_EXIT");
            ShareBtn.SetActive(false);
        }
        Blinder.SetActive(true);
        ExitPopup.SetActive(true);
        // The lock is released once the blinder and popup are on screen.
        UnLockBtn();
    }
    #endregion

    #region 동맹 요청
    /// <summary>
    /// 콜할리 상대 동맹요청
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    public void OnCallAlly(Component_Map from, Component_Map to)
    {
        // The requester is kept in targetMap, so the answer callbacks can resolve the alliance
        // between CurMap and that map.
        targetMap = to;
        ActionEffect.Show(GameEnum.CommandType.ALLY, from, to, from.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () => {
            string t = TableManager.GetString("STR_TITLE_CALL_ALLY");
            MSG_CALL_ALLY = TableManager.GetString("STR_MSG_CALL_ALLY");
            string msg = string.Format(MSG_CALL_ALLY, from.GuName, from.SchoolName);

            GameProcess.PlaySound(SOUND_EFFECT.NOTICE, string.Empty);
            if (GameProcess.GetSettingManager().VibrationMode == 1)
            {
                Handheld.Vibrate();
            }
            // After the request animation, a notice sound plays, the device vibrates when
            // VibrationMode is 1, and the ally window shows the request. The player's answer
            // arrives in CallbackAllowAlly or CallbackNotAllowAlly.
            SelectedMapStateUI.ShowAllyWnd(msg);
        });
    }

    /// <summary>
    /// 동맹 요청에 응했을 경우 실행되는 함수
    /// </summary>
    public void CallbackAllowAlly()
    {
        // 가능하면, 결과를 보여준 후, 대기
        if (CurMap.AllowAlly(targetMap))
        {
            // AllowAlly decides whether the alliance forms. Success plays on the requester's map
            // and names both schools.
            ActionEffect.Show(GameEnum.CommandType.ALLY_SUCCESS, targetMap, targetMap, targetMap.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
            {
                MSG_ALLY_SUCCESS = TableManager.GetString("STR_MSG_ALLY_SUCCESS");
                string msg = string.Format(MSG_ALLY_SUCCESS, CurMap.SchoolName, targetMap.SchoolName);
                SelectedMapStateUI.SetMsg(msg);
                PlayerStateUI.Show(MyMap);
            });
        }
        //문제가 있을 경우, 알림창으로 보여줌
        else
        {
            // When the alliance cannot be formed a notice is shown, and its OK resumes the turn.
            string t = TableManager.GetString("STR_TITLE_NOTICE");
            string msg = TableManager.GetString("STR_MSG_ERROR_021");
            string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent callback = CallbackCommonPopupOkClick;
            PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
        }
    }

    /// <summary>
    /// 동맹 요청에 응하지 않았을 때 실행되는 함수
    /// </summary>
    public void CallbackNotAllowAlly()
    {
        // A refusal plays the failure animation on the requester's map. The requester is named
        // first in the message.
        ActionEffect.Show(GameEnum.CommandType.ALLY_FAIL, targetMap, targetMap, targetMap.School.Leader.Sex == TableEnum.SexType.Male, IsSkipMode, () =>
        {
            MSG_ALLY_FAIL = TableManager.GetString("STR_MSG_ALLY_FAIL");
            string msg = string.Format(MSG_ALLY_FAIL, targetMap.SchoolName, CurMap.SchoolName);
            SelectedMapStateUI.SetMsg(msg);
            PlayerStateUI.Show(MyMap);
        });
    }

    /// <summary>
    /// 취소 버튼 클릭 시
    /// </summary>
    public void Callback_Cancel()
    {
        // Closes the exit popup and the blinder and restores effect sound muted by OnClick_Exit.
        Blinder.SetActive(false);
        ExitPopup.SetActive(false);
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        ActionEffect.IsMute = false;
    }
    #endregion

    #region 버튼
    /// <summary>
    /// 맵 선택 시 콜백
    /// </summary>
    /// <param name="map"></param>
    public void OnSelectMap(Component_Map map)
    {
        // Selection is ignored during other maps' turns and while a command is running. That
        // includes GameStart's own call on those turns.
        if (map == null || IsClickLock)
        {
            return;
        }

        // 같은 지도를 선택했을 경우, 해제
        if (map == selectedMap)
        {
            // Clicking the selected map again deselects it and falls back to selecting the current
            // map. If the current map itself was clicked, that call selects it again, because
            // selectedMap is now null.
            selectedMap.UnSelect();
            selectedMap = null;
            // 선택한 맵 해재
            OnSelectMap(CurMap);
        }
        else // 선택한 맵
        {
            // 사운드 실행
            GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);

            // The previous selection is unhighlighted before the new one is stored.
            if (selectedMap != null)
            {
                selectedMap.UnSelect();
            }

            selectedMap = map;
            selectedMap.OnSelected();

            // 선택된 맵 인포메이션
            SelectedMapStateUI.Show(selectedMap);

            // Info-mode flags depend on the selection, so they are redrawn for the new map.
            if (IsAllyInfoMode || IsBattleInfoMode)
            {
                ShowFriendlyMark();
            }
            CmdMenu.Show(selectedMap);
        }
    }

    /// <summary>
    /// 동맹 도시 정보 보기 버튼
    /// </summary>
    /// <param name="value"></param>
    public void OnClick_AllyMode(bool value)
    {
        // Turning ally mode on or off redraws the flags. Battle mode still takes priority if it is
        // also on.
        IsAllyInfoMode = value;
        ShowFriendlyMark();
    }

    public void OnClick_BattleMode(bool value)
    {
        // Turning battle mode on or off redraws the flags through the same priority rules.
        IsBattleInfoMode = value;
        ShowFriendlyMark();
    }

    /// <summary>
    /// 스킵 모드 선택하기
    /// </summary>
    /// <param name="value"></param>
    public void OnClick_SkipMode(bool value)
    {
        // Stores the toggle. IsSkipMode still forces full animations on the player's own turn.
        IsSkipMode = value;
    }

    /// <summary>
    /// 다음 턴 버튼
    /// </summary>
    public void OnClick_Next()
    {
        if (IsClickLock)
        {
            return;
        }
        // The lock set here stays through NextTurn until GameStart releases it on the next player
        // turn.
        LockBtn();

        if (selectedMap != null)
        {
            // Only the highlight is removed here. selectedMap keeps its value for NextTurn.
            selectedMap.UnSelect();
        }

        // The actual turn change waits one frame inside NextTurn.
        StartCoroutine(NextTurn());
    }

    public void OnClick_Save()
    {
        if (IsClickLock)
        {
            return;
        }
        LockBtn();

        string t = TableManager.GetString("STR_TITLE_SAVE");
        string msg = TableManager.GetString("STR_MSG_SAVE_02");
        CommandEvent callbackOK = OnSave;
        // OK passes the chosen slot to OnSave.
        CmdPopup.Show(GameEnum.CommandType.SAVE, t, msg, callbackOK);

        // The save popup carries its own callbacks, so the lock is released right away.
        UnLockBtn();
    }

    public void OnClick_Setting()
    {
        if (IsClickLock)
        {
            return;
        }
        
        LockBtn();
        // Opens the settings popup. Saving there triggers OnSaveSetting through the event
        // registered in Loading.
        SettingPopup.Show();
        UnLockBtn();
    }
    #endregion

    /// <summary>
    /// 공용 팝업에서의 OK 버튼이 눌렸을 경우 실행
    /// </summary>
    public void CallbackCommonPopupOkClick()
    {
        // 선택된 맵의 명령 리스트 표시
        ShowCmdMenu(selectedMap);

        // 동맹/전투 정보 모드인 경우 정보 표시
        if (IsAllyInfoMode || IsBattleInfoMode)
        {
            // Popups can cover flag changes made by the action that just finished, so the flags
            // are redrawn here.
            ShowFriendlyMark();
        }
        // Every OK and cancel that uses this callback resumes play through ContinueTurn's end,
        // defeat and mission checks.
        StartCoroutine(ContinueTurn());
    }

    public void CallbackTurnEnd()
    {
        // Starts NextTurn without the lock check of OnClick_Next. It is a public entry for ending
        // the current map's turn.
        StartCoroutine(NextTurn());
    }

    #region 에러 처리
    private void ShowError_NotEnoughMana()
    {
        string t = TableManager.GetString("STR_TITLE_NOTICE");
        // Shared notice for missing mana. Its OK resumes the turn and releases the lock through
        // ContinueTurn.
        string msg = TableManager.GetString("STR_MSG_ERROR_011");
        string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
        ClickButtonEvent callback = CallbackCommonPopupOkClick;
        PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
    }

    private void ShowError_NoCurMap()
    {
        string t = TableManager.GetString("STR_TITLE_ERROR");
        // Error for a missing current map, resumed the same way.
        string msg = TableManager.GetString("STR_MSG_ERROR_010");
        string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
        ClickButtonEvent callback = CallbackCommonPopupOkClick;
        PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
    }

    private void ShowError_NoTargetMap()
    {
        string t = TableManager.GetString("STR_TITLE_ERROR");
        // Error for a missing target map, resumed the same way.
        string msg = TableManager.GetString("STR_MSG_ERROR_013");
        string btn = TableManager.GetString("UI_COMMON_BUTTON_2");
        ClickButtonEvent callback = CallbackCommonPopupOkClick;
        PopupCommon.Show(NoticeType.OK, t, msg, btn, callback);
    }
    #endregion
    #region 졸업
    /// <summary>
    /// Filled by the player's weekly upgrade and emptied after GameStart announces it.
    /// </summary>
    private List<Data_Member> graduatingMemList = new List<Data_Member>();
    #endregion
    #region 오픈 리뷰
    private void OnReview()
    {
        GameProcess.OpenReview();
        // REVIEW 2 marks a reward as pending. OnApplicationFocus grants it when the app regains
        // focus.
        PlayerPrefs.SetInt("REVIEW", 2);
        isWaitReward = true;
        // The review page is opened and the turn resumes without waiting for the player to return.
        CallbackCommonPopupOkClick();
    }

    private void OnLike()
    {
        GameProcess.OpenFacebook();
        // LIKE 2 marks the like reward as pending, in the same way.
        PlayerPrefs.SetInt("LIKE", 2);
        isWaitReward = true;
        CallbackCommonPopupOkClick();
    }

    private bool RewardReview()
    {
        // Pays only when the key is 2, then sets it to 1. 1 both blocks a second payout and stops
        // future review prompts.
        if (PlayerPrefs.HasKey("REVIEW") && PlayerPrefs.GetInt("REVIEW") == 2)
        {
            // 보상 설정
            MyMap.School.Gold += config.RewardReview;
            // Marks the review as rewarded. GameStart's prompt check reads this value.
            PlayerPrefs.SetInt("REVIEW", 1);
            PlayerStateUI.Show(MyMap);
            SelectedMapStateUI.UpdateUI();
            return true;
        }
        return false;
    }

    private bool RewardLike()
    {
        if (PlayerPrefs.HasKey("LIKE") && PlayerPrefs.GetInt("LIKE") == 2)
        {
            // Pays config.RewardLike once and moves LIKE from 2 to 1.
            MyMap.School.Gold += config.RewardLike;
            PlayerPrefs.SetInt("LIKE", 1);
            PlayerStateUI.Show(MyMap);
            SelectedMapStateUI.UpdateUI();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Set when a review or like page is opened, and cleared on the next focus gain.
    /// </summary>
    private bool isWaitReward;
    /// <summary>
    /// Unity calls this when the app gains or loses focus. Coming back from the external page is
    /// the moment a pending reward is paid.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        // Both rewards are checked. Each pays only if its own key is still 2.
        if (focusStatus && isWaitReward)
        {
            isWaitReward = false;
            RewardReview();
            RewardLike();
        }
    }
    #endregion
}
