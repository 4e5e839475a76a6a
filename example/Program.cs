/*
 * Drives the built scenes from text commands. Main marks a headset from the arguments, has Scenes
 * register every scene, opens the start-up loader and passes each input line to Run until input
 * ends or a line reads quit. Run turns one command into Host's input state or a direct button
 * click, then advances one frame. Show prints every active root and its active descendants through
 * Describe.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR;

/// <summary>
/// The start: plays the engine's part. It registers the scenes, opens "Initialization" and runs
/// frames for the commands read one a line from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.headsetAttached = args.Contains("--headset");
        Scenes.Register();
        Host.LoadScene("Initialization");
        string line;
        // A null line means input has ended, so a piped script stops on its own.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
        }
    }

    /// <summary>Carries out one command, as a user's input over the frames it takes.</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces don't shift the words; a blank line gives
        // no words, no echo and no frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        Console.WriteLine("> " + line.Trim());
        // GameObject.Find matches only active objects, so a name under an inactive parent, such as
        // ClosePopup before the popup opens, ends in the Nothing here message.
        var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        switch (words[0])
        {
            // wait and show return before the single frame at the end of Run; every other handled
            // command ends with that frame.
            case "wait":
                Host.RunSeconds(Number(words[1]));
                return;
            case "show":
                Show();
                return;
            case "point" when words.Length == 1:
                Host.pointer = null;
                break;
            case "scroll":
                Host.scrollDelta = new Vector2(0, Number(words[1]));
                break;
            case "pinch":
                // Example: pinch 20 gives half 10, so the fingers sit at x 90 and 210 and each
                // moves 10 pixels outward, widening their gap by 20; a negative number brings them
                // together.
                float half = Number(words[1]) / 2;
                Host.touches = new[]
                {
                    new Touch { position = new Vector2(100 - half, 100), deltaPosition = new Vector2(-half, 0), phase = TouchPhase.Moved },
                    new Touch { position = new Vector2(200 + half, 100), deltaPosition = new Vector2(half, 0), phase = TouchPhase.Moved }
                };
                break;
            // Three frames in all: pressed at the start point, pressed after the move, then Run's
            // closing frame with the button released.
            case "drag":
                Host.mouseHeld = true;
                Host.RunFrame();
                Host.mousePosition += new Vector3(Number(words[1]), Number(words[2]), 0);
                Host.RunFrame();
                Host.mouseHeld = false;
                break;
            // A button that is not interactable, or whose object or component is inactive or
            // disabled, is reported instead of clicked.
            case "click" when target?.GetComponent<Button>() is Button button:
                if (!button.interactable || !button.isActiveAndEnabled)
                {
                    Console.WriteLine($"{button.name} is off");
                }
                else
                {
                    Host.Guard(button.onClick.Invoke);
                }
                break;
            case "slider" when target?.GetComponent<Slider>() is Slider slider:
                // Setting value makes the slider fire onValueChanged when the value changes, so
                // listeners such as a scrubber's respond as if dragged.
                Host.Guard(() => slider.value = Number(words[2]));
                break;
            case "point" when target:
                Host.pointer = target;
                break;
            case "select" when target:
                Host.pointer = target;
                Host.mouseDown = true;
                break;
            // Reached when the guarded case above failed: no name given, nothing active with that
            // name, or an object lacking the needed component.
            case "click":
            case "slider":
            case "point":
            case "select":
                Console.WriteLine($"Nothing here is named {(words.Length > 1 ? words[1] : "")}");
                return;
            default:
                Console.WriteLine($"Unknown command {words[0]}");
                return;
        }
        Host.RunFrame();
    }

    static float Number(string word)
    {
        // InvariantCulture keeps the dot as the decimal mark on any locale; a word that is not a
        // number throws.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>Prints the screen: one line for each active object that shows something.</summary>
    public static void Show()
    {
        Console.WriteLine($"Scene {UnityEngine.SceneManagement.SceneManager.GetActiveScene().name}, XR {(XRSettings.enabled ? "on" : "off")}, frame rate {Application.targetFrameRate}, event system {(EventSystem.current ? EventSystem.current.name : "none")}");
        foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
        {
            Show(root, "  ");
        }
    }

    static void Show(Transform transform, string indent)
    {
        // Children are walked even when this object prints nothing, so a bare container's contents
        // still appear one level deeper; an inactive child is skipped with its whole subtree.
        var parts = Describe(transform.gameObject).ToList();
        if (parts.Count > 0)
        {
            Console.WriteLine($"{indent}{transform.name}: {string.Join(", ", parts)}");
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                Show(transform.GetChild(i), indent + "  ");
            }
        }
    }

    static IEnumerable<string> Describe(GameObject go)
    {
        if (go.GetComponent<TMP_Text>() is TMP_Text text && text.enabled)
        {
            yield return $"\"{text.text}\"";
        }
        if (go.GetComponent<Button>() is Button button)
        {
            yield return $"button {(button.interactable ? "on" : "off")}";
        }
        if (go.GetComponent<Slider>() is Slider slider)
        {
            yield return $"slider {slider.value:0.00}";
        }
        if (go.GetComponent<Image>() is Image image)
        {
            yield return $"image {(image.overrideSprite ?? image.sprite)?.name ?? "none"}";
        }
        if (go.GetComponent<Camera>() is Camera camera && camera.enabled)
        {
            yield return $"camera fov {camera.fieldOfView:0.0} stereo {camera.stereoTargetEye}";
        }
        if (go.GetComponent<Canvas>() is Canvas canvas)
        {
            // The cast needs the canvas object's transform to be a RectTransform, as Scenes.Panel
            // makes it.
            var rect = (RectTransform)go.transform;
            var raycaster = go.GetComponent<OVRRaycaster>();
            yield return $"canvas {canvas.renderMode} at {rect.anchoredPosition3D} size {rect.sizeDelta}, raycaster {(raycaster && raycaster.enabled ? "on" : "off")}";
        }
        if (go.GetComponent<Renderer>() is Renderer renderer)
        {
            yield return $"material {string.Join(" ", renderer.materials.Select(m => m.name))}";
        }
        if (go.GetComponent<Animator>() is Animator animator)
        {
            yield return $"clip {animator.GetCurrentAnimatorClipInfo(0)[0].clip.name}, scrub {animator.GetFloat("scrub"):0.00}";
        }
        if (go.GetComponent<PlaySettings>() is PlaySettings play)
        {
            yield return $"mode {play.mode}";
        }
        if (go.GetComponent<PopoutPanel>() || go.GetComponent<RotationSystem>())
        {
            yield return $"position {go.transform.localPosition} rotation {go.transform.localEulerAngles} scale {go.transform.localScale}";
        }
    }
}
