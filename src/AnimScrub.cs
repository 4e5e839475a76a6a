/*
 * Lets a UI slider drive one animation clip on an Animator. Scrub makes the clip's state play and
 * writes the value into the Animator's "scrub" float. Play starts a coroutine that moves the
 * slider forward each frame, and Pause stops it. Both also swap which of the play and pause
 * buttons is shown, and Play pauses every other AnimScrub in the scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AnimScrub : MonoBehaviour
{
    [Tooltip("\"scrub\" parameter required in Animator")]
    public Animator animator;
    [Tooltip("Motion Time parameter must be enabled on AnimatorState\nAnimatorState name must match animation clip name")]
    public AnimationClip animClip;
    [Space(5)]
    public Slider progressSlider;
    public Button playButton, pauseButton;

    private void OnEnable()
    {
        if(progressSlider != null)
        {
            progressSlider.value = 0;
        }
        if(playButton != null)
        {
            playButton.gameObject.SetActive(true);
        }
        if (pauseButton != null)
        {
            pauseButton.gameObject.SetActive(false);
        }
    }

    public void Play()
    {
        // A slider already at its end restarts from zero; otherwise the coroutine's loop condition
        // would fail at once and nothing would play.
        if (progressSlider.normalizedValue >= 1)
        {
            progressSlider.value = 0;
        }

        // Started by name so that Pause can stop it with StopCoroutine and the same string.
        StartCoroutine("StartPlay");

        if (playButton != null)
        {
            playButton.gameObject.SetActive(false);
        }
        if (pauseButton != null)
        {
            pauseButton.gameObject.SetActive(true);
        }

        //Pause other animations by button simulation;
        AnimScrub[] _scrubs = FindObjectsOfType<AnimScrub>();
        for(int i = 0; i < _scrubs.Length; i++)
        {
            if(_scrubs[i] != this)
            {
                _scrubs[i].Pause();
            }
        }

    }

    public void Pause()
    {
        StopCoroutine("StartPlay");

        if (playButton != null)
        {
            playButton.gameObject.SetActive(true);
        }
        if (pauseButton != null)
        {
            pauseButton.gameObject.SetActive(false);
        }
    }

    public void Scrub(float value)
    {
        if(animator.GetCurrentAnimatorClipInfo(0)[0].clip.name != animClip.name)
        {
            animator.Play(animClip.name);
        }
        animator.SetFloat("scrub", value);
    }

    IEnumerator StartPlay()
    {
        while (progressSlider.normalizedValue < 1)
        {
            // With a slider range of 0 to 1 and a 2 s clip at 60 fps, each frame adds about
            // 0.0083, so the end is reached after about 2 s.
            progressSlider.value += Time.deltaTime / animClip.length;
            yield return null;
            if(progressSlider.normalizedValue >= 1)
            {
                // A looping clip jumps back to zero so the while condition stays true; a
                // non-looping clip leaves the slider at its end and the coroutine finishes.
                if(animClip.isLooping)
                {
                    progressSlider.value = 0;
                }
            }
        }
    }

    public void SetAnimator(Animator anim)
    {
        animator = anim;
    }

    public void SetAnimClip(AnimationClip clip)
    {
        animClip = clip;
    }
}
