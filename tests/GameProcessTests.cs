/*
 * Checks GameProcess and what it hands out. Each test starts from a deleted PlayerPrefs file and a
 * PlayerLoop reset. A second reset mid-test acts as the next launch, so the settings and cheat
 * checks pass only on persisted values. The common popup test drives its buttons and checks which
 * callbacks ran.
 */
using System;
using System.IO;
using Pelsavan.Table;
using UnityEngine;
using Xunit;

// GameProcess and what it hands out: the settings, the cheat codes, the common popup.
public class GameProcessTests
{
	// a first run: nothing saved yet
	static void NewRun()
	{
		// PLAYERPREFS names the per-process temp file set up by TestSetup, so deleting it wipes
		// every saved key.
		File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS"));
		PlayerLoop.Reset();
	}

	[Fact]
	public void SettingsSavedThroughThePopupComeBackInTheNextRun()
	{
		NewRun();
		Component_Popup_GameSetting popup = new GameObject("SettingPopup").AddComponent<Component_Popup_GameSetting>();
		Inspector.Fill(popup);
		popup.OnSave = () => { };
		popup.BgmSlider.value = 0.3f;
		popup.EffectSlider.value = 0.6f;
		popup.DisplaySlider.value = 0.8f;
		popup.AnimSlider.value = 0.5f;
		popup.Vibration.value = false;
		popup.CheetCode.value = "show me the money";
		popup.OnClick_SaveSetting();

		PlayerLoop.Reset();
		GameSettingManager settings = GameProcess.GetSettingManager();
		Assert.Equal(new[] { 0.3f, 0.6f, 0.8f, 0.5f }, new[] { settings.BgmVolume, settings.EffectVolume, settings.DisplayTimeRate, settings.AnimSpeedRate });
		// The unchecked Vibration toggle is stored as VibrationMode 0.
		Assert.Equal(0, settings.VibrationMode);
		Assert.Equal("show me the money", GameProcess.GetCheatManager().GetSavedCheatKey());
	}

	[Fact]
	public void CheatCodeIsFoundAndGoneAfterItsLimit()
	{
		NewRun();
		TableManager.Load(GameProcess.Instance.ConfigVersion);
		CheetManager cheats = GameProcess.GetCheatManager();
		Assert.Null(cheats.GetCheet());
		cheats.SaveCheatKey("show me the money");
		TableData_Cheet cheat = cheats.GetCheet();
		Assert.Equal(TableEnum.CheetType.ADD_GOLD, cheat.Type);
		// Each of the Limit uses still returns the same row; GetCheet gives null only after the
		// last one.
		for (int i = 0; i < cheat.Limit; i++)
		{
			Assert.Same(cheat, cheats.GetCheet());
			cheats.UseCheatKey(cheat);
		}
		Assert.Null(cheats.GetCheet());
		// spent for good: the next run does not give it again
		PlayerLoop.Reset();
		Assert.Null(GameProcess.GetCheatManager().GetCheet());
	}

	[Fact]
	public void CommonPopupRunsThePressedButtonAndHides()
	{
		NewRun();
		GameObject obj = UnityEngine.Object.Instantiate(Inspector.Template("PrefPopup", typeof(Component_Popup_Common)));
		Component_Popup_Common popup = obj.GetComponent<Component_Popup_Common>();
		Assert.False(obj.activeSelf);

		// Callbacks append to one string, so the final "no,touch" shows that only the No callback
		// ran on the first popup.
		string pressed = string.Empty;
		popup.Show(NoticeType.YES_NO, "Delete", "Delete this saved game?", "Yes", () => pressed += "yes", "No", () => pressed += "no");
		Assert.True(obj.activeSelf && popup.YesRoot.activeSelf && popup.NoRoot.activeSelf);
		Assert.False(popup.OkRoot.activeSelf);
		popup.OnClick_Btn2();
		Assert.Equal("no", pressed);
		Assert.False(obj.activeSelf);

		// no button: a touch on the popup closes it
		popup.Show(NoticeType.NONE, "Notice", "Saved.", string.Empty, () => pressed += ",touch");
		Assert.False(popup.OkRoot.activeSelf || popup.YesRoot.activeSelf || popup.NoRoot.activeSelf);
		// With no button shown, the popup body takes the touch and runs the first callback given
		// to Show.
		popup.OnClick_Popup();
		Assert.Equal("no,touch", pressed);
		Assert.False(obj.activeSelf);
	}
}
