/*
 * Decides one move per call for a computer-controlled school on the battle map. Excute walks
 * actionList in order and stops at the first Actoin that returns true; if none acts, it drains the
 * map's mana and hands control to the fsm. Each Excute* method pairs a Test* step with the map
 * call that carries out the move, a mana charge and a result display on the manager. The Test*
 * step either picks a target map, member or option from manager.MapList, table data and AiValue
 * thresholds, or checks a condition. Four id lists remember recent targets so later searches skip
 * them until ClearCache empties them. Init must run first so that those lists and the config
 * tables exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Pelsavan.Table;

public class AI
{
    /// <summary>
    /// A parameterless step that returns true when it performed a move, which makes Excute stop for
    /// this call.
    /// </summary>
    public delegate bool Actoin ();

    private const float DEFAULT_RATE_CP = 1f;

    /// <summary>
    /// Ordered by priority: Excute tries entries from index 0 upward. The base SetActionList leaves
    /// it empty, so whatever a derived class adds decides the behaviour.
    /// </summary>
    protected List<Actoin> actionList;

    protected LayoutManager_UI_Battle manager;
    /// <summary>
    /// The map this AI plays for. Every Test* method measures candidates against it and every
    /// Excute* method spends its mana.
    /// </summary>
    protected Component_Map           map;

    /// <summary>
    /// Fallback run by Excute only after no action in actionList returned true.
    /// </summary>
    protected FSM fsm;

    #region Configue Data
    /// <summary>
    /// AiData supplies the cache limits and SafeWeek. AiValue supplies the per-action thresholds
    /// passed into the Test* methods. balanceData is only read by ExcuteProtest.
    /// </summary>
    protected ConfigData_AI AiData;
    protected ConfigData_AI.AiValue AiValue;
    protected ConfigData_Balance balanceData;
    #endregion

    /// <summary>
    /// SchoolIds recently attacked. TestAttack skips them.
    /// </summary>
    private List<int>                        attackedMapList;
    /// <summary>
    /// SchoolIds recently offered an alliance. TestAlly skips them, and ExcuteBreak also records
    /// its target here.
    /// </summary>
    private List<int>                        alliedMapList;
    /// <summary>
    /// Member ids recently recruited or dismissed. TestFindMember skips them, so a dismissed member
    /// is not picked again right away.
    /// </summary>
    private List<int>                        joinedMemList;
    /// <summary>
    /// Member ids already tried for a position. TestAppoint skips them, and ClearCache empties this
    /// list on every call.
    /// </summary>
    private List<int>                        appointedMemList;

    /// <summary>
    /// Reads the configured alliance threshold that TestAlly compares its attack ratio against.
    /// </summary>
    public float AllyRate { get { return AiValue.AllyValue; } }

    public AI ()
    {
    }

    /// <summary>
    /// Stores the collaborators, creates the empty caches, then runs SetActionList before
    /// SetConfig. A derived SetActionList therefore cannot rely on config data being loaded yet.
    /// </summary>
    public virtual void Init (LayoutManager_UI_Battle _manager, Component_Map _map, FSM _fsm)
    {
        manager = _manager;
        map = _map;
        fsm = _fsm;

        attackedMapList = new List<int>();
        alliedMapList = new List<int>();
        joinedMemList = new List<int>();
        appointedMemList = new List<int>();

        SetActionList();
        SetConfig();
    }

    /// <summary>
    /// Trims the memory lists between turns. Each of the first three lists is wiped only once it
    /// holds more ids than its configured limit, so recent targets stay excluded for several turns.
    /// </summary>
    public void ClearCache()
    {
        // The null checks let this run before Init. When a list is null the && stops before AiData
        // is read. Example: with ClearCount_Attack = 3, a list of 3 ids is kept and a list of 4 is
        // cleared.
        if (attackedMapList != null && attackedMapList.Count > AiData.ClearCount_Attack)
        {
            attackedMapList.Clear();
        }

        if (alliedMapList != null && alliedMapList.Count > AiData.ClearCount_Ally)
        {
            alliedMapList.Clear();
        }

        if (joinedMemList != null && joinedMemList.Count > AiData.ClearCount_Join)
        {
            joinedMemList.Clear();
        }

        // Unlike the other lists, appointments are forgotten unconditionally, so every member
        // becomes eligible for TestAppoint again after each ClearCache.
        if (appointedMemList != null)
        {
            appointedMemList.Clear();
        }
    }

    /// <summary>
    /// At most one action runs per call. A true return ends the call without touching mana or the
    /// fsm, so the next call starts again at the top of the list.
    /// </summary>
    public void Excute ()
    {
        for (int i = 0; i < actionList.Count; i++)
        {
            if (actionList[i]())
            {
                return;
            }
        }

        // Reached only when every action declined, including when actionList is empty. The
        // remaining mana is emptied before the fsm runs.
        map.EmptyMana();
        fsm.Excute();
    }

    /// <summary>
    /// Derived classes override this to fill actionList. The order they add actions in is the
    /// priority Excute uses.
    /// </summary>
    protected virtual void SetActionList()
    {
        actionList = new List<Actoin>();
    }

    /// <summary>
    /// Loads the balance and AI tables. Derived overrides that call this can then read AiData.
    /// </summary>
    protected virtual void SetConfig ()
    {
        balanceData = TableManager.GetConfigBalance();
        AiData = TableManager.GetConfigAi ();
    }

    /// <summary>
    /// Returns the weakest attackable map whose defence-to-attack ratio is below value, or null. It
    /// searches in three widening rings and returns from the first ring that yields a target: maps
    /// linked to this map, then maps linked to any of this school's subordinate maps, then any
    /// candidate.
    /// </summary>
    protected Component_Map TestAttack (float value, bool isSafeWeek)
    {
        // First pass filters manager.MapList down to candidates. Later passes only rank those
        // candidates.
        List<Component_Map> mapList = manager.MapList;

        List<Component_Map> attackableMapList = new List<Component_Map>();
        Component_Map targetMap = null;

        // 目標の防御力の中で最も低い防御力
        int minDefence = int.MaxValue;

        // minDefence is shared by all three rings. A ring only runs when the previous one found
        // nothing, so minDefence is still int.MaxValue when it starts.
        foreach (Component_Map item in mapList)
        {
            // A map is excluded when it is this school's own map, was attacked recently, is not
            // attackable, or is under an allied parent or this school. During the safe weeks the
            // player's school is excluded as well.
            if (map.SchoolId == item.SchoolId)
            {
                continue;
            }

            if (attackedMapList.Contains(item.SchoolId))
            {
                continue;
            }

            if (!item.IsAttackable)
            {
                continue;
            }

            // Skips any map whose parent school id is in this school's alliance list.
            if (map.School.AllianceIdList.Contains(item.School.ParentSchoolId))
            {
                continue;
            }

            // Skips this school's own subordinate maps.
            if (map.SchoolId == item.School.ParentSchoolId)
            {
                continue;
            }

            // isSafeWeek comes from ExcuteAttack as manager.Week < AiData.SafeWeek.
            if (isSafeWeek && item.SchoolId == manager.PlayerSchoolId)
            {
                continue;
            }

            attackableMapList.Add (item);
        }

        // Returns early so the ranking loops below never run on an empty candidate list.
        if (attackableMapList.Count == 0)
        {
            return null;
        }

        // 拠点直接隣接
        foreach (Component_Map item in attackableMapList)
        {
            // Ring one covers only maps directly in this map's LinkedMapList.
            if (map.LinkedMapList.Contains (item))
            {
                int attackPoint = GameCalculator.GetAtkPoint (map, item);
                // defCB is defence divided by attack. A zero attack point makes atkCB 1, so defCB
                // becomes the raw defence. Example: attack 200 and defence 150 give atkCB 0.005
                // and defCB 0.75, which qualifies when value is 1.0.
                float atkCB = attackPoint == 0 ? 1f : 1f / attackPoint;

                int defencePoint = GameCalculator.GetDefPoint (map, item);
                float defCB = defencePoint * atkCB;

                // Among qualifying maps the one with the lowest defence wins. On equal defence the
                // earlier map in the list is kept, because the comparison is strict.
                if (defCB < value && minDefence > defencePoint)
                {
                    targetMap = item;
                    minDefence = defencePoint;
                }
            }
        }

        if (targetMap != null)
        {
            return targetMap;
        }

        // 同盟拠点隣接
        foreach (Component_Map mapItem in mapList)
        {
            // Ring two treats any map whose parent is this school as a launch point and considers
            // candidates linked to it. The attack and defence points are still computed from this
            // school's own map.
            if (mapItem.School.ParentSchoolId == map.SchoolId)
            {
                foreach (Component_Map item in attackableMapList)
                {
                    if (mapItem.LinkedMapList.Contains(item))
                    {
                        int attackPoint = GameCalculator.GetAtkPoint(map, item);
                        float atkCB = attackPoint == 0 ? 1f : 1f / attackPoint;

                        int defencePoint = GameCalculator.GetDefPoint(map, item);
                        float defCB = defencePoint * atkCB;

                        if (defCB < value && minDefence > defencePoint)
                        {
                            targetMap = item;
                            minDefence = defencePoint;
                        }
                    }
                }
            }
        }

        if (targetMap != null)
        {
            return targetMap;
        }

        // 拠点間接隣接
        foreach (Component_Map item in attackableMapList)
        {
            // Ring three ignores links entirely and ranks every candidate.
            int attackPoint = GameCalculator.GetAtkPoint(map, item);
            float atkCB = attackPoint == 0 ? 1f : 1f / attackPoint;

            int defencePoint = GameCalculator.GetDefPoint(map, item);
            float defCB = defencePoint * atkCB;

            if (defCB < value && minDefence > defencePoint)
            {
                targetMap = item;
                minDefence = defencePoint;
            }
        }

        // Null here means no candidate in any ring had a ratio below value.
        return targetMap;
    }

    /// <summary>
    /// Picks an ally whose alliance this school would break, or null. This only happens when the
    /// school has allies and no outside map is weak enough to attack at attackRate. The ally must
    /// also be weak relative to this map by breakRate. Non-adjacent allies are preferred, and among
    /// them one is chosen at random.
    /// </summary>
    public Component_Map TestBreak (float breakRate, float attackRate)
    {
        // Both a null and an empty alliance list mean there is nothing to break.
        if (map.School.AllianceIdList == null || map.School.AllianceIdList.Count == 0)
        {
            return null;
        }

        // 防御力計算
        List<Component_Map> mapList = manager.MapList;

        // Uses the same exclusions as TestAttack except for the attacked cache, IsAttackable and
        // the safe-week rule. Any single map with defCB below attackRate aborts the break, so
        // attacking takes precedence.
        foreach (Component_Map item in mapList)
        {
            if (map.SchoolId == item.SchoolId)
            {
                continue;
            }

            if (map.School.AllianceIdList.Contains(item.School.ParentSchoolId))
            {
                continue;
            }

            if (map.SchoolId == item.School.ParentSchoolId)
            {
                continue;
            }

            int attackPoint = GameCalculator.GetAtkPoint(map, item);
            float atkCB = attackPoint == 0 ? 1f : 1f / attackPoint;

            int defencePoint = GameCalculator.GetDefPoint(map, item);
            float defCB = defencePoint * atkCB;

            // Example: defence 80 against attack 100 gives defCB 0.8. With attackRate 1.0 that is
            // a viable attack, so null is returned.
            if (defCB < attackRate)
            {
                return null;
            }
        }

        // Resolves alliance school ids to their maps. Ids with no map in manager.MapList are
        // dropped.
        List<Component_Map> allyMapList = new List<Component_Map>();
        foreach (int id in map.School.AllianceIdList)
        {
            Component_Map allyMap = manager.MapList.Find(x => x.SchoolId == id);
            if(allyMap != null)
            {
                allyMapList.Add(allyMap);
            }
        }

        List<Component_Map> breakableMapList = new List<Component_Map>();

        // Keeps allies whose share of the combined defence belongs mostly to this map.
        foreach (Component_Map item in allyMapList)
        {
            int myDefence = map.DefencePoint;
            int allyDefence = item.DefencePoint;

            // rate is this map's defence divided by the sum of both. Example: 300 and 100 give
            // 0.75, which is breakable when breakRate is 0.6. A zero sum gives 0, so such an ally
            // is breakable only if breakRate is below zero.
            float rate = (myDefence + allyDefence) > 0 ? (myDefence + 0f) / (myDefence + allyDefence) : 0;

            if (rate > breakRate)
            {
                breakableMapList.Add(item);
            }
        }

        if (breakableMapList.Count == 0)
        {
            return null;
        }

        // Allies outside this map's direct links are preferred. FindAll returns an empty list
        // rather than null when none match.
        List<Component_Map> notNeigh = breakableMapList.FindAll(x => !map.LinkedMapList.Contains(x));

        Component_Map targetMap = null;

        if (notNeigh != null && notNeigh.Count > 0)
        {
            // UnityEngine.Random.Range with int arguments excludes the upper bound, so every index
            // from 0 to Count-1 can be drawn.
            int index = UnityEngine.Random.Range(0, notNeigh.Count);
            targetMap = notNeigh[index];
        }
        else
        {
            int index = UnityEngine.Random.Range(0, breakableMapList.Count);
            targetMap = breakableMapList[index];
        }

        return targetMap;
    }

    /// <summary>
    /// Chooses a recruit from the unassigned members sitting on this school's own map or its
    /// subordinate maps, and returns the map matching the recruit's spawn region. member is set
    /// only when a recruit is chosen. The returned map can still be null if no map's region name
    /// matches.
    /// </summary>
    protected Component_Map TestFindMember (GameEnum.PositionType type, int value, out Data_Member member)
    {
        member = null;

        List<Component_Map> mapList = manager.MapList;
        List<Data_Member> memberList = new List<Data_Member>();

        Component_Map targetMap = null;

        foreach (Component_Map mapItem in mapList)
        {

            if (map.SchoolId != mapItem.School.ParentSchoolId && map.SchoolId != mapItem.SchoolId)
            {
                continue;
            }

            // Gathers members from every map that is this school's own or has this school as its
            // parent.
            List<Data_Member> stalledMemberList = mapItem.Find();

            foreach (Data_Member memberItem in stalledMemberList)
            {
                if (memberItem.Id > 47999)
                {
                    continue;
                }

                // Members recruited or dismissed recently are skipped until ClearCache trims
                // joinedMemList.
                if (joinedMemList.Contains(memberItem.Id))
                {
                    continue;
                }

                TableData_Member tData = TableManager.GetGameData(memberItem.Id) as TableData_Member;

                // && binds tighter than ||. A member is skipped when it has no table row, or when
                // the school's Sex is nonzero and differs from the member's. A school Sex of 0
                // accepts either.
                if (tData == null || map.School.Sex != 0 && tData.Sex != map.School.Sex)
                {
                    continue;
                }

                // Final eligibility comes from GameCalculator.CanAddMember for this school.
                if (!GameCalculator.CanAddMember(memberItem, map.School))
                {
                    continue;
                }

                memberList.Add(memberItem);
            }
        }

        // Without candidates targetMap is still null and member stays null.
        if (memberList.Count == 0)
        {
            return targetMap;
        }

        // The choice works as a ladder of position needs. First comes the strongest member who
        // beats the current Sundo (or any member when Sundo is empty). Next comes a member wiser
        // than Chongmu or Haksub, then one more charming than Bongsa. The last fallback is the
        // strongest overall.
        memberList.Sort((Data_Member x, Data_Member y) =>
                        {
                            return y.Power.CompareTo(x.Power);
                        });

        for (int i = 0; i < memberList.Count; i++)
        {
            // With the list sorted by Power descending, the first hit is the strongest member who
            // improves on the holder.
            if (map.School.Sundo == null || memberList[i].Power > map.School.Sundo.Power)
            {
                TableData_Member tData = TableManager.GetGameData (memberList[i].Id) as TableData_Member;

                // Maps are matched by comparing their region table Name with the member's
                // SpawnRegion. The first match wins.
                targetMap = mapList.Find(x => (TableManager.GetGameData (x.Gu.Id) as TableData_Region).Name == tData.SpawnRegion);
                member = memberList[i];
                return targetMap;
            }
        }

        memberList.Sort((Data_Member x, Data_Member y) =>
                        {
                            return y.Wisdom.CompareTo(x.Wisdom);
                        });

        for (int i = 0; i < memberList.Count; i++)
        {
            // The || chain qualifies a member who beats either Chongmu or Haksub. If either
            // position is empty, the first member in the list qualifies.
            if (map.School.Chongmu == null || map.School.Haksub == null || memberList[i].Wisdom > map.School.Chongmu.Wisdom || memberList[i].Wisdom > map.School.Haksub.Wisdom)
            {
                TableData_Member tData = TableManager.GetGameData(memberList[i].Id) as TableData_Member;

                targetMap = mapList.Find(x => (TableManager.GetGameData(x.Gu.Id) as TableData_Region).Name == tData.SpawnRegion);
                member = memberList[i];
                return targetMap;
            }
        }

        memberList.Sort((Data_Member x, Data_Member y) =>
                        {
                            return y.Charm.CompareTo(x.Charm);
                        });

        for (int i = 0; i < memberList.Count; i++)
        {
            if (map.School.Bongsa == null || memberList[i].Charm > map.School.Bongsa.Charm)
            {
                TableData_Member tData = TableManager.GetGameData(memberList[i].Id) as TableData_Member;

                targetMap = mapList.Find(x => (TableManager.GetGameData(x.Gu.Id) as TableData_Region).Name == tData.SpawnRegion);
                member = memberList[i];
                return targetMap;
            }
        }

        // Reached when no member improves any position. The list is re-sorted by Power so index 0
        // is the strongest; memberList is known to be non-empty here.
        memberList.Sort((Data_Member x, Data_Member y) =>
                        {
                            return y.Power.CompareTo(x.Power);
                        });

        member = memberList[0];

        TableData_Member td = TableManager.GetGameData(member.Id) as TableData_Member;

        targetMap = mapList.Find(x => (TableManager.GetGameData(x.Gu.Id) as TableData_Region).Name == td.SpawnRegion);
        
        return targetMap;
    }

    /// <summary>
    /// Returns the affordable capacity option with the largest R1, or null. It only looks when the
    /// map is within value students of its capacity and capacity does not exceed 3499.
    /// </summary>
    protected TableData_Option TestAddRoom (int value)
    {
        List<TableData_Option> tListOption = TableManager.GetOptionList ();

        TableData_Option targetOption = null;

        // Example: MaxStudentNum 1000 and value 100. A current count of 850 returns null; a count
        // of 950 goes on to the search.
        if (map.CurStudentNum < map.MaxStudentNum - value)
        {
            return targetOption;
        }
        if (map.MaxStudentNum > 3499)
        {
            return targetOption;
        }

        foreach (TableData_Option item in tListOption)
        {
            if (item.Type != TableEnum.OptionType.CAPACITY)
            {
                continue;
            }

            if (map.Gold < item.Price)
            {
                continue;
            }

            // Strict < keeps the earlier option when two share the same R1.
            if (targetOption == null || targetOption.R1 < item.R1)
            {
                targetOption = item;
            }
        }

        return targetOption;
    }

    /// <summary>
    /// Returns the affordable attack option whose R1 lands closest to bringing AddedAtk to 999, or
    /// null. It bails out when gold is below value or AddedAtk is already above 998.
    /// </summary>
    protected TableData_Option TestAddAtkOption (int value)
    {
        List<TableData_Option> tListOption = TableManager.GetOptionList ();

        TableData_Option targetOption = null;

        // 金未満なら終了
        if (map.Gold < value)
        {
            return targetOption;
        }

        if (map.AddedAtk > 998)
        {
            return targetOption;
        }

        // Only ADD_ATTACK_POINT options the map can pay for are compared.
        foreach (TableData_Option item in tListOption)
        {
            if (item.Type != TableEnum.OptionType.ADD_ATTACK_POINT)
            {
                continue;
            }

            if (map.Gold < item.Price)
            {
                continue;
            }

            // P+999-現在-option.P
            if (targetOption == null || Mathf.Abs(999 - map.AddedAtk - targetOption.R1) > Mathf.Abs(999 - map.AddedAtk - item.R1))
            {
                // Distance is |999 - AddedAtk - R1|. Example: AddedAtk 900 leaves 99. R1 50 scores
                // 49 and R1 200 scores 101, so 50 wins. On a tie the earlier option stays.
                targetOption = item;
            }
        }

        return targetOption;
    }

    /// <summary>
    /// Returns the affordable defence option with the largest R1. This applies only when gold
    /// reaches value, AddedDef is not above 998, and this map ranks outside the top 30 percent by
    /// AttackPoint + AddedDef.
    /// </summary>
    protected TableData_Option TestAddDefOption (int value)
    {
        List<TableData_Option> tListOption = TableManager.GetOptionList ();

        TableData_Option targetOption = null;

        // 金未満なら終了
        if (map.Gold < value)
        {
            return targetOption;
        }

        if (map.AddedDef > 998)
        {
            return targetOption;
        }

        // 攻防ランキングで割合判定
        List<Component_Map> mapList = new List<Component_Map>();
        // Sorts a copy so manager.MapList keeps its own order. Ranking is descending, so index 0
        // holds the highest AttackPoint + AddedDef.
        mapList.AddRange (manager.MapList);
        mapList.Sort ((Component_Map x, Component_Map y) =>
                      {
                          return (y.AttackPoint + y.AddedDef).CompareTo (x.AttackPoint + x.AddedDef);
                      });

        int index = mapList.IndexOf (map);

        // Example: 10 maps with this one at index 2 gives 0.2, which is below 0.3, so null is
        // returned; index 3 gives 0.3 and continues. If this map is absent from the list, IndexOf
        // returns -1 and the negative rate also returns null.
        float rate = (float)index / (float)mapList.Count;

        if (rate < 0.3f)
        {
            return targetOption;
        }

        foreach (TableData_Option item in tListOption)
        {
            if (item.Type != TableEnum.OptionType.ADD_DEFENCE_POINT)
            {
                continue;
            }

            if (map.Gold < item.Price)
            {
                continue;
            }

            // Strict < keeps the first option when R1 values tie.
            if (targetOption == null || targetOption.R1 < item.R1)
            {
                targetOption = item;
            }
        }

        return targetOption;
    }

    /// <summary>
    /// Returns the affordable power or all-stat experience option whose R1 best fills AddedPowerExp
    /// up to 100, or null. It stops when gold is below value, when AddedPowerExp is above 99, or
    /// when it is above 30 and power already leads per GetMostExp.
    /// </summary>
    protected TableData_Option TestAddPowerOption (int value)
    {
        List<TableData_Option> tListOption = TableManager.GetOptionList ();

        TableData_Option targetOption = null;

        // 値未満なら終了
        if (map.Gold < value)
        {
            return targetOption;
        }

        if (map.AddedPowerExp > 99)
        {
            return targetOption;
        }

        // Caps growth of the leading stat once it passes 30 so the other two stats get options
        // first.
        if (map.AddedPowerExp > 30 && GetMostExp () == GameEnum.ExpType.POWER)
        {
            return targetOption;
        }

        foreach (TableData_Option item in tListOption)
        {
            if (item.Type != TableEnum.OptionType.EXP_POWER && item.Type != TableEnum.OptionType.EXP_ALL)
            {
                continue;
            }

            if (map.Gold < item.Price)
            {
                continue;
            }
                
            // Distance is |100 - AddedPowerExp - R1|. Example: AddedPowerExp 70 leaves 30, so R1
            // 25 (score 5) beats R1 40 (score 10).
            if (targetOption == null || Mathf.Abs(100 - map.AddedPowerExp - targetOption.R1) > Mathf.Abs(100 - map.AddedPowerExp - item.R1))
            {
                targetOption = item;
            }
        }

        return targetOption;
    }

    /// <summary>
    /// Same selection as TestAddPowerOption, applied to wisdom experience and EXP_ALL options
    /// against AddedWisdomExp.
    /// </summary>
    protected TableData_Option TestAddWisOption (int value)
    {
        List<TableData_Option> tListOption = TableManager.GetOptionList ();

        TableData_Option targetOption = null;

        // 値未満なら終了
        if (map.Gold < value)
        {
            return targetOption;
        }

        if (map.AddedWisdomExp > 99)
        {
            return targetOption;
        }

        // The cap applies only when wisdom is what GetMostExp reports as leading.
        if (map.AddedWisdomExp > 30 && GetMostExp () == GameEnum.ExpType.WISDOM)
        {
            return targetOption;
        }

        foreach (TableData_Option item in tListOption)
        {
            if (item.Type != TableEnum.OptionType.EXP_WISDOM && item.Type != TableEnum.OptionType.EXP_ALL)
            {
                continue;
            }

            if (map.Gold < item.Price)
            {
                continue;
            }

            if (targetOption == null || Mathf.Abs(100 - map.AddedWisdomExp - targetOption.R1) > Mathf.Abs(100 - map.AddedWisdomExp - item.R1))
            {
                targetOption = item;
            }
        }

        return targetOption;
    }

    /// <summary>
    /// Same selection as TestAddPowerOption, applied to charm experience and EXP_ALL options
    /// against AddedCharmExp.
    /// </summary>
    protected TableData_Option TestAddCharmOption (int value)
    {
        List<TableData_Option> tListOption = TableManager.GetOptionList ();

        TableData_Option targetOption = null;

        // 値未満なら終了
        if (map.Gold < value)
        {
            return targetOption;
        }

        if (map.AddedCharmExp > 99)
        {
            return targetOption;
        }

        if (map.AddedCharmExp > 30 && GetMostExp () == GameEnum.ExpType.CHARM)
        {
            return targetOption;
        }

        foreach (TableData_Option item in tListOption)
        {
            if (item.Type != TableEnum.OptionType.EXP_CHARM && item.Type != TableEnum.OptionType.EXP_ALL)
            {
                continue;
            }

            if (map.Gold < item.Price)
            {
                continue;
            }

            if (targetOption == null || Mathf.Abs(100 - map.AddedCharmExp - targetOption.R1) > Mathf.Abs(100 - map.AddedCharmExp - item.R1))
            {
                targetOption = item;
            }
        }

        return targetOption;
    }

    /// <summary>
    /// Returns the affordable ADD_GOLD option with the largest R1, or null. It requires gold of at
    /// least value and AddedGold not above 9998.
    /// </summary>
    protected TableData_Option TestAddGoldOption (int value)
    {
        List<TableData_Option> tListOption = TableManager.GetOptionList ();

        TableData_Option targetOption = null;

        // 値未満なら終了
        if (map.Gold < value)
        {
            return targetOption;
        }

        if (map.AddedGold > 9998)
        {
            return targetOption;
        }

        foreach (TableData_Option item in tListOption)
        {
            if (item.Type != TableEnum.OptionType.ADD_GOLD)
            {
                continue;
            }

            if (map.Gold < item.Price)
            {
                continue;
            }

            if (targetOption == null || targetOption.R1 < item.R1)
            {
                targetOption = item;
            }
        }

        return targetOption;
    }

    /// <summary>
    /// True when at least one of the three added experience values has reached value. It is false
    /// only when all three are below it. Example: value 20 with power 25, wisdom 5 and charm 0
    /// returns true.
    /// </summary>
    protected bool TestTraining (int value)
    {
        if (map.AddedPowerExp < value && map.AddedWisdomExp < value && map.AddedCharmExp < value)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Picks another head school to propose an alliance to, or null. The ratio of its attack to
    /// this school's, both taken from GetAttackPointForAlly, must exceed value. It searches the
    /// same three rings as TestAttack, keeping the highest attacker in each.
    /// </summary>
    protected Component_Map TestAlly (float value)
    {
        // 同盟拠点に出来ないように
        if (map.SchoolId != map.School.ParentSchoolId)
        {
            // Only a school that is its own parent proposes. A subordinate map returns null.
            return null;
        }

        // 同盟相手の攻撃力
        int attackPoint = GameCalculator.GetAttackPointForAlly (map, manager.MapList);
        // atkCB is the reciprocal of this school's own ally attack. A zero attack makes it 1, so a
        // candidate's raw attack is compared with value.
        float atkCB = attackPoint == 0 ? 1f : 1f / attackPoint;

        List<Component_Map> mapList = manager.MapList;

        List<Component_Map> allyableMapList = new List<Component_Map>();
        Component_Map targetMap = null;
        // 攻撃力が最も高い勢力
        int highAtkPoint = int.MinValue;

        // Candidates must be head schools other than this one, must not have been asked recently,
        // and must not already be allied.
        foreach (Component_Map item in mapList)
        {
            if (map.SchoolId == item.SchoolId)
            {
                continue;
            }

            // 相手が拠点でない場合
            if (item.SchoolId != item.School.ParentSchoolId)
            {
                continue;
            }

            if (alliedMapList.Contains(item.SchoolId))
            {
                continue;
            }

            if (map.School.AllianceIdList.Contains(item.School.ParentSchoolId))
            {
                continue;
            }

            allyableMapList.Add (item);
        }

        if (allyableMapList.Count == 0)
        {
            return null;
        }

        // 拠点直接相手
        foreach (Component_Map item in allyableMapList)
        {
            if (map.LinkedMapList.Contains(item))
            {
                int atkPoint = GameCalculator.GetAttackPointForAlly (item, manager.MapList);
                // cb is the candidate's attack over ours. Example: ours 400 and theirs 600 give
                // 1.5, which qualifies when value is 1.2. The highest atkPoint wins, and on a tie
                // the first one seen is kept.
                float cb = atkPoint * atkCB;

                if (cb > value && highAtkPoint < atkPoint)
                {
                    targetMap = item;
                    highAtkPoint = atkPoint;
                }
            }
        }

        if(targetMap != null)
        {
            // The first two rings record the chosen school here. ExcuteAlly records the target
            // again for every ring.
            alliedMapList.Add (targetMap.SchoolId);

            return targetMap;
        }

        // 同盟拠点相手
        foreach (Component_Map mapItem in mapList)
        {
            if (mapItem.School.ParentSchoolId == map.SchoolId)
            {
                foreach (Component_Map item in allyableMapList)
                {
                    if (mapItem.LinkedMapList.Contains(item))
                    {
                        int atkPoint = GameCalculator.GetAttackPointForAlly (item, manager.MapList);
                        float cb = atkPoint * atkCB;

                        if (cb > value && highAtkPoint < atkPoint)
                        {
                            targetMap = item;
                            highAtkPoint = atkPoint;
                        }
                    }
                }
            }
        }

        if(targetMap != null)
        {
            alliedMapList.Add (targetMap.SchoolId);

            return targetMap;
        }

        // 拠点間接相手
        foreach (Component_Map item in allyableMapList)
        {
            int atkPoint = GameCalculator.GetAttackPointForAlly (item, manager.MapList);
            float cb = atkPoint * atkCB;

            if (cb > value && highAtkPoint < atkPoint)
            {
                targetMap = item;
                highAtkPoint = atkPoint;
            }
        }

        return targetMap;
    }

    /// <summary>
    /// Picks the subordinate map to collect from, or null. This applies only while the school's
    /// gold is at most maxGold. Among subordinates with Protest at most limit, it takes the one
    /// with the largest GetTex value and reports that amount through tex.
    /// </summary>
    protected Component_Map TestCollect (int maxGold, int limit, out int tex)
    {
        tex = 0;

        if (map.School.Gold > maxGold)
        {
            return null;
        }

        Component_Map targetMap = null;

        foreach (Component_Map item in manager.MapList)
        {
            if (item == map)
            {
                continue;
            }

            // Only maps parented by this school count; the school's own map is excluded just
            // above.
            if (item.School.ParentSchoolId != map.SchoolId)
            {
                continue;
            }

            if (item.School.Protest > limit)
            {
                continue;
            }

            int value = GameCalculator.GetTex (item.School, limit);

            // tex starts at 0 and the comparison is strict. A map is chosen only if GetTex returns
            // more than 0, and on equal amounts the first map is kept.
            if (value > tex)
            {
                targetMap = item;
                tex = value;
            }
        }

        return targetMap;
    }

    /// <summary>
    /// Picks the subordinate map with the highest Protest at or above limit to send gold to, and
    /// reports the amount through gold. It needs the school's gold to be at least minGold;
    /// otherwise it returns null with gold 0.
    /// </summary>
    protected Component_Map TestSupport (int minGold, int limit, out int gold)
    {
        gold = 0;

        if (map.School.Gold < minGold)
        {
            return null;
        }

        Component_Map targetMap = null;

        foreach (Component_Map item in manager.MapList)
        {
            if(item == map)
            {
                continue;
            }

            if (item.School.ParentSchoolId != map.SchoolId)
            {
                continue;
            }

            if (item.School.Protest < limit)
            {
                continue;
            }

            // The strict > keeps the earlier map when Protest values tie.
            if(targetMap == null || item.School.Protest > targetMap.School.Protest)
            {
                targetMap = item;
            }
        }

        if(targetMap != null)
        {
            // The amount is computed only once a target exists, so gold stays 0 on a null return.
            gold = GameCalculator.GetSupportGold (map.School, targetMap.School, limit);
        }


        return targetMap;
    }

    /// <summary>
    /// Returns the best unassigned member to place in pos, or null. It only considers members still
    /// at Member position and not yet tried this cycle. The top candidate by the position's stat
    /// must strictly beat the current holder, or the position must be empty. Chongmu and Haksub
    /// rank by Wisdom, Sundo by Power and Bongsa by Charm.
    /// </summary>
    protected Data_Member TestAppoint (Data_Member cur, GameEnum.PositionType pos, int value)
    {
        Data_Member targetMember = null;

        List<Data_Member> list = new List<Data_Member>();

        foreach (Data_Member item in map.School.MemberList)
        {
            if (appointedMemList.Contains(item.Id))
            {
                continue;
            }

            // Members already holding a position are never reassigned here.
            if (item.Position != GameEnum.PositionType.Member)
            {
                continue;
            }

            list.Add(item);
        }

        if (list.Count > 0)
        {
            switch (pos)
            {
                case GameEnum.PositionType.Chongmu:

                    list.Sort((Data_Member x, Data_Member y) =>
                              {
                                  return y.Wisdom.CompareTo(x.Wisdom);
                              });

                    // After the descending sort, list[0] is the best candidate. If it does not
                    // beat the holder, no one else in the list can.
                    if (map.School.Chongmu == null || list[0].Wisdom > map.School.Chongmu.Wisdom)
                    {
                        targetMember = list[0];
                    }
                    break;

                case GameEnum.PositionType.Haksub:

                    list.Sort((Data_Member x, Data_Member y) =>
                              {
                                  return y.Wisdom.CompareTo(x.Wisdom);
                              });

                    if (map.School.Haksub == null || list[0].Wisdom > map.School.Haksub.Wisdom)
                    {
                        targetMember = list[0];
                    }
                    break;

                case GameEnum.PositionType.Sundo:

                    list.Sort((Data_Member x, Data_Member y) =>
                              {
                                  return y.Power.CompareTo(x.Power);
                              });

                    if (map.School.Sundo == null || list[0].Power > map.School.Sundo.Power)
                    {
                        targetMember = list[0];
                    }
                    break;

                case GameEnum.PositionType.Bongsa:

                    list.Sort((Data_Member x, Data_Member y) =>
                              {
                                  return y.Charm.CompareTo(x.Charm);
                              });

                    if (map.School.Bongsa == null || list[0].Charm > map.School.Bongsa.Charm)
                    {
                        targetMember = list[0];
                    }
                    break;
            }
        }

        return targetMember;
    }

    /// <summary>
    /// Returns this school's parent map when its Protest passes both value and a random threshold,
    /// otherwise null.
    /// </summary>
    protected Component_Map TestProtest (int value)
    {
        Component_Map targetMap = null;

        // The int overload excludes 100, so the threshold lies between value and 99. Example:
        // value 50 and Protest 70 succeed when the roll is 50 to 69, which is 20 of the 50
        // possible outcomes.
        int randomThreshold = UnityEngine.Random.Range(value, 100);

        if (map.School.Protest > value && map.School.Protest > randomThreshold)
        {
            targetMap = manager.MapList.Find(x => x.SchoolId == map.School.ParentSchoolId);
        }

        return targetMap;
    }


    // 攻撃
    protected bool ExcuteAttack ()
    {
        // Mana is checked before searching. Mana is spent only after an attack actually happens.
        if (map.CheckMana (GameEnum.CommandType.ATTACK))
        {
            Component_Map targetMap = TestAttack (AiValue.AttackValue, (manager.Week < AiData.SafeWeek));

            if (targetMap != null)
            {
                // Recorded before the attack resolves, so the target is skipped on later calls
                // whether or not the attack wins.
                attackedMapList.Add (targetMap.SchoolId);

                bool isWin = map.Attack (targetMap);
                map.UseMana (GameEnum.CommandType.ATTACK);
                manager.ShowAttackResult (map, targetMap, isWin);

                return true;
            }
        }

        return false;
    }

    // 同盟破棄
    protected bool ExcuteBreak ()
    {
        // A break uses BreakValue for the ally split and AttackValue to check whether an attack
        // would be possible instead.
        if (map.CheckMana (GameEnum.CommandType.BREAK))
        {
            Component_Map targetMap = TestBreak (AiValue.BreakValue, AiValue.AttackValue);

            if (targetMap != null)
            {
                // The broken partner is recorded in alliedMapList, so TestAlly skips it until
                // ClearCache trims that list.
                alliedMapList.Add (targetMap.SchoolId);

                bool isWin = map.BreakAlliance (targetMap);
                map.UseMana (GameEnum.CommandType.BREAK);
                manager.ShowBreakResult (map, targetMap, isWin);

                return true;
            }
        }

        return false;
    }

    // 人探し
    protected bool ExcuteFind ()
    {
        // Recruits the chosen member when there is room. When the roster is full and mana covers
        // both a dismissal and a search, it instead dismisses the weakest unassigned member if the
        // recruit is stronger. It does not recruit in that same call.
        if (map.CheckMana (GameEnum.CommandType.FIND))
        {
            Data_Member targetMember = null;
            Component_Map targetMap = TestFindMember (GameEnum.PositionType.Sundo, AiValue.FindValue, out targetMember);

            if (targetMap != null)
            {
                // The recruit is added only while CurMemberNum is below MaxMemberNum.
                if (map.CurMemberNum < map.MaxMemberNum)
                {
                    joinedMemList.Add (targetMember.Id);

                    bool find = map.AddMember (targetMember, targetMap);
                    map.UseMana (GameEnum.CommandType.FIND);
                    manager.ShowAddMemberResult (map, targetMember, find);

                    return true;
                }
                else if (map.CurMana >= GameCalculator.GetNeedMana (GameEnum.CommandType.DISMISS) + GameCalculator.GetNeedMana (GameEnum.CommandType.FIND))
                {
                    // Only members at Member position can be dismissed, so holders of a position
                    // are kept.
                    List<Data_Member> list = new List<Data_Member>();

                    foreach (Data_Member item in map.School.MemberList)
                    {
                        if (item.Position == GameEnum.PositionType.Member)
                        {
                            list.Add(item);
                        }
                    }

                    if (list.Count > 0)
                    {
                        // Ascending by Power, so list[0] is the weakest unassigned member.
                        list.Sort((Data_Member x, Data_Member y) =>
                                {
                                    return x.Power.CompareTo(y.Power);
                                });

                        if (targetMember.Power > list[0].Power)
                        {
                            // The dismissed id goes into joinedMemList, so TestFindMember will not
                            // pick that member again until the cache is trimmed.
                            joinedMemList.Add (list[0].Id);

                            map.GetOutMember(list[0]);
                            map.UseMana(GameEnum.CommandType.DISMISS);
                            manager.ShowGetOutResult (map, list[0]);

                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    // オプション追加
    protected bool ExcuteAddOption_Room ()
    {
        // Because AddOption runs inside the condition, mana is charged and the result shown only
        // when the purchase succeeds.
        if (map.CheckMana (GameEnum.CommandType.ADD_OPTION))
        {
            TableData_Option targetOption = TestAddRoom (AiValue.AddStudentOptionValue);

            if (targetOption != null && map.AddOption (targetOption))
            {
                map.UseMana (GameEnum.CommandType.ADD_OPTION);
                manager.ShowAddOptionResult (map, targetOption);

                return true;
            }
        }

        return false;
    }

    protected bool ExcuteAddOption_Atk ()
    {
        if (map.CheckMana (GameEnum.CommandType.ADD_OPTION))
        {
            // The gold gate passed to every option test except rooms is
            // AiValue.AddPowerOptionValue.
            TableData_Option targetOption = TestAddAtkOption (AiValue.AddPowerOptionValue);

            if (targetOption != null && map.AddOption (targetOption))
            {
                map.UseMana (GameEnum.CommandType.ADD_OPTION);
                manager.ShowAddOptionResult (map, targetOption);

                return true;
            }
        }

        return false;
    }

    protected bool ExcuteAddOption_Def ()
    {
        if (map.CheckMana (GameEnum.CommandType.ADD_OPTION))
        {
            TableData_Option targetOption = TestAddDefOption (AiValue.AddPowerOptionValue);

            if (targetOption != null && map.AddOption(targetOption))
            {
                map.UseMana (GameEnum.CommandType.ADD_OPTION);
                manager.ShowAddOptionResult (map, targetOption);

                return true;
            }
        }

        return false;
    }

    protected bool ExcuteAddOption_Power ()
    {
        if (map.CheckMana (GameEnum.CommandType.ADD_OPTION))
        {
            TableData_Option targetOption = TestAddPowerOption (AiValue.AddPowerOptionValue);

            if (targetOption != null && map.AddOption(targetOption))
            {
                map.UseMana (GameEnum.CommandType.ADD_OPTION);
                manager.ShowAddOptionResult (map, targetOption);

                return true;
            }
        }

        return false;
    }

    protected bool ExcuteAddOption_Wisdom ()
    {
        if (map.CheckMana (GameEnum.CommandType.ADD_OPTION))
        {
            TableData_Option targetOption = TestAddWisOption (AiValue.AddPowerOptionValue);

            if (targetOption != null && map.AddOption (targetOption))
            {
                map.UseMana (GameEnum.CommandType.ADD_OPTION);
                manager.ShowAddOptionResult (map, targetOption);

                return true;
            }
        }

        return false;
    }

    protected bool ExcuteAddOption_Charm ()
    {
        if (map.CheckMana (GameEnum.CommandType.ADD_OPTION))
        {
            TableData_Option targetOption = TestAddCharmOption (AiValue.AddPowerOptionValue);

            if (targetOption != null && map.AddOption (targetOption))
            {
                map.UseMana (GameEnum.CommandType.ADD_OPTION);
                manager.ShowAddOptionResult (map, targetOption);

                return true;
            }
        }

        return false;
    }

    protected bool ExcuteAddOption_Gold ()
    {
        if (map.CheckMana (GameEnum.CommandType.ADD_OPTION))
        {
            TableData_Option targetOption = TestAddGoldOption (AiValue.AddPowerOptionValue);

            if (targetOption != null && map.AddOption (targetOption))
            {
                map.UseMana (GameEnum.CommandType.ADD_OPTION);
                manager.ShowAddOptionResult (map, targetOption);

                return true;
            }
        }

        return false;
    }

    // 教育
    protected bool ExcuteTraining ()
    {
        // Short-circuit order matters here: mana is checked, then the experience threshold, and
        // only then does map.Train run. Mana is spent only if Train returns true.
        if (map.CheckMana (GameEnum.CommandType.TRAIN) && TestTraining(AiValue.TrainingValue) && map.Train ())
        {
            map.UseMana (GameEnum.CommandType.TRAIN);
            manager.ShowTrainingResult (map);

            return true;
        }

        return false;

    }

    // 納入
    protected bool ExcuteCollect ()
    {
        // The amount found by TestCollect is passed to map.Collect. The returned tex is what the
        // result display shows.
        if (map.CheckMana (GameEnum.CommandType.COLLECTE))
        {
            int gold = 0;
            // CollectValue is the gold ceiling, and CollectValue_Protest is the highest Protest a
            // subordinate may have to be collected from.
            Component_Map targetMap = TestCollect (AiValue.CollectValue, AiValue.CollectValue_Protest, out gold);

            if (targetMap != null)
            {
                int tex = map.Collect(targetMap, gold);
                map.UseMana(GameEnum.CommandType.COLLECTE);
                manager.ShowCollectTexResult(map, targetMap, tex);
                return true;
            }
        }

        return false;
    }

    // 支援
    protected bool ExcuteSupport ()
    {
        if (map.CheckMana (GameEnum.CommandType.SUPPORT))
        {
            int gold = 0;
            // SupportValue is the gold floor, and SupportValue_Protest is the lowest Protest that
            // makes a subordinate eligible.
            Component_Map targetMap = TestSupport (AiValue.SupportValue, AiValue.SupportValue_Protest, out gold);

            if (targetMap != null)
            {
                int givenGold = map.Support (targetMap, gold);
                map.UseMana (GameEnum.CommandType.SUPPORT);
                manager.ShowGiveGoldResult (map, targetMap, givenGold);
                return true;
            }
        }

        return false;
    }

    // 外交
    protected bool ExcuteAlly ()
    {
        // An alliance with the player's school is handed to manager.OnCallAlly instead of being
        // resolved here. Mana is spent either way, and the target is remembered before either path
        // runs.
        if (map.CheckMana (GameEnum.CommandType.ALLY))
        {
            Component_Map targetMap = TestAlly (AiValue.AllyValue);

            if (targetMap != null)
            {
                alliedMapList.Add (targetMap.SchoolId);

                map.UseMana (GameEnum.CommandType.ALLY);

                if (targetMap.SchoolId == manager.PlayerSchoolId)
                {
                    manager.OnCallAlly (map, targetMap);
                }
                else
                {
                    bool isSucceed = map.AllyWith (targetMap);
                    manager.ShowAllyResult (map, targetMap, isSucceed);
                }

                return true;
            }
        }

        return false;
    }

    // 任命
    protected bool ExcuteAppoint ()
    {
        // Tries the positions in the order Sundo, Chongmu, Haksub, Bongsa and stops at the first
        // successful appointment.
        if (map.CheckMana (GameEnum.CommandType.APPOINT))
        {
            Data_Member targetMem = null;

            targetMem = TestAppoint (map.School.Sundo, GameEnum.PositionType.Sundo, AiValue.AppointValue);

            if (targetMem != null)
            {
                // The id is recorded before Appoint runs. A member whose appointment fails is
                // therefore not offered for the later positions in this call; the list is emptied
                // only when ClearCache runs.
                appointedMemList.Add(targetMem.Id);

                if (map.Appoint (targetMem, GameEnum.PositionType.Sundo))
                {
                    map.UseMana (GameEnum.CommandType.APPOINT);
                    manager.ShowAppointResult (map, targetMem);

                    return true;
                }
            }

            targetMem = TestAppoint (map.School.Chongmu, GameEnum.PositionType.Chongmu, AiValue.AppointValue);

            if (targetMem != null)
            {
                appointedMemList.Add(targetMem.Id);

                if (map.Appoint (targetMem, GameEnum.PositionType.Chongmu))
                {
                    map.UseMana (GameEnum.CommandType.APPOINT);
                    manager.ShowAppointResult (map, targetMem);

                    return true;
                }
            }

            targetMem = TestAppoint (map.School.Haksub, GameEnum.PositionType.Haksub, AiValue.AppointValue);

            if (targetMem != null)
            {
                appointedMemList.Add(targetMem.Id);

                if (map.Appoint (targetMem, GameEnum.PositionType.Haksub))
                {
                    map.UseMana (GameEnum.CommandType.APPOINT);
                    manager.ShowAppointResult (map, targetMem);

                    return true;
                }
            }

            targetMem = TestAppoint (map.School.Bongsa, GameEnum.PositionType.Bongsa, AiValue.AppointValue);

            if (targetMem != null)
            {
                appointedMemList.Add(targetMem.Id);

                if (map.Appoint (targetMem, GameEnum.PositionType.Bongsa))
                {
                    map.UseMana (GameEnum.CommandType.APPOINT);
                    manager.ShowAppointResult (map, targetMem);

                    return true;
                }
            }
        }

        return false;
    }

    // 抗議
    protected bool ExcuteProtest ()
    {
        if (map.CheckMana (GameEnum.CommandType.PROTEST))
        {
            // ProtestValue serves both as TestProtest's threshold and as an argument to
            // map.Protest, together with the balance table's ProtestValue_Charm.
            Component_Map pMap = TestProtest (AiValue.ProtestValue);

            if (pMap != null)
            {
                bool isSucceed = map.Protest (pMap, AiValue.ProtestValue, balanceData.ProtestValue_Charm);
                map.UseMana (GameEnum.CommandType.PROTEST);
                manager.ShowProtestResult (map, pMap, isSucceed);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the stat with the largest added experience. Ties fall toward WISDOM or POWER.
    /// </summary>
    private GameEnum.ExpType GetMostExp ()
    {
        // Charm wins only when it strictly beats both others. Example: charm 10, wisdom 10 and
        // power 5 take the else branch and return WISDOM. Charm 10, wisdom 5 and power 10 fall
        // through to POWER.
        if (map.AddedCharmExp > map.AddedWisdomExp)
        {
            if (map.AddedCharmExp > map.AddedPowerExp)
            {
                return GameEnum.ExpType.CHARM;
            }
        }
        else if (map.AddedWisdomExp > map.AddedPowerExp)
        {
            return GameEnum.ExpType.WISDOM;
        }

        // Also reached when all three values are equal.
        return GameEnum.ExpType.POWER;
    }
}
