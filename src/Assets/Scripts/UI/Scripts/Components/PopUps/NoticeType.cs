/// <summary>
/// 공통 팝업의 버튼 형식
/// </summary>
public enum NoticeType
{
    NONE,
    OK,
    YES_NO,
}
