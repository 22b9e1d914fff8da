/// <summary>
/// 구역 사이의 관계 (저장 데이터에는 숫자로 적는다)
/// </summary>
public enum FriendlyType
{
    None = 0,
    Self = 1,           // 같은 학교
    My = 2,             // 내구역
    MyChild = 3,        // 내 분교
    Friend = 4,         // 동맹
    FriendChild = 5,    // 동맹의 분교
    Enemy = 6,          // 적
    EnemyChild = 7,     // 적의 분교
    Sub = 8,            // 대상의 분교
}
