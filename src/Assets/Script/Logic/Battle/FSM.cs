/*
 * Holds a school's turn state and the basic moves its AI can make on the battle map: conquest,
 * alliances, staff positions, releasing and vetting members, income and protests. FSM_Enemy picks
 * a strategy from the school's score when it is built and again on every Excute, creates a
 * matching AI object, initialises it with itself and lets it act. FSM_Player leaves Excute empty.
 * Turns end through the manager's CallbackTurnEnd, and alliance moves first resolve a target to
 * its parent school's map in the manager's MapList.
 */
using System.Collections.Generic;
using UnityEngine;
using Pelsavan.Table;

public class FSM
{
    protected LayoutManager_UI_Battle manager;
    /// <summary>
    /// The map component this FSM acts for; its CurMana and School drive the turn.
    /// </summary>
    protected Component_Map map; /// MapComponent
    protected Data_Force data; /// 세력정보 객체
    protected GameEnum.Strategy strategy; /// 현재 상태
    /// <summary>
    /// Null after construction; FSM_Enemy sets it in ChangeStrategy.
    /// </summary>
    protected AI schoolAi;
    public FSM(LayoutManager_UI_Battle _manager, Component_Map _map, Data_Force _data)
    {
        this.manager = _manager;
        this.map = _map;
        this.data = _data;
        strategy = GameEnum.Strategy.None;
        this.schoolAi = null;
    }
    public virtual void Excute() // 행동 개시
    {
        // Zero mana ends the turn at once, clearing the AI's cache first.
        if (map.CurMana == 0)
        {
            schoolAi.ClearCache();
            CallEnd();
            return;
        }
    }
    //===
    /// <summary>
    /// 선택한 맵타겟을 공격 - 리턴값은 공격에 성공(점령성공) 했는지 여부
    /// </summary>
    /// <param name="target"></param>
    /// <returns>점령 성공여부</returns>
    public bool Attack(Component_Map target)
    {
        // On a win the target joins the attacker's top school. For example, an attacker with
        // ParentSchoolId 3 sets the target's ParentSchoolId to 3, and the target's protest state
        // is reset.
        if (GameCalculator.IsWin(map, target))
        { 
            target.School.ParentSchoolId = this.map.School.ParentSchoolId;
            target.School.ResetProtest();
            
            return true;
        }
        return false;
    }
    /// <summary>
    /// 맵 타겟과의 동맹
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool AllyWith(Component_Map target)
    {
        //target이 부모 학파가 아닐경우 부모학파
        Component_Map parentMap = manager.MapList.Find(x => x.SchoolId == target.School.ParentSchoolId);
        // Without the parent map nothing is changed and false is returned.
        if (parentMap == null)
        {
            Debug.LogError("부모 맵을 찾을 수 없습니다. ParentSchoolId = " + target.School.ParentSchoolId);
            return false;
        }
        if (GameCalculator.AllowAlliance(map, parentMap, manager.MapList))
        { 
            // The two sides store different ids: this force records the parent map's SchoolId,
            // while the parent records this force's ParentSchoolId.
            data.AllianceIdList.Add(parentMap.SchoolId);
            parentMap.School.AllianceIdList.Add(this.data.ParentSchoolId);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 맵타겟과의 동맹 승낙
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool AllowAlly(Component_Map target)
    {
        //target이 부모 학파가 아닐경우 부모학파
        Component_Map parentMap = manager.MapList.Find(x => x.SchoolId == target.School.ParentSchoolId);
        if (parentMap == null)
        {
            return false;
        }
        // Same list updates as AllyWith but without the AllowAlliance check, so the alliance is
        // accepted whenever the parent map exists.
        data.AllianceIdList.Add(parentMap.SchoolId);
        parentMap.School.AllianceIdList.Add(this.data.ParentSchoolId);
        return true;
    }

    public bool BreakAlliance(Component_Map target)
    {
        Component_Map parentMap = manager.MapList.Find(x => x.SchoolId == target.School.ParentSchoolId);
        if (parentMap == null)
        {
            return false;
        }
        // Undoes AllyWith/AllowAlly by removing the same two ids from the two lists.
        data.AllianceIdList.Remove(parentMap.SchoolId);
        parentMap.School.AllianceIdList.Remove(this.data.ParentSchoolId);
        return true;
    }

    /// <summary>
    /// 멤버 등용
    /// </summary>
    /// <param name="student"></param>
    /// <returns></returns>
    public bool Appoint(Data_Member student, GameEnum.PositionType position )
    {
        // Only these four positions have a single holder, and the current holder is demoted to
        // Member before the new one takes the post. Other positions skip this step.
        switch(position)
        {
            case GameEnum.PositionType.Chongmu:
                if (this.data.Chongmu != null)
                {
                    Dismiss(data.Chongmu);
                }
                break;
            case GameEnum.PositionType.Haksub:
                if (this.data.Haksub != null)
                {
                    Dismiss(data.Haksub);
                }
                break;
            case GameEnum.PositionType.Sundo:
                if (this.data.Sundo != null)
                {
                    Dismiss(data.Sundo);
                }
                break;
            case GameEnum.PositionType.Bongsa:
                if (this.data.Bongsa != null)
                {
                    Dismiss(data.Bongsa);
                }
                break;
        }
        // Membership is not checked here, and the result is always true.
        student.Position = position;
        return true;
    }
    /// <summary>
    /// 멤버 해고
    /// </summary>
    /// <param name="student"></param>
    /// <returns></returns>
    public bool Dismiss(Data_Member student)
    {
        switch (student.Position)
        {
            case GameEnum.PositionType.Chongmu:
                break;
            case GameEnum.PositionType.Haksub:
                break;
            case GameEnum.PositionType.Sundo:
                break;
            case GameEnum.PositionType.Bongsa:
                break;
        }
        // The switch above changes nothing, so every dismissal ends with the position set to
        // Member.
        student.Position = GameEnum.PositionType.Member;
        return true;
    }
    /// <summary>
    /// 선비 보류
    /// </summary>
    /// <param name="student"></param>
    /// <returns></returns>
    public bool GetOutMember(Data_Member student)
    {
        // Only a current member who is not already listed as a non-member can be released.
        if (!data.MemberList.Contains(student) || data.NotMemberList.Contains(student))
        {
            return false;
        }
        switch (student.Position)
        {
            case GameEnum.PositionType.Chongmu:
                break;
            case GameEnum.PositionType.Haksub:
                break;
            case GameEnum.PositionType.Sundo:
                break;
            case GameEnum.PositionType.Bongsa:
                break;
        }
        // None marks the student as outside any school, which AddMember later requires.
        student.Position = GameEnum.PositionType.None;
        data.MemberList.Remove(student);

        // The released student is placed on the non-member list of the map whose Gu.Id equals the
        // student's spawn region. If either table lookup fails, the student is only removed.
        TableData_Member memberData = TableManager.GetGameData(student.Id) as TableData_Member;
        if (memberData != null)
        {
            TableData_Region regionData = TableManager.GetGameData(memberData.SpawnRegion) as TableData_Region;
            if (regionData != null) {
                Component_Map findMap = manager.MapList.Find(x=>x.Gu.Id == regionData.Id);
                findMap.School.NotMemberList.Add(student);
            }
        }
        
        return true;
    }

    /// <summary>
    /// 해당 학파에 아직 추가되지 않은 훌륭한 선비 등용
    /// </summary>
    public List<Data_Member> Find()
    {
        // Returns the force's own list, not a copy, so changes to it alter the force's data.
        return data.NotMemberList;
    }
    /// <summary>
    /// 선비를 추가할 수 있는 상황인가 체크
    /// </summary>
    /// <param name="student"></param>
    /// <returns></returns>
    public bool AddMember(Data_Member student)
    {
        // Only checks eligibility and adds nothing: the student must hold no position and pass
        // CanAddMember for this map's school.
        if (student.Position != GameEnum.PositionType.None)
        {
            return false;
        }
        if (GameCalculator.CanAddMember(student, map.School))
        { 
            return true;
        }
        return false;
    }
    /// <summary>
    /// 월급을 받음
    /// </summary>
    public void ReceiveGold()
    {
        // Adds the calculated monthly amount to the stored gold each time it is called.
        data.Gold += GameCalculator.GetMonthlyGold(this.data);
    }
    /// <summary>
    /// 이 학파의 멤버 신입 추가
    /// </summary>
    public void AddStudentNum()
    {
        data.CurStudentNum += GameCalculator.GetAddedStudentNum(this.data);
    }
    protected void CallEnd()
    {
        manager.CallbackTurnEnd();
    }
    /// <summary>
    /// 동맹에 성공할 확률 체크
    /// </summary>
    /// <returns></returns>
    public float GetAllyRate()
    {
        // Reads the current AI's rate, so it depends on schoolAi having been set.
        return schoolAi.AllyRate;
    }
    /// <summary>
    /// 항의 성공 여부 체크
    /// </summary>
    /// <param name="target"></param>
    /// <param name="min"></param>
    /// <param name="rate"></param>
    /// <returns></returns>
    public bool Protest(Component_Map target, int min, int rate)
    {
        return GameCalculator.IsSuccessToProtest(this.data, target.School, min, rate);
    }

    public GameEnum.Strategy GetStrategy(){ return this.strategy;}
}



public class FSM_Enemy : FSM
{
    protected ConfigData_AI aiData;

    public FSM_Enemy(LayoutManager_UI_Battle _manager, Component_Map _map, Data_Force _data) : 
        base( _manager,  _map,  _data )
    {
        // Strategy is chosen at construction, so schoolAi exists before the first Excute.
        this.aiData = TableManager.GetConfigAi();
        CheckStrategy();
    }

    public override void Excute()
    {
        if (map.CurMana == 0)
        {
            CallEnd();
            return;
        }
        // Strategy is rechecked on every call, because the school's score or parent can change
        // between actions.
        CheckStrategy();
        if (this.schoolAi != null)
        { 
            this.schoolAi.Excute();
        }
    }
    private void CheckStrategy()
    {
        // A school whose Id differs from its ParentSchoolId belongs to another school and always
        // uses the dependent strategy, whatever its score.
        if (this.data.Id != this.data.ParentSchoolId)
        {
            this.ChangeStrategy(GameEnum.Strategy.Dependent);
            return;
        }

        // The comparisons are strict. For example, with ValueSA 70 and ValueSN 40, a score of 55
        // gives Neutral, 70 gives Neutral and 40 gives Development.
        int score = GameCalculator.GetSchoolProp(map.School, aiData.LeaderWeight);
        if (score > aiData.ValueSA)
        {
            this.ChangeStrategy(GameEnum.Strategy.Attack); /// 공격형
        }
        else if (score > aiData.ValueSN)
        {
            this.ChangeStrategy(GameEnum.Strategy.Neutral); /// 중립
        }
        else
        {
            this.ChangeStrategy(GameEnum.Strategy.Development); /// 원조개발형
        }
    }
    private void ChangeStrategy(GameEnum.Strategy value)
    {
        // An unchanged strategy keeps the existing AI object and its state; only a real change
        // builds a new one.
        if (this.strategy == value)
        {
            return;
        }
        strategy = value;

        switch (strategy)
        {
            case GameEnum.Strategy.Attack:
                this.schoolAi = new AI_AttackStrategy();
                break;
            case GameEnum.Strategy.Neutral:
                this.schoolAi = new AI_NeutralStrategy();
                break;
            case GameEnum.Strategy.Development:
                this.schoolAi = new AI_DevelopmentStrategy();
                break;
            case GameEnum.Strategy.Dependent:
                this.schoolAi = new AI_DependentStrategy();
                break;
            default:
                this.schoolAi = new AI_AttackStrategy();
                break;
        }
        // The new AI gets the manager, the map and this FSM, which it can then call for the moves
        // defined above.
        schoolAi.Init(this.manager, this.map, this);
    }
}
//===
public class FSM_Player : FSM
{
    
    public FSM_Player(LayoutManager_UI_Battle _manager, Component_Map _map, Data_Force _data) :
        base(_manager, _map, _data)
    { }

    /// <summary>
    /// Empty, so the zero-mana check in the base Excute does not run for the player.
    /// </summary>
    public override void Excute() // 행동 개시
    {
    }
}
