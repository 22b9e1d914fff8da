using System.Collections.Generic;
using UnityEngine;
using Pelsavan.Table;

/// <summary>
/// 게임 규칙 계산 (마나, 공격/방어, 전투, 동맹, 가입, 급여, 학생, 교육, 금/시위, 가격, 날짜)
/// </summary>
public static class GameCalculator
{
    /// <summary>
    /// 명령에 필요한 마나
    /// </summary>
    public static int GetNeedMana(GameEnum.CommandType type)
    {
        ConfigData_Balance balance = TableManager.GetConfigBalance();
        switch (type)
        {
            case GameEnum.CommandType.ATTACK:
                return balance.ManaAttack;
            case GameEnum.CommandType.ALLY:
                return balance.ManaAlly;
            case GameEnum.CommandType.BREAK:
                return balance.ManaBreak;
            case GameEnum.CommandType.APPOINT:
            case GameEnum.CommandType.DISMISS:
                return balance.ManaHr;
            case GameEnum.CommandType.ADD_OPTION:
                return balance.ManaAdm;
            case GameEnum.CommandType.FIND:
                return balance.ManaFind;
            case GameEnum.CommandType.TRAIN:
                return balance.ManaTrain;
            case GameEnum.CommandType.SUPPORT:
                return balance.ManaGiveGold;
            case GameEnum.CommandType.COLLECTE:
                return balance.ManaCollectTexes;
            case GameEnum.CommandType.PROTEST:
                return balance.ManaProtest;
        }
        return 0;
    }

    /// <summary>
    /// 최대 마나 - 총무가 있으면 마나 상승율만큼 증가
    /// </summary>
    public static int GetMaxMana(Data_Force school)
    {
        ConfigData_Balance balance = TableManager.GetConfigBalance();
        int result = balance.MaxMana;
        if (school != null && school.Chongmu != null)
        {
            result += result * balance.PosEffect_05 / 100;
        }
        return result;
    }

    /// <summary>
    /// 공격력 - 멤버의 힘, 선도부장의 사기, 학생 수, 추가 공격력
    /// </summary>
    public static int GetAp(Data_Force school)
    {
        ConfigData_Balance balance = TableManager.GetConfigBalance();
        int result = 0;
        foreach (Data_Member member in school.MemberList)
        {
            result += member.Power;
        }
        if (school.Sundo != null)
        {
            result += school.Sundo.Power * balance.PosEffect_08 / 100;
        }
        result += Mathf.RoundToInt(school.CurStudentNum * balance.RateAttackMorale);
        result += school.AddedAtk;
        return result;
    }

    public static int GetAp(Component_Map map)
    {
        return GetAp(map.School);
    }

    /// <summary>
    /// 방어력 - 멤버의 힘과 지력, 학생 수, 추가 방어력
    /// </summary>
    public static int GetDp(Data_Force school)
    {
        ConfigData_Balance balance = TableManager.GetConfigBalance();
        int result = 0;
        foreach (Data_Member member in school.MemberList)
        {
            result += member.Power + member.Wisdom * balance.RateDefenceWis / 100;
        }
        result += Mathf.RoundToInt(school.CurStudentNum * balance.RateDefenceMorale);
        result += school.AddedDef;
        return result;
    }

    public static int GetDp(Component_Map map)
    {
        return GetDp(map.School);
    }

    /// <summary>
    /// 공격측 전투력 - 공격 학교와 타겟에 인접한 공격측 구의 공격력
    /// </summary>
    public static int GetAtkPoint(Component_Map from, Component_Map to)
    {
        int result = GetAp(from);
        foreach (Component_Map linked in to.LinkedMapList)
        {
            if (linked == from || linked == to)
            {
                continue;
            }
            if (linked.School.ParentSchoolId == from.School.ParentSchoolId)
            {
                result += GetAp(linked);
                continue;
            }
            if (linked.School.ParentSchoolId == to.School.ParentSchoolId)
            {
                continue;
            }
            if (from.ParentSchool.AllianceIdList.Contains(linked.School.ParentSchoolId) && !to.ParentSchool.AllianceIdList.Contains(linked.School.ParentSchoolId))
            {
                result += GetAp(linked);
            }
        }
        return result;
    }

    /// <summary>
    /// 방어측 전투력 - 타겟 학교와 타겟에 인접한 방어측 구의 방어력
    /// </summary>
    public static int GetDefPoint(Component_Map from, Component_Map to)
    {
        int result = GetDp(to);
        foreach (Component_Map linked in to.LinkedMapList)
        {
            if (linked == from || linked == to)
            {
                continue;
            }
            if (linked.School.ParentSchoolId == from.School.ParentSchoolId)
            {
                continue;
            }
            if (linked.School.ParentSchoolId == to.School.ParentSchoolId)
            {
                result += GetDp(linked);
                continue;
            }
            if (!from.ParentSchool.AllianceIdList.Contains(linked.School.ParentSchoolId) && to.ParentSchool.AllianceIdList.Contains(linked.School.ParentSchoolId))
            {
                result += GetDp(linked);
            }
        }
        return result;
    }

    /// <summary>
    /// 전투 승리 여부
    /// </summary>
    public static bool IsWin(Component_Map from, Component_Map to)
    {
        return GetAtkPoint(from, to) > GetDefPoint(from, to);
    }

    /// <summary>
    /// 동맹 판단용 전투력 - 같은 본교에 속한 모든 구의 공격력
    /// </summary>
    public static int GetAttackPointForAlly(Component_Map map, List<Component_Map> maps)
    {
        int result = 0;
        foreach (Component_Map item in maps)
        {
            if (item.School.ParentSchoolId == map.School.ParentSchoolId)
            {
                result += GetAp(item);
            }
        }
        return result;
    }

    /// <summary>
    /// 동맹 승낙 여부 - 요청한 학교의 전투력 비율이 상대의 동맹 기준을 넘으면 승낙
    /// </summary>
    public static bool AllowAlliance(Component_Map from, Component_Map parentMap, List<Component_Map> maps)
    {
        int fromPoint = GetAttackPointForAlly(from, maps);
        int toPoint = GetAttackPointForAlly(parentMap, maps);
        float rate = toPoint == 0 ? 1f : (float)fromPoint / toPoint;
        return rate > parentMap.AllyRate;
    }

    /// <summary>
    /// 가입 가능 여부 - 가입조건(학생회장의 능력치, 시설 수). 모집인원은 호출하는 쪽에서 확인
    /// </summary>
    public static bool CanAddMember(Data_Member student, Data_Force school)
    {
        foreach (TableData_Member.JoinCond cond in student.JoinCondList)
        {
            if (cond.Type == TableEnum.JoinCondType.None)
            {
                break;
            }
            switch (cond.Type)
            {
                case TableEnum.JoinCondType.Power:
                    if (school.Leader == null || school.Leader.Power < cond.Value)
                    {
                        return false;
                    }
                    break;
                case TableEnum.JoinCondType.Wisdom:
                    if (school.Leader == null || school.Leader.Wisdom < cond.Value)
                    {
                        return false;
                    }
                    break;
                case TableEnum.JoinCondType.Charm:
                    if (school.Leader == null || school.Leader.Charm < cond.Value)
                    {
                        return false;
                    }
                    break;
                case TableEnum.JoinCondType.Cafeteria:
                    if (school.OptionList.FindAll(x => x.Category == TableEnum.OptionCategory.Structure).Count < cond.Value)
                    {
                        return false;
                    }
                    break;
            }
        }
        return true;
    }

    /// <summary>
    /// 수용인원 - 테이블 수용인원 + 추가 수용인원
    /// </summary>
    public static int GetCapacity(Data_Force school)
    {
        TableData_Force data = TableManager.GetGameData(school.Id) as TableData_Force;
        int result = data == null ? 0 : data.Capacity;
        return result + school.AddedCapacity;
    }

    /// <summary>
    /// 모집인원 - 멤버 1명당 수용인원
    /// </summary>
    public static int GetMemCapacity(Data_Force school)
    {
        return GetCapacity(school) / TableManager.GetConfigBalance().MemCapacityPerStudent;
    }

    /// <summary>
    /// 주간 학생 증가수 - 봉사부장이 있으면 문하생 상승율만큼 증가, 수용인원까지
    /// </summary>
    public static int GetAddedStudentNum(Data_Force school)
    {
        ConfigData_Balance balance = TableManager.GetConfigBalance();
        int result = balance.AddStudentNum;
        if (school.Bongsa != null)
        {
            result += result * balance.PosEffect_02 / 100;
        }
        result = Mathf.Min(result, GetCapacity(school) - school.CurStudentNum);
        return Mathf.Max(0, result);
    }

    /// <summary>
    /// 급여 - 기본 급여 + 학생 1명마다 (급여량 + 추가 금)
    /// </summary>
    public static int GetMonthlyGold(Data_Force school)
    {
        ConfigData_Balance balance = TableManager.GetConfigBalance();
        return balance.DefaultSalary + school.CurStudentNum * (balance.SalaryOfStudentNum + school.AddedGold);
    }

    /// <summary>
    /// 교육 1회의 경험치 - 학습부장이 있으면 교육 상승율만큼 증가
    /// </summary>
    public static int GetPowerExp(Data_Force school)
    {
        return GetExp(school, TableManager.GetConfigBalance().AddPowerByExp + school.AddedPowerExp);
    }

    public static int GetWisdomExp(Data_Force school)
    {
        return GetExp(school, TableManager.GetConfigBalance().AddWisByExp + school.AddedWisdomExp);
    }

    public static int GetCharmExp(Data_Force school)
    {
        return GetExp(school, TableManager.GetConfigBalance().AddCharmByExp + school.AddedCharmExp);
    }

    private static int GetExp(Data_Force school, int exp)
    {
        if (school.Haksub != null)
        {
            exp += exp * TableManager.GetConfigBalance().PosEffect_04 / 100;
        }
        return exp;
    }

    /// <summary>
    /// 멤버 계열 효과 (TYPE_EFFECT 01~03 공격, 04~06 방어, 07~09 경험치 : 힘, 지력, 매력 순)
    /// </summary>
    public static int GetMemTypeEffect_AddedAtk(Data_Member member)
    {
        ConfigData_Balance balance = TableManager.GetConfigBalance();
        return GetMemTypeEffect(member, balance.TypeEffect_01, balance.TypeEffect_02, balance.TypeEffect_03);
    }

    public static int GetMemTypeEffect_AddedDef(Data_Member member)
    {
        ConfigData_Balance balance = TableManager.GetConfigBalance();
        return GetMemTypeEffect(member, balance.TypeEffect_04, balance.TypeEffect_05, balance.TypeEffect_06);
    }

    public static int GetMemTypeEffect_Exp(Data_Member member)
    {
        ConfigData_Balance balance = TableManager.GetConfigBalance();
        return GetMemTypeEffect(member, balance.TypeEffect_07, balance.TypeEffect_08, balance.TypeEffect_09);
    }

    private static int GetMemTypeEffect(Data_Member member, int power, int wisdom, int charm)
    {
        if (member == null)
        {
            return 0;
        }
        switch (member.Type)
        {
            case TableEnum.MemberType.Power:
                return power;
            case TableEnum.MemberType.Wisdom:
                return wisdom;
            case TableEnum.MemberType.Charm:
                return charm;
        }
        return 0;
    }

    /// <summary>
    /// 옵션 할인율 - 총무의 지력만큼 학당 상승율을 적용
    /// </summary>
    public static float GetDiscountRate(Data_Force school)
    {
        if (school.Chongmu == null)
        {
            return 0f;
        }
        return school.Chongmu.Wisdom * TableManager.GetConfigBalance().PosEffect_01 / 10000f;
    }

    /// <summary>
    /// 옵션 구입 가격 (Component_UI_Item_Option 표시 가격과 같음)
    /// </summary>
    public static int GetOptionPrice(Data_Force school, int price)
    {
        return Mathf.CeilToInt(price * (1f - Mathf.Clamp(GetDiscountRate(school), 0f, 0.8f)));
    }

    /// <summary>
    /// 기부 금액으로 줄어드는 시위 - 봉사부장이 있으면 충성 상승율만큼 1포인트당 금액 감소
    /// </summary>
    public static int GetReducingProtest(Data_Force school, int gold)
    {
        return gold / GetSupportGoldPerPoint(school);
    }

    /// <summary>
    /// 줄일 시위 포인트에 필요한 기부 금액 (GetReducingProtest의 역)
    /// </summary>
    public static int GetLoyaltyToGold(Data_Force school, int points)
    {
        return points * GetSupportGoldPerPoint(school);
    }

    // 시위 1포인트를 줄이는 기부 금액 - 봉사부장이 있으면 충성 상승율만큼 감소
    private static int GetSupportGoldPerPoint(Data_Force school)
    {
        ConfigData_Balance balance = TableManager.GetConfigBalance();
        return Mathf.Max(1, balance.ProtestPerGold_01 * 100 / (100 + (school.Bongsa != null ? balance.PosEffect_06 : 0)));
    }

    /// <summary>
    /// 횡령으로 늘어나는 시위 - 가져가는 학교에 봉사부장이 있으면 충성 상승율만큼 감소
    /// </summary>
    public static int GetAddedProtest(Data_Force from, Data_Force to, int gold)
    {
        ConfigData_Balance balance = TableManager.GetConfigBalance();
        int goldPerPoint = balance.ProtestPerGold_02 * (100 + (to.Bongsa != null ? balance.PosEffect_06 : 0)) / 100;
        return Mathf.CeilToInt((float)gold / Mathf.Max(1, goldPerPoint));
    }

    /// <summary>
    /// 주간 시위 증가 - 본교에 봉사부장이 있으면 충성 상승율만큼 감소
    /// </summary>
    public static int GetAddedProtestWeekly(Data_Force parent)
    {
        ConfigData_Balance balance = TableManager.GetConfigBalance();
        int result = balance.ProtestValue_Weekly;
        if (parent.Bongsa != null)
        {
            result -= result * balance.PosEffect_06 / 100;
        }
        return Mathf.Max(0, result);
    }

    /// <summary>
    /// AI 기부 금액 - 시위를 기준보다 최대 감소치만큼 낮춘다
    /// </summary>
    public static int GetSupportGold(Data_Force giver, Data_Force child, int limit)
    {
        int points = child.Protest - limit + TableManager.GetConfigBalance().ProtestValue_Support;
        return Mathf.Min(giver.Gold, GetLoyaltyToGold(giver, Mathf.Max(0, points)));
    }

    /// <summary>
    /// AI 횡령 금액 - 시위가 기준을 넘지 않는 만큼
    /// </summary>
    public static int GetTex(Data_Force child, int limit)
    {
        int points = Mathf.Max(0, limit - child.Protest);
        return Mathf.Min(child.Gold, points * TableManager.GetConfigBalance().ProtestPerGold_02);
    }

    /// <summary>
    /// 분교의 항의 성공 여부 - 기준 이상의 시위와 학생회장 매력 차이
    /// </summary>
    public static bool IsSuccessToProtest(Data_Force child, Data_Force parent, int min, int rate)
    {
        if (child.Protest <= min)
        {
            return false;
        }
        int chance = child.Protest - min + (child.Leader.Charm - parent.Leader.Charm) * rate / 100;
        return UnityEngine.Random.Range(0, 100) < chance;
    }

    /// <summary>
    /// AI 성향 점수 - 학생회장 성향에 가중치를 둔 멤버 성향 평균
    /// </summary>
    public static int GetSchoolProp(Data_Force school, float weight)
    {
        float sum = 0f;
        float total = 0f;
        foreach (Data_Member member in school.MemberList)
        {
            float w = member == school.Leader ? weight : 1f;
            sum += member.Propensity * w;
            total += w;
        }
        if (total <= 0f)
        {
            return 0;
        }
        return Mathf.RoundToInt(sum / total);
    }

    /// <summary>
    /// 날짜 - 1년 48주, 한 달 4주
    /// </summary>
    public static int GetYear(int week)
    {
        return week / 48 + 1;
    }

    public static int GetMonth(int week)
    {
        return week % 48 / 4 + 1;
    }

    public static int GetDay(int week)
    {
        return week % 4 + 1;
    }
}
