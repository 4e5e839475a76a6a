/*
 * Checks how the course view follows the play mode chosen in the menu, through canvas render
 * modes, raycasters, cameras, frame rate and XR start. It also checks camera zoom, the animation
 * scrubber and model rotation. Mode tests enter through Course, which opens Menu, clicks the mode
 * button and opens the course directly with a 0.1 s wait; VR and Mobile layouts are read after a
 * further 0.6 s.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR;
using Xunit;

public class ViewTests : Play
{
    [Fact]
    public void DesktopLayout()
    {
        Course("Desktop");
        // Desktop turns XR off, targets 60 frames per second, puts the right panel in screen-space
        // overlay and leaves the left panel's raycaster off.
        Assert.False(XRSettings.enabled);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(RenderMode.ScreenSpaceOverlay, Get<Canvas>("RightPanel").renderMode);
        Assert.False(Get<OVRRaycaster>("LeftPanel").enabled);
        Assert.True(Active("DesktopCamera") && !Active("VRRig"));
    }

    [Fact]
    public void VrLayoutWithAndWithoutHeadset()
    {
        Course("VR");
        // Without a headset, XR start fails and the desktop camera is still on just after loading.
        // By 0.6 s the VR layout is in place, and each panel has copied position and size from its
        // VR template.
        Assert.Contains("Initializing XR Failed", output.ToString());
        Assert.True(Active("DesktopCamera"));
        Run("wait 0.6");
        foreach (var side in new[] { "Left", "Right" })
        {
            var panel = (RectTransform)Get(side + "Panel").transform;
            Assert.Equal(RenderMode.WorldSpace, panel.GetComponent<Canvas>().renderMode);
            Assert.True(panel.GetComponent<OVRRaycaster>().enabled);
            Assert.Equal(Get<RectTransform>("VR" + side + "Template").anchoredPosition3D, panel.anchoredPosition3D);
            Assert.Equal(Get<RectTransform>("VR" + side + "Template").sizeDelta, panel.sizeDelta);
        }
        Assert.True(Active("VRRig") && !Active("DesktopCamera"));
        Assert.Equal("EventSystem", EventSystem.current.name);
        Assert.False(LaunchVRButton.isPresent());

        Host.headsetAttached = true;
        Course("VR");
        Run("wait 0.6");
        Assert.Contains("Starting XR...", output.ToString());
        Assert.True(LaunchVRButton.isPresent());
        Assert.True(Active("VRRig") && !Active("DesktopCamera"));

        // Rebuilds Course with each private panel array replaced through reflection by { null,
        // first panel }, to show that a null entry does not stop the VR layout. The field names
        // must match exactly, since GetField gives null otherwise.
        Host.RegisterScene("Course", () =>
        {
            Scenes.Course();
            foreach (var side in new[] { "left", "right" })
            {
                var panels = typeof(PlatformSwitch).GetField(side + "Panels", BindingFlags.Instance | BindingFlags.NonPublic);
                var platform = Get<PlatformSwitch>("Course");
                panels.SetValue(platform, new[] { null, ((RectTransform[])panels.GetValue(platform))[0] });
            }
        });
        Course("VR");
        Run("wait 0.6");
        Assert.Equal(RenderMode.WorldSpace, Get<Canvas>("RightPanel").renderMode);
        Assert.True(Active("VRRig") && !Active("DesktopCamera"));
    }

    [Fact]
    public void MobileKeepsTheSavedLayout()
    {
        Course("Mobile");
        Run("wait 0.6");
        Assert.Equal(RenderMode.WorldSpace, Get<Canvas>("LeftPanel").renderMode);
        Assert.Equal(-1, Application.targetFrameRate);
        Assert.True(Active("DesktopCamera") && Active("VRRig"));
    }

    [Fact]
    public void CameraZoom()
    {
        Course("Desktop");
        var camera = Get<Camera>("DesktopCamera");
        Assert.Equal(StereoTargetEyeMask.None, camera.stereoTargetEye);
        Run("scroll 1");
        // From 60 degrees, one scroll step takes off 5 and a pinch of 40 takes off 4; LockZoom
        // blocks both, and ResetZoom restores 60.
        Assert.Equal(55, camera.fieldOfView, 3);
        Run("pinch 40");
        Assert.Equal(51, camera.fieldOfView, 3);
        Run("click LockZoom", "scroll 1", "pinch 40");
        Assert.Equal(51, camera.fieldOfView, 3);
        Run("click ResetZoom");
        Assert.Equal(60, camera.fieldOfView, 3);
    }

    [Fact]
    public void CameraZoom_ClampsAndInverts()
    {
        Course("VR");
        // DesktopCamera is still active right after Course, so Find reaches it in VR mode as well.
        var camera = Get<Camera>("DesktopCamera");
        Assert.Equal(StereoTargetEyeMask.Both, camera.stereoTargetEye);
        Run("scroll -20");
        // From 60, scroll -20 would reach 160 and clamps to 100; scroll 20 would then reach 0 and
        // clamps to 18.
        Assert.Equal(100, camera.fieldOfView, 3);
        Run("scroll 20");
        Assert.Equal(18, camera.fieldOfView, 3);
        Get<CameraZoom>("DesktopCamera").settings.invertMouseZoom = true;
        Get<CameraZoom>("DesktopCamera").settings.invertTouchZoom = true;
        // Inverted, the same inputs go the other way: 60 to 65 on the scroll, then 65 to 69 on the
        // pinch.
        Run("click ResetZoom", "scroll 1");
        Assert.Equal(65, camera.fieldOfView, 3);
        Run("pinch 40");
        Assert.Equal(69, camera.fieldOfView, 3);
    }

    [Fact]
    public void AnimationScrubber()
    {
        Open("Course");
        var spin = Get<Slider>("SpinSlider");
        var animator = Get<Animator>("Animated");
        Run("click PlaySpin");
        Assert.True(!Active("PlaySpin") && Active("PauseSpin"));
        Run("wait 1");
        // Spin advances about half its length per second, so it reads 0.5 after 1 s, and the
        // animator's scrub float follows the slider.
        Assert.InRange(spin.value, 0.45f, 0.55f);
        Assert.Equal(spin.value, animator.GetFloat("scrub"));
        Run("click PauseSpin", "wait 0.5");
        Assert.InRange(spin.value, 0.45f, 0.55f);
        Assert.True(Active("PlaySpin") && !Active("PauseSpin"));

        // Starting Open stops Spin, whose value stays near 0.5. Moving the spin slider then
        // switches the animator back to Spin at that point.
        Run("click PlaySpin", "click PlayOpen", "wait 0.5");
        Assert.True(Active("PlaySpin"));
        Assert.InRange(spin.value, 0.45f, 0.56f);
        Assert.Equal("Open", animator.GetCurrentAnimatorClipInfo(0)[0].clip.name);
        Run("click PauseOpen", "slider SpinSlider 0.25");
        Assert.Equal("Spin", animator.GetCurrentAnimatorClipInfo(0)[0].clip.name);
        Assert.Equal(0.25f, animator.GetFloat("scrub"));
    }

    [Fact]
    public void AnimScrub_LoopingClipWrapsAndOneShotStops()
    {
        Open("Course");
        Run("click PlaySpin", "wait 2.5");
        // Looping Spin wraps: 2.5 s at about 0.5 per second is 1.25, shown as 0.25. One-shot Open
        // stops at 1, and replaying it after a pause restarts near 0.
        Assert.InRange(Get<Slider>("SpinSlider").value, 0.15f, 0.35f);
        Run("click PlayOpen", "wait 1.5");
        Assert.Equal(1, Get<Slider>("OpenSlider").value);
        Run("click PauseOpen", "click PlayOpen");
        Assert.InRange(Get<Slider>("OpenSlider").value, 0, 0.05f);
    }

    [Fact]
    public void ModelRotation()
    {
        Open("Course");
        var models = Get("Models").transform;
        Run("drag 30 10");
        // A drag of (30, 10) turns 10 degrees about X and -30 about Y, which eulerAngles gives as
        // 330. A drag of 0.5 changes nothing, and neither does any drag in select mode.
        Assert.Equal("(10.00, 330.00, 0.00)", models.localEulerAngles.ToString());
        Run("drag 0.5 0");
        Assert.Equal("(10.00, 330.00, 0.00)", models.localEulerAngles.ToString());
        Run("click SelectMode", "drag 30 10");
        Assert.Equal("(10.00, 330.00, 0.00)", models.localEulerAngles.ToString());
        Assert.True(!Get<Button>("SelectMode").interactable && Get<Button>("RotateMode").interactable);
        Run("click RotateMode", "click ResetRotation");
        Assert.Equal("(0.00, 0.00, 0.00)", models.localEulerAngles.ToString());
    }
}
