/*
 * Moves the character each frame with the WASD keys and offers helper methods that spawn effect
 * prefabs at the body, mouth or hand anchor points, play a camera animation, play a clip through a
 * spawned audio prefab, and swap the intact bridge for its broken version.
 */
using UnityEngine;

public class DragonTest : MonoBehaviour
{
    public GameObject audioPlayer;

    public GameObject mouthPoint;
    public GameObject handPointR;
    public GameObject handPointL;

    public GameObject character;

    public GameObject bridge;
    public GameObject bridgebroken;

    /// <summary>
    /// Movement rate in units per second; at 60 fps one frame moves 8/60 ≈ 0.13 units.
    /// </summary>
    private float speed = 8;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Keys are checked independently, so opposite keys cancel out and two held axes combine
        // into diagonal motion along the character's local axes.
        if (Input.GetKey(KeyCode.A))
        {
            character.transform.Translate(-speed * Time.deltaTime, 0.0f, 0.0f);
        }
        if (Input.GetKey(KeyCode.D))
        {
            character.transform.Translate(speed * Time.deltaTime, 0.0f, 0.0f);
        }
        if (Input.GetKey(KeyCode.W))
        {
            character.transform.Translate(0.0f, 0.0f, speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.S))
        {
            character.transform.Translate(0.0f, 0.0f, -speed * Time.deltaTime);
        }
	}

    void CameraShake(string clip)
    {
        Camera.main.animation.Play(clip);
    }

    void AddEffect(GameObject eff)
    {
        // With no position given, the copy keeps the prefab's own stored position and rotation.
        Instantiate(eff);
    }

    void AddBodyEffect(GameObject eff)
    {
        Instantiate(eff, transform.position, transform.rotation);
    }

    void AddMouthEffect(GameObject eff)
    {
        GameObject ge = (GameObject)Instantiate(eff, mouthPoint.transform.position, mouthPoint.transform.rotation);
        // Parenting makes the effect follow the mouth; hand effects stay where spawned, with
        // world-aligned rotation.
        ge.transform.parent = mouthPoint.transform;
    }

    void AddHandREffect(GameObject eff)
    {
        GameObject ge = (GameObject)Instantiate(eff, handPointR.transform.position, Quaternion.identity);
    }

    void AddHandLEffect(GameObject eff)
    {
        GameObject ge = (GameObject)Instantiate(eff, handPointL.transform.position, Quaternion.identity);
    }

    void AddMouthAudioPlayer(AudioClip audioClip)
    {
        GameObject ge = (GameObject)Instantiate(audioPlayer, mouthPoint.transform.position, mouthPoint.transform.rotation);
        // The audioPlayer prefab needs an AudioSource for this to work.
        ge.audio.clip = audioClip;
        ge.audio.Play();
    }

    void BridgeBroken()
    {
        bridge.SetActive(false);
        bridgebroken.SetActive(true);
    }
}
