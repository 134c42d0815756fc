/*
 * Animates the _echoMix float on this object's material in FixedUpdate while start is set. FadeIN
 * counts time down from MaxMix toward MinMix, and FadeOut counts up toward MaxMix, at Speed per
 * second.
 */
using UnityEngine;

public class AirWallFadeInAndOut : MonoBehaviour {
    
    public enum State
    {
        FadeIN,
        FadeOut
    }

    public float time;

    public float MaxMix = 1.3f;

    public float MinMix = -0.3f;

    public float Speed = 1f;

    public bool start;

    public State state;

    private void Start()
    {
        time = MaxMix;
    }

    private void FixedUpdate()
    {

        if (!start) return;
        switch (state)
        {
            case State.FadeIN:
                {
                    // The value is written before each step, so the last write lands just above
                    // MinMix. The clamp then sets time to MinMix and clears start without writing
                    // it; at Speed 1 the fade from 1.3 takes about 1.6 seconds.
                    if (time > MinMix)
                    {
                        gameObject.renderer.material.SetFloat("_echoMix", time);
                        time -= Time.deltaTime * Speed;
                    }
                    else
                    {
                        time = MinMix;
                        start = false;
                    }
                }
                break;
            case State.FadeOut:
                {
                    // FadeOut never clears start, and since Start sets time to MaxMix, it writes
                    // nothing until a fade-in has lowered time.
                    if (time < MaxMix)
                    {
                        gameObject.renderer.material.SetFloat("_echoMix", time);
                        time += Time.deltaTime * Speed;
                    }
                }
                break;
            default:
                break;
        }
    }
}
