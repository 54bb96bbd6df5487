/*
 * Reparents a particle effect, activates it and restarts it at a local position, optionally
 * overriding its start colour.
 */
using UnityEngine;

public class EffectScript : MonoBehaviour

{
    public ParticleSystem PS;
    public Transform mTrans;

    // Use this for initialization
    void Start()
    {

    }

    public void EffectPlay(Transform parent, Vector3 pos)
    {
        gameObject.SetActive(true);
        mTrans.parent = parent;
        mTrans.localScale = Vector3.one;
        mTrans.localPosition = pos;

        // Stopping first makes Play restart the effect from the beginning even if it is still
        // running.
        PS.Stop();
        PS.Play();
    }

    public void ColorChangeEffectPlay(Transform parent, Vector3 pos , ParticleSystem.MinMaxGradient minmax)
    {
        gameObject.SetActive(true);
        mTrans.parent = parent;
        mTrans.localScale = Vector3.one;
        mTrans.localPosition = pos;
        // MainModule is a handle, so setting startColor through this local changes the particle
        // system itself.
        ParticleSystem.MainModule PSM = PS.main;
        PSM.startColor = minmax;


        PS.Stop();
        PS.Play();


    }
}
