/*
 * Drives the electron model's Animation. Start stops all clips, sets fire to play once and idle to
 * loop, then fades into idle. FadeInAnim cross-fades to any named clip and stops the others.
 */
using UnityEngine;

[System.Serializable]
public class ElectronAnimations : MonoBehaviour
{
    public GameObject electronModel;
    public string idleAnimName;
    public string fireAnimName;

    private Animation electronAnim;

    public virtual void Start()
    {
        electronAnim = electronModel.GetComponent(typeof(Animation)) as Animation;
        electronAnim.Stop();

        electronAnim[fireAnimName]. wrapMode = WrapMode.Once;
        electronAnim[idleAnimName]. wrapMode = WrapMode.Loop;

        electronAnim.CrossFade(idleAnimName);
	}

	public virtual void Update() {
	}

    public virtual void FadeInAnim(string aAnimName, float aFadeTime)
    {
        electronAnim.CrossFade(aAnimName, aFadeTime, PlayMode.StopAll);
    }
}
