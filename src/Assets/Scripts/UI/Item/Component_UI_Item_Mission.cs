/*
 * Shows one mission row in the command popup: localized name, a description formatted with the
 * mission's parameters, progress or a completion mark, and the gold reward. UpdateInfo fills and
 * shows the row from the table data plus the completion, received and count values passed in.
 * OnClick_Reward sends the stored mission to the popup manager. GetCurProgress counts a mission's
 * current progress from the given map and its school, using a different rule for each mission
 * type.
 */
using UnityEngine;
using System;
using Pelsavan.Table;

public class Component_UI_Item_Mission : MonoBehaviour
{
    public UILabel NameLabel;
    public UISprite Icon;
    public UILabel DescLabel;
    public UILabel ProgLabel;
    public UILabel RewardLabel;
    public UILabel GoldLabel;
    public UILabel EctLabel;
    public UILabel BtnLabel;

    public UIButton AddBtn;

    private	float rate;
    private	int price;
	private Component_UI_CommandPopup manager;
	private TableData_Mission data;
	/// <summary>
	/// Raised only while manager.OnReward runs, so a click arriving during that call is dropped.
	/// </summary>
	private bool isLock;

    /// <summary>
    /// Null after UpdateInfo has been given a null mission.
    /// </summary>
    public TableData_Mission Data { get { return data; } }

    /// <summary>
    /// Rows start hidden. Only UpdateInfo with a mission makes them visible.
    /// </summary>
    public void Init(Component_UI_CommandPopup _manager)
    {
		manager = _manager;
        gameObject.SetActive(false);
	}

	/// <summary>
	/// The click sound plays even when locked. The button is disabled before the manager is called
	/// and is not re-enabled here, so it stays off until the next UpdateInfo.
	/// </summary>
	public void OnClick_Reward(){
		GameProcess.PlaySound (SOUND_EFFECT.CLICK);
		if (isLock ) return;
		isLock = true;
		AddBtn.enabled = false;
		AddBtn.state = UIButtonColor.State.Disabled;
		manager.OnReward (data);
		isLock = false;
	}

	public void UpdateInfo(TableData_Mission _data, bool isCompleted, bool isReceived, int count)
    {
		data = _data;
		if (data == null) {
			gameObject.SetActive (false);
			return;
		}

		NameLabel.text = TableManager.GetString (data.Str);

		// The localized description acts as a format string. Placeholders {0} through {4} take R1
		// through R5.
		DescLabel.text = string.Format(TableManager.GetString(data.Desc),data.R1, data.R2, data.R3, data.R4, data.R5);

		// isReceived is checked first, so a mission that is both completed and received can never
		// have its reward button enabled again. Only completed-but-unreceived missions get a
		// clickable button.
		if (isReceived) {
			// Square-bracket hex tags are NGUI colour markup, and "[-]" ends the colour, so the
			// completion text shows in black.
			ProgLabel.text = string.Format ("[000000]{0}[-]",TableManager.GetString("STR_UI_COMPLETE"));
            AddBtn.state = UIButtonColor.State.Disabled;
            AddBtn.enabled = false;
			Icon.spriteName = string.Empty;
		} else if (isCompleted) {
			ProgLabel.text = string.Format ("[000000]{0}[-]",TableManager.GetString("STR_UI_COMPLETE"));
            AddBtn.state = UIButtonColor.State.Normal;
            AddBtn.enabled = true;
			Icon.spriteName = string.Empty;
		} else {
			// Shows current progress in red over the black, bold target. A count of 3 against a
			// target of 5 reads "3 / 5".
			ProgLabel.text = string.Format (" [ff0000]{0}[-] [000000]/[-] [b][000000]{1}[-][/b]", count, data.Count);
            AddBtn.state = UIButtonColor.State.Disabled;
            AddBtn.enabled = false;
			Icon.spriteName = string.Empty;
		}

		BtnLabel.text = TableManager.GetString ("STR_BUTTON_REWARD");

		RewardLabel.text = TableManager.GetString ("STR_UI_REWARD");
		// Groups thousands with commas and still prints a single 0 for zero. A reward of 1234567
		// shows "1,234,567".
		GoldLabel.text = string.Format ("{0:###,###,##0}", data.Reward);
		EctLabel.text = string.Empty;

		gameObject.SetActive (true);
	}

    /// <summary>
    /// Mission types with no case below report 0. Reads the stored mission, so UpdateInfo must have
    /// set it first.
    /// </summary>
    int GetCurProgress(Component_Map map)
    {
        int ret = 0;

        switch (data.Type)
        {
            case TableEnum.MissionType.Region:
                // Counts listed regions that are children of the map. An empty name ends the list.
                // A name with no table row logs an error and stops counting, so later names are
                // ignored.
                foreach (string name in data.CondList)
                {
                    if (string.Empty.Equals(name)) break;

                    TableData_Region region = TableManager.GetGameData(name) as TableData_Region;
                    if (region == null)
                    {
                        Debug.LogError("구 이름 오류: " + name);
                        break;
                    }
                    else if (map.IsChild(region.Id))
                    {
                        ret++;
                    }
                }
                break;
            case TableEnum.MissionType.RegionNum:
                ret = map.ChildCount;
                break;
            case TableEnum.MissionType.Member:
                // Counts listed members whose Id is in the school's member list. The empty-name
                // and unknown-name rules are the same as for regions.
                foreach (string name in data.CondList)
                {
                    if (string.Empty.Equals(name)) break;

                    TableData_Member tData = TableManager.GetGameData(name) as TableData_Member;
                    if (tData == null)
                    {
                        Debug.LogError("학생 이름 오류: " + name);
                        break;
                    }
                    else if (map.School.MemberList.Find(x => x.Id == tData.Id) != null)
                    {
                        ret++;
                    }
                }

                break;
            case TableEnum.MissionType.MemberNum:
                // Reports one less than the school's current member number. A value of 4 gives 3.
                ret = map.School.CurMemberNum - 1;
                break;
            case TableEnum.MissionType.People:
                ret = map.School.CurStudentNum;
                break;
            case TableEnum.MissionType.Option:
                // Counts listed options the school already owns, matched by Id.
                foreach (string name in data.CondList)
                {
                    if (string.Empty.Equals(name)) break;

                    TableData_Option tData = TableManager.GetGameData(name) as TableData_Option;
                    if (tData == null)
                    {
                        Debug.LogError("옵션 이름 오류: " + name);
                        break;
                    }
                    else if (map.School.OptionList.Find(x => x.Id == tData.Id) != null)
                    {
                        ret++;
                    }
                }
                break;
            case TableEnum.MissionType.Ally:
                ret = map.School.AllianceIdList.Count;
                break;
            case TableEnum.MissionType.Appoint:
                foreach (string name in data.CondList)
                {
                    // Unlike the other lists, empty names are skipped rather than ending the loop.
                    if (string.Empty.Equals(name)) continue;
                    else
                    {
                        // Names are matched to positions ignoring case. A name that is not a
                        // position makes Enum.Parse throw. Parsed positions outside the four cases
                        // below add nothing.
                        GameEnum.PositionType pos = (GameEnum.PositionType)Enum.Parse(typeof(GameEnum.PositionType), name, true);
                        switch (pos)
                        {
                            case GameEnum.PositionType.Chongmu:
                                if (map.School.Chongmu != null) ret++;
                                break;
                            case GameEnum.PositionType.Sundo:
                                if (map.School.Sundo != null) ret++;
                                break;
                            case GameEnum.PositionType.Haksub:
                                if (map.School.Haksub != null) ret++;
                                break;
                            case GameEnum.PositionType.Bongsa:
                                if (map.School.Bongsa != null) ret++;
                                break;
                        }
                    }
                }
                break;
            case TableEnum.MissionType.Build:
                // Counts every owned option in the Structure category, regardless of the mission's
                // condition list.
                foreach (TableData_Option tData in map.School.OptionList)
                {
                    if (tData.Category == TableEnum.OptionCategory.Structure) ret++;
                }
                break;
            case TableEnum.MissionType.Hire:
                // Counts every owned option in the Human category, regardless of the mission's
                // condition list.
                foreach (TableData_Option tData in map.School.OptionList)
                {
                    if (tData.Category == TableEnum.OptionCategory.Human) ret++;
                }
                break;
            case TableEnum.MissionType.Collect:
                ret = map.School.CollectNum;
                break;
            case TableEnum.MissionType.Support:
                ret = map.School.SupportNum;
                break;
            case TableEnum.MissionType.Training:
                ret = map.School.TrainingNum;
                break;
        }

        return ret;
    }
}
