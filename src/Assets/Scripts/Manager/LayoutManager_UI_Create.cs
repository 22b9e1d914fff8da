/*
 * Drives the new-game setup screen, where the player picks a region on a map and then a school in
 * that region. The player may also customise the school's name, icon, sex, type and leader before
 * starting. Init loads the tables, spawns the shared popup and the map prefab, creates pooled
 * school and student list items, then selects the first map. Selecting a map refills the school
 * grid, and selecting a school refills the student grid and the info labels through the CurSchool
 * setter. The isLock and IsAnimPlaying flags drop clicks during a selection or the panel slide,
 * and game start validates the choices, saves them into a PlayerPrefs slot and loads the battle
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

using Pelsavan;
using Pelsavan.Table;

public class LayoutManager_UI_Create : MonoBehaviour
{
    /// <summary>
    /// Number of school items pooled up front. SetSchoolGrid writes a region's padded list into
    /// these items by index, so the padded list length has to stay within this count.
    /// </summary>
    private const int SCHOOL_ITEM_MAX = 50;
    /// <summary>
    /// Only one student item is pooled, so only the first member gathered in SetStudentGrid is
    /// shown and edited; that is the leader when one exists.
    /// </summary>
    private const int STUDENT_ITEM_MAX = 1;

    private const string DEFAULT_SCHOOL_NAME = "STR_SET_SCHOOL_NAME";
    private const string DEFAULT_SCHOOL_ICON_NAME = "";

    private const string STR_TITLE = "STR_TITLE_SELECT_SCHOOL";
    private const string STR_UI_SCHOOL_TYPE = "UI_SCHOOL_INFO_1";
    private const string STR_UI_STUDENT = "UI_SCHOOL_INFO_2";
    private const string STR_UI_MEMBER = "UI_SCHOOL_INFO_9";
    private const string STR_UI_POWER = "UI_SCHOOL_INFO_3";
    private const string STR_UI_GOLD = "UI_SCHOOL_INFO_4";

    //============================ public Variable

    public GameObject SchoolListItem;
    public GameObject StudentListItem;

    public GameObject PrefLevel;
    public Transform MapRoot;

    public UIGrid SchoolGrid;
    public UIGrid StudentGrid;
    public UIScrollView SchoolScrollView;

    public UILabel GuNameLabel;
    public UIInput SchoolNameField;

    public UILabel SchoolNameLabel;

    public UISprite SchoolMarkSprite;
    public UILabel LeaderLabel;

    public UILabel TypeDescLabel;
    public UILabel SchoolTypeLabel;

    public UILabel StudentNumLabel;
    public UILabel MemberNumLabel;

    public UILabel PowerLabel;
    public UILabel DefenceLabel;

    public UILabel GoldLabel;

    public UILabel SexLabel;

    public UILabel BackBtnLabel;
    public UILabel StartBtnLabel;

    public UISprite SexIcon;

    public UILabel TitleLabel;
    public UILabel MsgLabel;

    public GameObject SexSelectBtn;
    public GameObject TypeSelectBtn;

    public GameObject SchoolListRoot;
    public GameObject GuideRoot;
    public UILabel GuideLabel;

    public TweenPosition TweenObject;

    public UIToggle Toggle;
    public UILabel ToggleLabel;

    public UISprite ToggleIcon_Open;
    public UISprite ToggleIcon_Close;

    public Component_Popup_SchoolIconSetting PopupSchoolIcon;
    public Component_Popup_StudentSetting PopupStudentSetting;

    public GameObject PrefPopup;

    /// <summary>
    ///공용 팝업 UI
    /// </summary>
    public Component_Popup_Common PopupCommon { get; private set; }
    /// <summary>
    ///선택된 학교 정보
    /// </summary>
    private Component_UI_Item_School curSchool;
    public Component_UI_Item_School CurSchool
    {
        get { return curSchool; }
        private set
        {
            // Assigning the same item again returns early so the labels are not rebuilt, and a
            // null assignment clears the selection without touching the UI.
            if(curSchool == value)
            {
                return;
            }
            curSchool = value;
            if (curSchool == null)
            {
                return;
            }

            // The type's enum name is the table key for its ability values; when the lookup fails,
            // the description below is left blank.
            TableData_ForceType table = TableManager.GetGameData(curSchool.Data.Type.ToString()) as TableData_ForceType;
            SchoolNameField.value       = curSchool.Data.Name;
            
            // An empty IconName shows an edit placeholder sprite, which is what a blank custom
            // school starts with, since SetSchoolGrid clears its icon.
            SchoolMarkSprite.spriteName = (string.Empty.Equals(curSchool.Data.IconName) ? "icon_school_edit" : curSchool.Data.IconName);
            LeaderLabel.text            = string.Format("{0} : {1}", TableManager.GetString("UI_POS_1"), curSchool.Data.Leader.Name);
            if (table != null)
            {
                TypeDescLabel.text = string.Format(TableManager.GetString("UI_SCHOOL_TYPE_ABILITY_" + (int)curSchool.Data.Type), table.R1, table.R2);
            }
            else
            {
                TypeDescLabel.text = string.Empty;
            }
            SchoolTypeLabel.text        = string.Format("{0} : {1}", TableManager.GetString(STR_UI_SCHOOL_TYPE), TableManager.GetString("UI_SCHOOL_TYPE_" + (int)curSchool.Data.Type));

            // The custom format groups thousands, e.g. 1234567 gold shows as "1,234,567", and 0
            // still shows as "0" because of the trailing 0 placeholder.
            GoldLabel.text              = string.Format("{0} : {1:#,###,###,##0}",  TableManager.GetString("UI_SCHOOL_INFO_19"), curSchool.Data.Gold);


            // The Sex enum's integer is appended to build both the string key and the sprite name,
            // e.g. a value of 1 gives "STR_UI_SCHOOL_SEX_01" and "icon_sex_01".
            SexLabel.text               = TableManager.GetString("STR_UI_SCHOOL_SEX_0" + (int)curSchool.Data.Sex);
            SexIcon.spriteName          = "icon_sex_0" + (int)curSchool.Data.Sex;
            UpdataSchoolInfo();

            // Only custom entries expose the name field, the icon collider and the sex and type
            // cycle buttons, so schools taken from the table stay read-only.
            if (curSchool.IsCustom == true)
            {
                SchoolNameField.gameObject.SetActive(true);
                SchoolMarkSprite.gameObject.GetComponent<Collider>().enabled = true;
                SexSelectBtn.SetActive(true);
                TypeSelectBtn.SetActive(true);
            }
            else
            {
                SchoolNameField.gameObject.SetActive(false);
                SchoolMarkSprite.gameObject.GetComponent<Collider>().enabled = false;
                SexSelectBtn.SetActive(false);
                TypeSelectBtn.SetActive(false);
            }
                        
        }
    }
    /// <summary>
    ///선택된 학생 정보
    /// </summary>
    public Component_UI_Item_Student CurStudent { get; private set; }

    /// <summary>
    /// Set true at the end of Init. Until then, school selections make no click sound and map
    /// selection forces the school panel closed.
    /// </summary>
    private bool        isInit = false;
    private List<Component_Map>	listMap;
    private List<Component_UI_Item_School>  schoolList;
    private List<Component_UI_Item_Student> studentList;
    /// <summary>
    ///UI 잠금 여부
    /// </summary>
    private bool        isLock = false;
    /// <summary>
    ///현재 선택된 맵 정보
    /// </summary>
    private Component_Map selectedMap;
    /// <summary>
    /// 학교 선택 in/out 애니메이션 재생 여부
    /// </summary>
    private bool IsAnimPlaying;

    /// <summary>
    /// Save slot used by OnClick_GameStart and SaveAndStart. It stays 1 unless PlayerPrefs holds a
    /// "SaveSlot" value.
    /// </summary>
    int slot = 1;

    private void Awake()
    {
        Init();
    }

    //============================ public Function

    public void Init()
    {
        //팝업 생성 코드 Start
        GameObject popup = Instantiate(PrefPopup) as GameObject;
        // The shared popup is created first so PopupCommon exists for everything that follows; if
        // the prefab yields nothing, Init stops before loading tables and isInit stays false.
        if (popup != null)
        {
            PopupCommon = popup.GetComponent<Component_Popup_Common>();
            Transform trans = popup.transform;
            trans.name = "CommonPopup";
            trans.parent = transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
        }
        else
        {
            Debug.LogError("공용 팝업 프리팹이 없습니다.");
            return;
        }
        //팝업 생성 코드 End

        //학교 데이터 로딩
        if (TableManager.Load(GameProcess.Instance.ConfigVersion) == false)
        {
            // A failed table load goes back to the loading scene, because every label set below
            // depends on TableManager strings.
            Debug.LogError("테이블 데이터 로딩 실패로 이전 씬으로 이동합니다.");
            Exit();
            return;
        }

        //텍스트 설정
        TitleLabel.text = TableManager.GetString(STR_TITLE);
        MsgLabel.text   = TableManager.GetString("STR_MSG_MEM_SETTING");

        SchoolNameLabel.text    = TableManager.GetString("STR_UI_GUIDE_SCHOOL_NAME");
        BackBtnLabel.text       = TableManager.GetString("UI_MENU_BUTTON_6");
        StartBtnLabel.text      = TableManager.GetString("UI_MENU_BUTTON_5");
        GuideLabel.text         = TableManager.GetString("STR_MSG_SELECTING_GUIDE");

        //지도 텍스쳐
        GameObject obj = Instantiate(PrefLevel) as GameObject;
        if (obj != null)
        {
        	Transform trans = obj.transform;
            trans.parent = MapRoot;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;

            // Every Component_Map under the spawned level is collected and initialised, but only
            // those reporting IsValid get OnSelectMap wired to their select event.
            listMap = new List<Component_Map>(trans.GetComponentsInChildren<Component_Map>());
            
            foreach(Component_Map map in listMap)
            {
                map.Init();
                if (map.IsValid)
                {
                    map.SelectEvent += OnSelectMap;
                }
            }
        }
        else
        {
            Debug.LogError("설정된 맵 프리팹이 없습니다.");
            return;
        }

        // Colours are applied to every collected map, valid or not.
        foreach(Component_Map map in listMap)
        {
            map.Img.color = map.MapColor;
        }

        // The pools must exist before the first map selection, because SetSchoolGrid with a region
        // name writes into schoolList by index and SetStudentGrid reads studentList[0].
        SetSchoolGrid();
        SetStudentGrid();

        PopupSchoolIcon.Init(this);
        PopupStudentSetting.Init(this);

        // The first map is selected while isInit is still false, so its schools fill the grid and
        // the closing slide runs, leaving the guide text visible at start.
        OnSelectMap(listMap[0]);

        isInit = true;
    }

    /// <summary>
    ///학교 리스트 채우기
    /// </summary>
    /// <param name="gu_name">특정 지역 정보</param>
    private void SetSchoolGrid(string gu_name = null)
    {
        // With no region name this builds the pool of SCHOOL_ITEM_MAX items. Items whose prefab
        // lacks Component_UI_Item_School are hidden and left out, so schoolList can hold fewer
        // than 50.
        if (string.IsNullOrEmpty(gu_name))
        {//최초 일 경우도 있고 커스텀 학교를 생성하는 경우도 있습니다.
            schoolList = new List<Component_UI_Item_School>();
            for (int i = 0; i < SCHOOL_ITEM_MAX; ++i)
            {
                GameObject obj = NGUITools.AddChild(SchoolGrid.gameObject, SchoolListItem);
                obj.name = string.Format("{0}_{1:000}", SchoolListItem.name, i);

                Component_UI_Item_School comItem = obj.GetComponent<Component_UI_Item_School>();
                if(comItem == null)
                {
                    obj.SetActive(false);
                    continue;
                }

                schoolList.Add(comItem);
            }
            SchoolGrid.repositionNow = true;
        }
        else
        {//새로운 값을 채워 넣을 경우
            // The old selection is released and cleared before the pooled items are re-initialised
            // with another region's data.
            if (CurSchool != null)
            {//현재 선택된 학교가 있을 경우 초기화 시켜 줍니다.
                CurSchool.OnRelease();
                CurSchool = null;
            }

            List<TableData_Force> dataList = TableManager.GetAllSchoolData(gu_name);
            // Schools are ordered by their localized display name using string.CompareTo, which
            // compares by the current culture.
            dataList.Sort(delegate(TableData_Force x, TableData_Force y)
            {
                return TableManager.GetString(x.Str).CompareTo(TableManager.GetString(y.Str));
            });

            // Blank custom entries are built from the game data entry with id 20000, and their
            // fields are then overwritten below.
            TableData_Force data = TableManager.GetGameData(20000) as TableData_Force;   //커스텀 메이킹 을 위한 기본값이고!

            // The list is padded with nulls to at least 9 rows, or gets one extra null when it
            // already has 9 or more. For example, 4 schools become 4 + 5 blanks = 9 rows, and 12
            // schools become 13 rows; each null turns into an editable custom entry below.
            if(dataList.Count < 9)
            {//목록에서 최소로 9개는 보여 줘야지, 선택 해서 자신의 학교를 만들든 말든...
                for(int i = dataList.Count; i < 9; ++i)
                {
                    dataList.Add(null);
                }
            }
            else
            {//9개를 넘어서면 커스텀 만들기를 위해 하나 더 넣어 줍니다.
                dataList.Add(null);
            }

            int count = 0;
            foreach(TableData_Force info in dataList)
            {
                if (info == null)
                {//기본값을 넣어 줍니다.
                    // A blank entry gets an empty name and icon, Private type, Both sex and the
                    // current region, and is passed to Init with true, where table entries pass
                    // false.
                    Data_Force tempData = new Data_Force(data);
                    tempData.Name       = string.Empty;
                    tempData.Type       = TableEnum.SchoolType.Private;
                    tempData.Sex        = TableEnum.SexType.Both;
                    tempData.Region     = gu_name;
                    tempData.IconName   = string.Empty;

                    schoolList[count].Init(this, tempData, true);
                    schoolList[count].gameObject.SetActive(true);
                }
                else
                {//데이터를 넣어 줍니다.
                    Data_Force tempData = new Data_Force(info);

                    schoolList[count].Init(this, tempData, false);
                    schoolList[count].gameObject.SetActive(true);
                }

                ++count;
            }

            // Pooled items past the padded list are hidden; with 9 rows, items 9 through 49 are
            // deactivated.
            for(int i =  dataList.Count; i < schoolList.Count; ++i)
            {
                schoolList[i].gameObject.SetActive(false);
            }

            //리스트 정렬
            SchoolScrollView.ResetPosition();
            // The scroll view is reset to the top, the grid is repositioned, and then the first
            // row's click handler is invoked to select it.
            SchoolGrid.repositionNow = true;

            //채우기가 됬으면 선택을 바꾸어 주자
            schoolList[0].OnClick();
        }
    }

    /// <summary>
    ///학생 리스트 채우기
    /// </summary>
    /// <param name="school">특정 학교 정보</param>
    private void SetStudentGrid(Component_UI_Item_School school = null)
    {
        // Called with null from Init to build the STUDENT_ITEM_MAX items, and with a school from
        // OnChangeSchool to show that school's members.
        if (school == null)
        {//최초 초기화
            studentList = new List<Component_UI_Item_Student>();
            for (int i = 0; i < STUDENT_ITEM_MAX; ++i)
            {
                GameObject obj = NGUITools.AddChild(StudentGrid.gameObject, StudentListItem);
                obj.name = string.Format("{0}_{1:000}", StudentListItem.name, i);
                
                Component_UI_Item_Student comItem = obj.GetComponent<Component_UI_Item_Student>();
                if(comItem == null)
                {
                    obj.SetActive(false);
                    continue;
                }

                studentList.Add(comItem);
            }
            StudentGrid.Reposition();
        }
        else
        {
            if (school.Data == null)
            {//무언가 데이터가 이상하므로 무시하자
                return;
            }

            //멤버 데이터를 다시 정리한다
            List<Data_Member> listMem = new List<Data_Member>();
            // Members are gathered in the fixed order leader, Chongmu, Sundo, skipping nulls.
            // Pooled items are filled in that order, and any item beyond the gathered count is
            // hidden.
            if (school.Data.Leader != null)
            {
                listMem.Add(school.Data.Leader);
            }
            if (school.Data.Chongmu != null)
            {
                listMem.Add(school.Data.Chongmu);
            }
            if (school.Data.Sundo != null)
            {
                listMem.Add(school.Data.Sundo);
            }

            for(int i = 0; i < studentList.Count; ++i)
            {
                if (i < listMem.Count)
                {
                    studentList[i].Init(this, listMem[i]);
                }
                else
                {
                    studentList[i].gameObject.SetActive(false);
                }
            }
        }
        // Each call that gets past the null-data check resets CurStudent to the first pooled item;
        // ChangeSex and OnChangeStudentInfo write into its Data.
        CurStudent = studentList[0];
    }

    /// <summary>
    /// Checks run in a fixed order and stop at the first failure, which shows a notice popup and
    /// returns false: map, school, name, icon, student list, then each student's name. The icon and
    /// student-name failures pass ChangeSchoolIcon and ChangeStudentInfo as the OK callback, so the
    /// matching editor opens next.
    /// </summary>
    bool IsValidPlayData()
    {
        if (selectedMap == null)
        {//맵이 선택된 값이 없다!! 에러 팝업을 보여 주자
            string mainTxt  = TableManager.GetString("STR_TITLE_NOTICE");
            string msg      = TableManager.GetString("STR_MSG_ERROR_001");
            string btn      = TableManager.GetString("UI_COMMON_BUTTON_2");
            PopupCommon.Show(NoticeType.OK, mainTxt, msg, btn, null);

            return false;
        }
        
        if(CurSchool == null || CurSchool.Data == null)
        {//학교가 설정 되지 않았다!! 팝업 띄우자 
            string mainTxt  = TableManager.GetString("STR_TITLE_NOTICE");
            string msg      = TableManager.GetString("STR_MSG_ERROR_002");
            string btn      = TableManager.GetString("UI_COMMON_BUTTON_2");
            PopupCommon.Show(NoticeType.OK, mainTxt, msg, btn, null);

            return false;
        }

        string str = TableManager.GetString(DEFAULT_SCHOOL_NAME);
        if (string.IsNullOrEmpty(CurSchool.Data.Name))
        {//이름이 없다!!
            string mainTxt  = TableManager.GetString("STR_TITLE_NOTICE");
            string msg      = TableManager.GetString("STR_MSG_ERROR_003");
            string btn      = TableManager.GetString("UI_COMMON_BUTTON_2");
            PopupCommon.Show(NoticeType.OK, mainTxt, msg, btn, null);

            return false;
        }

        if (string.IsNullOrEmpty(CurSchool.Data.IconName))
        {//아이콘명이 없다!!
            string mainTxt  = TableManager.GetString("STR_TITLE_NOTICE");
            string msg      = TableManager.GetString("STR_MSG_ERROR_004");
            string btn      = TableManager.GetString("UI_COMMON_BUTTON_2");
            PopupCommon.Show(NoticeType.OK, mainTxt, msg, btn, ChangeSchoolIcon);

            return false;
        }

        if (studentList == null || studentList.Count == 0)
        {//학생 설정이 되지 않았다!!
            string mainTxt  = TableManager.GetString("STR_TITLE_NOTICE");
            string msg      = TableManager.GetString("STR_MSG_ERROR_005");
            string btn      = TableManager.GetString("UI_COMMON_BUTTON_2");
            PopupCommon.Show(NoticeType.OK, mainTxt, msg, btn, null);

            return false;
        }

        // Null items, or items without data, are skipped rather than failing the check.
        foreach(Component_UI_Item_Student student in studentList)
        {
            if (student == null || student.Data == null)
            {
                continue;
            }

            if(string.IsNullOrEmpty(student.Data.Name))
            {//학생 이름에 문제가 있음
                string mainTxt  = TableManager.GetString("STR_TITLE_NOTICE");
                string msg      = TableManager.GetString("STR_MSG_ERROR_006");
                string btn      = TableManager.GetString("UI_COMMON_BUTTON_2");
                PopupCommon.Show(NoticeType.OK, mainTxt, msg, btn, ChangeStudentInfo);

                return false;
            }
        }

        return true;
    }

    #region OnClick
    /// <summary>
    /// isLock blocks re-entry while this runs. If the current slot already has a save, a YES/NO
    /// popup is shown with SaveAndStart as the yes callback; otherwise it saves at once. The lock
    /// is cleared before returning, so the popup's answer arrives after it is released.
    /// </summary>
    public void OnClick_GameStart()
    {
        if(isLock == true)
        {
            return;
        }
        isLock = true;
        
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);

        if(PlayerPrefs.HasKey("SaveSlot") == true)
        {
            slot = PlayerPrefs.GetInt("SaveSlot");
        }

        // A slot counts as occupied when the key "SaveSlot_" plus its number exists, e.g. slot 2
        // checks "SaveSlot_2".
        string key = "SaveSlot_" + slot;
        if(PlayerPrefs.HasKey(key) == true)
        {//해당 슬롯에 세이브 파일이 있음
            string mainTxt  = TableManager.GetString("STR_TITLE_NOTICE");
            string msg      = TableManager.GetString("UI_NOTICE_CONTENTS");
            string btnOk    = TableManager.GetString("STR_BUTTON_YES");
            string btnNo    = TableManager.GetString("STR_BUTTON_NO");
            PopupCommon.Show(NoticeType.YES_NO, mainTxt, msg, btnOk, SaveAndStart, btnNo);

        }else
        {//해당 슬롯에는 세이브 파일이 없음
            SaveAndStart();
        }

        isLock = false;
    }

    void SaveAndStart()
    {
        // The typed name is copied into the school data before validation, so an empty input field
        // fails the name check.
        if (CurSchool != null && CurSchool.Data != null)
            CurSchool.Data.Name = SchoolNameField.value;

        if (IsValidPlayData() == false)
        {//설정된 값들에 문제가 있습니다!!
            // isLock is cleared on failure so the screen stays usable after the notice popup.
            isLock = false;
            return;
        }

        // The region record for the selected map is wrapped in Data_Region and tagged with the
        // chosen school's id. Together with the school data, it is saved into the slot before the
        // battle scene loads.
        TableData_Region tableRegion    = TableManager.GetGameData(selectedMap.MapId) as TableData_Region;
        Data_Region dataRegion          = new Data_Region(tableRegion);
        dataRegion.SchoolId             = CurSchool.Data.Id;

        // 플레이 데이타 저장
        Data_Play PlayData = new Data_Play(slot, dataRegion, CurSchool.Data);
        PlayData.Save(slot);

        SceneManager.LoadScene("BattleScene");
    }



    public void OnClick_Exit()
    {
        if(isLock == true)
        {
            return;
        }
        isLock = true;

        // The click sound gets 0.3 seconds before the scene change, and isLock stays set so
        // further clicks are ignored meanwhile.
        StartCoroutine(PlaySound());
    }
    private IEnumerator PlaySound()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        yield return new WaitForSeconds(0.3f);
        Exit();
    }

    /// <summary>
    /// 이전 씬으로 이동처리
    /// </summary>
    void Exit()
    {
        SceneManager.LoadScene("LoadingScene");
    }
    #endregion

    #region New UI
    /// <summary>
    /// isLock blocks re-entry while a selection is processed. Re-selecting the current map only
    /// changes the panel: during Init it forces the panel closed, and afterwards it opens the panel
    /// if closed and leaves it open otherwise.
    /// </summary>
    void OnSelectMap(Component_Map map)
    {
        if (isLock == true)
        {
            return;
        }
        isLock = true;
        if (selectedMap == map)
        {//같은 것을 선택했다면 학교 선택 창을 닫거나 열어 줍니다.
            if (isInit == false)
            {
                Toggle.value = false;
                OnClick_Toggle();
            }
            else if (Toggle.value == false)
            {
                Toggle.value = true;
                OnClick_Toggle();
            }
            
            isLock = false;
            return;
        }
        else if(selectedMap != null)
        {//기존에 선택된 것이 있다면 해당 선택을 해제 시켜 줍니다.
            selectedMap.UnSelect();
        }

        //새롭게 선택된 지역을 설정 합니다.
        selectedMap = map;
        selectedMap.OnSelected();

        //학교 리스트를 바꾸어 줍니다.
        TableData_Region data = TableManager.GetGameData(selectedMap.MapId) as TableData_Region;
        // An unknown MapId leaves the label and the school grid unchanged; otherwise the region's
        // Name is the key used to fetch its schools.
        if(data != null)
        {
            GuNameLabel.text = TableManager.GetString(data.Str);

            SetSchoolGrid(data.Name);
        }

        // Panel state after a new selection: during Init it is forced closed so the guide shows,
        // and after Init a closed panel is opened while an open one stays open.
        if (isInit == false)
        {
            Toggle.value = false;
            OnClick_Toggle();
        }
        else if (Toggle.value == false)
        {
            Toggle.value = true;
            OnClick_Toggle();
        }

        isLock = false;
    }

    #region 학교 선택 UI가 접혀 있는 상태에서 풀리는 상태로 변할때 애니메이션 재생!!
    /// <summary>
    /// IsAnimPlaying drops clicks while a 0.2 second slide runs. The tween clears it by calling
    /// CloseFinish or StopAnim by name through eventReceiver and callWhenFinished. Opening moves
    /// the list to the origin and slides the tween object from x 402 to 0, and closing slides it
    /// from 0 to 402.
    /// </summary>
    public void OnClick_Toggle()
    {
        if(IsAnimPlaying == true)
        {//애니메이션이 재생 중
            return;
        }

        IsAnimPlaying = true;
        if (Toggle.value == true)
        {//여는 애니메이션을 재생
            //트윈 포지션 오브젝트 위치를 학교 리스트의 위치로 변경 시키고 학교 리스트를 보이게 만든다
            SchoolListRoot.transform.localPosition = new Vector3(0f, 0f, 0f);
            TweenObject.transform.localPosition = new Vector3(402f, 0f, 0f);
            GuideRoot.SetActive(false);

            ToggleIcon_Open.gameObject.SetActive(false);
            ToggleIcon_Close.gameObject.SetActive(true);
            // TweenPosition.Begin returns the tweener, which is stored back into TweenObject so
            // the callback fields are set on the tween that is running.
            TweenObject = TweenPosition.Begin(TweenObject.gameObject, 0.2f, new Vector3(0f, 0f, 0f));
            TweenObject.eventReceiver = this.gameObject;
            TweenObject.callWhenFinished = "CloseFinish";
        }
        else
        {//닫는 애니메이션을 재생
            //트윈 포지션 오브젝트 위치를 가이드 메시지의 위치로 변경시키고 가이드 메시지를 보이게 만들어 준다
            TweenObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            TweenObject = TweenPosition.Begin(TweenObject.gameObject, 0.2f, new Vector3(402f, 0f, 0f));
            TweenObject.eventReceiver = this.gameObject;
            TweenObject.callWhenFinished = "StopAnim";
        }
    }
    #endregion

    #region 학생 신분 보고 변경 
    /// <summary>
    /// Steps Sex back by one, modulo 3. When Sex is Both, index is first set to 3, so the result is
    /// (3 - 1) % 3 = 2; a value of 2 gives 1.
    /// </summary>
    public void OnClick_SexSelect_Left()
    {//신분을 좌측으로 돌립니다
        int index = (int)curSchool.Data.Sex;
        if(index == (int)TableEnum.SexType.Both)
        {//bothside
            index = 3;
        }

        index = (index - 1) % 3;
        ChangeSex((TableEnum.SexType)index);
    }
    public void OnClick_SexSelect_Right()
    {//신분을 우측으로 돌립니다
        int index = (int)curSchool.Data.Sex;
        // Steps forward modulo 3, e.g. 2 becomes (2 + 1) % 3 = 0.
        index = (index + 1) % 3;
        ChangeSex((TableEnum.SexType)index);
    }

    void ChangeSex(TableEnum.SexType _sex)
    {
        curSchool.Data.Sex = _sex;

        SexLabel.text = TableManager.GetString("STR_UI_SCHOOL_SEX_0" + (int)curSchool.Data.Sex);
        SexIcon.spriteName = "icon_sex_0" + (int)curSchool.Data.Sex;

        // Only a single-sex choice forces its sex onto CurStudent; with Both, the student keeps
        // its own sex.
        if (curSchool.Data.Sex != TableEnum.SexType.Both)
        {//양성반이 아닐 때 신분 변경을 학급회장(학교 대표)에게 적용시킨다.
            CurStudent.Data.Sex = curSchool.Data.Sex;
            CurStudent.UpdateInfo();
        }
        UpdataSchoolInfo();
    }
    #endregion

    #region 학교 종류 변경
    public void OnClick_TypeSelect_Left()
    {//학교 종류를 왼쪽으로 돌림

        // Cycles types 1..11 backwards, skipping 0. A type of 1 is first mapped to 12, so it wraps
        // to (12 - 1) % 12 = 11, and 5 becomes 4.
        int index = (int)curSchool.Data.Type;

        if (index == 1)
        {
            index = 12;
        }
        index = (index - 1) % 12;

        if(index == 0)
        {
            index = 1;
        }
        ChangeForceType((TableEnum.SchoolType)index);
    }
    public void OnClick_TypeSelect_Right()
    {//학교 종류를 오른쪽으로 돌림

        int index = (int)curSchool.Data.Type;
        // Cycles forward through 1..11: 11 gives (11 + 1) % 12 = 0, which is replaced by 1.
        index = (index + 1) % 12;

        if (index == 0)
        {
            index = 1;
        }
        ChangeForceType((TableEnum.SchoolType)index);
    }

    void ChangeForceType(TableEnum.SchoolType _type)
    {
        curSchool.Data.Type = _type;

        // Same lookup and label formatting as the CurSchool setter, repeated here so the new
        // type's ability text and name show at once.
        TableData_ForceType data = TableManager.GetGameData(curSchool.Data.Type.ToString()) as TableData_ForceType;
        if(data != null)
        {
            TypeDescLabel.text = string.Format(TableManager.GetString("UI_SCHOOL_TYPE_ABILITY_" + (int)curSchool.Data.Type), data.R1, data.R2);
        }
        else
        {
            TypeDescLabel.text = string.Empty;
        }
        SchoolTypeLabel.text        = string.Format("{0} : {1}", TableManager.GetString(STR_UI_SCHOOL_TYPE), TableManager.GetString("UI_SCHOOL_TYPE_" + (int)curSchool.Data.Type));
        UpdataSchoolInfo();
    }
    #endregion


    void StopAnim()
    {
        // The list is parked at y 5000, out of view, once the closing slide ends. Unlike
        // CloseFinish, this also swaps the toggle icons and shows the guide.
        SchoolListRoot.transform.localPosition = new Vector3(0f, 5000f, 0f);

        ToggleIcon_Open.gameObject.SetActive(true);
        ToggleIcon_Close.gameObject.SetActive(false);
        GuideRoot.SetActive(true);

        IsAnimPlaying   = false;
        isLock          = false;
    }

    void CloseFinish()
    {
        IsAnimPlaying = false;
        isLock = false;
    }

    /// <summary>
    /// 학교카드 변경
    /// </summary>
    /// <param name="item">학교 UI 데이타</param>
    public void OnChangeSchool(Component_UI_Item_School item)
    {
        // Null items are ignored. The click sound plays only after Init, so any selection made
        // while Init is running stays silent.
        if(item == null)
        {
            return;
        }
        if (isInit == true)
        {//최초 초기화가 종료되어 있음
            GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        }

        // The old item is released before the setter switches the selection and refreshes the
        // labels; SetStudentGrid then shows the new school's members.
        if (CurSchool != null)
        {//기존에 설정된 UI를 선택 해제 해줍니다.
            CurSchool.OnRelease();
        }

        CurSchool = item;

        SetStudentGrid(CurSchool);
    }
    #endregion

    #region 학교 마크 변경 팝업
    public void ChangeSchoolIcon()
    {
        if (PopupSchoolIcon == null || PopupSchoolIcon.gameObject.activeSelf == true)
        {
            return;
        }
        PopupSchoolIcon.Show();
    }

    /// <summary>
    /// Storing the chosen sprite name in Data is what lets IsValidPlayData pass its icon check.
    /// </summary>
    public void OnChangeSchoolIcon(string spriteName)
    {
        CurSchool.Data.IconName = spriteName;
        SchoolMarkSprite.spriteName = CurSchool.Data.IconName;
    }
    #endregion

    #region 학생 및 임원 정보 변경
    /// <summary>
    /// Writes the edited values into CurStudent's Data and refreshes its item. It also puts the new
    /// name in the leader label, since the single student slot shows the first gathered member,
    /// which is the leader when one exists.
    /// </summary>
    public void OnChangeStudentInfo(string name, int power, int wis, int charm, TableEnum.SexType sex, TableEnum.MemberType type)
    {
        if(CurStudent != null)
        {
            CurStudent.Data.Name    = name;
            CurStudent.Data.Power   = power;
            CurStudent.Data.Wisdom  = wis;
            CurStudent.Data.Charm   = charm;
            CurStudent.Data.Sex     = sex;
            CurStudent.Data.Type    = type;

            CurStudent.UpdateInfo();
            LeaderLabel.text        = string.Format("{0} : {1}", TableManager.GetString("UI_POS_1"), name);
            UpdataSchoolInfo();
        }
    }

    /// <summary>
    /// Recomputes attack and defence through GameCalculator and the member and student counts from
    /// the school data; it is called after each change to the selected school.
    /// </summary>
    void UpdataSchoolInfo()
    {
        if(curSchool == null || curSchool.Data == null)
        {
            return;
        }
        PowerLabel.text         = GameCalculator.GetAp(curSchool.Data).ToString();
        DefenceLabel.text       = GameCalculator.GetDp(curSchool.Data).ToString();

        MemberNumLabel.text     = string.Format("{0} : {1} / {2}", TableManager.GetString(STR_UI_MEMBER),      curSchool.Data.CurMemberNum, curSchool.Data.MaxMemberNum);
        StudentNumLabel.text    = string.Format("{0} : {1} / {2}", TableManager.GetString(STR_UI_STUDENT),     curSchool.Data.CurStudentNum, curSchool.Data.MaxStudentNum);
    }


    /// <summary>
    /// Ignored while the student popup is already open. Otherwise student becomes CurStudent, so
    /// OnChangeStudentInfo writes into it.
    /// </summary>
    public void ChangeStudentInfo(Component_UI_Item_Student student)
    {
        if (PopupStudentSetting == null || PopupStudentSetting.gameObject.activeSelf == true)
        {
            return;
        }
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        CurStudent = student;
        PopupStudentSetting.Show(student);
    }
    public void ChangeStudentInfo()
    {
        // GetComponentInChildren without arguments finds only active components, so a hidden
        // student item leads to the not-set notice instead.
        Component_UI_Item_Student item = StudentGrid.GetComponentInChildren<Component_UI_Item_Student>();
        if(item != null)
        {
            ChangeStudentInfo(item);
        }
        else
        {
            //팝업 : 설정되지 않음
            string mainTxt  = TableManager.GetString("STR_TITLE_NOTICE");
            string msg      = TableManager.GetString("STR_MSG_ERROR_005");
            string btn      = TableManager.GetString("UI_COMMON_BUTTON_2");
            PopupCommon.Show(NoticeType.OK, mainTxt, msg, btn, null);
        }
    }
    #endregion

    public void ChangeSchoolName()
    {
        // Mirrors the input field's current text into the name label.
        SchoolNameLabel.text = SchoolNameField.value;
    }


    #region Test
    /// <summary>
    /// Closes one open popup per press, checked in the order common notice, icon, then student
    /// settings; with none open, it behaves like the exit button.
    /// </summary>
    void OnClick_Back()
    { // Android device Back_button event

        if (PopupCommon.gameObject.activeSelf == true)
        {
            PopupCommon.OnClick_Btn2();
            return;
        }

        if (PopupSchoolIcon.gameObject.activeSelf == true)
        {
            PopupSchoolIcon.OnClick_Cancle();
            return;
        }

        if(PopupStudentSetting.gameObject.activeSelf == true)
        {
            PopupStudentSetting.OnClick_Cancle();
            return;
        }
        OnClick_Exit();
    }
    #endregion
}
