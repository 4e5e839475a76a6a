/*
 * Collapses and expands its own object vertically with a DOTween scale tween and swaps which of
 * its two buttons is visible. It also re-raises the static HCoursePlayer.OnSlideChanged event as a
 * UnityEvent for inspector wiring.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopoutPanel : MonoBehaviour
{
    [SerializeField] [Range(0.0f, 1.0f)]
    private float duration = 0.25f;

    [SerializeField]
    Button retractButton;
    [SerializeField]
    Button expandButton;

    public UnityEvent onSlideChange;

    public void Start()
    {
        HCoursePlayer.OnSlideChanged += SlideChange;
    }

    /// <summary>
    /// The event is static, so without this unsubscribe it would keep calling a destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        HCoursePlayer.OnSlideChanged -= SlideChange;
    }

    void SlideChange()
    {
        onSlideChange.Invoke();
    }

    public void Retract()
    {
        this.transform.DOScaleY(0, duration);
        retractButton.gameObject.SetActive(false);
        expandButton.gameObject.SetActive(true);
    }

    public void Expand()
    {
        this.transform.DOScaleY(1, duration);
        expandButton.gameObject.SetActive(false);
        retractButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Enabling always shows the panel expanded, and disabling retracts it.
    /// </summary>
    void OnEnable()
    {
        Expand();
    }

    void OnDisable()
    {
        Retract();
    }
}
