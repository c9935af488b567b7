/*
 * Moves two linked panels along x in a relay. Each instance watches its oppornent, and once
 * centred it slides out to the left only when the other panel is coming in from the right.
 */
using UnityEngine;

public class OnlineAccessEraser : MonoBehaviour {
    public enum STATE_TYPE
    {
        RIGHT = 0,
        CENTER,
        LEFT
    }

    public STATE_TYPE           StateType;

    [SerializeField]
    float                       num;

    [SerializeField]
    OnlineAccessEraser          oppornent;

    public Vector3              pos;
    float                       speed   = 5.0f;

	// Use this for initialization
	void Start () {

        pos     = this.transform.localPosition;

        if (num == 0)
        {
            pos.x               = 0;
            this.StateType      = STATE_TYPE.CENTER;
        }
        else
        {
            pos.x               = 600;
            this.StateType      = STATE_TYPE.RIGHT;
        }

        this.transform.localPosition = pos;
    }

    void FixedUpdate()
    {
        // RIGHT slides 5 units per fixed step toward 0 and snaps to centre. LEFT slides past -600
        // and then wraps to 600 as RIGHT.
        if( this.StateType == STATE_TYPE.RIGHT )
        {
            pos.x   -= speed;

            if( pos.x < 0 )
            {
                this.StateType  = STATE_TYPE.CENTER;
                pos.x           = 0;
            }
        }

        if ( this.StateType == STATE_TYPE.LEFT)
        {
            pos.x   -= speed;

            if (pos.x < -600)
            {
                this.StateType  = STATE_TYPE.RIGHT;
                pos.x           = 600;
            }
        }

        if( this.StateType == STATE_TYPE.CENTER )
        {
            // Starting at 600, the incoming panel first drops below 200 after 81 steps, at x=195,
            // and that sends the centred panel out.
            if(oppornent.pos.x < 200 )
            {
                if(oppornent.StateType == STATE_TYPE.RIGHT )
                {
                    this.StateType  = STATE_TYPE.LEFT;
                }
            }
        }

        this.transform.localPosition = pos;
    }
}
