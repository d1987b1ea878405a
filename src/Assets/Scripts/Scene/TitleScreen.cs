/*
 * Shows either the title screen or a series of help images, drawn in OnGUI and driven by keys read
 * in Update. viewedHelpPage is the shared state: -1 means the title screen, and any non-negative
 * value indexes helpImages. Escape quits from the title or returns from help to the title. Return
 * starts level 1 after resetting score, slow motion and pause, or advances one help page. H opens
 * help at page 0.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class TitleScreen : MonoBehaviour
{
	public Texture titleGraphic;
	public GUISkin scoreSkin;
	public GUISkin titleScreenSkin;
	public GUISkin creditsSkin;
	public Texture[] helpImages;
	int highScore;
	int viewedHelpPage = -1;
	public virtual void Start()
	{
		// GetInt returns 0 when no high score is stored, so the high-score box stays hidden until
		// one exists.
		highScore = PlayerPrefs.GetInt("HighScore");
		Screen.showCursor = true;
	}
	public virtual void Update()
	{
		if (Input.GetKeyDown("escape")) {
			if (viewedHelpPage < 0) {
				Application.Quit();
			} else {
				viewedHelpPage = -1;
			}
		}
		if (Input.GetKeyDown("return")) {
			if (viewedHelpPage < 0) {
				GameManager.Singleton().ResetScore();
				GameManager.Singleton().EndSlowMo();
				GameManager.Singleton().Unpause();
				Application.LoadLevel("level 1");
			} else {
				viewedHelpPage += 1;
			}
		}
		if (viewedHelpPage < 0 && Input.GetKeyDown("h")) {
			viewedHelpPage = 0;
		}
	}
	public virtual void OnGUI()
	{
		if (viewedHelpPage < 0) {
			RenderTitleScreen();
		} else {
			RenderHelp();
		}
	}
	public virtual void RenderTitleScreen()
	{
		GUI.skin = titleScreenSkin;
		float bottomRightMarginSpace = Screen.height;
		float imageHeight = titleGraphic.height;
		float imageWidth = titleGraphic.width;
		// This scales the graphic to fit the screen height but never enlarges it. For example, a
		// 1200-pixel-tall image on a 600-pixel screen gives a scale of 0.5, and the image is
		// anchored bottom-right.
		float zoomScale = bottomRightMarginSpace / imageHeight;
		zoomScale = Mathf.Min(1, zoomScale);
		float zoomImageXSize = imageWidth * zoomScale;
		float zoomImageYSize = imageHeight * zoomScale;
		GUI.DrawTexture(new Rect(Screen.width - zoomImageXSize, Screen.height - zoomImageYSize, zoomImageXSize, zoomImageYSize), titleGraphic, ScaleMode.ScaleToFit);
		if (highScore > 0) {
			GUI.skin = scoreSkin;
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "high score: " + highScore);
		}
		GUI.skin = creditsSkin;
		GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "game and art: Sam Rivera\nmusic: Alex Morgan, \"Artist of the Fortnight\" \ncomfortaa font: Lee Carter");
		GUILayout.Box("v1.0");
	}
	public virtual void RenderHelp()
	{
		if (viewedHelpPage < 0) {
			return;
		}
		// Return can push the index past the last image, and this check sends the view back to the
		// title screen.
		if (viewedHelpPage >= helpImages.Length) {
			viewedHelpPage = -1;
		} else {
			GUI.skin = titleScreenSkin;
			Texture image = helpImages[viewedHelpPage];
			Rect imageRect = new Rect(0, 0, Screen.width, Screen.height);
			if (image.width < Screen.width) {
				// Trims an equal margin from each side so the smaller image is centred.
				int marginX = (Screen.width - image.width) / 2;
				imageRect.xMin += marginX;
				imageRect.xMax -= marginX;
			}
			if (image.height < Screen.height) {
				int marginY = (Screen.height - image.height) / 2;
				imageRect.yMin += marginY;
				imageRect.yMax -= marginY;
			}
			GUI.DrawTexture(imageRect, image, ScaleMode.ScaleToFit);
		}
	}
	public virtual void Main()
	{
	}
}
