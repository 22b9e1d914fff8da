/*
 * Runs the battle screen's command menu for the selected map and forwards button presses to the
 * battle layout manager. Init localizes every label, writes each command's mana cost and hides the
 * panel. Each Show(map) hides all buttons, then turns on only the set that fits the map: commands
 * for the player's own school, for a school whose parent is the player, or diplomacy and attack
 * for any other school. An empty map, or viewing a map other than the player's own, gets no
 * command buttons. Each command button is enabled or greyed by whether the current map has the
 * mana for it. The chosen map is kept in curMap and passed on by the click handlers.
 */
using UnityEngine;
using Pelsavan.Table;
using System.Collections;

public class Component_UI_Command : MonoBehaviour
{
    /// <summary>
    /// Set by Init; the Show paths and most click handlers read it, so Init must run before them.
    /// </summary>
    private LayoutManager_UI_Battle manager;
    private Component_Map preMap;
    /// <summary>
    /// Target the click handlers pass to the manager; null when the player views another map or an
    /// empty map, so handlers can pass null.
    /// </summary>
    private Component_Map curMap;

    public UIGrid BtnGrid;
    public GameObject BtnAppoint;
    public GameObject BtnBuild;
    public GameObject BtnRecruit;
    public GameObject BtnFind;
    public GameObject BtnTraining;
    public GameObject BtnDiplomacy;
    public GameObject BtnBreak;
    public GameObject BtnAttack;
    public GameObject BtnSupport;
    public GameObject BtnCollectTex;
    public GameObject BtnNextTurn;
    public GameObject BtnMemberInfo;
    public GameObject BtnMission;
    public GameObject BtnSave;
    public GameObject BtnHelp;
    public GameObject NewIcon;
    public GameObject NewIconSprite;

    public UIButton AppointBtn;
    public UIButton BuildBtn;
    public UIButton RecruitBtn;
    public UIButton FindBtn;
    public UIButton TrainingBtn;
    public UIButton DiplomacyBtn;
    public UIButton BreakBtn;
    public UIButton AttackBtn;
    public UIButton SupportBtn;
    public UIButton CollectBtn;
    public UIToggle ToggleAllianceMode;
    public UIToggle ToggleBattleMode;
    public UIToggle ToggleSkip;

    public UILabel LabelAppoint;
    public UILabel LabelBuild;
    public UILabel LabelRecruit;
    public UILabel LabelFind;
    public UILabel LabelTraining;
    public UILabel LabelDiplomacy;
    public UILabel LabelBreak;
    public UILabel LabelAttack;
    public UILabel LabelSupport;
    public UILabel LabelCollect;
    public UILabel LabelNextTurn;
    public UILabel LabelMemberInfo;
    public UILabel LabelMission;
    public UILabel LabelSave;
    public UILabel LabelHelp;
    public UILabel LabelExit;
    public UILabel LabelAppointMana;
    public UILabel LabelBuildMana;
    public UILabel LabelRecruitMana;
    public UILabel LabelFindMana;
    public UILabel LabelTrainingMana;
    public UILabel LabelDiplomacyMana;
    public UILabel LabelBreakMana;
    public UILabel LabelAttackMana;
    public UILabel LabelSupportMana;
    public UILabel LabelCollectMana;

    public GameObject SkipTipRoot;
    public UILabel SkipTipLabel;
    public GameObject SetupTipRoot;
    public UILabel SetupTipLabel;

    public GameObject PlayerMenuRoot;

    // OUT GAME ////////////////////////////////////////////////////////////////
    public Vector3 Offset;
    ////////////////////////////////////////////////////////////////////////////

    private int tipMode;     // 0:간편 튜토리얼 1:설정 튜토리얼 2:튜토리얼 안보여줌

    public void Init(LayoutManager_UI_Battle _manager)
    {
        manager = _manager;

        LabelAppoint.text     = TableManager.GetString("UI_MENU_BUTTON_1");
        LabelBuild.text       = TableManager.GetString("UI_MENU_BUTTON_13");
        LabelRecruit.text     = TableManager.GetString("UI_MENU_BUTTON_14");
        LabelFind.text        = TableManager.GetString("UI_MENU_BUTTON_4");
        LabelTraining.text    = TableManager.GetString("UI_MENU_BUTTON_3");
        LabelDiplomacy.text   = TableManager.GetString("UI_MENU_BUTTON_15");
        LabelBreak.text       = TableManager.GetString("UI_MENU_BUTTON_16");
        LabelAttack.text      = TableManager.GetString("UI_MENU_BUTTON_7");
        LabelSupport.text     = TableManager.GetString("UI_MENU_BUTTON_8");
        LabelCollect.text     = TableManager.GetString("UI_MENU_BUTTON_9");
        LabelNextTurn.text    = TableManager.GetString("UI_MENU_BUTTON_10");
        LabelMemberInfo.text  = TableManager.GetString("UI_MENU_BUTTON_17");
        LabelMission.text     = TableManager.GetString("UI_MENU_BUTTON_23");
        LabelSave.text        = TableManager.GetString("UI_MENU_BUTTON_11");
        LabelHelp.text        = TableManager.GetString("UI_MENU_BUTTON_2");
        LabelExit.text        = TableManager.GetString("UI_MENU_BUTTON_12");
        // Mana costs are written once here; Show only recolours these labels. Build and recruit
        // both show the ADD_OPTION cost.
        LabelAppointMana.text = GameCalculator.GetNeedMana(GameEnum.CommandType.APPOINT).ToString();
        LabelBuildMana.text   = GameCalculator.GetNeedMana(GameEnum.CommandType.ADD_OPTION).ToString();
        LabelRecruitMana.text = GameCalculator.GetNeedMana(GameEnum.CommandType.ADD_OPTION).ToString();
        LabelFindMana.text    = GameCalculator.GetNeedMana(GameEnum.CommandType.FIND).ToString();
        LabelTrainingMana.text = GameCalculator.GetNeedMana(GameEnum.CommandType.TRAIN).ToString();
        LabelDiplomacyMana.text = GameCalculator.GetNeedMana(GameEnum.CommandType.ALLY).ToString();
        LabelBreakMana.text   = GameCalculator.GetNeedMana(GameEnum.CommandType.BREAK).ToString();
        LabelAttackMana.text  = GameCalculator.GetNeedMana(GameEnum.CommandType.ATTACK).ToString();
        LabelSupportMana.text = GameCalculator.GetNeedMana(GameEnum.CommandType.SUPPORT).ToString();
        LabelCollectMana.text = GameCalculator.GetNeedMana(GameEnum.CommandType.COLLECTE).ToString();

        // Starts hidden; Show(map) is what reveals it.
        Hide();
    }

    public void Show(Component_Map map)
    {
        // 일단 감춘다
        Hide();

        // 플레이어의 영지가 아닐 경우
        if (manager.MyMap != manager.CurMap)
        {
            // Viewing another map: there is no target, the player menu is hidden and its toggles
            // cleared, and with every button already off only the empty panel appears.
            curMap = null;
            HidePlayerMenu();
            Show();
            return;
        }

        curMap = map;
        ShowPlayerMenu();
        // These buttons do not depend on the selected map and appear whenever the player views
        // their own map.
        BtnNextTurn.SetActive(true);
        BtnMemberInfo.SetActive(true);
        BtnMission.SetActive(true);
        BtnSave.SetActive(true);
        BtnHelp.SetActive(true);
        // The new icon marks pending reward missions; NoticeAnim, started by Show(), blinks it
        // while it stays active.
        if (manager.MyMap.School.RewardMissionList.Count > 0)
        {
            NewIcon.SetActive(true);
        }
        else
        {
            NewIcon.SetActive(false);
        }

        // 비어 있는 영지
        if (map == null)
        {
            // Empty map: only the general buttons above are shown, and ShowTip is not reached on
            // this path.
            Show();
            return;
        }

        // The branches are tested in order: the player's own school, then a school whose
        // ParentSchoolId is the player, then any other school. CheckMana is always asked of
        // manager.CurMap, which the early return above made equal to manager.MyMap.
        if (map.School.IsPlayer == true)
        {
            if (BtnAppoint.activeSelf == false)
                BtnAppoint.SetActive(true);
            if (BtnBuild.activeSelf == false)
                BtnBuild.SetActive(true);
            if (BtnRecruit.activeSelf == false)
                BtnRecruit.SetActive(true);
            if (BtnFind.activeSelf == false)
                BtnFind.SetActive(true);
            if (BtnTraining.activeSelf == false)
                BtnTraining.SetActive(true);

            if (manager.CurMap.CheckMana(GameEnum.CommandType.APPOINT))
                EnableBtn(AppointBtn, LabelAppointMana);
            else
                DisableBtn(AppointBtn, LabelAppointMana);

            // Build and recruit both test ADD_OPTION, so they are enabled or disabled together.
            if (manager.CurMap.CheckMana(GameEnum.CommandType.ADD_OPTION))
                EnableBtn(BuildBtn, LabelBuildMana);
            else
                DisableBtn(BuildBtn, LabelBuildMana);

            if (manager.CurMap.CheckMana(GameEnum.CommandType.ADD_OPTION))
                EnableBtn(RecruitBtn, LabelRecruitMana);
            else
                DisableBtn(RecruitBtn, LabelRecruitMana);

            if (manager.CurMap.CheckMana(GameEnum.CommandType.FIND))
                EnableBtn(FindBtn, LabelFindMana);
            else
                DisableBtn(FindBtn, LabelFindMana);

            if (manager.CurMap.CheckMana(GameEnum.CommandType.TRAIN))
                EnableBtn(TrainingBtn, LabelTrainingMana);
            else
                DisableBtn(TrainingBtn, LabelTrainingMana);

            // Commands meant for other schools stay off on the player's own school.
            BtnSupport.SetActive(false);
            BtnCollectTex.SetActive(false);
            BtnDiplomacy.SetActive(false);
            BtnBreak.SetActive(false);
            BtnAttack.SetActive(false);
        }
        else if (map.School.ParentSchoolId == manager.PlayerSchoolId)
        {
            // A school under the player gets only support, collect and find.
            if (BtnSupport.activeSelf == false)
                BtnSupport.SetActive(true);
            if (BtnCollectTex.activeSelf == false)
                BtnCollectTex.SetActive(true);
            if (BtnFind.activeSelf == false)
                BtnFind.SetActive(true);

            if (manager.CurMap.CheckMana(GameEnum.CommandType.SUPPORT))
                EnableBtn(SupportBtn, LabelSupportMana);
            else
                DisableBtn(SupportBtn, LabelSupportMana);

            if (manager.CurMap.CheckMana(GameEnum.CommandType.COLLECTE))
                EnableBtn(CollectBtn, LabelCollectMana);
            else
                DisableBtn(CollectBtn, LabelCollectMana);

            if (manager.CurMap.CheckMana(GameEnum.CommandType.FIND))
                EnableBtn(FindBtn, LabelFindMana);
            else
                DisableBtn(FindBtn, LabelFindMana);

            BtnAppoint.SetActive(false);
            BtnBuild.SetActive(false);
            BtnRecruit.SetActive(false);
            BtnTraining.SetActive(false);
            BtnDiplomacy.SetActive(false);
            BtnBreak.SetActive(false);
            BtnAttack.SetActive(false);
        }
        else
        {

            // Foreign school: the alliance list decides whether diplomacy or break is shown, and
            // the ALLY mana check decides whether that one button is enabled; break uses the same
            // ALLY test as diplomacy.
            if (manager.CurMap.CheckMana(GameEnum.CommandType.ALLY) == true)
            {
                if (manager.MyMap.School.AllianceIdList.Contains(map.School.ParentSchoolId) == true)
                {
                    BtnDiplomacy.SetActive(false);
                    BtnBreak.SetActive(true);
                    EnableBtn(BreakBtn, LabelBreakMana);
                }
                else
                {
                    BtnDiplomacy.SetActive(true);
                    BtnBreak.SetActive(false);
                    EnableBtn(DiplomacyBtn, LabelDiplomacyMana);
                }
            }
            else
            {
                if (manager.MyMap.School.AllianceIdList.Contains(map.School.ParentSchoolId) == true)
                {
                    BtnDiplomacy.SetActive(false);
                    BtnBreak.SetActive(true);
                    DisableBtn(BreakBtn, LabelBreakMana);
                }
                else
                {
                    BtnDiplomacy.SetActive(true);
                    BtnBreak.SetActive(false);
                    DisableBtn(DiplomacyBtn, LabelDiplomacyMana);
                }
            }


            // Attack is offered only against schools whose parent is not an ally, gated by ATTACK
            // mana. So an allied parent shows break without attack, and any other shows diplomacy
            // and attack.
            if (manager.MyMap.School.AllianceIdList.Contains(map.School.ParentSchoolId) == false)
            {
                BtnAttack.SetActive(true);
                if (manager.CurMap.CheckMana(GameEnum.CommandType.ATTACK))
                    EnableBtn(AttackBtn, LabelAttackMana);
                else
                    DisableBtn(AttackBtn, LabelAttackMana);
            }
            else
            {
                BtnAttack.SetActive(false);
            }

            BtnAppoint.SetActive(false);
            BtnBuild.SetActive(false);
            BtnRecruit.SetActive(false);
            BtnTraining.SetActive(false);
            BtnFind.SetActive(false);
            BtnSupport.SetActive(false);
            BtnCollectTex.SetActive(false);
            
        }
        // ShowTip runs only on this path, after a non-empty map in the player's own view was
        // handled.
        Show();
        ShowTip();
    }

    public void ShowPlayerMenu()
    {
        PlayerMenuRoot.SetActive(true);
    }

    public void HidePlayerMenu()
    {
        PlayerMenuRoot.SetActive(false);
        // Both mode toggles are reset whenever the player menu is hidden, so they start off the
        // next time it shows.
        ToggleAllianceMode.value = false;
        ToggleBattleMode.value = false;
    }

    private void Show()
    {
        gameObject.SetActive(true);
        // Repositioning after activation lets the grid lay out the buttons Show(map) switched on.
        BtnGrid.Reposition();
        // Each Show starts a new blink loop for the new icon.
        StartCoroutine(NoticeAnim());
    }

    private void Hide()
    {
        // Deactivating the GameObject also ends every coroutine running on this component.
        StopCoroutine(NoticeAnim());
        gameObject.SetActive(false);
        // Every button is switched off so Show(map) can turn on just the set it needs.
        BtnNextTurn.SetActive(false);
        BtnMemberInfo.SetActive(false);
        BtnMission.SetActive(false);
        BtnAppoint.SetActive(false);
        BtnBuild.SetActive(false);
        BtnRecruit.SetActive(false);
        BtnFind.SetActive(false);
        BtnTraining.SetActive(false);
        BtnSupport.SetActive(false);
        BtnCollectTex.SetActive(false);
        BtnDiplomacy.SetActive(false);
        BtnBreak.SetActive(false);
        BtnAttack.SetActive(false);
        BtnSave.SetActive(false);
        BtnHelp.SetActive(false);
    }

    private void DisableBtn(UIButton button, UILabel label)
    {
        // A disabled button stops reacting to clicks and its mana cost turns red; EnableBtn
        // reverses both and colours the cost green.
        button.state = UIButtonColor.State.Disabled;
        button.enabled = false;
        label.color = Color.red;
    }

    private void EnableBtn(UIButton button, UILabel label)
    {
        button.state = UIButtonColor.State.Normal;
        button.enabled = true;
        label.color = Color.green;
    }

    private IEnumerator NoticeAnim()
    {
        // The sprite starts hidden and flips every half second while the new icon is active; if
        // the icon is already off, the loop never runs.
        NewIconSprite.gameObject.SetActive(false);
        while (NewIcon.gameObject.activeSelf)
        {
            NewIconSprite.gameObject.SetActive(!NewIconSprite.gameObject.activeSelf);
            yield return new WaitForSeconds(0.5f);
        }
        NewIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// tipMode goes from 0 to 1 in OnClick_Skip and from 1 to 2 in OnClick_Setting, each step only
    /// while its tip is visible. Mode 0 shows the skip tip in week 0 only. Mode 1 shows the setup
    /// tip while Week is below 2 and the player views their own map. Mode 2 shows neither, and each
    /// tip is turned off whenever its condition fails.
    /// </summary>
    private void ShowTip()
    {
        if (manager.Week == 0 && tipMode == 0)
        {
            SkipTipLabel.text = TableManager.GetString("STR_MSG_SKIP_BUTTON_01");
            SkipTipRoot.SetActive(true);
        }
        else
        {
            if (SkipTipRoot.activeSelf)
                SkipTipRoot.SetActive(false);
        }

        if (manager.Week < 2 && manager.CurMap == manager.MyMap && tipMode == 1)
        {
            SetupTipLabel.text = TableManager.GetString("STR_MSG_SKIP_BUTTON_02");
            SetupTipRoot.SetActive(true);
        }
        else
        {
            if (SetupTipRoot.activeSelf)
                SetupTipRoot.SetActive(false);
        }
    }

    #region CLICK_EVENT
    /// <summary>
    /// Plays the click sound only; no command is sent.
    /// </summary>
    public void OnClick(object btn)
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
    }

    /// <summary>
    /// Member and mission views are not blocked by IsClickLock, unlike the command buttons below.
    /// </summary>
    public void OnClick_Member(object btn)
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Member(curMap);
    }

    public void OnClick_Mission(object btn)
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Mission(curMap);
    }

    /// <summary>
    /// Command handlers return silently while the manager's click lock is set, and pass curMap,
    /// which may be null.
    /// </summary>
    public void OnClick_Attack()
    {
        if (manager.IsClickLock == true)
            return;
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Attack(curMap);
    }

    public void OnClick_Diplomacy()
    {
        if (manager.IsClickLock == true)
            return;
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Diplomacy(curMap);
    }

    public void OnClick_Give()
    {
        if (manager.IsClickLock == true)
            return;
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_GiveGold(curMap);
    }

    public void OnClick_Collect()
    {
        if (manager.IsClickLock == true)
            return;
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_CollectTexes(curMap);
    }

    public void OnClick_Find()
    {
        if (manager.IsClickLock == true)
            return;
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Find(curMap);
    }

    public void OnClick_Hr()
    {
        if (manager.IsClickLock == true)
            return;
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Hr(curMap);
    }

    public void OnClick_AddOption_Structure()
    {
        if (manager.IsClickLock == true)
            return;
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Build(curMap);
    }

    public void OnClick_AddOption_Human()
    {
        if (manager.IsClickLock == true)
            return;
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Recruit(curMap);
    }

    public void OnClick_Training()
    {
        if (manager.IsClickLock == true)
            return;
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Training(curMap);
    }

    /// <summary>
    /// Next turn, save and help take no map but respect the click lock.
    /// </summary>
    public void OnClick_Next()
    {
        if (manager.IsClickLock == true)
            return;
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Next();
    }

    public void OnClick_Save()
    {
        if (manager.IsClickLock == true)
            return;
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Save();
    }

    public void OnClick_Help()
    {
        if (manager.IsClickLock == true)
            return;
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Help();
    }

    public void OnClick_Setting()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Setting();
       
        // Pressing settings while the setup tip shows moves tipMode to 2, and ShowTip then hides
        // that tip for good.
        if (tipMode == 1 && SetupTipRoot.activeSelf)
        {
            tipMode = 2;
            ShowTip();
        }
    }

    public void OnClick_Exit()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_Exit();
    }
    public void OnClick_AllyInfo()
    {
        // The toggle handlers return early while manager is unset, that is, before Init has run.
        if (manager == null)
            return;

        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        // The toggle's current state is forwarded, so the manager gets on or off rather than a
        // click.
        manager.OnClick_AllyMode(ToggleAllianceMode.value);
    }

    public void OnClick_BattleInfo()
    {
        if (manager == null)
            return;
         
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_BattleMode(ToggleBattleMode.value);
    }

    public void OnClick_Skip()
    {
        if (manager == null)
            return;

        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        manager.OnClick_SkipMode(ToggleSkip.value);

        // The first skip press while its tip shows moves tipMode to 1, which hides the skip tip
        // and may bring up the setup tip.
        if (tipMode == 0 && SkipTipRoot.activeSelf)
        {
            tipMode = 1;
            ShowTip();
        }
    }
    #endregion
}
