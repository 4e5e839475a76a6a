/*
 * Runs the Initialization and Menu scenes to check startup content download, course loading from
 * the menu, play settings kept across loads, the VR launch button and the version label. Time
 * moves through Host.RunSeconds, "wait" commands and Until, which runs up to 60 frames per second
 * given and stops as soon as its condition holds.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using Xunit;

public class StartupTests : Play
{
    [Fact]
    public void StartupLoader()
    {
        Open("Initialization");
        Host.RunSeconds(1.1f);
        var slider = Get<Slider>("Progress");
        // After 1.1 s the download is partway, shown as a percentage and megabytes out of 4; 0.1 s
        // later the slider must have grown.
        float first = slider.value;
        Assert.Matches(@"^\d+% \d+/4 MB$", Text("Feedback"));
        Host.RunSeconds(0.1f);
        Assert.True(slider.value > first);
        Assert.True(Until(() => Scene() == "Menu", 1));
        Assert.Matches(@"Checking for updates\s+Starting update\s+(\d+% .*\s+)+Update complete", output.ToString());
    }

    [Fact]
    public void StartupLoader_CachedAndFailedContent()
    {
        Open("Initialization");
        // The first pass fills the cache, and the second must find it and reach Menu within 2 s.
        // The log has carriage returns removed so that either newline style matches.
        Until(() => Scene() == "Menu", 3);
        Open("Initialization");
        Assert.True(Until(() => Scene() == "Menu", 2));
        Assert.Contains("Checking for updates\nContent already downloaded\n", output.ToString().Replace("\r", ""));

        // A Boot scene asks for a catalog entry whose download fails. The feedback names that
        // entry, the spinner hides, and a second later the scene is still Boot.
        Host.RegisterScene("Boot", () => Scenes.Initialization("Lost"));
        Addressables.AddToCatalog("Lost", "Nowhere", 8 * Scenes.MB);
        Open("Boot");
        Host.RunSeconds(1.2f);
        Assert.Equal("Failed download Lost", Text("Feedback"));
        Assert.False(Active("Spinner"));
        Run("wait 1");
        Assert.Equal("Boot", Scene());
    }

    [Fact]
    public void CourseChoiceAndLoading()
    {
        Open("Menu");
        Run("click Course", "wait 1");
        Assert.False(Active("LoadLabel"));
        Assert.Matches(@"^\d+% \(\d+/40 MB\)$", Text("LoadText"));
        Assert.InRange(Get<Slider>("LoadProgress").value, 0.1f, 0.9f);
        Assert.True(Until(() => Text("LoadText") == "Download Complete", 3));
        Assert.True(Until(() => Scene() == "Course", 1));
    }

    [Fact]
    public void SceneLoader_CancelDirectAndAddressableLoads()
    {
        Open("Menu");
        // Cancelling mid-download clears the slider and text and shows LoadLabel again; the extra
        // second confirms nothing resumes or loads.
        Run("click Course", "wait 0.5", "click Cancel");
        Assert.Equal(0, Get<Slider>("LoadProgress").value);
        Assert.Equal("", Text("LoadText"));
        Assert.True(Active("LoadLabel"));
        Run("wait 1");
        Assert.Equal("", Text("LoadText"));
        Assert.Equal("Menu", Scene());

        Run("click Open");
        Assert.True(Until(() => Scene() == "Course", 4));
        Open("Menu");
        Run("click Direct", "wait 0.1");
        Assert.Equal("Course", Scene());
    }

    [Fact]
    public void PlayModeSurvivesLoadsAndIsReplaced()
    {
        Course("VR");
        Assert.Equal(PlaySettings.Mode.VR, Object.FindObjectOfType<PlaySettings>().mode);
        Run("click Menu", "wait 0.1");
        // After the return to the menu exactly one active PlaySettings is left, and its mode is
        // Desktop.
        Assert.Single(Object.FindObjectsOfType<PlaySettings>());
        Assert.Equal(PlaySettings.Mode.Desktop, Object.FindObjectOfType<PlaySettings>().mode);
        Run("click Mobile");
        Assert.Equal(PlaySettings.Mode.Mobile, Object.FindObjectOfType<PlaySettings>().mode);
    }

    [Fact]
    public void LaunchVrButtonNeedsARunningHeadset()
    {
        Open("Menu");
        Run("wait 0.1");
        Assert.False(Get<Button>("LaunchVR").interactable);
        Host.headsetAttached = true;
        Open("Menu");
        Run("wait 0.1");
        Assert.True(Get<Button>("LaunchVR").interactable);
    }

    [Fact]
    public void VersionLabel()
    {
        Open("Menu");
        Assert.Equal("v1.4.2", Text("Version"));
    }
}
