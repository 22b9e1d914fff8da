/*
 * Plays short map effects for game commands. One kind slides this object between two map markers
 * with a TweenPosition while a coroutine cycles walking frames. The other stays in place and shows
 * a character, a speech balloon and an icon, with a sound. Both kinds end in Hide, which turns the
 * three sprites off after 0.5 seconds and then calls the callback saved by ShowEffect. ShowAlly is
 * a separate path: it spawns pooled child sprites at ally, target and enemy markers one after
 * another and calls its own callback directly. Awake must run first because it builds the pool and
 * stacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Component_Effect : MonoBehaviour {

	public enum Direction
	{
		left,
		right,
	}

	public delegate void OnFinishEvent();

	//------------------- 変数 ---------------------
	public UISprite Sprite;
	/// <summary>
	/// Shown by the stationary PlayAnim before the icon appears, and hidden again by Hide.
	/// </summary>
	public UISprite BulloonSprite;
	public UISprite IconSprite;
	/// <summary>
	/// Show moves this to the target marker so its localPosition can serve as the tween end point.
	/// </summary>
	public Transform GoalPos;
	/// <summary>
	/// Awake collects every UISprite under this. Index 0 is the target figure and the others are
	/// handed out to allies and enemies.
	/// </summary>
	public GameObject AllySpriteRoot = null;
	
	/// <summary>
	/// End position for the effect that Update plays when IsPlay is set.
	/// </summary>
	public Vector3 to;
	public bool IsPlay;
	/// <summary>
	/// Silences the sounds in PlayAnim(string...), PlayMoveAnim and coOpenBox, but not the spawn
	/// sounds in ShowAlly.
	/// </summary>
	public bool IsMute;

	TweenPosition		tp;
	TweenScale			ts;
	/// <summary>
	/// Only one is held at a time, so a new ShowEffect replaces a pending callback.
	/// </summary>
	OnFinishEvent 		callback;
	/// <summary>
	/// Fetched lazily on the first ShowEffect.
	/// </summary>
	GameSettingManager gsManager;
	List<UISprite> allyChaList;
	private Stack<UISprite> allyStack;
	private Stack<UISprite> enemyStack;
	private UISprite enemy;
	/// <summary>
	/// Tween time is distance / 200 * speed; for example, a distance of 400 at speed 1 gives 2
	/// seconds.
	/// </summary>
	private float duration;
	/// <summary>
	/// PlayMoveAnim keeps stepping frames while this is true. StopAnim clears it when the tween
	/// ends.
	/// </summary>
	private bool isMove;

	void Awake()
	{
		Sprite.gameObject.SetActive(false);
		BulloonSprite.gameObject.SetActive(false);
		IconSprite.gameObject.SetActive(false);

		/***********************************************/
		//
		// モブエフェクト用
		//
		/***********************************************/
		allyChaList = new List<UISprite>(AllySpriteRoot.GetComponentsInChildren<UISprite>());
		// GetComponentsInChildren without includeInactive skips children that are already
		// inactive, so pool sprites must be active when Awake runs. They are hidden only after
		// being collected.
		foreach (UISprite allySprite in allyChaList) {
			allySprite.gameObject.SetActive(false);
		}
		allyStack = new Stack<UISprite>();
		enemyStack = new Stack<UISprite>();
	}

	void Update() 
	{
		// Cleared before playing, so each time the flag is set one collect effect runs and logs
		// when it finishes.
		if(IsPlay){
			IsPlay = false;
			ShowEffect( GameEnum.CommandType.COLLECTE, new Vector3(0f, 0f, 0f),
							to,
							GetActor(GameEnum.CommandType.COLLECTE, true), ()=>{ Debug.Log("Effect OnFinish"); });
		}
	}

	/// <summary>
	/// With isSkip the callback runs at once and nothing is shown. Otherwise this object is placed
	/// on the source marker and GoalPos on the target, and their local positions are passed on.
	/// </summary>
	public void Show(GameEnum.CommandType action, Component_Map from, Component_Map to, bool isMan, bool isSkip, OnFinishEvent _callback)
	{
		if(isSkip){
			_callback();
		}else{
			transform.position = from.MarkBone.position;
			GoalPos.position = to.MarkBone.position;

			ShowEffect( action, 
							transform.localPosition ,
							GoalPos.localPosition,
							GetActor(action, isMan), _callback);
		}
	}

	/// <summary>
	/// Index 0 gets the target leader's figure. Indices from 1 go to allies, then to enemies, until
	/// the pool runs out. Example: with 5 sprites, 3 allies and 3 enemies, indices 1–3 go to
	/// allies, 4 goes to one enemy, and the other enemies are dropped.
	/// </summary>
	public void ShowAlly(Component_Map to, List<Component_Map> allyList, List<Component_Map> enemyList, bool isSkip,  OnFinishEvent _callback)
	{
		if (isSkip) {
			_callback();
			return;
		}

		// Emptied so that sprites pushed by an earlier call are not popped again.
		allyStack.Clear();
		enemyStack.Clear();

		if (to.School.Leader.Sex == TableEnum.SexType.Male) {
			allyChaList[0].spriteName = "cha_05_front";
		} else {
			allyChaList[0].spriteName = "cha_10_front";
		}
		enemy = allyChaList[0];

		int index = 1;
		if (allyList != null) {
			foreach(Component_Map c in allyList) {
				if(index >= allyChaList.Count) { break; }
				if (c.School.Leader.Sex == TableEnum.SexType.Male) {
					allyChaList[index].spriteName = "cha_12_front";
				} else {
					allyChaList[index].spriteName = "cha_14_front";
				}
				allyStack.Push(allyChaList[index]);
				index++;
			}
		}
		if (enemyList != null) {
			foreach(Component_Map c in enemyList) {
				if(index >= allyChaList.Count) { break; }
				if (c.School.Leader.Sex == TableEnum.SexType.Male) {
					allyChaList[index].spriteName = "cha_11_front";
				} else {
					allyChaList[index].spriteName = "cha_13_front";
				}
				enemyStack.Push(allyChaList[index]);
				index++;
			}
		}
		StartCoroutine(PlayAnim(to, allyList, enemyList, _callback));
	}

	/// <summary>
	/// Index 0 is skipped here because HideEnemy handles it. ShowAlly never hides its own sprites.
	/// </summary>
	public void HideAlly() 
	{
		for (int i=1; i<allyChaList.Count; i++) {
			if (allyChaList[i].gameObject.activeSelf) {
				allyChaList[i].gameObject.SetActive(false);
			}
		}
	}
	public void HideEnemy() 
	{
		if (allyChaList[0].gameObject.activeSelf) {
			allyChaList[0].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the sprite name prefix for a command, picked by sex where the command has two
	/// variants. A command with no case yields an empty prefix.
	/// </summary>
	string GetActor(GameEnum.CommandType action, bool isMan)
	{
		string actor = string.Empty;

		switch (action) {
		case GameEnum.CommandType.ATTACK:
		case GameEnum.CommandType.WIN:
			actor = isMan ? "cha_03" : "cha_07";
			break;
		case GameEnum.CommandType.ALLY:
		case GameEnum.CommandType.FIND:
		case GameEnum.CommandType.TRAIN:
		case GameEnum.CommandType.BREAK:
		case GameEnum.CommandType.ALLY_SUCCESS:
		case GameEnum.CommandType.ALLY_FAIL:
		case GameEnum.CommandType.BREAK_SUCCESS:
			actor = isMan ? "cha_01" : "cha_06";
			break;
		case GameEnum.CommandType.SUPPORT:
		case GameEnum.CommandType.COLLECTE:
			actor = "box_01";
			break;
		case GameEnum.CommandType.APPOINT:
		case GameEnum.CommandType.DISMISS:
		case GameEnum.CommandType.JOIN_SUCCESS:
		case GameEnum.CommandType.JOIN_FAIL:
			actor = isMan ? "cha_08" : "cha_02";
			break;
		case GameEnum.CommandType.BUILD:
			actor = "cha_04";
			break;
		case GameEnum.CommandType.RECRUIT:
			actor = "cha_09";
			break;
		case GameEnum.CommandType.PROTEST:
		case GameEnum.CommandType.LOSE:
		case GameEnum.CommandType.PROTEST_SUCCESS:
		case GameEnum.CommandType.PROTEST_FAIL:
			actor = isMan ? "cha_05" : "cha_10";
			break;
		}

		return actor;
	}

	/// <summary>
	/// Moving commands measure the distance and choose the left or right frames from the x order.
	/// When the distance is under 0.1, ATTACK, ALLY, FIND and BREAK finish at once, SUPPORT and
	/// COLLECTE open the box in place, and DISMISS and JOIN_* play the stationary animation
	/// instead. A command with no case here never calls the callback.
	/// </summary>
	void ShowEffect(GameEnum.CommandType action, Vector3 from, Vector3 to, string actor, OnFinishEvent _callback)
	{
		callback = _callback;
		float dist = 0;
		Direction dir = Direction.left;
		string spn = string.Empty;

		// アニメーション速度の設定
		if (gsManager == null) {
			gsManager = GameProcess.GetSettingManager();
		}
		// Clamped to at least 0.1. It multiplies every delay, so a larger rate plays the effect
		// more slowly.
		float speed = Mathf.Max(0.1f, gsManager.AnimSpeedRate);

		//enumによってエフェクト変更
		switch (action) {
		case GameEnum.CommandType.ATTACK:
			// 攻撃
			dist = Vector3.Distance(from, to);
			duration = Mathf.Abs(dist) / 200 * speed;
			dir = (from.x > to.x) ? Direction.left : Direction.right;
			if( Mathf.Abs(dist) < 0.1f){
				OnFinishCallback ();
			}else{
				tp = TweenPosition.Begin(gameObject, duration, to);
				tp.eventReceiver = gameObject;
				// NGUI calls the method of this name on eventReceiver when the tween ends, so
				// renaming StopAnim would silently stop the walk from ending.
				tp.callWhenFinished = "StopAnim"; // fin event
				// Direction formats as "left" or "right". For example, "cha_03" moving right gives
				// "cha_03_right_0{0}", and PlayMoveAnim fills in a frame number from 0 to 3.
				spn = actor + "_" + dir + "_0{0}";
				isMove = true;
				StartCoroutine(PlayMoveAnim(spn, speed));
			}
			break;
		case GameEnum.CommandType.ALLY:
		case GameEnum.CommandType.FIND:
		case GameEnum.CommandType.BREAK:
			dist = Vector3.Distance(from, to);
			duration = Mathf.Abs(dist) / 200 * speed;
			dir = (from.x > to.x) ? Direction.left : Direction.right;
			if(dist < 0.1f){
				OnFinishCallback ();
			}else{
				tp = TweenPosition.Begin(gameObject, duration, to);
				tp.eventReceiver = gameObject;
				tp.callWhenFinished = "StopAnim"; // fin event
				spn = actor + "_" + dir + "_0{0}";
				isMove = true;
				StartCoroutine(PlayMoveAnim(spn, speed));
			}
			break;
		case GameEnum.CommandType.ALLY_SUCCESS:
			spn = actor + "_front";
			StartCoroutine(PlayAnim(spn, "icon_ally", speed, SOUND_EFFECT.SUCCESS));
			break;
		case GameEnum.CommandType.ALLY_FAIL:
			spn = actor + "_front";
			StartCoroutine(PlayAnim(spn, "icon_fail", speed, SOUND_EFFECT.FAIL));
			break;
		case GameEnum.CommandType.BREAK_SUCCESS:
			spn = actor + "_front";
			StartCoroutine(PlayAnim(spn, "icon_break", speed, SOUND_EFFECT.LOSE));
			break;
		case GameEnum.CommandType.SUPPORT:
		case GameEnum.CommandType.COLLECTE:
			dist = Vector3.Distance(from, to);
			duration = Mathf.Abs(dist) / 200 * speed;
			if(dist < 0.1f){
				OpenBox();
			}else{
				tp = TweenPosition.Begin(gameObject, duration, to);
				tp.eventReceiver = gameObject;
				// The box shows its moving frame while travelling, and OpenBox swaps it to frame
				// 00 on arrival.
				tp.callWhenFinished = "OpenBox"; // fin event
				Sprite.spriteName = "box_01_move_01";
				Sprite.MakePixelPerfect ();
				Sprite.gameObject.SetActive(true);
			}
			break;
		case GameEnum.CommandType.APPOINT:
			spn = actor + "_front";
			StartCoroutine(PlayAnim(spn, "icon_appoint", speed, SOUND_EFFECT.APPOINT));
			break;
		case GameEnum.CommandType.DISMISS:
			dist = Vector3.Distance(from, to);
			duration = Mathf.Abs(dist) / 200 * speed;
			dir = (from.x > to.x) ? Direction.left : Direction.right;
			if(dist < 0.1f){
				spn = actor + "_front";
				StartCoroutine(PlayAnim(spn, "icon_dismiss", speed, SOUND_EFFECT.FAIL));
			}else{
				tp = TweenPosition.Begin(gameObject, duration, to);
				tp.eventReceiver = gameObject;
				tp.callWhenFinished = "StopAnim"; // fin event
				spn = actor + "_" + dir + "_0{0}";
				isMove = true;
				StartCoroutine(PlayMoveAnim(spn, speed));
			}
			break;
		case GameEnum.CommandType.BUILD:
			spn = actor + "_front";
			StartCoroutine(PlayAnim(spn, "icon_build", speed, SOUND_EFFECT.CRAFT));
			break;
		case GameEnum.CommandType.RECRUIT:
			spn = actor + "_front";
			StartCoroutine(PlayAnim(spn, "icon_hire", speed, SOUND_EFFECT.APPOINT));
			break;
		case GameEnum.CommandType.TRAIN:
			spn = actor + "_front";
			StartCoroutine(PlayAnim(spn, "icon_study", speed, SOUND_EFFECT.CLEAR));
			break;
		case GameEnum.CommandType.PROTEST:
		case GameEnum.CommandType.PROTEST_SUCCESS:
			spn = actor + "_front";
			StartCoroutine(PlayAnim(spn, "icon_protest", speed, SOUND_EFFECT.WIN));
			break;
		case GameEnum.CommandType.PROTEST_FAIL:
			spn = actor + "_front";
			StartCoroutine(PlayAnim(spn, "icon_fail", speed, SOUND_EFFECT.LOSE));
			break;
		case GameEnum.CommandType.WIN:
			spn = actor + "_front";
			StartCoroutine(PlayAnim(spn, "icon_attack", speed, SOUND_EFFECT.WIN));
			break;
		case GameEnum.CommandType.LOSE:
			spn = actor + "_front";
			StartCoroutine(PlayAnim(spn, "icon_defence", speed, SOUND_EFFECT.LOSE));
			break;
		case GameEnum.CommandType.JOIN_SUCCESS:
			dist = Vector3.Distance(from, to);
			duration = Mathf.Abs(dist) / 200 * speed;
			dir = (from.x > to.x) ? Direction.left : Direction.right;
			if(dist < 0.1f){
				spn = actor + "_front";
				StartCoroutine(PlayAnim(spn, "icon_join", speed, SOUND_EFFECT.SUCCESS));
			}else{
				tp = TweenPosition.Begin(gameObject, duration, to);
				tp.eventReceiver = gameObject;
				tp.callWhenFinished = "StopAnim"; // fin event
				spn = actor + "_" + dir + "_0{0}";
				isMove = true;
				StartCoroutine(PlayMoveAnim(spn, speed));
			}
			break;
		case GameEnum.CommandType.JOIN_FAIL:
			dist = Vector3.Distance(from, to);
			duration = Mathf.Abs(dist) / 200 * speed;
			dir = (from.x > to.x) ? Direction.left : Direction.right;
			if(dist < 0.1f){
				spn = actor + "_front";
				StartCoroutine(PlayAnim(spn, "icon_fail", speed, SOUND_EFFECT.FAIL));
			}else{
				tp = TweenPosition.Begin(gameObject, duration, to);
				tp.eventReceiver = gameObject;
				tp.callWhenFinished = "StopAnim"; // fin event
				spn = actor + "_" + dir + "_0{0}";
				isMove = true;
				StartCoroutine(PlayMoveAnim(spn, speed));
			}
			break;
		}
	}

	/// <summary>
	/// At speed 1 the character shows for 0.2 s, then the balloon for 0.2 s, then the icon for 0.2
	/// s, then the sound plays for its full length, and Hide adds 0.5 s. An empty icon skips the
	/// balloon and the icon.
	/// </summary>
	IEnumerator PlayAnim(string cha, string icon, float speed, SOUND_EFFECT sound)
	{
		BulloonSprite.gameObject.SetActive(false);
		IconSprite.gameObject.SetActive(false);

		Sprite.gameObject.SetActive(true);
		Sprite.spriteName = cha;
		Sprite.MakePixelPerfect ();

		yield return new WaitForSeconds(0.2f * speed);

		if(!icon.Equals(string.Empty)){
			BulloonSprite.gameObject.SetActive(true);
			yield return new WaitForSeconds (0.2f * speed);

			IconSprite.spriteName = icon;
			IconSprite.gameObject.SetActive (true);
			yield return new WaitForSeconds(0.2f * speed);
		}

		if(!IsMute){
			GameProcess.PlaySound(sound);
			yield return new WaitForSeconds(GameProcess.GetEffectLength (sound));
		}

		StartCoroutine(Hide()); 
	}

	IEnumerator PlayMoveAnim(string strFmt, float speed)
	{
		int index = 0;

		// AudioのLength取るAPIみたいなの出来たらいらないかも
		float audioLength = GameProcess.GetEffectLength (SOUND_EFFECT.MOVE);
		// The step delay is the larger of 0.1 * speed and the move sound's length, so each
		// footstep sound finishes before the next one starts.
		float delay = 0.1f * speed;
		if(audioLength > delay){
			// 音声の長さが上回ったらそちらを採用
			delay = audioLength;
		}

		Sprite.gameObject.SetActive(true);
		// isMove is checked only after each wait, so the walk stops up to one delay after the
		// tween ends. Since index starts at 1, the frames run 1, 2, 3, 0.
		while(isMove){		// step
			index++;
			if(!IsMute){
				GameProcess.PlaySound(SOUND_EFFECT.MOVE);
			}
			Sprite.spriteName = string.Format(strFmt, index % 4);
			Sprite.MakePixelPerfect ();
			yield return new WaitForSeconds(delay);
		}

		StartCoroutine(Hide());
	}

	/// <summary>
	/// Waits one frame, then spawns allies in list order, then the target at index 0, then enemies,
	/// each after a full spawn sound. The break stops placement once the stack is empty. The
	/// sprites stay visible after the callback until HideAlly or HideEnemy runs.
	/// </summary>
	IEnumerator PlayAnim(Component_Map to, List<Component_Map> allyList, List<Component_Map> enemyList, OnFinishEvent _callback)
	{
		yield return null;
		if (allyList != null) {
			foreach (Component_Map item in allyList) {
				if (allyStack.Count <= 0) { break; }
				UISprite sp = allyStack.Pop();
				sp.transform.position = item.MarkBone.position;
				sp.gameObject.SetActive(true);
				GameProcess.PlaySound(SOUND_EFFECT.SPAWN);
				yield return new WaitForSeconds(GameProcess.GetEffectLength(SOUND_EFFECT.SPAWN));
			}
		}
		enemy.transform.position = to.MarkBone.position;
		enemy.gameObject.SetActive(true);
		GameProcess.PlaySound(SOUND_EFFECT.SPAWN);
		yield return new WaitForSeconds(GameProcess.GetEffectLength(SOUND_EFFECT.SPAWN));
		if (enemyList != null) {
			foreach (Component_Map item in enemyList) {
				if (enemyStack.Count <= 0) { break; }
				UISprite sp = enemyStack.Pop();
				sp.transform.position = item.MarkBone.position;
				sp.gameObject.SetActive(true);
				GameProcess.PlaySound(SOUND_EFFECT.SPAWN);
				yield return new WaitForSeconds(GameProcess.GetEffectLength(SOUND_EFFECT.SPAWN));
			}
		}

		_callback();
	}

	/// <summary>
	/// Called by name from the walking tweens when they finish.
	/// </summary>
	void StopAnim()
	{
		isMove = false;
	}

	/// <summary>
	/// Shows Sprite with the given frame at its pixel-perfect size.
	/// </summary>
	void PlayScale(string spriteName)
	{
		Sprite.spriteName = spriteName;
		Sprite.MakePixelPerfect ();
		Sprite.gameObject.SetActive(true);
	}

	/// <summary>
	/// Goes through Hide, so it also calls the stored callback.
	/// </summary>
	void StopScale()
	{
		StartCoroutine(Hide());
	}

	/// <summary>
	/// Called by name when the box tween finishes, or directly when there is no distance to cover.
	/// </summary>
	void OpenBox()
	{
		Sprite.spriteName = "box_01_move_00";
		StartCoroutine(coOpenBox());
	}

	IEnumerator coOpenBox()
	{
		// When muted, Hide starts at once with no wait for the sound.
		if(!IsMute){
			GameProcess.PlaySound(SOUND_EFFECT.GET);
			yield return new WaitForSeconds(GameProcess.GetEffectLength (SOUND_EFFECT.GET));
		}

		StartCoroutine(Hide());

	}

	IEnumerator Hide()
	{
		// This fixed wait is not scaled by the animation speed.
		yield return new WaitForSeconds(0.5f);
		Sprite.gameObject.SetActive(false);
		BulloonSprite.gameObject.SetActive(false);
		IconSprite.gameObject.SetActive(false);

		OnFinishCallback ();
	}

	/// <summary>
	/// The callback is not cleared, so a second finish calls it again.
	/// </summary>
	void OnFinishCallback()
	{
		if(callback != null){
			callback();
		}

	}
}
