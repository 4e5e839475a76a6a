/*
 * Shows and hides groups of popup panels and their title, instruction and image elements. Each
 * SetTitle, SetInstruction or SetImage call opens the panels and fills and shows its own kind of
 * element in every list entry. Closing hides the panels and all the elements. Every slide change
 * from HCoursePlayer fires onSlideChange.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour
{
    public List<GameObject> popupPanels;
    public List<TMP_Text> titles;
    public List<TMP_Text> instructions;
    public List<Image> images;
    [Space(5)]
    public UnityEvent onSlideChange;

    private void OnEnable()
    {
        // Subscribed only while enabled, so a disabled manager does not react to slide changes.
        HCoursePlayer.OnSlideChanged += PopupOff;
    }

    private void OnDisable()
    {
        HCoursePlayer.OnSlideChanged -= PopupOff;
    }

    private void PopupOff()
    {
        // Does not close the popup itself; whatever is wired to onSlideChange decides what
        // happens.
        onSlideChange.Invoke();
    }

    public void SetPopup(bool active)
    {
        foreach (var popup in popupPanels)
        {
            if (popup != null)
            {
                popup.SetActive(active);
            }
        }
        // Only closing hides the inner elements. Opening leaves them as they were, so each setter
        // shows just its own kind of element.
        if (!active)
        {
            foreach (var title in titles)
            {
                if (title != null)
                {
                    title.gameObject.SetActive(active);
                }
            }
            foreach (var instruction in instructions)
            {
                if (instruction != null)
                {
                    instruction.gameObject.SetActive(active);
                }
            }
            foreach (var image in images)
            {
                if (image != null)
                {
                    image.gameObject.SetActive(active);
                }
            }
        }
    }

    public void SetTitle(string value)
    {
        // Opens the panels first; null entries in each list are skipped.
        SetPopup(true);
        foreach(var title in titles)
        {
            if (title != null)
            {
                title.text = value;
                title.gameObject.SetActive(true);
            }
        }
    }

    public void SetInstruction(string value)
    {
        SetPopup(true);
        foreach (var instruction in instructions)
        {
            if (instruction != null)
            {
                instruction.text = value;
                instruction.gameObject.SetActive(true);
            }
        }
    }

    public void SetImage(Sprite sprite)
    {
        SetPopup(true);
        foreach (var image in images)
        {
            if (image != null)
            {
                image.overrideSprite = sprite;
                image.gameObject.SetActive(true);
            }
        }
    }
}
