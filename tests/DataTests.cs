/*
 * Checks two data helpers without a scene: the values each Presets.PresetType gives, and the
 * animation use flags AnimationAttachment.AnimationTypeChanged sets from its type. The class does
 * not derive from Play, so nothing resets the host or captures output, and the GameObject it makes
 * stays registered until a Play test resets the host.
 */
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void TransformPresets()
    {
        // Left and Right turn +90 and -90 about Y, and Up and Down turn about Z. The -90 prints as
        // given, so the angles are not normalised to 0..360.
        Assert.Equal("(0.00, 90.00, 0.00)", Presets.CreateInstance(Presets.PresetType.Left)._rotation.ToString());
        Assert.Equal("(0.00, -90.00, 0.00)", Presets.CreateInstance(Presets.PresetType.Right)._rotation.ToString());
        Assert.Equal("(0.00, 0.00, 90.00)", Presets.CreateInstance(Presets.PresetType.Up)._rotation.ToString());
        var down = Presets.CreateInstance(Presets.PresetType.Down);
        Assert.Equal("(0.00, 0.00, -90.00) (0.00, 0.00, 0.00) (1.00, 1.00, 1.00)", $"{down._rotation} {down._position} {down._scale}");
        // An undefined type, 99, falls back to zero rotation and position with unit scale.
        var other = Presets.CreateInstance((Presets.PresetType)99);
        Assert.Equal("(0.00, 0.00, 0.00) (0.00, 0.00, 0.00) (1.00, 1.00, 1.00)", $"{other._rotation} {other._position} {other._scale}");
    }

    [Fact]
    public void AnimationAttachmentType()
    {
        var attachment = new AnimationAttachment { target = new GameObject("Hinge"), blendAnimation = new BlendAnimation(), mecAnimation = new MecAnimation() };
        attachment.type = Animation_Type.BLENDSHAPE;
        attachment.AnimationTypeChanged();
        Assert.True(attachment.blendAnimation.useBlendAnimation && !attachment.mecAnimation.useMecAnimation);
        attachment.type = Animation_Type.MECHANIM;
        attachment.AnimationTypeChanged();
        Assert.True(!attachment.blendAnimation.useBlendAnimation && attachment.mecAnimation.useMecAnimation);
        attachment.type = Animation_Type.NONE;
        attachment.AnimationTypeChanged();
        Assert.False(attachment.blendAnimation.useBlendAnimation || attachment.mecAnimation.useMecAnimation);
        attachment.type = Animation_Type.MECHANIM;
        // A null target clears both flags, even for MECHANIM.
        attachment.target = null;
        attachment.AnimationTypeChanged();
        Assert.False(attachment.blendAnimation.useBlendAnimation || attachment.mecAnimation.useMecAnimation);
    }
}
