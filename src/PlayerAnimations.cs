/*
 * Plays the player model's clips from two public flags. Jump charging takes priority, then moving
 * plays run, and stopping during a run fades to idle. FadeInAnim clears both flags and cross-fades
 * to a named clip, stopping the others.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAnimations : MonoBehaviour
{
    public GameObject playerModel;
    public string runAnimName;
    public string idleAnimName;
    public string jumpChargeAnimName;
    public string jumpAnimName =null;

    public bool  isJumpCharging ;
    public bool  isMoving;

    private Animation playerAnim;

    public virtual void Start()
    {
        playerAnim = playerModel.GetComponent(typeof(Animation)) as Animation;
        playerAnim.Stop();

        playerAnim[runAnimName]. wrapMode = WrapMode.Loop;
        playerAnim[idleAnimName]. wrapMode = WrapMode.Loop;
        playerAnim[jumpChargeAnimName]. wrapMode = WrapMode.Loop;
        // ClampForever holds the jump's last frame until another clip replaces it.
        playerAnim[jumpAnimName]. wrapMode = WrapMode.ClampForever;
    }

    public virtual void  Update()
    {
        if (isJumpCharging)
        {
            if( ! playerAnim.IsPlaying(jumpChargeAnimName) )
                playerAnim.Play(jumpChargeAnimName);
        }
        else
        {
            if(isMoving)
            {
                if( ! playerAnim.IsPlaying(runAnimName) )
                    playerAnim.CrossFade(runAnimName);
            }
            else
            {
                // Idle fades in only when leaving the run clip. A clip started by FadeInAnim, such
                // as the jump, therefore keeps playing while both flags stay false.
                if(playerAnim.IsPlaying(runAnimName))
                {
                    playerAnim.CrossFade(idleAnimName, 0.1f);
                }
            }
        }
    }

    public virtual void  FadeInAnim(string aAnimName, float aFadeTime)
    {
        isMoving = false;
        isJumpCharging = false;
        playerAnim.CrossFade(aAnimName,aFadeTime, PlayMode.StopAll);
    }
}
