/// <summary>
/// 명령 팝업에서 고른 값(부원, 옵션, 저장 슬롯, 금액 ...)을 넘겨 받는 함수
/// </summary>
public delegate void CommandEvent(object value);
