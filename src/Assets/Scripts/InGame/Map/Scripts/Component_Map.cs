/*
 * Binds one district on the battle map to its region and school data, exposes that data as
 * read-only properties, and drives the map's sprite colour and mark. Init(LayoutManager_UI_Battle)
 * must run before nearly every other member. It sets the manager, Gu and School, and builds an FSM
 * (player or enemy) that handles turn, attack, alliance, membership and protest commands. After a
 * successful FSM call, Attack and Protest also change state shared across manager.MapList: parent
 * school ids, alliance lists and colours. Selection runs a coroutine that blinks the sprite, and
 * the mark above the map shows loyalty or attack/defence numbers.
 */
using Pelsavan.Table;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 개인이 아닌 구를 보여주는 컴포넌트
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class Component_Map : MonoBehaviour
{
    /// <summary>
    /// Key for the region lookup: Init() passes it to TableManager.GetGameData and Init(manager) to
    /// GetGuData. IsChild also matches maps by this id.
    /// </summary>
    public int MapId;
    public UISprite Img;
    public UILabel Name;
    public Transform MarkBone;
    /// <summary>
    /// Colour the sprite returns to between blinks and after selection ends. Init sets it from
    /// Img.color. It takes another map's colour when this map becomes a child or loses a battle,
    /// and goes back to defaultColor when freed.
    /// </summary>
    public Color MapColor = Color.white;


    public List<Component_Map> LinkedMapList;

    /// <summary>
    /// Invoked by OnClick with this map as the argument.
    /// </summary>
    public Action<Component_Map> SelectEvent;
    private LayoutManager_UI_Battle manager;

    
    /// <summary>
    /// Loyalty label colours: the first is used when Loyalty is above 10, the second at 10 or below
    /// (see ShowMark).
    /// </summary>
    private Color LoyaltyColor01 = Color.white;
    private Color LoyaltyColor02 = Color.red;

    private FSM fsm;
    /// <summary>
    /// Loop condition of coSelected. UnSelect clears it, so the blink stops after its current wait.
    /// </summary>
    private bool isSelect;
    private Color selectedColor;

    /// <summary>
    /// ShowBattleMark uses ORANGE for the attack point and SKYBULE for the defence point.
    /// </summary>
    private static Color ORANGE = new Color(1f, 149 / 255f, 36 / 255f);
    private static Color SKYBULE = new Color(36 / 255f, 201 / 255f, 1f);

    /// <summary>
    /// Resolved from MarkBone's children on the first Init and reused on later calls.
    /// </summary>
    private UISprite MarkSprite;
    private UILabel LabelLoyalty;
    /// <summary>
    /// Sprite colour captured at Init. A map returns to it when it is freed from a parent school by
    /// Attack or Protest.
    /// </summary>
    private Color defaultColor;

    /// <summary>
    /// Member table entries waiting to spawn, queued by AddSpawnList and drained by AddNewStudent.
    /// Stays null until the first add.
    /// </summary>
    private List<TableData_Member> listSpawn;
    public Data_Region Gu { get; private set; }
    public Data_Force School { get; private set; }

    /// <summary>
    /// Looked up on every access. For a root school, whose parent id is its own id, this is its own
    /// data.
    /// </summary>
    public Data_Force ParentSchool { get { return manager.Manager_PlayData.GetSchoolData(School.ParentSchoolId); } }

    public int CurMana
    {
        get { return School.Mana; }
        private set { School.Mana = value; }
    }
    public int MaxMana { get { return GameCalculator.GetMaxMana(School); } }

    public string Icon { get { return School.IconName; } }
    public string GuName { get { return Gu.Name; } }
    public string SchoolName { get { return School.Name; } }
    public int SchoolId { get { return School.Id; } }

    /// <summary>
    /// Compares against the manager's player id, whereas FriendlyText and SetFsm test
    /// School.IsPlayer.
    /// </summary>
    public bool IsPlayerMap { get { return manager.PlayerSchoolId == SchoolId; } }

    public float AllyRate { get { return fsm.GetAllyRate(); } }
    /// <summary>
    /// Checked in order: the player's own school, then a direct child of the player school, then a
    /// child of a school whose alliance list holds the player id. Anything else yields an empty
    /// string.
    /// </summary>
    public string FriendlyText
    {
        get
        {
            if (School.IsPlayer)
            {
                return TableManager.GetString("STR_UI_FRIENDLY_MY");
            }


            if (School.ParentSchoolId == manager.PlayerSchoolId)
            {
                return TableManager.GetString("STR_UI_FRIENDLY_SUB");
            }
            else
            {
                // If no map has this parent school id, the code falls through to the empty string.
                var ally = manager.MapList.Find(x => x.SchoolId == School.ParentSchoolId);
                if (ally != null && ally.School.AllianceIdList.Contains(manager.PlayerSchoolId))
                {
                    return TableManager.GetString("STR_UI_FRIENDLY_ALLY");
                }
            }
            return string.Empty;
        }
    }
    public string LeaderName {
        get
        {
            if (School == null) return string.Empty;
            else return School.Leader.Name;
        }
    }
    public int CurMemberNum { get { return School.CurMemberNum; } }
    public int MaxMemberNum { get { return School.MaxMemberNum; } }
    public int CurStudentNum { get { return School.CurStudentNum; } }
    public int MaxStudentNum { get { return School.MaxStudentNum; } }

    public int AttackPoint { get { return GameCalculator.GetAp(this); } }
    public int DefencePoint { get { return GameCalculator.GetDp(this); } }

    public int Gold { get { return School.Gold; } }
    public int AddedCapacity { get { return School.AddedCapacity; } }
    public int AddedGold { get { return School.AddedGold; } }
    public int AddedDef { get { return School.AddedDef; } }
    public int AddedAtk { get { return School.AddedAtk; } }

    public int AddedPowerExp { get { return School.AddedPowerExp; } }
    public int AddedCharmExp { get { return School.AddedCharmExp; } }
    public int AddedWisdomExp { get { return School.AddedWisdomExp; } }

    public int Loyalty { get { return School.Loyalty; } }

    /// <summary>
    /// Counts every map whose parent school is in ParentSchool's alliance list, so an ally's
    /// sub-schools count too. Example: ally A with two sub-schools gives 3 (A is its own parent).
    /// </summary>
    public int AllianceCount
    {
        get
        {
            var list = manager.MapList.FindAll(x => ParentSchool.AllianceIdList.Contains(x.School.ParentSchoolId));
            return list.Count;
        }
    }
    /// <summary>
    /// Only a root school (its own parent) has children. Every map sharing its parent id matches,
    /// including itself, hence the minus one. Example: a root with 3 sub-schools matches 4 and
    /// returns 3.
    /// </summary>
    public int ChildCount
    {
        get
        {
            if (SchoolId == School.ParentSchoolId)
            {
                var list = manager.MapList.FindAll(x => x.School.ParentSchoolId == School.ParentSchoolId);
                return list.Count - 1;
            }
            else return 0;
        }
    }
    
    /// <summary>
    /// False after a failed data lookup, in which case the GameObject has also been deactivated.
    /// </summary>
    public bool IsValid { get; private set; }

    /// <summary>
    /// Init(manager) sets it true; SetLoseBattle and a successful Protest set it false.
    /// </summary>
    public bool IsAttackable { get; set; }


    /// <summary>
    /// Table-only setup: it sets the label from the string table and captures colours, but assigns
    /// no manager, Gu, School or FSM.
    /// </summary>
    public void Init()
    {
        if (MarkSprite == null)
            MarkSprite = MarkBone.GetComponentInChildren<UISprite>();

        // The mark children are forced active so that visibility is controlled only through
        // MarkBone, which HideMark switches off at the end.
        if (!MarkSprite.gameObject.activeSelf)
            MarkSprite.gameObject.SetActive(true);

        if (LabelLoyalty == null)
            LabelLoyalty = MarkBone.GetComponentInChildren<UILabel>();

        if (!LabelLoyalty.gameObject.activeSelf)
            LabelLoyalty.gameObject.SetActive(true);

        var data = TableManager.GetGameData(MapId) as TableData_Region;

        if (data == null)
        {
            Debug.LogError("[Component_Map] Data_Gu가 null. ID: " + MapId);
            gameObject.SetActive(false);
            IsValid = false;
            return;
        }
        Name.text = TableManager.GetString(data.Str);

        // The chained assignment stores the current sprite colour as both the live colour and the
        // default.
        MapColor = defaultColor = Img.color;
        selectedColor = Color.green;

        IsValid = true;
        HideMark();
    }

    /// <summary>
    /// Full setup for battle: links the manager, loads the region, then its school. If either
    /// lookup misses, it logs, deactivates the object, marks it invalid and returns before any FSM
    /// exists.
    /// </summary>
    public void Init(LayoutManager_UI_Battle _manager)
    {
        if (MarkSprite == null)
            MarkSprite = MarkBone.GetComponentInChildren<UISprite>();

        if (!MarkSprite.gameObject.activeSelf)
            MarkSprite.gameObject.SetActive(true);

        if (LabelLoyalty == null)
            LabelLoyalty = MarkBone.GetComponentInChildren<UILabel>();

        if (!LabelLoyalty.gameObject.activeSelf)
            LabelLoyalty.gameObject.SetActive(true);

        manager = _manager;
        Gu = manager.Manager_PlayData.GetGuData(MapId);


        if (Gu == null)
        {
            Debug.LogError("[Component_Map] Data_Gu가 null. ID: " + MapId);
            gameObject.SetActive(false);
            IsValid = false;
            return;
        }

        // Depends on Gu being loaded first, since the school id comes from the region.
        School = manager.Manager_PlayData.GetSchoolData(Gu.SchoolId);

        if (School == null)
        {
            Debug.LogError("[Component_Map] Data_School이 null. ID: " + Gu.SchoolId);
            gameObject.SetActive(false);
            IsValid = false;
            return;
        }

        Name.text = Gu.Name;

        MapColor = defaultColor = Img.color;
        selectedColor = Color.green;


        IsValid = true;
        IsAttackable = true;

        // Must follow the School assignment because SetFsm branches on School.IsPlayer.
        SetFsm();
        HideMark();
    }
    private void OnClick()
    {
        SelectEvent(this);
    }

    private void ChangeColor(Color color)
    {
        Img.color = color;
    }
    /// <summary>
    /// Stops any running coroutine first so only one blink loop runs. Calling it again restarts the
    /// cycle.
    /// </summary>
    public void OnSelected()
    {
        isSelect = true;
        StopAllCoroutines();
        StartCoroutine(coSelected());
    }

    /// <summary>
    /// Alternates the selected colour and MapColor every 0.7 s, a 1.4 s cycle. Once isSelect is
    /// false, the loop finishes its wait and leaves MapColor showing.
    /// </summary>
    IEnumerator coSelected()
    {
        while (isSelect)
        {
            ChangeColor(selectedColor);
            yield return new WaitForSeconds(0.7f);
            ChangeColor(MapColor);
            yield return new WaitForSeconds(0.7f);
        }
        ChangeColor(MapColor);
    }
    public void UnSelect()
    {
        isSelect = false;
    }


    /// <summary>
    /// Returns early when the value is unchanged, otherwise stores it on Gu. The three child types
    /// copy map's MapColor, so map must be given for them. The new colour is not applied to Img
    /// here; it appears at the next ChangeColor(MapColor).
    /// </summary>
    public void SetFriendly(FriendlyType friendly, Component_Map map = null)
    {
        if (friendly == Gu.Friendly)
            return;

        Gu.Friendly = friendly;

        switch (friendly)
        {
            case FriendlyType.My://내구역
                break;
            case FriendlyType.MyChild:
                MapColor = map.MapColor;
                break;
            case FriendlyType.Friend:
                break;
            case FriendlyType.FriendChild:
                MapColor = map.MapColor;
                break;
            case FriendlyType.Enemy:
                break;
            case FriendlyType.EnemyChild:
                MapColor = map.MapColor;
                break;

        }
    }

    /// <summary>
    /// Adopts the winner's colour at once and can no longer be attacked.
    /// </summary>
    public void SetLoseBattle(Component_Map map)
    {
        MapColor = map.MapColor;
        ChangeColor(MapColor);
        IsAttackable = false;
    }

    public void ResetMana()
    {
        CurMana = MaxMana;
    }

    /// <summary>
    /// Creates the FSM on demand if none exists, then runs one turn through it.
    /// </summary>
    public void ExcuteTurn()
    {
        if (fsm == null)
        {
            SetFsm();
        }

        fsm.Excute();

    }

    /// <summary>
    /// On FSM success, walks every map. Each child of the target becomes independent (its own
    /// parent, protest reset, default colour applied), and the target's id is removed from every
    /// alliance list. The return value is the FSM's result.
    /// </summary>
    public bool Attack(Component_Map target)
    {
        if (fsm.Attack(target))
        {
            foreach (var item in manager.MapList)
            {
                if (item.School.ParentSchoolId == target.SchoolId)
                {
                    item.School.ParentSchoolId = item.SchoolId;
                    item.School.ResetProtest();
                    item.MapColor = item.defaultColor;
                    item.Img.color = item.MapColor;
                }

                if (item.School.AllianceIdList.Contains(target.SchoolId))
                {
                    item.School.AllianceIdList.Remove(target.SchoolId);
                }
            }
            return true;
        }
        return false;
    }


    /// <summary>
    /// True when CurMana is at least the command's cost. Example: cost 3 with 3 mana gives true.
    /// </summary>
    public bool CheckMana(GameEnum.CommandType type)
    {
        var needMana = GameCalculator.GetNeedMana(type);

        if (CurMana < needMana)
        {
            return false; ;
        }
        return true;
    }

    /// <summary>
    /// When mana is insufficient, CurMana is left unchanged.
    /// </summary>
    public void UseMana(GameEnum.CommandType type)
    {
        var needMana = GameCalculator.GetNeedMana(type);
        if (CurMana < needMana)
        {
            return;
        }

        CurMana -= needMana;
    }

    /// <summary>
    /// This and the next two methods return the FSM's result unchanged.
    /// </summary>
    public bool AllyWith(Component_Map target)
    {
        if (fsm.AllyWith(target))
        {
            return true;
        }

        return false;
    }

    public bool AllowAlly(Component_Map target)
    {
        if (fsm.AllowAlly(target))
        {
            return true;
        }
        return false;
    }

    public bool BreakAlliance(Component_Map target)
    {
        if (fsm.BreakAlliance(target))
        {
            return true;
        }
        return false;
    }

    public bool Appoint(Data_Member student, GameEnum.PositionType position)
    {
        return fsm.Appoint(student, position);
    }

    public bool GetOutMember(Data_Member student)
    {
        return fsm.GetOutMember(student);
    }


    public List<Data_Member> Find()
    {
        return fsm.Find();
    }

    /// <summary>
    /// Once the FSM accepts, moves the student out of the source school's NotMemberList into this
    /// school's MemberList as a Member. The Contains checks keep both lists free of duplicates.
    /// </summary>
    public bool AddMember(Data_Member student, Component_Map from)
    {
        if (fsm.AddMember(student))
        {
            if (from.School.NotMemberList.Contains(student))
                from.School.NotMemberList.Remove(student);

            if (!School.MemberList.Contains(student))
            {
                student.Position = GameEnum.PositionType.Member;
                School.MemberList.Add(student);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Moves the student to this school's non-member list without consulting the FSM, avoiding
    /// duplicates.
    /// </summary>
    public void RemoveMember(Data_Member student)
    {
        if (School.MemberList.Contains(student))
            School.MemberList.Remove(student);

        //해고
        if (!School.NotMemberList.Contains(student))
            School.NotMemberList.Add(student);

    }

    /// <summary>
    /// The price is adjusted per school before the gold check. On success the option is appended
    /// and the gold deducted; a failed check changes nothing.
    /// </summary>
    public bool AddOption(TableData_Option option)
    {
        if (option == null)
        {
            return false;
        }

        //학파에 추가되면서 가격이 조정됨.
        var price = GameCalculator.GetOptionPrice(School, option.Price);

        if (Gold < price)
        {
            return false;
        }
        School.OptionList.Add(option);
        School.Gold -= price;

        return true;
    }


    /// <summary>
    /// Growth is computed once per school and applied to every member. The method always returns
    /// true and increments TrainingNum.
    /// </summary>
    public bool Train()
    {
        var powerGrowth = GameCalculator.GetPowerExp(School);
        var wisdomGrowth = GameCalculator.GetWisdomExp(School);
        var charmGrowth = GameCalculator.GetCharmExp(School);

        foreach (var student in School.MemberList)
        {
            student.AddPowerExp(powerGrowth);
            student.AddWisdomExp(wisdomGrowth);
            student.AddCharmExp(charmGrowth);
        }

        School.TrainingNum++;

        return true;
    }

    /// <summary>
    /// The amount is clamped to this school's gold, then to 50,000,000, then so the receiver stays
    /// within 1,899,999,999. Example: Gold 80M, request 60M, receiver at 1,880,000,000 gives 60M,
    /// then 50M, then 19,999,999. Gold moves only if both the amount and the protest reduction are
    /// positive; otherwise 0 is returned.
    /// </summary>
    public int Support(Component_Map to, int _gold)
    {
        var gold = Mathf.Min(Gold, _gold);
        gold = Mathf.Min(50000000, gold);

        if (to.Gold + gold > 1899999999)//최대치 제한
        {
            gold = Mathf.Max(1899999999 - to.Gold, 0);
        }

        //존경도를 낮춤.
        var reducingProtest = GameCalculator.GetReducingProtest(School, gold);
        if (gold > 0 && reducingProtest > 0)
        {

            School.Gold -= gold;
            to.School.Gold += gold;
            to.School.Protest -= reducingProtest;


            School.SupportNum++;
        }
        else gold = 0;

        return gold;
    }

    /// <summary>
    /// Mirror of Support with the same clamps, applied to this school's own gold limit; the source
    /// school's protest rises instead of falling.
    /// </summary>
    public int Collect(Component_Map from, int _gold)
    {
        var gold = Mathf.Min(from.Gold, _gold);
        gold = Mathf.Min(50000000, gold);

        if (Gold + gold > 1899999999)//최대치 제한
        {
            gold = Mathf.Max(1899999999 - Gold, 0);
        }

        //존경도를 높임.
        var addedProtest = GameCalculator.GetAddedProtest(from.School,School,gold);

        if (gold > 0 && addedProtest > 0)
        {
            School.Gold += gold;
            from.School.Gold -= gold;
            from.School.Protest += addedProtest;

            School.CollectNum++;
        }
        else gold = 0;

        return gold;
    }
    

    /// <summary>
    /// ReceiveSalary below calls the same FSM method.
    /// </summary>
    public void ReceiveGold()
    {
        fsm.ReceiveGold();
    }

    public void EmptyMana()
    {
        CurMana = 0;
    }

    /// <summary>
    /// Picks the FSM by School.IsPlayer and replaces any existing one.
    /// </summary>
    private void SetFsm()
    {
        if (School.IsPlayer)
        {
            fsm = new FSM_Player(manager, this, School);
        }
        else
        {
            fsm = new FSM_Enemy(manager, this, School);
        }
    }

    public void AddStudentNum()
    {
        fsm.AddStudentNum();
    }

    public void ReceiveSalary()
    {
        fsm.ReceiveGold();
    }

    /// <summary>
    /// Ignores duplicates, and ignores entries whose Sex differs from the school's unless the
    /// school accepts Both.
    /// </summary>
    public void AddSpawnList(TableData_Member _data)
    {
        if (listSpawn == null)
        {
            listSpawn = new List<TableData_Member>();
        }

        if (listSpawn.Contains(_data))
        {
            return;
        }

        if (School.Sex != TableEnum.SexType.Both)
        {
            if (School.Sex != _data.Sex)
            {
                return;
            }
        }

        listSpawn.Add(_data);
    }

    /// <summary>
    /// Iterates a copy so entries can be removed from listSpawn during the loop. An entry spawns
    /// once SpawnWeek &lt;= Week + 1; for example at Week 4, SpawnWeek 5 spawns and 6 waits.
    /// Entries without student data stay queued and warn on every call.
    /// </summary>
    public void AddNewStudent()
    {
        if (listSpawn == null)
        {
            return;
        }


        var list = new List<TableData_Member>(listSpawn);

        foreach (var data in list)
        {
            if (data.SpawnWeek > manager.Week + 1) continue;


            var newMemberData = manager.Manager_PlayData.GetStudentData(data.Id);
            if (newMemberData == null)
            {
                Debug.LogWarning("멤버 ID가 잘못되어 멤버를 스폰할 수 없습니다. ID:" + data.Id);
                continue;
            }
            listSpawn.Remove(data);
            School.NotMemberList.Add(newMemberData);
        }
    }

    /// <summary>
    /// Uses the same Week + 1 threshold on DespawnWeek, iterating a copy while removing from the
    /// real list.
    /// </summary>
    public void Despawn()
    {
        var list = new List<Data_Member>(School.NotMemberList);

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].DespawnWeek > manager.Week + 1) continue;

            School.NotMemberList.Remove(list[i]);
        }
    }

    /// <summary>
    /// Only sub-schools gain protest, and the amount is derived from the parent school.
    /// </summary>
    public void AddProtest()
    {
        if (SchoolId == School.ParentSchoolId)
        {
            //본진이면 추가로 존경도를 획득하지 않음.
            return;
        }
        School.Protest += GameCalculator.GetAddedProtestWeekly(ParentSchool);
    }


    public List<Data_Member> Upgrade()
    {
        return School.UpgradeStudent();
    }


    /// <summary>
    /// On FSM success the map becomes independent: it is its own parent, protest is reset, its
    /// alliances are cleared, its default colour is shown, and it is marked unattackable.
    /// </summary>
    public bool Protest(Component_Map from, int min , int value) 
    {
        bool isSuccess = fsm.Protest(from,min,value);

        if (isSuccess)
        {
            School.ParentSchoolId = SchoolId;
            School.ResetProtest();

            School.AllianceIdList.Clear();

            MapColor = defaultColor;

            ChangeColor(MapColor);
            
            IsAttackable = false;
        }
        return isSuccess;
    }

    public void ShowMark(string spriteName)
    {
        MarkSprite.spriteName = spriteName;
        MarkBone.gameObject.SetActive(true);
    }

    /// <summary>
    /// A child shows its Loyalty, coloured by the above-10 threshold; otherwise the label is
    /// cleared. The one-argument overload above leaves the label text as it was.
    /// </summary>
    public void ShowMark(string spriteName, bool isChild)
    {
        MarkSprite.spriteName = spriteName;
        if (isChild)
        {
            LabelLoyalty.text = string.Empty + Loyalty;

            if (Loyalty > 10)
            {
                LabelLoyalty.color = LoyaltyColor01;
            }
            else
            {
                LabelLoyalty.color = LoyaltyColor02;
            }
        }
        else
        {
            LabelLoyalty.text = string.Empty;
        }
        MarkBone.gameObject.SetActive(true);
    }



    /// <summary>
    /// An enemy shows DefencePoint in sky blue; otherwise AttackPoint is shown in orange.
    /// </summary>
    public void ShowBattleMark(string spriteName, bool isEnemy = false)
    {
        MarkSprite.spriteName = spriteName;

        if (isEnemy)
        {
            LabelLoyalty.color = SKYBULE;

            LabelLoyalty.text = string.Empty + DefencePoint;
        }
        else
        {
            LabelLoyalty.color = ORANGE;

            LabelLoyalty.text = string.Empty + AttackPoint;
        }
        MarkBone.gameObject.SetActive(true);
    }

    public void HideMark()
    {
        MarkBone.gameObject.SetActive(false);
    }

    /// <summary>
    /// Checked in order: null gives None, the same school gives Self, and the target being my
    /// parent gives Sub. A root school then returns MyChild, Friend by its own alliance list, or
    /// Enemy. A sub-school's answer depends only on its parent's alliance list.
    /// </summary>
    public FriendlyType GetFriendly(Component_Map target)
    {
        if (target == null) return FriendlyType.None;
        //내 구일 경우
        if (SchoolId == target.SchoolId)
        {
            return FriendlyType.Self;
        }

        //내 분교일 경우
        if (School.ParentSchoolId == target.SchoolId)
        {
            return FriendlyType.Sub;
        }

        //내가 모구일 경우
        if (SchoolId == School.ParentSchoolId)
        {
            //대상이 내 분교일 경우
            if (target.School.ParentSchoolId == SchoolId)
            {
                return FriendlyType.MyChild;
            }

            //동맹일 경우
            if (School.AllianceIdList.Contains(target.SchoolId))
            {
                return FriendlyType.Friend;
            }

            //적일 경우
            return FriendlyType.Enemy;
        }

        //내가 분교일 경우 
        var parent = manager.MapList.Find(x => x.SchoolId == School.ParentSchoolId);

        //부모가 없으면 에러.
        if (parent == null)
        {
            Debug.LogError("부모 맵을 찾을 수 없습니다. ParentSchoolId = " + School.ParentSchoolId);
            return FriendlyType.None;
        }

        //내 모구의 동맹
        if (parent.School.AllianceIdList.Contains(target.SchoolId))
        {
            return FriendlyType.Friend;
        }

        //내 모구의 적군
        return FriendlyType.Enemy;
    }


    /// <summary>
    /// Looks the map up by MapId, not school id. A root school is its own parent, so IsChild on its
    /// own MapId returns true.
    /// </summary>
    public bool IsChild(int id)
    {
        var map = manager.MapList.Find(x => x.MapId == id);

        if (map == null)
        {
            Debug.LogError("잘못된 구 아이디 : " + id);
            return false;
        }

        if (map.School.ParentSchoolId != SchoolId)
        {
            return false;
        }

        return true;
    }


    public GameEnum.Strategy GetStrategy()
    {
        return fsm.GetStrategy(); 
    }


}
