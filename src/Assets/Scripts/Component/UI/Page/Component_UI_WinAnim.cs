/*
 * Plays the attached Animation when Init runs, and exposes public methods that start and stop
 * sprite walk loops and a game-over sound. Each walk coroutine plays the MOVE sound and advances a
 * four-frame sprite cycle once per MOVE sound length until its stop flag is set. It then shows the
 * front sprite. WalkBack drives all four sprites together with back-facing frames. isMan decides
 * which of two character sets the first two sprites use.
 */
using UnityEngine;
using System.Collections;

public class Component_UI_WinAnim : MonoBehaviour {
	public UILabel TitleLabel;
	public UILabel MsgLabel;
	public UISprite SpriteCha01;
	public UISprite SpriteCha02;
	public UISprite SpriteCha03;
	public UISprite SpriteCha04;
	
	//情報
	private Animation anim;
	/// <summary>
	/// Set by StopSound and never cleared, so PlaySound stays silent for this instance from then
	/// on.
	/// </summary>
	private bool isMute = false;
	private bool isMan = false;

	//ワーカー
	private bool IsStopWalk_Cha01 = false;
	private bool IsStopWalk_Cha02 = false;
	private bool IsStopWalk_Cha03 = false;
	private bool IsStopWalk_Cha04 = false;
	private bool IsStopBack = false;
	
	//初期化
	public void Init(bool _isMan)
	{
		isMan = _isMan;
		anim = GetComponent<Animation>();
		anim.Play();	
	}
	
	//SE
	public void PlaySound()
	{
		if(!isMute) {
			GameProcess.PlaySound(SOUND_EFFECT.GAMEOVER, string.Empty);
		}
	}
	
	public void StopSound()
	{
		isMute = true;
	}
	
	//今から実行
	public void WalkCha_01()
	{
		// isMan swaps the first two characters: sprite 1 uses cha_01 and sprite 2 uses cha_06 when
		// true, and the reverse when false. WalkBack keeps the same pairing.
		string strFmtLeft = (isMan ? "cha_01_left_0{0}" : "cha_06_left_0{0}");
		string frontStr = (isMan ? "cha_01_front" : "cha_06_front");


		StartCoroutine(coWalkCha_01(SpriteCha01, strFmtLeft, frontStr));

	}//WalkCha_01
	
	//やめる
	public void StopCha_01()
	{
		IsStopWalk_Cha01 = true;
	}
	
	//Cha_01
	IEnumerator coWalkCha_01(UISprite cha, string strFmt, string frontStr)
	{
		int frame = 0;
		// Each step lasts one MOVE sound, so every footstep sound matches one frame change.
		float delay = GameProcess.GetEffectLength( SOUND_EFFECT.MOVE );

		// Waits one frame before the first step.
		yield return null;
	
		// The flag is only ever set to true. Once StopCha_01 has run, a later WalkCha_01 skips the
		// loop and just shows the front sprite.
		while(!IsStopWalk_Cha01)
		{
			// Incremented before use, so the frame indices run 1, 2, 3, 0, 1 and so on.
			frame++;
			
			//キャラ01のSE
			GameProcess.PlaySound( SOUND_EFFECT.MOVE, string.Empty );
			
			//sprite変わる
			cha.spriteName = string.Format(strFmt, frame % 4);
			// Resizes the sprite so each frame shows at its own pixel size.
			cha.MakePixelPerfect();
			
			yield return new WaitForSeconds(delay);
		}
		
		// Leaves the character facing front once stopped.
		cha.spriteName = frontStr;
	}//coWalkCha_01
	
	//今から実行
	public void WalkCha_02()
	{
		string strFmtRight = (isMan ? "cha_06_right_0{0}" : "cha_01_right_0{0}");
		string frontStr = (isMan ? "cha_06_front" : "cha_01_front");

		StartCoroutine(coWalkCha_02(SpriteCha02, strFmtRight, frontStr));

	}//WalkCha_02
	
	//やめる
	public void StopCha_02()
	{
		IsStopWalk_Cha02 = true;
	}
	
	//Cha_02
	IEnumerator coWalkCha_02(UISprite cha, string strFmt, string frontStr)
	{
		int frame = 0;
		float delay = GameProcess.GetEffectLength( SOUND_EFFECT.MOVE );
		yield return null;
		
		// Steps the same way as coWalkCha_01 but is controlled by IsStopWalk_Cha02.
		while(!IsStopWalk_Cha02)
		{
			frame++;
			
			//キャラ02のSE
			GameProcess.PlaySound( SOUND_EFFECT.MOVE, string.Empty );
			
			//sprite変わる
			cha.spriteName = string.Format(strFmt, frame % 4);
			cha.MakePixelPerfect();
			
			yield return new WaitForSeconds(delay);
		}
		
		cha.spriteName = frontStr;
	}//coWalkCha_02
	
	/////////////////////
	//今から実行
	public void WalkCha_03()
	{
		// Characters 3 and 4 use fixed sprite sets whatever isMan is.
		string strFmtLeft = "cha_08_left_0{0}";
		string frontStr = "cha_08_front";
	
		StartCoroutine(coWalkCha_03(SpriteCha03, strFmtLeft, frontStr));
	}//WalkCha_03
	
	//やめる
	public void StopCha_03()
	{
		IsStopWalk_Cha03 = true;
	}
	
	//Cha_03
	IEnumerator coWalkCha_03(UISprite cha, string strFmt, string frontStr)
	{
		int frame = 0;
		float delay = GameProcess.GetEffectLength( SOUND_EFFECT.MOVE );
		yield return null;
	
		// Steps the same way as coWalkCha_01 but is controlled by IsStopWalk_Cha03.
		while(!IsStopWalk_Cha03)
		{
			frame++;
			
			//キャラ03のSE
			GameProcess.PlaySound( SOUND_EFFECT.MOVE, string.Empty );
			
			//sprite変わる
			cha.spriteName = string.Format(strFmt, frame % 4);
			cha.MakePixelPerfect();
			
			yield return new WaitForSeconds(delay);
		}
		
		cha.spriteName = frontStr;
	}//coWalkCha_03
	
	/////////////////////
	//今から実行
	public void WalkCha_04()
	{
		string strFmtRight = "cha_02_right_0{0}";
		string frontStr = "cha_02_front";
	
		StartCoroutine(coWalkCha_04(SpriteCha04, strFmtRight, frontStr));
	}//WalkCha_04
	
	//やめる
	public void StopCha_04()
	{
		IsStopWalk_Cha04 = true;
	}
	
	//Cha_04
	IEnumerator coWalkCha_04(UISprite cha, string strFmt, string frontStr)
	{
		int frame = 0;
		float delay = GameProcess.GetEffectLength( SOUND_EFFECT.MOVE );

		yield return null;

		// Steps the same way as coWalkCha_01 but is controlled by IsStopWalk_Cha04.
		while(!IsStopWalk_Cha04)
		{
			frame++;
			
			//キャラ04のSE
			GameProcess.PlaySound( SOUND_EFFECT.MOVE, string.Empty );
			
			//sprite変わる
			cha.spriteName = string.Format(strFmt, frame % 4);
			cha.MakePixelPerfect();
			
			yield return new WaitForSeconds(delay);
		}
		
		cha.spriteName = frontStr;
		
	}//coWalkCha_04
	
	
	public void WalkBack()
	{
		//Cha_01
		string cha1BackFmt = isMan ? "cha_01_back_0{0}" : "cha_06_back_0{0}";
		//Cha_02
		string cha2BackFmt = isMan ? "cha_06_back_0{0}" : "cha_01_back_0{0}";
		
		//Cha_03
		string cha3BackFmt = "cha_08_back_0{0}";

		//Cha_04
		string cha4BackFmt = "cha_02_back_0{0}";

		StartCoroutine(coWalkBack(cha1BackFmt, cha2BackFmt, cha3BackFmt, cha4BackFmt));

	}//WalkBack
	
	public void StopBack()
	{
		IsStopBack = true;
	}
		
	//back
	IEnumerator coWalkBack(string	strFmt1, string strFmt2, string strFmt3, string strFmt4)
	{
		int frame = 0;
		float delay = GameProcess.GetEffectLength( SOUND_EFFECT.MOVE );
		yield return null;

		// All four characters step together on one timer with one sound per step. Unlike the
		// single walks, stopping leaves them on their last back frame rather than switching to a
		// front sprite.
		while(!IsStopBack)
		{
			frame++;
			
			//SE
			GameProcess.PlaySound( SOUND_EFFECT.MOVE, string.Empty );
			
			//sprite変わる
			SpriteCha01.spriteName = string.Format(strFmt1, frame % 4);
			SpriteCha02.spriteName = string.Format(strFmt2, frame % 4);
			SpriteCha03.spriteName = string.Format(strFmt3, frame % 4);
			SpriteCha04.spriteName = string.Format(strFmt4, frame % 4);
			SpriteCha01.MakePixelPerfect();
			SpriteCha02.MakePixelPerfect();
			SpriteCha03.MakePixelPerfect();
			SpriteCha04.MakePixelPerfect();
			yield return new WaitForSeconds(delay);
		}
	}//coWalkBack
	
}//クラス
