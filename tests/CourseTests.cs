/*
 * Drives the Course scene with text commands such as "click Next", "select Wheel" and "point
 * Engine". It then checks slides, objectives, labels, popups and the drawer by reading object
 * activity, component fields, TMP text and the captured console output. Objects are found by name
 * through GameObject.Find, which sees only objects active in the hierarchy, so Active also tells
 * whether something is visible, and Get on a hidden object throws. Where a step may hide an object
 * the test must still read, the test keeps it in a variable first or reaches it through the
 * player's slide list.
 */
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

public class CourseTests : Play
{
    /// <summary>
    /// Name of the first material on the object's Renderer. The object must be active, since Find
    /// gives null otherwise and the GetComponent call on that null throws.
    /// </summary>
    static string Material(string name) { return Get<Renderer>(name).materials[0].name; }

    [Fact]
    public void CourseNavigation()
    {
        Open("Course");
        // Slide 1 shows Engine and Wheel but not Seat, and opening the scene sends exactly one
        // analytics event; Single throws if none or more were sent.
        Assert.True(Active("Engine") && Active("Wheel") && !Active("Seat"));
        Assert.Equal("StartReport", AnalyticsEvent.sent.Single().name);

        Run("click Next");
        Assert.True(Active("Seat") && Active("Hint"));
        // Slide 2 moves Models to (0, 0.5, 0), matched through Vector3.ToString's two decimals,
        // and turns it 45 degrees about Y, compared to three decimal places.
        Assert.Equal("(0.00, 0.50, 0.00)", Get("Models").transform.localPosition.ToString());
        Assert.Equal(45, Get("Models").transform.localEulerAngles.y, 3);
        Assert.Equal("Red", Material("Wheel"));
        Assert.True(Get<Collider>("Wheel").enabled);

        Run("click Next");
        Assert.True(Active("Frame") && !Active("Wheel") && !Active("Hint"));
        Assert.Equal(1.5f, Get("Models").transform.localScale.x);
        Assert.Equal("Blue", Material("Frame"));
        Assert.Equal("EndReport", AnalyticsEvent.sent.Last().name);
        // The warning prints Seat through Object.ToString, which gives the name and then the full
        // type name in brackets.
        Assert.Contains("Please check that Seat (UnityEngine.GameObject) is on the Model Layer", output.ToString());

        // Stepping past the last slide keeps the zero-based index at 2, the third slide, and
        // prints a warning instead.
        Get<HCoursePlayer>("Course").IncrementSlide();
        Assert.Equal(2, Get<HCoursePlayer>("Course").GetCurrentSlideIndex());
        Assert.Contains("No Slide Found", output.ToString());
    }

    [Fact]
    public void CourseTexts()
    {
        Open("Course");
        Assert.Equal("Engine Tour", Text("CourseTitle"));
        Assert.Equal("Overview", Text("StepTitle"));
        Run("click Next");
        Assert.Equal("The wheel", Text("StepTitle"));
        Assert.Equal("Find the front wheel and the seat.", Text("StepInstructions"));
    }

    [Fact]
    public void StepNavigationButtons()
    {
        Open("Course");
        // Back starts disabled on slide 1. Progress shows the one-based slide number in bold rich
        // text, out of three slides.
        Assert.True(!Get<Button>("Back").interactable && Get<Button>("Next").interactable);
        Run("click Next");
        Assert.Equal("<b>2</b> of 3", Text("Progress"));
        Assert.True(Get<Button>("Back").interactable && Get<Button>("Next").interactable);
        Run("click Next");
        // Next is disabled on the last slide; Restart returns to slide 1 and disables Back again.
        Assert.False(Get<Button>("Next").interactable);
        Run("click Back");
        Assert.Equal("<b>2</b> of 3", Text("Progress"));
        Run("click Restart");
        Assert.Equal("<b>1</b> of 3", Text("Progress"));
        Assert.False(Get<Button>("Back").interactable);
    }

    /// <summary>
    /// Reads a row by child index, which also reaches hidden rows that Find would miss. Within a
    /// row, child 0 is the title, 1 the description and 2 the tick image.
    /// </summary>
    static Transform Row(int index) { return Get("Objectives").transform.GetChild(index); }

    [Fact]
    public void StepObjectives()
    {
        Open("Course");
        // Kept from slide 1 so its components can still be read after Next.
        var engine = Get("Engine");
        Run("click Next");
        Assert.Equal("Find the wheel", Row(0).GetChild(0).GetComponent<TMP_Text>().text);
        Assert.Equal("Click the wheel", Row(0).GetChild(1).GetComponent<TMP_Text>().text);
        Assert.False(engine.GetComponent<Collider>().enabled || engine.GetComponent<SelectableMesh>().enabled);
        Run("select Wheel");
        // Selecting the wheel ticks only its row, row 3 keeps no override sprite, and a chime
        // sound is printed at (1, 1, 1).
        Assert.Equal("Tick", Row(0).GetChild(2).GetComponent<Image>().overrideSprite.name);
        Assert.Null(Row(2).GetChild(2).GetComponent<Image>().overrideSprite);
        Assert.Contains("Sound: Chime at (1.00, 1.00, 1.00)", output.ToString());
        Assert.True(Get<TMP_Text>("Objectives").enabled);
    }

    [Fact]
    public void StepObjectives_HiddenMissingTargetAndNone()
    {
        Open("Course");
        // Edits the live slide list before leaving slide 1: slides[2], the third slide, loses its
        // objectives and gains a label on the second action target of slides[1].
        var slides = Get<HCoursePlayer>("Course").slides;
        slides[2].objectives.Clear();
        slides[2].labels.Add(new CourseLabel { target = slides[1].objectives[1].actionTarget, text = "Frame" });
        Run("click Next");
        // On slide 2 the second row is hidden while the third still shows its text; the printed
        // message counts slides and objectives from 1.
        Assert.True(Row(0).gameObject.activeSelf && !Row(1).gameObject.activeSelf && Row(2).gameObject.activeSelf);
        Assert.Equal("Read the manual", Row(2).GetChild(0).GetComponent<TMP_Text>().text);
        Assert.Contains("Missing action target for selectable on slide 2 objective 3", output.ToString());
        // Frame is hidden, yet slide 2's second action target, reached through the slide list
        // rather than by name, has its SelectableMesh enabled.
        Assert.True(Get("Frame") == null && Get<HCoursePlayer>("Course").slides[1].objectives[1].actionTarget.GetComponent<SelectableMesh>().enabled);
        Run("click Next");
        // With no objectives on slide 3, the Objectives text is disabled and no active row has an
        // Image, because the one-argument GetComponentsInChildren skips inactive objects.
        // Selecting Frame then plays no chime.
        Assert.False(Get<TMP_Text>("Objectives").enabled);
        Assert.Empty(Get("Objectives").GetComponentsInChildren<Image>());
        Run("select Frame");
        Assert.DoesNotContain("Chime", output.ToString());
    }

    [Fact]
    public void Labels()
    {
        Open("Course");
        var engine = Get("Engine");
        // Pointing shows the label text and swaps in the Highlight material; "point" with no name
        // ends it, hiding the tag and restoring the material.
        Run("point Engine");
        Assert.Equal("Engine block", Text("LabelTag"));
        Assert.Equal("Highlight", Material("Engine"));
        Run("point");
        Assert.False(Active("LabelTag"));
        Assert.Equal("Steel", Material("Engine"));

        Run("click Next", "point Wheel");
        Assert.Equal("Front wheel", Text("LabelTag"));
        Assert.Equal("Highlight", Material("Wheel"));
        Run("point");
        // On slide 2 the wheel returns to Red, the material that slide gave it. The Engine kept
        // from slide 1 has its Label and MaterialSwitch disabled.
        Assert.Equal("Red", Material("Wheel"));
        Assert.False(engine.GetComponent<Label>().enabled || engine.GetComponent<MaterialSwitch>().enabled);
    }

    [Fact]
    public void Labels_TargetWithoutColliderGetsOne()
    {
        Open("Course");
        Run("click Next");
        // Seat, a label target, has an enabled MeshCollider on slide 2, and pointing at it shows
        // its label.
        Assert.True(Get<MeshCollider>("Seat").enabled);
        Run("point Seat");
        Assert.Equal("Seat", Text("LabelTag"));
    }

    [Fact]
    public void Popups()
    {
        Open("Course");
        Assert.Equal("Welcome to the engine tour", Text("PopupTitle"));
        Run("click ClosePopup");
        // Closing hides the popup and its title; each Show button then shows only its own part.
        Assert.False(Active("Popup") || Active("PopupTitle"));
        Run("click ShowInstruction");
        Assert.Equal("Switch the engine off before you touch it", Text("PopupInstruction"));
        Assert.False(Active("PopupTitle") || Active("PopupImage"));
        Run("click ShowImage");
        Assert.Equal("Diagram", Get<Image>("PopupImage").overrideSprite.name);
        Run("click Next");
        Assert.False(Active("Popup"));
    }

    [Fact]
    public void PopoutPanel()
    {
        Open("Course");
        var drawer = Get("Drawer").transform;
        Run("click Retract");
        Assert.True(Active("Expand") && !Active("Retract"));
        Run("wait 0.1");
        // Retracting scales y down to 0 over about 0.3 s: it is partway at 0.1 s and exactly 0 by
        // 0.3 s. The next slide expands it back to 1 within 0.3 s.
        Assert.InRange(drawer.localScale.y, 0.2f, 0.8f);
        Run("wait 0.2");
        Assert.Equal(0, drawer.localScale.y);
        Run("click Next", "wait 0.3");
        Assert.Equal(1, drawer.localScale.y);
        Assert.True(Active("Retract") && !Active("Expand"));

        bool oldDrawerCalled = false;
        // The listener goes on the first scene's drawer; after the course is reopened from the
        // menu, Next must not reach that old panel.
        Get<PopoutPanel>("Drawer").onSlideChange.AddListener(() => oldDrawerCalled = true);
        Run("click Menu", "click Direct", "wait 0.1", "click Next");
        Assert.False(oldDrawerCalled);
    }
}
