/*
 * Init starts the attached Animation; PlaySound plays the game-over effect until StopSound sets a
 * mute flag that nothing here clears.
 */
using UnityEngine;

public class Component_UI_LoseAnim : MonoBehaviour
{
	public UILabel TitleLabel;
	public UILabel MsgLabel;
	
	private Animation anim;
	private bool isMute;

	public void Init()
	{
		anim = GetComponent<Animation>();
		anim.Play();
    }

    //audio play
    public void PlaySound()
    {
        if (!isMute)
        {
            GameProcess.PlaySound(SOUND_EFFECT.GAMEOVER);
        }
    }

    public void StopSound()
    {
        isMute = true;
    }
}
