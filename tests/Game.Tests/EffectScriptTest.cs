using UnityEngine;
using Xunit;

public class EffectScriptTest : SceneTest
{
    /// <summary>
    /// Returns an inactive effect whose particle system has already been played once, so a restart
    /// shows as playCount reaching 2.
    /// </summary>
    static EffectScript MakeEffect()
    {
        var go = new GameObject("Effect");
        EffectScript effect = go.AddComponent<EffectScript>();
        effect.PS = go.AddComponent<ParticleSystem>();
        effect.mTrans = go.transform;
        go.SetActive(false);
        effect.PS.Play();
        return effect;
    }

    [Fact]
    public void EffectPlayRestartsTheEffectUnderTheParent()
    {
        EffectScript effect = MakeEffect();
        Transform parent = new GameObject("Parent").transform;
        // A scale other than one shows that EffectPlay resets the scale instead of keeping it.
        effect.mTrans.localScale = new Vector3(3f, 3f, 3f);

        effect.EffectPlay(parent, new Vector3(10f, 20f, 0f));

        Assert.True(effect.gameObject.activeSelf);
        Assert.Same(parent, effect.mTrans.parent);
        Assert.Equal(new Vector3(10f, 20f, 0f), effect.mTrans.localPosition);
        Assert.Equal(Vector3.one, effect.mTrans.localScale);
        Assert.True(effect.PS.isPlaying);
        Assert.Equal(2, effect.PS.playCount);
    }

    [Fact]
    public void ColorChangeEffectPlaySetsTheStartColourBeforeTheRestart()
    {
        EffectScript effect = MakeEffect();
        Transform parent = new GameObject("Parent").transform;
        var red = new Color(1f, 0f, 0f, 1f);

        effect.ColorChangeEffectPlay(parent, Vector3.zero, red);

        Assert.True(effect.gameObject.activeSelf);
        Assert.Same(parent, effect.mTrans.parent);
        // The colour is read after the restart, so a playCount of 2 with red means the colour
        // survived that restart.
        Assert.Equal(red, effect.PS.main.startColor.color);
        Assert.Equal(2, effect.PS.playCount);
    }
}
