/*
 * Fades the alpha of one attached renderer's color toward a target over a set time, easing each
 * frame with smoothstep, and switches the renderer and an optional collider at either end. Callers
 * start a fade with FadeIn, FadeOut or FadeToAlpha, which record the starting color and arm
 * Update. Update advances the blend, and when time is up it either hides everything or enables the
 * collider. ShowInstantly and HideInstantly jump straight to an end state and cancel any running
 * fade. Color reads and writes go through one pair of helpers that pick the first assigned
 * renderer.
 */
using UnityEngine;

public class FadeMeshFX : MonoBehaviour {

	/// <summary>
	/// Shader property read and written on mesh and line materials; sprites and text meshes use
	/// their own color instead.
	/// </summary>
	public string shaderColorName = "_Color";

	public MeshRenderer   thisMeshRenderer;
	public LineRenderer   thisLineRenderer;
	public SpriteRenderer thisSpriteRenderer;
	public TextMesh       thisTextMesh;
	public Collider       thisCollider;
	/// <summary>
	/// When true, colors go to the shared material, so every renderer using it fades together;
	/// otherwise .material gives this renderer its own instance.
	/// </summary>
	public bool           sharedMaterial;
	
	/// <summary>
	/// Captured when a fade starts; its RGB is reused every frame so only alpha changes.
	/// </summary>
	public Color currentColor;
	
	float beginAlphaColor,targetAlphaColor,alphaColor,timer,duration;
	bool fade;

    enum FADE_TYPE
    {
        IN,
        OUT,
        GENERIC
    }

    /// <summary>
    /// FadeIn and FadeOut set this so Update knows which end state to force; FadeToAlpha resets it
    /// to GENERIC, and so does Update after acting on it.
    /// </summary>
    FADE_TYPE fadeType = FADE_TYPE.GENERIC;

	public float FadeOut(float _duration)
	{
        FadeToAlpha (_duration, 0);
        fadeType = FADE_TYPE.OUT;
        return _duration;
	}
	public float FadeIn(float _duration)
	{
		FadeToAlpha (_duration, 1);
        fadeType = FADE_TYPE.IN;
		return _duration;
	}
	/// <summary>
	/// Returns the duration so a caller can wait that long. The renderer is switched on at once,
	/// but the collider is left alone until the fade ends.
	/// </summary>
	public float FadeToAlpha(float _duration, float targetAlpha)
	{
		fade = false;
		fadeType = FADE_TYPE.GENERIC;
		timer = 0;
		currentColor = GetCurrentColor();
		beginAlphaColor = currentColor.a;
		targetAlphaColor = targetAlpha;
		EnabledRenderer (true);
		duration = _duration;
		fade = true;

		return _duration;
	}
	public void HideInstantly()
	{
		fade = false;
		EnabledRenderer (false);
		currentColor = GetCurrentColor();
		SetCurrentColor(new Color(currentColor.r, currentColor.g, currentColor.b, 0));

		if(thisCollider != null)
			thisCollider.enabled = false;
	}
	public void ShowInstantly()
	{
		ShowInstantly (1);
	}
	public void ShowInstantly(float targetAlpha)
	{
		fade = false;
		currentColor = GetCurrentColor();
		SetCurrentColor(new Color(currentColor.r, currentColor.g, currentColor.b, targetAlpha));
		EnabledRenderer (true);
		
		if(thisCollider != null)
			thisCollider.enabled = true;
	}

	/// <summary>
	/// When a mesh or line renderer is assigned, only that one is switched because those branches
	/// return; the sprite and text mesh branches both run if both are set. The text mesh path
	/// expects a MeshRenderer on the same object.
	/// </summary>
	void EnabledRenderer (bool enabled)
	{
		if(thisMeshRenderer !=  null)
		{
			thisMeshRenderer.enabled = enabled;
			return;
		}
		if(thisLineRenderer !=  null)
		{
			thisLineRenderer.enabled = enabled;
			return;
		}
		if(thisSpriteRenderer !=  null) {
			thisSpriteRenderer.enabled = enabled;
		}
		if(thisTextMesh !=  null) {
			thisTextMesh.GetComponent<MeshRenderer>().enabled = enabled ;
		}

	}
	/// <summary>
	/// Same precedence as the setter: mesh, line, sprite, then text mesh; white when none is
	/// assigned.
	/// </summary>
	Color GetCurrentColor()
	{
		if(thisMeshRenderer !=  null) {
			if(sharedMaterial)
				return thisMeshRenderer.sharedMaterial.GetColor(shaderColorName);
			else
				return thisMeshRenderer.material.GetColor(shaderColorName);
		}
		if(thisLineRenderer !=  null) {
			if(sharedMaterial)
				return thisLineRenderer.sharedMaterial.GetColor(shaderColorName);
			else
				return thisLineRenderer.material.GetColor(shaderColorName);
		}
		if(thisSpriteRenderer !=  null) {
			return thisSpriteRenderer.color;
		}
		if(thisTextMesh !=  null) {
			return thisTextMesh.color;
		}
		return Color.white;
	}
	void SetCurrentColor(Color color)
	{
		if(thisMeshRenderer !=  null)
		{
			if(sharedMaterial)
				thisMeshRenderer.sharedMaterial.SetColor (shaderColorName, color);
			else
				thisMeshRenderer.material.SetColor(shaderColorName, color);
			return;
		}
		if(thisLineRenderer !=  null)
		{
			if(sharedMaterial)
				thisLineRenderer.sharedMaterial.SetColor (shaderColorName, color);
			else
				thisLineRenderer.material.SetColor(shaderColorName, color);
			return;
		}
		if(thisSpriteRenderer !=  null) {
			thisSpriteRenderer.color = color;
		}
		if(thisTextMesh !=  null) {
			thisTextMesh.color = color;
		}
	}
	void Update()
	{
		if(fade)
		{
			timer += Time.deltaTime;
			// SmoothStep clamps the fraction to 0..1, so a zero duration reaches the target on the
			// first frame. Fading 0 to 1 over 2 s gives t = 0.25 at 0.5 s and alpha 3t²−2t³ ≈
			// 0.16.
			alphaColor = Mathf.SmoothStep(beginAlphaColor, targetAlphaColor, timer / duration);
			SetCurrentColor(new Color(currentColor.r, currentColor.g, currentColor.b, alphaColor));
			if(timer >= duration)
			{
				fade = false;

                switch(fadeType)
                {
                    case FADE_TYPE.IN:
                        // Forces alpha to exactly 1 and enables the collider.
                        ShowInstantly();
                        fadeType = FADE_TYPE.GENERIC;
                        break;

                    case FADE_TYPE.OUT:
                        // Ensures the hide branch below runs even if the last blended value was
                        // not quite zero.
                        alphaColor = 0;
                        fadeType = FADE_TYPE.GENERIC;
                        break;
                }


				// Any fade ending below 0.001, such as FadeToAlpha(d, 0), disables renderer and
				// collider; a higher end leaves the renderer on and enables the collider.
				if(alphaColor < 0.001f)
				{
					HideInstantly();
					return;
				}

				if(thisCollider != null)
					thisCollider.enabled = true;
			}
		}
	}

}
