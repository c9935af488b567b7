/*
 * Scales a goal button's particle effects to the button's X scale and plays them on request. Awake
 * reads the parent's scale, multiplies each system's start size, start speed and gravity modifier
 * by it, then deactivates the object until Play turns it back on. UpdateSize repeats the
 * multiplication on the current values, so a second call compounds. For example, a scale of 0.5
 * applied twice leaves sizes at 0.25 of the originals.
 */
using UnityEngine;

public class GoalEffectScript : MonoBehaviour {

    private GameObject goalButton;
    public ParticleSystem[] buttonEffect = new ParticleSystem[4];

    void Awake() {

        goalButton = transform.parent.gameObject;
        float buttonSize = goalButton.transform.localScale.x;

        if (buttonSize != 1) {
            for (int i = 0; i < buttonEffect.Length; i++) {
                buttonEffect[i].startSize *= buttonSize;

                buttonEffect[i].startSpeed *= buttonSize;

                buttonEffect[i].gravityModifier *= buttonSize;
            }
        }
        gameObject.SetActive(false);
    }

    public void UpdateSize()
    {
        goalButton = transform.parent.gameObject;
        float buttonSize = goalButton.transform.localScale.x;

        if (buttonSize != 1)
        {
            for (int i = 0; i < buttonEffect.Length; i++)
            {
                buttonEffect[i].startSize *= buttonSize;

                buttonEffect[i].startSpeed *= buttonSize;

                buttonEffect[i].gravityModifier *= buttonSize;
            }
        }

    }

    public void Play()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < buttonEffect.Length; i++)
        {
            buttonEffect[i].Play(false);
        }


    }


	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
