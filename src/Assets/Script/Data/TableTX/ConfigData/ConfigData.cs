using System;
using System.Collections;

/// <summary>
/// 설정 테이블의 기본형 데이터 (NAME 은 설정 버전, 예: ver_1)
/// </summary>
public class ConfigData
{
  public TableEnum.ConfigType Type;           // 설정 종류 (파생 클래스가 정한다)
  public readonly string Name;                // 설정 버전 이름, 테이블에 없으면 ver_999

  public ConfigData ()
  {
    Name = "ver_999";
  }
  public ConfigData (int id)
  {
    Name = "ver_999";
  }
  public ConfigData (IDictionary dict)
  {
    Name = Convert.ToString(dict["NAME"]);
  }
}
