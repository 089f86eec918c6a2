/*
 * Eases a child object named EmptyBody2 toward a fixed local offset while ChangeEmptyBody is true,
 * and back to its starting local position when it is false. The player code clears that flag when
 * it starts moving forward, and shark enemies read the AttackingPositions transforms from this
 * component.
 */
using UnityEngine;

public class AttackingPositionController : MonoBehaviour
{

    private bool changeEmptyBody;
    private Vector3 emptyBodyAttackingPosition;
    private Vector3 emptyBodyOriginalPosition;

    [Header("[To get enemy in front of player during attack]")]
    public Transform[] AttackingPositions;

    private GameObject emptyBody;

    void Start()
    {
        emptyBody = GameObject.Find("EmptyBody2");
        emptyBodyOriginalPosition = emptyBody.transform.localPosition;
        // This is the target local position used while the flag is on; the original position is
        // captured first, before anything has moved the body.
        emptyBodyAttackingPosition = new Vector3(-0.5f, 7.1f, -4.2f);
    }

    void Update()
    {
        if (changeEmptyBody)
        {
            if (emptyBody.transform.localPosition != emptyBodyAttackingPosition)
            {
                // Each frame covers a deltaTime*2 share of the remaining gap, so the body slows as
                // it nears the target. At 60 fps that is about 3.3 percent per frame.
                emptyBody.transform.localPosition = Vector3.Lerp(emptyBody.transform.localPosition, emptyBodyAttackingPosition, Time.deltaTime * 2f);
            }

        }
        else
        {
            if (emptyBody.transform.localPosition != emptyBodyOriginalPosition)
            {
                emptyBody.transform.localPosition = Vector3.Lerp(emptyBody.transform.localPosition, emptyBodyOriginalPosition, Time.deltaTime * 2f);
            }
        }
    }

    public bool ChangeEmptyBody
    {
        get { return changeEmptyBody; }
        set { changeEmptyBody = value; }
    }

}
