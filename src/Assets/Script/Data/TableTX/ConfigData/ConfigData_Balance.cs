/*
 * Holds the game's balance tuning numbers: mana costs, morale and wisdom battle rates, salary,
 * protest and ApRate values, week counts, rewards, and the PosEffect and TypeEffect sets. The
 * parameterless and id constructors fill every field with the same hard-coded defaults. The
 * dictionary constructor copies only the columns a table row contains, converting each with
 * Convert.ToInt32 or Convert.ToSingle to match the field's type. Every constructor tags the object
 * as ConfigType.Balance after the ConfigData base constructor has run. Most fields are readonly
 * and fixed once construction ends; the protest values and ApRate fields stay writable.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 밸런스 설계 기획 문서(재화 교환 비율 및 획득 수치 데이터)
/// </summary>
public class ConfigData_Balance : ConfigData
{
  /// <summary>
  /// Every mana cost, ManaBreak and ManaProtest included, defaults to 100 in the two fixed
  /// constructors.
  /// </summary>
  public readonly int ManaAttack;             // 공격 적에게 사용하는 수치 마나 비용			
  public readonly int ManaAlly;               // 회유 적에게 사용하는 수치 마나 비용			
  public readonly int ManaHr;                 // 병사 지원 수치 마나 비용				
  public readonly int ManaAdm;                // 지원 수치 마나 비용			
  public readonly int ManaFind;               // 인재 수치 마나 비용				
  public readonly int ManaTrain;              // 교육 수치 마나 비용				
  public readonly int ManaGiveGold;           // 기부 수치 마나 비용				
  public readonly int ManaCollectTexes;       // 횡령 수치 마나 비용				
  public readonly int ManaBreak;              // 붕괴 진행 마나 비용
  public readonly int ManaProtest;            // 탄핵 진행 마나 비용

  /// <summary>
  /// The morale rates are floats so fractional multipliers survive loading; both default to 0.
  /// </summary>
  public readonly float RateAttackMorale;     // 전투 시 공격수치에 적용되는 사기 배율			
  public readonly float RateDefenceMorale;    // 전투 시 방어수치에 적용되는 사기 배율			

  /// <summary>
  /// Unlike the morale rates this is an int, so a fractional cell holding a double is rounded by
  /// Convert.ToInt32 (2.5 becomes 2, 3.5 becomes 4), and the text "2.5" throws FormatException;
  /// default 0.
  /// </summary>
  public readonly int RateDefenceWis;         // 전투 시 방어수치에 적용되는 '지력' 배율		

  /// <summary>
  /// DefaultAllyPoint is a float while DefaultTrainPoint is an int, so only the former keeps a
  /// value such as 0.5 from the table; both default to 0.
  /// </summary>
  public readonly float DefaultAllyPoint;     // 기본 회유 기회				
  public readonly int DefaultTrainPoint;      // 기본 교육 기회				

  /// <summary>
  /// The morale and loyalty steps each default to 1.
  /// </summary>
  public readonly int AddMorale;              // 사건 구동 시 -> 사기 상승치				
  public readonly int ReduceMorale;           // 전투 패배 시 -> 사기 감소치				
  public readonly int AddLoyalty;             // 사건 구동 시 -> 충성 상승치				
  public readonly int ReduceLoyalty;          // 전투 결과 패배 시 -> 충성 감소치				

  /// <summary>
  /// Default 50.
  /// </summary>
  public readonly int DefaultAllyLeaderShip;  // 군주의 화술이 해당 수치 이하일 때마다 회유 기회 1회 감소			
  public readonly int DefaultSalary;          // 기본 급여량			
  /// <summary>
  /// Default 100, the same figure as each default mana cost.
  /// </summary>
  public readonly int MaxMana;                // 기본 마나량				
  /// <summary>
  /// Default 5000 against a DefaultSalary of 100000, so the default salary equals twenty times this
  /// amount.
  /// </summary>
  public readonly int SalaryOfStudentNum;     // 문하생 1 마다 차감되는 급여량				
  /// <summary>
  /// The four protest values and five ApRate fields are not readonly, so any code holding this
  /// object can change them after loading; the protest values default to 0, 30, 10 and 10 in
  /// declaration order.
  /// </summary>
  public int ProtestValue_Charm;
  public int ProtestValue_Collect;
  public int ProtestValue_Support;
  public int ProtestValue_Weekly;
  /// <summary>
  /// ApRate_01 through ApRate_05 each default to 0.2.
  /// </summary>
  public float ApRate_01;                     // 주 1회 해직 확률
  public float ApRate_02;                     // 주 1회 해직 확률
  public float ApRate_03;                     // 주 1회 해직 확률
  public float ApRate_04;                     // 주 1회 해직 확률
  public float ApRate_05;                     // 주 1회 해직 확률
  /// <summary>
  /// PosEffect_01 defaults to 45, PosEffect_03 to 20 and the other six to 10.
  /// </summary>
  public readonly int PosEffect_01;           // 학문 - 학당 수치 상승율
  public readonly int PosEffect_02;           // 학문 - 문하생 수치 상승율
  public readonly int PosEffect_03;           // 학문 - 이동 수치 상승율
  public readonly int PosEffect_04;           // 학문 - 교육 수치 상승율
  public readonly int PosEffect_05;           // 학문 - 마나 수치 상승율
  public readonly int PosEffect_06;           // 학문 - 충성 수치 상승율
  public readonly int PosEffect_07;           // 학문 - 회유 수치 상승율
  public readonly int PosEffect_08;           // 학문 - 사기 수치 상승율
  /// <summary>
  /// LastWeek, StudentWeek and GoldWeek default to 144, 4 and 4.
  /// </summary>
  public readonly int LastWeek;               // 최소 시즌진행기간
  public readonly int StudentWeek;            // 문하생 효과 주간 증가수치
  public readonly int GoldWeek;               // 황금시즌 진행
  /// <summary>
  /// Default 0.
  /// </summary>
  public readonly float SexAtkRate;           // 여성명장(남성부여시) 공격력 상승수치
  /// <summary>
  /// Both rewards default to 1000000; ReviewWeek and LikeWeek default to 11 and 17.
  /// </summary>
  public readonly int RewardReview;           // 토픽(평판)를 심으면 받는 외화
  public readonly int ReviewWeek;             // 토픽(평판)을 심을수 있는 주간기간
  public readonly int RewardLike;             // 토픽(선망)을 심으면 받는 외화
  public readonly int LikeWeek;               // 토픽(선망)을 심을수 있는 주간기간
  /// <summary>
  /// These four weekly rates all default to 0.
  /// </summary>
  public readonly float CharmRateInLs;        // 조건 : 화술 도달 시, 매주 미진 증가
  public readonly float WisRateInLs;          // 조건 : 화술 도달 시, 매주 미진 증가
  public readonly float AllyRateOfLinkSchool; // 조건 : 연계학교 보유 시, 매주 회유 기회 증가
  public readonly float AllyRateByLeaderShip; // 조건 : 특성(화술) 보유 시, 매주 회유 기회 증가
  /// <summary>
  /// MemCapacityPerStudent defaults to 10000 and AddStudentNum to 10.
  /// </summary>
  public readonly int MemCapacityPerStudent;  // capacity
  public readonly int AddStudentNum;          // 문하생 효과 주간 증가수치
  /// <summary>
  /// The three ByExp gains each default to 1.
  /// </summary>
  public readonly int AddPowerByExp;
  public readonly int AddWisByExp;
  public readonly int AddCharmByExp;
  /// <summary>
  /// TypeEffect_01 through TypeEffect_10 all default to 0.
  /// </summary>
  public readonly int TypeEffect_01;
  public readonly int TypeEffect_02;
  public readonly int TypeEffect_03;
  public readonly int TypeEffect_04;
  public readonly int TypeEffect_05;
  public readonly int TypeEffect_06;
  public readonly int TypeEffect_07;
  public readonly int TypeEffect_08;
  public readonly int TypeEffect_09;
  public readonly int TypeEffect_10;
  /// <summary>
  /// Default 10000 and 100000.
  /// </summary>
  public readonly int ProtestPerGold_01;      // 주간 공금횡령 - 기부
  public readonly int ProtestPerGold_02;      // 주간 공금횡령 - 기부
  /// <summary>
  /// Builds the default set without a table row; the id constructor repeats the same assignments,
  /// so a changed default must be edited in both to keep the two in step.
  /// </summary>
  public ConfigData_Balance ()
    : base()
  {
    // Assigned after base() returns, so the Balance tag replaces whatever the base constructor
    // left in Type.
    Type = TableEnum.ConfigType.Balance;
    ManaAttack = 100;
    ManaAlly = 100;
    ManaHr = 100;
    ManaAdm = 100;
    ManaFind = 100;
    ManaTrain = 100;
    ManaGiveGold = 100;
    ManaCollectTexes = 100;
    RateAttackMorale = 0;
    RateDefenceMorale = 0;
    RateDefenceWis = 0;
    DefaultAllyPoint = 0;
    DefaultTrainPoint = 0;
    AddMorale = 1;
    ReduceMorale = 1;
    AddLoyalty = 1;
    ReduceLoyalty = 1;
    DefaultSalary = 100000;
    DefaultAllyLeaderShip = 50;
    MaxMana = 100;
    SalaryOfStudentNum = 5000;
    CharmRateInLs = 0;
    WisRateInLs = 0;
    AllyRateOfLinkSchool = 0;
    AllyRateByLeaderShip = 0;
    MemCapacityPerStudent = 10000;
    AddPowerByExp = 1;
    AddWisByExp = 1;
    AddCharmByExp = 1;
    AddStudentNum = 10;
    ManaBreak = 100;
    ManaProtest = 100;
    ProtestValue_Charm = 0;
    ProtestValue_Collect = 30;
    ProtestValue_Support = 10;
    ProtestValue_Weekly = 10;
    ApRate_01 = 0.2f;
    ApRate_02 = 0.2f;
    ApRate_03 = 0.2f;
    ApRate_04 = 0.2f;
    ApRate_05 = 0.2f;
    PosEffect_01 = 45;
    PosEffect_02 = 10;
    PosEffect_03 = 20;
    PosEffect_04 = 10;
    PosEffect_05 = 10;
    PosEffect_06 = 10;
    PosEffect_07 = 10;
    PosEffect_08 = 10;
    LastWeek = 144;
    StudentWeek = 4;
    GoldWeek = 4;
    SexAtkRate = 0f;
    RewardReview = 1000000;
    ReviewWeek = 11;
    RewardLike = 1000000;
    LikeWeek = 17;
    TypeEffect_01 = 0;
    TypeEffect_02 = 0;
    TypeEffect_03 = 0;
    TypeEffect_04 = 0;
    TypeEffect_05 = 0;
    TypeEffect_06 = 0;
    TypeEffect_07 = 0;
    TypeEffect_08 = 0;
    TypeEffect_09 = 0;
    TypeEffect_10 = 0;
    ProtestPerGold_01 = 10000;
    ProtestPerGold_02 = 100000;
  }
  /// <summary>
  /// Same defaults as the parameterless constructor, with the id handed to ConfigData.
  /// </summary>
  public ConfigData_Balance (int id)
    : base(id)
  {
    Type = TableEnum.ConfigType.Balance;
    ManaAttack = 100;
    ManaAlly = 100;
    ManaHr = 100;
    ManaAdm = 100;
    ManaFind = 100;
    ManaTrain = 100;
    ManaGiveGold = 100;
    ManaCollectTexes = 100;
    RateAttackMorale = 0;
    RateDefenceMorale = 0;
    RateDefenceWis = 0;
    DefaultAllyPoint = 0;
    DefaultTrainPoint = 0;
    AddMorale = 1;
    ReduceMorale = 1;
    AddLoyalty = 1;
    ReduceLoyalty = 1;
    DefaultSalary = 100000;
    DefaultAllyLeaderShip = 50;
    MaxMana = 100;
    SalaryOfStudentNum = 5000;
    CharmRateInLs = 0;
    WisRateInLs = 0;
    AllyRateOfLinkSchool = 0;
    AllyRateByLeaderShip = 0;
    MemCapacityPerStudent = 10000;
    AddPowerByExp = 1;
    AddWisByExp = 1;
    AddCharmByExp = 1;
    AddStudentNum = 10;
    ManaBreak = 100;
    ManaProtest = 100;
    ProtestValue_Charm = 0;
    ProtestValue_Collect = 30;
    ProtestValue_Support = 10;
    ProtestValue_Weekly = 10;
    ApRate_01 = 0.2f;
    ApRate_02 = 0.2f;
    ApRate_03 = 0.2f;
    ApRate_04 = 0.2f;
    ApRate_05 = 0.2f;
    PosEffect_01 = 45;
    PosEffect_02 = 10;
    PosEffect_03 = 20;
    PosEffect_04 = 10;
    PosEffect_05 = 10;
    PosEffect_06 = 10;
    PosEffect_07 = 10;
    PosEffect_08 = 10;
    LastWeek = 144;
    StudentWeek = 4;
    GoldWeek = 4;
    SexAtkRate = 0f;
    RewardReview = 1000000;
    ReviewWeek = 11;
    RewardLike = 1000000;
    LikeWeek = 17;
    TypeEffect_01 = 0;
    TypeEffect_02 = 0;
    TypeEffect_03 = 0;
    TypeEffect_04 = 0;
    TypeEffect_05 = 0;
    TypeEffect_06 = 0;
    TypeEffect_07 = 0;
    TypeEffect_08 = 0;
    TypeEffect_09 = 0;
    TypeEffect_10 = 0;
    ProtestPerGold_01 = 10000;
    ProtestPerGold_02 = 100000;
  }
  /// <summary>
  /// Does not apply the defaults above: each field starts at 0 or 0f and is overwritten only when
  /// the row holds its key, so a row without MANA_ATTACK yields ManaAttack 0, not 100. A null cell
  /// value converts to 0, and a non-numeric string throws FormatException, which aborts
  /// construction.
  /// </summary>
  public ConfigData_Balance (IDictionary dict) : base(dict)
  {
    Type = TableEnum.ConfigType.Balance;
    if (dict.Contains("MANA_ATTACK"))
    {
      ManaAttack = Convert.ToInt32(dict["MANA_ATTACK"]);			
    }
    if (dict.Contains("MANA_ALLY"))
    {
      ManaAlly = Convert.ToInt32(dict["MANA_ALLY"]);			
    }
    if (dict.Contains("MANA_HR"))
    {
      ManaHr = Convert.ToInt32(dict["MANA_HR"]);				
    }
    if (dict.Contains("MANA_ADM"))
    {
      ManaAdm = Convert.ToInt32(dict["MANA_ADM"]);				
    }
    if (dict.Contains("MANA_FIND"))
    {
      ManaFind = Convert.ToInt32(dict["MANA_FIND"]);				
    }
    if (dict.Contains("MANA_TRAIN"))
    {
      ManaTrain = Convert.ToInt32(dict["MANA_TRAIN"]);				
    }
    // The column is MANA_GIVE; if either the column or this key is renamed, the match fails
    // silently and the field stays 0.
    if (dict.Contains("MANA_GIVE"))
    {
      ManaGiveGold = Convert.ToInt32(dict["MANA_GIVE"]);				
    }
    // MANA_COLLECT feeds ManaCollectTexes.
    if (dict.Contains("MANA_COLLECT"))
    {
      ManaCollectTexes = Convert.ToInt32(dict["MANA_COLLECT"]);				
    }
    if (dict.Contains("RATE_ATTACK_MORALE"))
    {
      RateAttackMorale = Convert.ToSingle(dict["RATE_ATTACK_MORALE"]);			
    }
    if (dict.Contains("RATE_DEFENCE_MORALE"))
    {
      RateDefenceMorale = Convert.ToSingle(dict["RATE_DEFENCE_MORALE"]);			
    }
    if (dict.Contains("RATE_DEFENCE_WIS"))
    {
      RateDefenceWis = Convert.ToInt32(dict["RATE_DEFENCE_WIS"]);		
    }
    if (dict.Contains("DEFAULT_ALLY_POINT"))
    {
      // Read as a float to match the field's type, unlike DEFAULT_TRAIN_POINT below.
      DefaultAllyPoint = Convert.ToSingle(dict["DEFAULT_ALLY_POINT"]);		
    }
    if (dict.Contains("DEFAULT_TRAIN_POINT"))
    {
      DefaultTrainPoint = Convert.ToInt32(dict["DEFAULT_TRAIN_POINT"]);			
    }
    if (dict.Contains("ADD_MORALE"))
    {
      AddMorale = Convert.ToInt32(dict["ADD_MORALE"]);				
    }
    if (dict.Contains("REDUCE_MORALE"))
    {
      ReduceMorale = Convert.ToInt32(dict["REDUCE_MORALE"]);				
    }
    if (dict.Contains("ADD_LOYALTY"))
    {
      AddLoyalty = Convert.ToInt32(dict["ADD_LOYALTY"]);				
    }
    if (dict.Contains("REDUCE_LOYALTY"))
    {
      ReduceLoyalty = Convert.ToInt32(dict["REDUCE_LOYALTY"]);				
    }
    if (dict.Contains("DEFAULT_SALARY"))
    {
      DefaultSalary = Convert.ToInt32(dict["DEFAULT_SALARY"]);			
    }
    // MIN_LS feeds DefaultAllyLeaderShip.
    if (dict.Contains("MIN_LS"))
    {
      DefaultAllyLeaderShip = Convert.ToInt32(dict["MIN_LS"]);			
    }
    // DEFAULT_MANA feeds MaxMana.
    if (dict.Contains("DEFAULT_MANA"))
    {
      MaxMana = Convert.ToInt32(dict["DEFAULT_MANA"]);				
    }
    // ADD_SALARY feeds SalaryOfStudentNum.
    if (dict.Contains("ADD_SALARY"))
    {
      SalaryOfStudentNum = Convert.ToInt32(dict["ADD_SALARY"]);				
    }
    // ADD_POWER, ADD_WIS and ADD_CHARM feed the three ByExp fields.
    if (dict.Contains("ADD_POWER"))
    {
      AddPowerByExp = Convert.ToInt32(dict["ADD_POWER"]);		
    }
    if (dict.Contains("ADD_WIS"))
    {
      AddWisByExp = Convert.ToInt32(dict["ADD_WIS"]);		
    }    			
    if (dict.Contains("ADD_CHARM"))
    {
      AddCharmByExp = Convert.ToInt32(dict["ADD_CHARM"]);		
    }
    if (dict.Contains("ADD_STUDENT"))
    {
      AddStudentNum = Convert.ToInt32(dict["ADD_STUDENT"]);	
    }
    // PER_MEM_CAPACITY feeds MemCapacityPerStudent.
    if (dict.Contains("PER_MEM_CAPACITY"))
    {
      MemCapacityPerStudent = Convert.ToInt32(dict["PER_MEM_CAPACITY"]);		
    }
    // The four RATE columns from here on are read as floats into CharmRateInLs, WisRateInLs,
    // AllyRateOfLinkSchool and AllyRateByLeaderShip.
    if (dict.Contains("RATE_CHARM_LS"))
    {
      CharmRateInLs = Convert.ToSingle(dict["RATE_CHARM_LS"]);			
    }
    if (dict.Contains("RATE_WIS_LS"))
    {
      WisRateInLs = Convert.ToSingle(dict["RATE_WIS_LS"]);			
    }
    if (dict.Contains("RATE_ALLY_LINKED"))
    {
      AllyRateOfLinkSchool = Convert.ToSingle(dict["RATE_ALLY_LINKED"]);			
    }
    if (dict.Contains("RATE_ALLY_LS"))
    {
      AllyRateByLeaderShip = Convert.ToSingle(dict["RATE_ALLY_LS"]);			
    }
    if (dict.Contains("MANA_BREAK"))
    {
      ManaBreak = Convert.ToInt32(dict["MANA_BREAK"]);		
    }		
    if (dict.Contains("MANA_PROTEST"))
    {
      ManaProtest = Convert.ToInt32(dict["MANA_PROTEST"]);		
    }
    // The protest columns do not share the field names: DEPROTEST feeds ProtestValue_Charm,
    // ADD_PROTEST feeds ProtestValue_Collect, MAX_DEPROTEST feeds ProtestValue_Support and
    // ADD_PROTEST_WEEKLY feeds ProtestValue_Weekly.
    if (dict.Contains("DEPROTEST"))
    {
      ProtestValue_Charm = Convert.ToInt32(dict["DEPROTEST"]);		
    }
    if (dict.Contains("ADD_PROTEST"))
    {
      ProtestValue_Collect = Convert.ToInt32(dict["ADD_PROTEST"]);		
    }
    if (dict.Contains("MAX_DEPROTEST"))
    {
      ProtestValue_Support = Convert.ToInt32(dict["MAX_DEPROTEST"]);		
    }      	
    if (dict.Contains("ADD_PROTEST_WEEKLY"))
    {
      ProtestValue_Weekly = Convert.ToInt32(dict["ADD_PROTEST_WEEKLY"]);		
    }
    // Read as floats; Convert.ToSingle parses a text cell with the current culture's number
    // format.
    if (dict.Contains("AP_RATE_01"))
    {
      ApRate_01 = Convert.ToSingle(dict["AP_RATE_01"]);		
    }
    if (dict.Contains("AP_RATE_02"))
    {
      ApRate_02 = Convert.ToSingle(dict["AP_RATE_02"]);		
    }
    if (dict.Contains("AP_RATE_03"))
    {
      ApRate_03 = Convert.ToSingle(dict["AP_RATE_03"]);		
    }
    if (dict.Contains("AP_RATE_04"))
    {
      ApRate_04 = Convert.ToSingle(dict["AP_RATE_04"]);		
    }
    if (dict.Contains("AP_RATE_05"))
    {
      ApRate_05 = Convert.ToSingle(dict["AP_RATE_05"]);		
    }
    if (dict.Contains("POS_EFFECT_01"))
    {
      PosEffect_01 = Convert.ToInt32(dict["POS_EFFECT_01"]);		
    }
    if (dict.Contains("POS_EFFECT_02"))
    {
      PosEffect_02 = Convert.ToInt32(dict["POS_EFFECT_02"]);		
    }
    if (dict.Contains("POS_EFFECT_03"))
    {
      PosEffect_03 = Convert.ToInt32(dict["POS_EFFECT_03"]);		
    }
    if (dict.Contains("POS_EFFECT_04"))
    {
      PosEffect_04 = Convert.ToInt32(dict["POS_EFFECT_04"]);		
    }
    if (dict.Contains("POS_EFFECT_05"))
    {
      PosEffect_05 = Convert.ToInt32(dict["POS_EFFECT_05"]);		
    }
    if (dict.Contains("POS_EFFECT_06"))
    {
      PosEffect_06 = Convert.ToInt32(dict["POS_EFFECT_06"]);		
    }
    if (dict.Contains("POS_EFFECT_07"))
    {
      PosEffect_07 = Convert.ToInt32(dict["POS_EFFECT_07"]);		
    }
    if (dict.Contains("POS_EFFECT_08"))
    {
      PosEffect_08 = Convert.ToInt32(dict["POS_EFFECT_08"]);		
    }
    // LAST_WEEK, ADD_STUDENT_WEEK and ADD_GOLD_WEEK feed LastWeek, StudentWeek and GoldWeek.
    if (dict.Contains("LAST_WEEK"))
    {
      LastWeek = Convert.ToInt32(dict["LAST_WEEK"]);		
    }
    if (dict.Contains("ADD_STUDENT_WEEK"))
    {
      StudentWeek = Convert.ToInt32(dict["ADD_STUDENT_WEEK"]);		
    }
    if (dict.Contains("ADD_GOLD_WEEK"))
    {
      GoldWeek = Convert.ToInt32(dict["ADD_GOLD_WEEK"]);		
    }
    if (dict.Contains("SEX_ATK_RATE"))
    {
      SexAtkRate = Convert.ToSingle(dict["SEX_ATK_RATE"]);
    }   
    // Reward cells must fit in an int; a value above 2147483647 makes Convert.ToInt32 throw
    // OverflowException.
    if (dict.Contains("REWARD_REVIEW"))
    {
      RewardReview = Convert.ToInt32(dict["REWARD_REVIEW"]);		
    }
    if (dict.Contains("REVIEW_WEEK"))
    {
      ReviewWeek = Convert.ToInt32(dict["REVIEW_WEEK"]);		
    }
    if (dict.Contains("REWARD_LIKE"))
    {
      RewardLike = Convert.ToInt32(dict["REWARD_LIKE"]);		
    }
    if (dict.Contains("LIKE_WEEK"))
    {
      LikeWeek = Convert.ToInt32(dict["LIKE_WEEK"]);		
    }
    // TYPE_EFFECT_01 through TYPE_EFFECT_10 map one to one onto the TypeEffect fields.
    if (dict.Contains ("TYPE_EFFECT_01")) {
      TypeEffect_01 = Convert.ToInt32 (dict ["TYPE_EFFECT_01"]);		
    }
    if (dict.Contains ("TYPE_EFFECT_02")) {
      TypeEffect_02 = Convert.ToInt32 (dict ["TYPE_EFFECT_02"]);		
    }
    if (dict.Contains ("TYPE_EFFECT_03")) {
      TypeEffect_03 = Convert.ToInt32 (dict ["TYPE_EFFECT_03"]);		
    }
    if (dict.Contains ("TYPE_EFFECT_04")) {
      TypeEffect_04 = Convert.ToInt32 (dict ["TYPE_EFFECT_04"]);		
    }
    if (dict.Contains ("TYPE_EFFECT_05")) {
      TypeEffect_05 = Convert.ToInt32 (dict ["TYPE_EFFECT_05"]);		
    }
    if (dict.Contains ("TYPE_EFFECT_06")) {
      TypeEffect_06 = Convert.ToInt32 (dict ["TYPE_EFFECT_06"]);		
    }
    if (dict.Contains ("TYPE_EFFECT_07")) {
      TypeEffect_07 = Convert.ToInt32 (dict ["TYPE_EFFECT_07"]);		
    }
    if (dict.Contains ("TYPE_EFFECT_08")) {
      TypeEffect_08 = Convert.ToInt32 (dict ["TYPE_EFFECT_08"]);		
    }
    if (dict.Contains ("TYPE_EFFECT_09")) {
      TypeEffect_09 = Convert.ToInt32 (dict ["TYPE_EFFECT_09"]);		
    }
    if (dict.Contains ("TYPE_EFFECT_10")) {
      TypeEffect_10 = Convert.ToInt32 (dict ["TYPE_EFFECT_10"]);		
    }
    // A new column needs a field, a default in both fixed constructors and a branch here, or rows
    // will load it as 0.
    if (dict.Contains ("PROTEST_PER_GOLD_01")) {
      ProtestPerGold_01 = Convert.ToInt32 (dict ["PROTEST_PER_GOLD_01"]);
    }
    if (dict.Contains ("PROTEST_PER_GOLD_02")) {
      ProtestPerGold_02 = Convert.ToInt32 (dict ["PROTEST_PER_GOLD_02"]);        
    }
  }
}
