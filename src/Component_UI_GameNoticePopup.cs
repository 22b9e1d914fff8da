/*
 * Shows a timed notice popup for a game command. Show sets the sprite and command label, builds
 * the result text from the type and optional string arguments, then activates Frame. A coroutine
 * hides Frame after two seconds and then runs the stored callback. Init should run first so the
 * frame starts hidden.
 */
using UnityEngine;
using System.Collections;

public class Component_UI_GameNoticePopup : MonoBehaviour
{
	private const string STR_COMMAND_ATTACK = "공 격";
	private const string STR_COMMAND_DIPLOMACY = "외 교";
	private const string STR_COMMAND_APPOINT = "인 사";
	private const string STR_COMMAND_ADMINISTRATION = "관 리";
	private const string STR_COMMAND_TRANSPORT = "수 송";
	private const string STR_COMMAND_TRAIN = "훈 련";
	private const string STR_COMMAND_JOIN = "학생회 가입";

	private const string FORMAT_COMMAND_ATTACK = "{0} 하였습니다.";
	private const string FORMAT_COMMAND_DIPLOMACY = "{0}과/와 동맹을 맺었습니다.";
	private const string FORMAT_COMMAND_APPOINT = "{0}을/를 {1}에 임명하였습니다.";
	private const string FORMAT_COMMAND_ADMINISTRATION = "{0}을 추가하였습니다.";
	private const string FORMAT_COMMAND_TRANSPORT = "{0}원을 전달하였습니다.";
	private const string FORMAT_COMMAND_TRAIN = "{0}을 진행하였습니다.";

	public enum CommandType {
		ATTACK, DIPLOMACY, APPOINT, ADMINISTRATION, TRANSPORT, TRAIN, JOIN
	};


	public GameObject Frame;
	public UILabel LabelCommand;
	public UILabel LabelResult;
	public UISprite SpriteCommand;

	public CommandType command;
	public bool IsShow;

	private TweenScale tweenScale;

	public float Speed = 0.02f;

	private string resultTxt = string.Empty;
	
	private event ClickButtonEvent hideCallback;

	public void Init() {
		Frame.SetActive(false);
	}

	public void Show(CommandType type, string imgName, string[] strArray = null, ClickButtonEvent callback = null) {
		// While a notice is visible, another Show is ignored, so it neither replaces the text nor
		// restarts the timer.
		if (Frame.activeSelf) {
			return;
		}

		// Null or empty arguments become three empty strings, which keeps the reads below (up to
		// strArray[1]) in range; a shorter non-empty array is not padded.
		if (strArray == null || strArray.Length == 0) {
			strArray = new string[] {string.Empty, string.Empty, string.Empty};
		}

		Debug.Log(type);
		SpriteCommand.spriteName = imgName;

		switch(type) {
		case CommandType.ATTACK:
			LabelCommand.text = STR_COMMAND_ATTACK;
			LabelResult.text = string.Empty;
			resultTxt = string.Format(FORMAT_COMMAND_ATTACK, strArray[0]);
			break;
		case CommandType.DIPLOMACY:
			LabelCommand.text = STR_COMMAND_DIPLOMACY;
			LabelResult.text = string.Empty;
			resultTxt = strArray[0];
			break;
		case CommandType.APPOINT:
			LabelCommand.text = STR_COMMAND_APPOINT;
			LabelResult.text = string.Empty;
			// For example, with strArray {"A", "B"}, A fills {0} and B fills {1} of the appoint
			// format.
			resultTxt = string.Format(FORMAT_COMMAND_APPOINT, strArray[0], strArray[1]);
			break;
		case CommandType.ADMINISTRATION:
			LabelCommand.text = STR_COMMAND_ADMINISTRATION;
			LabelResult.text = string.Empty;
			resultTxt = strArray[0];
			break;
		case CommandType.TRANSPORT:
			LabelCommand.text = STR_COMMAND_TRANSPORT;
			LabelResult.text = string.Empty;
			resultTxt = string.Format(FORMAT_COMMAND_TRANSPORT, strArray[0]);
			break;
		case CommandType.TRAIN:
			LabelCommand.text = STR_COMMAND_TRAIN;
			LabelResult.text = string.Empty;
			resultTxt = strArray[0];
			break;
		case CommandType.JOIN:
			LabelCommand.text = STR_COMMAND_JOIN;
			LabelResult.text = string.Empty;
			resultTxt = strArray[0];
			break;
		default:
			break;
		}

        // This assignment comes after the switch, so a type outside the listed cases shows the
        // resultTxt left from the previous call.
        LabelResult.text = resultTxt;
		this.hideCallback = callback;
		
		Frame.SetActive (true);
		StartCoroutine(DisableFrame());
	}

	/// <summary>
	/// Waits two seconds of scaled time, then hides the frame, which lets Show accept a new notice,
	/// and invokes the callback.
	/// </summary>
	private IEnumerator DisableFrame() {

		yield return new WaitForSeconds (2.0f);

		Frame.SetActive (false);

		if (hideCallback != null)
		{
			hideCallback();
		}
	}

}
