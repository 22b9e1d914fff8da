/*
 * Plays the startup sequence. Awake localizes the labels and sprites and hides the loading panel
 * and sponsor image. The Start coroutine then shows the warning panel in timed stages, hides it
 * and plays the logo animation. Update waits until that animation stops, then starts the title
 * music, shows the version and blinks the touch prompt. A touch counts only after that point. It
 * fixes the prompt on screen and reveals the loading panel. Alongside this, it loads the string
 * tables, shows a tip and opens the lobby two seconds later, or quits if the tables fail to load.
 */
using UnityEngine;
using Pelsavan.Table;
using System.Collections;
using UnityEngine.SceneManagement;

public class LayoutManager_UI_Logo : MonoBehaviour
{
	public Animation AnimLogo;
	public UILabel LabelStart;
	public UILabel LabelVersion;
	public UISprite SpriteTitle;
	public UISprite SpriteLogo;
	public UIPanel LoadingPanel;
	public UILabel LabelLoadingTitle;
	public UILabel LabelTip;
	public GameObject WarningRoot;
	public UILabel LabelWarning;
	public UILabel LabelWarningDesc;
	public GameObject SpriteSponsor;

	private string startText;
	/// <summary>
	/// Set once by Update after the logo animation ends. OnClick_Start ignores touches until then.
	/// </summary>
	private bool isReady = false;
	/// <summary>
	/// Set at the end of Start; until then Update does nothing.
	/// </summary>
	private bool isInit = false;
	private bool isLock = false;
	/// <summary>
	/// Kept so that the blink loop can be stopped when the screen is touched.
	/// </summary>
	private Coroutine startTextRoutine;

	void Awake()
	{
		Init();
	}

	private IEnumerator Start()
	{
		// The panel shows the text set in Init for 5 seconds, then a second text for 3 seconds,
		// then a third text with the sponsor image for 3 seconds. That makes 11 seconds before the
		// logo plays.
		WarningRoot.SetActive(true);
		yield return new WaitForSeconds(5f);

		SystemLanguage lang = Application.systemLanguage;
		switch (lang)
		{
			case SystemLanguage.Korean:
				LabelWarning.text = "주의!!";
				LabelWarningDesc.text = "본 게임은 어떠한 정보도 서버에 저장하지 않습니다. 게임을 삭제하면 모든 플레이 데이터가 사라집니다. 게임 삭제 시 주의 부탁 드립니다.";
				break;

			case SystemLanguage.Japanese:
				LabelWarning.text = "注意!!";
				LabelWarningDesc.text = "本ゲームはどんな情報もサーバーに保存しません。ゲームを削除すると、すべてのプレーデータが消えます。ゲーム削除時の注意お願いします";
				break;

			default:
				LabelWarning.text = "Attention!!";
				LabelWarningDesc.text = "This game do not store any information on servers. If you delete app, all playing games data disappears. We ask you to attention this point when deleting games.";
				break;
		}
		yield return new WaitForSeconds(3f);

		switch (lang)
		{
			case SystemLanguage.Korean:
				LabelWarning.text = "스폰서 링크";
				LabelWarningDesc.text = "본 게임의 그래픽 리소스는 [u][url=http://pixelroom.example/][005588]PIXELROOM http://pixelroom.example/[-][/url][/u]에서 제공받았습니다.";
				break;

			case SystemLanguage.Japanese:
				LabelWarning.text = "スポンサーリンク";
				LabelWarningDesc.text = "本ゲームのグラフィックリソースは[u][url=http://pixelroom.example/][005588]PIXELROOM http://pixelroom.example/[-][/url][/u]から提供を受けました。";
				break;

			default:
				LabelWarning.text = "Sponsor Links";
				LabelWarningDesc.text = "This game graphics resource provided by [u][url=http://pixelroom.example/][005588]PIXELROOM http://pixelroom.example/[-][/url][/u].";
				break;
		}

		SpriteSponsor.SetActive(true);
		yield return new WaitForSeconds(3f);
		WarningRoot.SetActive(false);

		AnimLogo.Play();
		isInit = true;
	}

	private void Update()
	{
		// The body runs once: on the first frame after Start finishes in which the logo animation
		// is not playing. Once isReady is set, it never runs again.
		if (!this.isInit || AnimLogo.isPlaying || this.isReady)
			return;

		GameProcess.PlaySound(SOUND_EFFECT.BGM, "bgm_01");

		LabelVersion.text = "Ver " + GameProcess.Instance.ShortVersion;
		this.startTextRoutine = StartCoroutine(AnimStartText());
		this.isReady = true;
	}

	public void Init()
	{
		if (LoadingPanel != null)
		{
			// The loading panel stays invisible until a touch triggers ShowLoading.
			LoadingPanel.alpha = 0f;
		}

		// The prompt stays blank until Update starts the blinking.
		this.LabelStart.text = string.Empty;
		SpriteSponsor.SetActive(false);

		SystemLanguage lang = Application.systemLanguage;
		switch (lang)
		{
			case SystemLanguage.Korean:
				LabelWarning.text = "경고";
				LabelWarningDesc.text = "본 게임의 저작권은 Fennotra Game Studio에 있습니다. 여러분이 게임을 구입해 주시면 더 좋은 게임으로 보답하겠습니다. 혹시 크랙버전을 사용 중이신 고객께서는 정품을 구매해 주세요. 만약 저희 게임을 너무 하고 싶지만 돈이 없어서 크랙버전을 사용중이시라면 [u][url=http://community.example/game][005588]전국고교 페이지[-][/url][/u]에 방문하여 메일을 보내 주세요. 설문지를 작성해 주시면 게임을 보내 드리겠습니다. 항상 저희게임을 사랑해 주셔서 감사합니다.";
				SpriteTitle.spriteName = "title_ko";
				SpriteLogo.spriteName = "logo_ko";
				this.startText = "화 면 을  터 치 해  주 세 요 .";
				break;

			case SystemLanguage.Japanese:
				LabelWarning.text = "警告";
				LabelWarningDesc.text = "本ゲームはFennotra Game Studioが著作権を保有しています。皆さんがゲームを購入してくれたらもっと良いゲームでお答えします。もしクラック版を使用中なら正規品を購買してください。私たちのゲームをプレーしてみたいけど、お金がなくてできないと,[u][url=https://official.example/game][005588]ここをタッチしてください。[-][/url][/u]アンケートに回答してくださればゲームを無料でお送りいたします。いつも私たちのゲームを愛していただいてありがとうございます。";
				SpriteTitle.spriteName = "title_ja";
				SpriteLogo.spriteName = "logo_ja";
				this.startText = "画 面 を タ ッ チ し て く だ さ い 。";
				break;

			default:
				LabelWarning.text = "Warning";
				LabelWarningDesc.text = "All rights reserved by Fennotra Game Studio. It help us very much for you to buy a game. If you use crack version, please buy the game at app store. If you want to try our game, but have no money, [u][url=https://official.example/game][005588]please visit our official page.[-][/url][/u] We will send it by free under the condition to answer a questionnaire. Thank you very much for always loving our game.";
				SpriteTitle.spriteName = "title_en";
				SpriteLogo.spriteName = "logo_en";
				this.startText = "T o u c h  t o  s t a r t .";
				break;
		}
		
		LabelVersion.text = string.Empty;
		// Resizes the title sprite to the native size of the language-specific sprite chosen
		// above.
		SpriteTitle.MakePixelPerfect();
	}

	public void OnClick_Start()
	{
		if (!this.isReady || this.isLock)
			return;
		this.isLock = true;

		Debug.Log("[UI_Logo] 화면 터치!! ");
		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		// The blink loop may have left the label blank, so it is stopped and the text restored.
		// The prompt then stays visible while loading.
		if (this.startTextRoutine != null)
			StopCoroutine(this.startTextRoutine);
		this.LabelStart.text = startText;

		// Both coroutines start on the same frame. ShowLoading makes the panel visible at once,
		// while LoadScene first yields a frame.
		StartCoroutine(ShowLoading());
		StartCoroutine(LoadScene("LobbyScene"));
	}

	private IEnumerator ShowLoading()
	{
		if (LabelTip != null)
			LabelTip.text = string.Empty;

		switch (Application.systemLanguage)
		{
			case SystemLanguage.Korean:
				if (LabelLoadingTitle != null)
					LabelLoadingTitle.text = "데이터 로딩 중....";
				break;

			case SystemLanguage.Japanese:
				if (LabelLoadingTitle != null)
					LabelLoadingTitle.text = "データの読み込み中....";
				break;

			case SystemLanguage.English:
				if (LabelLoadingTitle != null)
					LabelLoadingTitle.text = "Loading....";
				break;

			default:
				if (LabelLoadingTitle != null)
					LabelLoadingTitle.text = "Loading....";
				break;
		}

		if (LoadingPanel != null)
		{
			LoadingPanel.alpha = 1f;
		}
		yield return null;
	}

	private IEnumerator LoadScene(string scene)
	{
		// Skipping one frame lets the loading panel render before the table load runs.
		yield return null;

		if (TableManager.Load(GameProcess.Instance.ConfigVersion))
		{
			if (LabelTip != null)
				LabelTip.text = TableManager.GetString(GameProcess.Instance.GetTipName());

			// The tip stays on screen for 2 seconds before the lobby loads.
			yield return new WaitForSeconds(2f);

			SceneManager.LoadScene(scene);
		}
		else
		{
			Debug.LogError("테이블 데이터 로딩 실패로 게임을 종료합니다.");
			Quit();
		}
	}

	private IEnumerator AnimStartText()
	{
		// Blinks with 1 second shown and 0.5 seconds blank, until OnClick_Start stops it.
		while (true)
		{
			LabelStart.text = startText;
			yield return new WaitForSeconds(1f);
			LabelStart.text = string.Empty;
			yield return new WaitForSeconds(0.5f);
		}
	}

	void OnClick()
	{
		// A link opens only when the click lands on a url tag in the description label. Clicks
		// elsewhere return an empty result and are ignored.
		string url = this.LabelWarningDesc.GetUrlAtPosition(UICamera.lastWorldPosition);
		if (string.IsNullOrEmpty(url)) return;
		Application.OpenURL(url);
	}

	public void OnClick_Banner()
	{
		Application.OpenURL("http://pixelroom.example");
	}

	private void Quit()
	{
		Application.Quit();
	}
}
