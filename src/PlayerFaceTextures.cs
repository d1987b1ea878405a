/*
 * Holds face textures and sets faceMaterial's main texture to whichever texture SetFace receives.
 */
using UnityEngine;

public class PlayerFaceTextures : MonoBehaviour {
	public Material faceMaterial;
	public Texture defaultFace;
	public Texture joyFace;
	public Texture painFace;
	public Texture deadFace;
	public virtual void SetFace ( Texture aTexture  ){
		faceMaterial.mainTexture = aTexture;
	}
	
	
}
