using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// AI 설계 기획 문서(성향별 행동 판단 수치)
/// </summary>
public class ConfigData_AI : ConfigData
{
  /// <summary>
  /// 성향 하나의 행동 판단 수치
  /// </summary>
  public class AiValue
  {
    public float AllyValue;                   // 회유 : (상대 공격력 / 내 공격력) 이 이 배율을 넘는 학교와 동맹 (요청을 받을 때도 같은 기준)
    public float AttackValue;                 // 공격 : (상대 방어력 / 내 공격력) 이 이 배율 미만인 학교를 공격
    public float BreakValue;                  // 동맹 파기 : (내 방어력 / (내 방어력 + 동맹 방어력)) 이 이 비율을 넘으면 파기 (0 ~ 1)
    public int FindValue;                     // 인재 : AI 가 읽지 않음
    public int AddStudentOptionValue;         // 교실 증축 : 남은 학생 정원이 이 인원 이하일 때
    public int AddPowerOptionValue;           // 옵션 추가 : 금화가 이 금액 이상일 때
    public int TrainingValue;                 // 교육 : 경험치 보너스(%, 0 ~ 100) 중 하나라도 이 수치 이상일 때
    public int CollectValue;                  // 횡령 : 금화가 이 금액 이하일 때
    public int CollectValue_Protest;          // 횡령 : 시위(0 ~ 100) 가 이 수치 이하인 분교에서, 이 수치까지
    public int SupportValue;                  // 기부 : 금화가 이 금액 이상일 때
    public int SupportValue_Protest;          // 기부 : 시위(0 ~ 100) 가 이 수치 이상인 분교에
    public int AppointValue;                  // 임명 : AI 가 읽지 않음
    public int ProtestValue;                  // 탄핵 : 분교의 시위(0 ~ 100) 가 이 수치와 Random.Range(이 수치, 100) 를 넘으면

    public AiValue ()
    {
    }
    public AiValue (IDictionary dict)
    {
      if (dict.Contains("ALLY_VALUE"))
      {
        AllyValue = Convert.ToSingle(dict["ALLY_VALUE"]);
      }
      if (dict.Contains("ATTACK_VALUE"))
      {
        AttackValue = Convert.ToSingle(dict["ATTACK_VALUE"]);
      }
      if (dict.Contains("BREAK_VALUE"))
      {
        BreakValue = Convert.ToSingle(dict["BREAK_VALUE"]);
      }
      if (dict.Contains("FIND_VALUE"))
      {
        FindValue = Convert.ToInt32(dict["FIND_VALUE"]);
      }
      if (dict.Contains("ADD_STUDENT_OPTION_VALUE"))
      {
        AddStudentOptionValue = Convert.ToInt32(dict["ADD_STUDENT_OPTION_VALUE"]);
      }
      if (dict.Contains("ADD_POWER_OPTION_VALUE"))
      {
        AddPowerOptionValue = Convert.ToInt32(dict["ADD_POWER_OPTION_VALUE"]);
      }
      if (dict.Contains("TRAINING_VALUE"))
      {
        TrainingValue = Convert.ToInt32(dict["TRAINING_VALUE"]);
      }
      if (dict.Contains("COLLECT_VALUE"))
      {
        CollectValue = Convert.ToInt32(dict["COLLECT_VALUE"]);
      }
      if (dict.Contains("COLLECT_VALUE_PROTEST"))
      {
        CollectValue_Protest = Convert.ToInt32(dict["COLLECT_VALUE_PROTEST"]);
      }
      if (dict.Contains("SUPPORT_VALUE"))
      {
        SupportValue = Convert.ToInt32(dict["SUPPORT_VALUE"]);
      }
      if (dict.Contains("SUPPORT_VALUE_PROTEST"))
      {
        SupportValue_Protest = Convert.ToInt32(dict["SUPPORT_VALUE_PROTEST"]);
      }
      if (dict.Contains("APPOINT_VALUE"))
      {
        AppointValue = Convert.ToInt32(dict["APPOINT_VALUE"]);
      }
      if (dict.Contains("PROTEST_VALUE"))
      {
        ProtestValue = Convert.ToInt32(dict["PROTEST_VALUE"]);
      }
    }
  }

  public readonly List<AiValue> ValueList;    // 0 공격형, 1 중립, 2 원조개발형 및 분교
  public readonly float LeaderWeight;         // 성향 점수에서 학생회장 성향의 가중치 (부원 한 명 = 1)
  public readonly int ValueSA;                // 성향 점수(0 ~ 100)가 이 수치를 넘으면 공격형
  public readonly int ValueSN;                // 성향 점수가 이 수치를 넘으면 중립, 아니면 원조개발형
  public readonly int SafeWeek;               // 이 주 전에는 플레이어 학교를 공격하지 않음
  public readonly int ClearCount_Attack;      // 공격한 학교 기억이 이 갯수를 넘으면 초기화
  public readonly int ClearCount_Ally;        // 회유, 파기한 학교 기억이 이 갯수를 넘으면 초기화
  public readonly int ClearCount_Join;        // 영입 시도한 학생 기억이 이 갯수를 넘으면 초기화

  public ConfigData_AI ()
    : base()
  {
    Type = TableEnum.ConfigType.AI;
    ValueList = new List<AiValue>();
    ValueList.Add(new AiValue {   // 공격형
      AllyValue = 0.9f, AttackValue = 0.9f, BreakValue = 0.6f, FindValue = 0,
      AddStudentOptionValue = 50, AddPowerOptionValue = 1000000, TrainingValue = 20,
      CollectValue = 1000000, CollectValue_Protest = 70, SupportValue = 3000000, SupportValue_Protest = 80,
      AppointValue = 0, ProtestValue = 80 });
    ValueList.Add(new AiValue {   // 중립
      AllyValue = 0.7f, AttackValue = 0.7f, BreakValue = 0.7f, FindValue = 0,
      AddStudentOptionValue = 100, AddPowerOptionValue = 1500000, TrainingValue = 10,
      CollectValue = 800000, CollectValue_Protest = 50, SupportValue = 2000000, SupportValue_Protest = 70,
      AppointValue = 0, ProtestValue = 80 });
    ValueList.Add(new AiValue {   // 원조개발형, 분교
      AllyValue = 0.5f, AttackValue = 0.5f, BreakValue = 0.8f, FindValue = 0,
      AddStudentOptionValue = 200, AddPowerOptionValue = 800000, TrainingValue = 5,
      CollectValue = 500000, CollectValue_Protest = 30, SupportValue = 2000000, SupportValue_Protest = 60,
      AppointValue = 0, ProtestValue = 70 });
    LeaderWeight = 3f;
    ValueSA = 60;
    ValueSN = 40;
    SafeWeek = 12;
    ClearCount_Attack = 3;
    ClearCount_Ally = 3;
    ClearCount_Join = 5;
  }
  public ConfigData_AI (IDictionary dict) : base(dict)
  {
    Type = TableEnum.ConfigType.AI;
    ValueList = new List<AiValue>();
    if (dict.Contains("VALUE_LIST"))
    {
      foreach (IDictionary value in dict["VALUE_LIST"] as IList)
      {
        ValueList.Add(new AiValue(value));
      }
    }
    if (dict.Contains("LEADER_WEIGHT"))
    {
      LeaderWeight = Convert.ToSingle(dict["LEADER_WEIGHT"]);
    }
    if (dict.Contains("VALUE_SA"))
    {
      ValueSA = Convert.ToInt32(dict["VALUE_SA"]);
    }
    if (dict.Contains("VALUE_SN"))
    {
      ValueSN = Convert.ToInt32(dict["VALUE_SN"]);
    }
    if (dict.Contains("SAFE_WEEK"))
    {
      SafeWeek = Convert.ToInt32(dict["SAFE_WEEK"]);
    }
    if (dict.Contains("CLEAR_COUNT_ATTACK"))
    {
      ClearCount_Attack = Convert.ToInt32(dict["CLEAR_COUNT_ATTACK"]);
    }
    if (dict.Contains("CLEAR_COUNT_ALLY"))
    {
      ClearCount_Ally = Convert.ToInt32(dict["CLEAR_COUNT_ALLY"]);
    }
    if (dict.Contains("CLEAR_COUNT_JOIN"))
    {
      ClearCount_Join = Convert.ToInt32(dict["CLEAR_COUNT_JOIN"]);
    }
  }
}
