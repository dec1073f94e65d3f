/*
 * Animates the alpha of a tk2dBaseSprite and/or SpriteText on the same GameObject. Update runs
 * three phases, each behind its own flag: a looping fade, a one-shot fade and a hold. The looping
 * fade moves between fadeOutAmount and fadeInAmount and reverses every loopFadeDuration. The
 * one-shot fade goes from a start alpha to a target, and the hold keeps the target before fading
 * back. The FadeObject overloads arm these phases. All of Update waits while a delayStart is
 * counting down.
 */
using UnityEngine;
using System.Collections;

public class FadeScript : MonoBehaviour 
{
    public bool startFaded;
    public bool loopFade;
    public float loopFadeDuration = 5f;
    public float fadeOutAmount;
    public float fadeInAmount = 1f; // 1 is default alpha channel value, change this is you changed your alpha too!
    public float delayStart;
    
    /// <summary>
    /// When true, finishing a fade destroys only this component. When false, the fade moves on to
    /// the hold phase.
    /// </summary>
    public bool destroyInFadeObjectEnum = true;

    /// <summary>
    /// One timer is shared by the loop, fade and hold phases, so enabling loopFade together with a
    /// FadeObject call makes both phases advance and reset it.
    /// </summary>
    protected float fadeTimer = 0f;
    protected tk2dBaseSprite baseSprite;
    protected SpriteText baseText;
    protected bool isDelayed;
    protected bool isFadingIn;
    protected bool isFading;
    protected float fadeTime;
    protected float startOpacity;
    protected float endOpacity;
    protected float holdTime;
    protected float fadeOutTime;
    protected bool isHolding;

    public void Start()
    {
        // The delay only gates Update. Start still applies the startFaded alpha at once.
        if (delayStart != 0)
        {
            isDelayed = true;
            StartCoroutine (DelayStart (delayStart));
        }

        baseSprite = gameObject.GetComponent<tk2dBaseSprite>();
        if (baseSprite != null)
        {
            if (startFaded)
            {
                Color tempColor = baseSprite.color;
                tempColor.a = fadeOutAmount;
                baseSprite.color = tempColor;
                // Setting this makes loop mode begin by rising from fadeOutAmount.
                isFadingIn = true;
            }
        }

        baseText = gameObject.GetComponent<SpriteText>(); 
        if (baseText != null)
        {
            if (startFaded)
            {
                Color tempColor = baseText.Color;
                tempColor.a = fadeOutAmount;
                baseText.Color = tempColor;
                isFadingIn = true;
            }
        }
    }

    private IEnumerator DelayStart(float delayTime)
    {
        yield return new WaitForSeconds (delayTime);

        isDelayed = false;
    }
	
	public void Update() 
    {
        if (!isDelayed)
        {
            if (loopFade)
            {
                fadeTimer += Time.deltaTime;

                // At the end of each period the direction flips and the timer resets, and that
                // frame leaves the alpha unchanged.
                if (fadeTimer >= loopFadeDuration)
                {
                    isFadingIn = !isFadingIn;
                    fadeTimer = 0f;
                }
                else
                {
                    if (baseSprite != null)
                    {
                        Color tempColor = baseSprite.color;

                        if (isFadingIn)
                        {
                            // Example: with fadeOutAmount 0, fadeInAmount 1, a 5 s period and the
                            // timer at 2, alpha rises through 0.4. In the falling half it would be
                            // 0.6.
                            tempColor.a = fadeOutAmount + ((fadeInAmount - fadeOutAmount) * (fadeTimer / loopFadeDuration));
                        }
                        else
                        {
                            tempColor.a = fadeOutAmount + ((fadeInAmount - fadeOutAmount) * ((loopFadeDuration - fadeTimer) / loopFadeDuration));
                        }

                        baseSprite.color = tempColor;
                    }

                    if (baseText != null)
                    {
                        Color tempColor = baseText.Color;

                        if (isFadingIn)
                        {
                            tempColor.a = fadeOutAmount + ((fadeInAmount - fadeOutAmount) * (fadeTimer / loopFadeDuration));
                        }
                        else
                        {
                            tempColor.a = fadeOutAmount + ((fadeInAmount - fadeOutAmount) * ((loopFadeDuration - fadeTimer) / loopFadeDuration));
                        }

                        baseText.Color = tempColor;
                    }
                }
            }

            if (isFading) 
            {
                fadeTimer += Time.deltaTime;
                
                // Once the time is exceeded, the alpha snaps exactly to endOpacity rather than
                // stopping at the last interpolated value.
                if (fadeTimer > fadeTime) 
                {
                    isFading = false;
                    fadeTimer = 0f;

                    if (baseSprite != null)
                    {
                        Color tempColor = baseSprite.color;
                        tempColor.a = endOpacity;
                        
                        baseSprite.color = tempColor;
                    }

                    if (baseText != null)
                    {
                        Color tempColor = baseText.Color;
                        tempColor.a = endOpacity;
                        
                        baseText.Color = tempColor;
                    }

					if (destroyInFadeObjectEnum)
					{
						Destroy(this);
					}
					else
					{
						isHolding = true;
						// fadeTime now holds the hold length. fadeTimer has just been reset, so
						// the hold counts from zero.
						fadeTime = holdTime;
					}
                }
                else
                {
                    if (baseSprite != null)
                    {
                        Color tempColor = baseSprite.color;
                        tempColor.a = startOpacity + ((endOpacity - startOpacity) * (fadeTimer / fadeTime));
                        
                        baseSprite.color = tempColor;
                    }
                        
                        
                    if (baseText != null)
                    {
                        Color tempColor = baseText.Color;
                        tempColor.a = startOpacity + ((endOpacity - startOpacity) * (fadeTimer / fadeTime));
                        
                        baseText.Color = tempColor;
                    }
                        
                }
            }

			// Runs in the same frame the fade-in ends, so the hold starts counting at once.
			if (isHolding)
			{
				fadeTimer += Time.deltaTime;

				if (fadeTimer >= fadeTime)
				{
					isHolding = false;
					fadeTimer = 0f;
					fadeTime = fadeOutTime;

					// After the hold, start and end are swapped so the fade-out returns to the
					// original opacity. Forcing destroy ensures the component removes itself when
					// that fade ends.
					destroyInFadeObjectEnum = true;
					float tempFloat = startOpacity;
					startOpacity = endOpacity;
					endOpacity = tempFloat;

					isFading = true;
				}
			}
        }
    }

    public void FadeObject(float iOpacity, float iDuration)
    {
        // With iDuration 0, the next Update finishes the fade because any positive deltaTime
        // exceeds it, so the interpolation never divides by zero.
        fadeTime = iDuration;
        fadeTimer = 0f;

        // The components are looked up again here so the fade works even if this is called before
        // Start has cached them.
        if (baseSprite == null)
        {
            baseSprite = gameObject.GetComponent<tk2dBaseSprite>();
        }

        if (baseSprite != null)
        {
            startOpacity = baseSprite.color.a;
        }

        if (baseText == null)
        {
            baseText = gameObject.GetComponent<SpriteText>();
        }

        // When both a sprite and text are present, the text's alpha becomes the start opacity.
        if (baseText != null)
        {
            startOpacity = baseText.Color.a;
        }

        endOpacity = iOpacity;
        isFading = true;
    }

	/// <summary>
	/// Starts from iOriginalOpacity rather than the current alpha. Example: (0, 1, 0.5, 2, 0.5)
	/// fades from 0 to 1 in 0.5 s, holds for 2 s, fades back to 0 in 0.5 s and then destroys the
	/// component.
	/// </summary>
	public void FadeObject(float iOriginalOpacity, float iOpacity, float iInDuration, float iStayDuration, float iOutDuration)
	{
		destroyInFadeObjectEnum = false;
		fadeTime = iInDuration;
		holdTime = iStayDuration;
		fadeOutTime = iOutDuration;
		fadeTimer = 0f;
		startOpacity = iOriginalOpacity;
		endOpacity = iOpacity;
		
		if (baseSprite == null)
		{
			baseSprite = gameObject.GetComponent<tk2dBaseSprite>();
		}
		
		if (baseText == null)
		{
			baseText = gameObject.GetComponent<SpriteText>();
		}
		
		isFading = true;
	}

    /// <summary>
    /// Same sequence as above, always starting from alpha 0.
    /// </summary>
    public void FadeObject(float iOpacity, float iInDuration, float iStayDuration, float iOutDuration)
    {
		FadeObject(0f, iOpacity, iInDuration, iStayDuration, iOutDuration);
    }

    /// <summary>
    /// A null sprite is ignored.
    /// </summary>
    private void SetNewColor(tk2dBaseSprite iBaseSprite, Color iColor)
    {
        if (iBaseSprite != null)
            iBaseSprite.color = iColor;
    }

    private void SetNewColor(tk2dTextMesh iBaseText, Color iColor)
    {
        if (iBaseText != null)
        {
            iBaseText.color = iColor;
            iBaseText.Commit();
        }
    }
}
