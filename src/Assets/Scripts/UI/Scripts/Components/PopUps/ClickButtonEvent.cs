/// <summary>
/// 팝업 버튼을 눌렀을 때 불리는 함수
/// </summary>
public delegate void ClickButtonEvent();
