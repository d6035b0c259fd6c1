/*
 * Drives a Controller without being a component itself, so its owner must call MyUpdate every
 * frame. Each call counts down a freeze timer. Once the timer runs out, it casts a ray of random
 * length along the move direction and then a second ray 0.7 units lower. A hit on the ground layer
 * makes it jump and freezes it for 0.3 to 0.6 seconds.
 */
using UnityEngine;

public class AIPlayer
{
    private float reactionFreezeTime;
    private Controller controller;

    public AIPlayer(Controller controller)
    {
        this.controller = controller;
        this.reactionFreezeTime = 0f;
        // Double jump is turned off here, so the AI only ever gets single jumps.
        controller.SetDoubleJump(false);
    }

    public void MyUpdate()
    {
        this.reactionFreezeTime -= Time.deltaTime;
        if (reactionFreezeTime > 0)
        {
            return;
        }

        float length = Random.Range (2.5f, 3.5f);
        Vector3 pos = controller.transform.position;
        Debug.DrawLine(pos, pos + controller.GetMoveDirection() * length, Color.red);
        if (Physics.Raycast(pos, controller.GetMoveDirection(), length, controller.groundLayerMask))
        {
            controller.Jump();
            this.reactionFreezeTime = UnityEngine.Random.Range(0.3f, 0.6f);
        }
        else
        {
            // The lower ray catches ground layer geometry below the first ray's height.
            pos += new Vector3 (0, -0.7f, 0);
            Debug.DrawLine(pos, pos + controller.GetMoveDirection() * length, Color.red);
            if (Physics.Raycast(pos, controller.GetMoveDirection(), length, controller.groundLayerMask))
            {
                controller.Jump();
                this.reactionFreezeTime = UnityEngine.Random.Range(0.3f, 0.6f);
            }
        }
    }
}
