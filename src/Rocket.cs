/*
 * A base rocket that moves in the local XY plane each time a steer method is called. Steer applies
 * thrust, chosen by the heading's quadrant and the input, then drag and gravity, to a velocity
 * vector. SteerAtFixedSpeed only turns the heading and moves at 1000 units per second. Both move
 * transform.localPosition by velocity times the frame time and point body's right axis along
 * velocity, and that axis is the heading the next call reads. Both also add the distance moved,
 * divided by GameUtility.distanceRevision, to per-call and running totals that Reset clears.
 * Subclasses start ScaleCoroutine with a dictionary holding "targetScale" and "time" to resize the
 * transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Rocket : MonoBehaviour
{
    public GameObject body;

    public enum RocketState
    {
        Normal,
        Fly,
        Dead
    }

    /// <summary>
    /// Subclasses only move the rocket while this is Fly.
    /// </summary>
    public RocketState state = RocketState.Normal;

    /// <summary>
    /// Subtracted from velocity.y every second of scaled frame time; accel is only used as a push
    /// along the heading in the lower-left quadrant.
    /// </summary>
    protected float gravity = 400;
    protected float accel = 800;

    /// <summary>
    /// Above this speed, Steer removes 20% of the velocity per second.
    /// </summary>
    protected float maxSpeed = 1000;
    public Vector3 velocity = new Vector3(1000, 1000, 0);

    /// <summary>
    /// Drag has this fixed size whatever the speed: with 10, Steer removes 10 units/s of speed each
    /// second.
    /// </summary>
    public float friction = 10;
    public Vector3 lastPosition = Vector3.zero;

    public float speed = 0;

    public float accumTime = 0;

    public static Vector3 CONTINUE_VELOCITY = new Vector3 (150, 1500, 0);

    /// <summary>
    /// While true, Steer turns upward as if input were held; Steer sets it when input is held at
    /// the 400 minimum speed and clears it once the heading points left.
    /// </summary>
    public bool forceFlip = false;
    public bool isImmortal = false;

    public float deltaDistance = 0;
    public float deltaDistanceX = 0;

    public float totalDistance = 0;
    public float totalDistanceX = 0;
    
    /// <summary>
    /// Only the distance counters are cleared; velocity, position and state stay.
    /// </summary>
    public void Reset()
    {
        deltaDistance = 0;
        deltaDistanceX = 0;
        totalDistance = 0;
        totalDistanceX = 0;
    }

    public void Steer(bool input) {
        Steer (input, 1.0f);
    }

    /// <summary>
    /// pitch scales the frame time, so 2 runs this step twice as fast and 0.5 at half speed.
    /// </summary>
    public void Steer(bool input, float pitch)
    {
		lastPosition = transform.localPosition;

        Vector3 dir = body.transform.right;
        // up is the heading turned 90 degrees counterclockwise and right is the heading turned 90
        // degrees clockwise, so adding either one bends the path.
        Vector3 up = Vector3.Cross(Vector3.forward, dir).normalized;
        Vector3 right = Vector3.Cross(dir, Vector3.forward).normalized;

        Vector3 add = Vector3.zero;
        Vector3 sub = Vector3.zero;

        float magnitude = velocity.magnitude;

		if (input || forceFlip) {
			if (dir.x > 0 && dir.y < 0) {
				add = up * magnitude * 3.2f;
			} else if (dir.x > 0 && dir.y >= 0) {
				if (dir.y > dir.x) {
					// Above 45 degrees the upward push weakens as the heading nears vertical: dir
					// (0.6, 0.8) gives per 0.8, and with speed 1000 the push is (800+400)*1.4 =
					// 1680.
					float per = 1.0f - (dir.y - dir.x);
					if (forceFlip) {
						per = 1.0f;
					}
					add = up * (magnitude * per + gravity) * 1.4f;
				} else {
					add = up * magnitude * 3.2f;
				}
			}
		} else {
			// Without input the path bends clockwise, toward the ground, at 1.4 times the speed.
			if (dir.x >= 0 && dir.y >= 0) {
				add = right * magnitude * 1.4f;
			} else if (dir.x >= 0 && dir.y < 0) {
				add = right * magnitude * 1.4f;
			}
        }

        // A heading that points left overrides the input and loops the rocket back to the right
        // with a turn six times the speed.
        if (dir.x <= 0 && dir.y >= 0)
        {
            add = up * magnitude * 6;
            forceFlip = false;
        }
        else if (dir.x <= 0 && dir.y < 0)
        {
            add = up * magnitude * 6;
            add += dir * accel * 0.5f;
            forceFlip = false;
        }

        Vector3 drag = (friction * velocity) / velocity.magnitude;

        float deltaTime = GameUtility.deltaTime;
        deltaTime *= pitch;
        velocity += deltaTime * add;
        velocity -= deltaTime * drag;
        velocity.y -= deltaTime * gravity;
        speed = velocity.magnitude;

        float min = 400;

        // Below 400 the speed is raised back to 400 in the same direction.
        if (speed > maxSpeed)
        {
            velocity -= (velocity * 0.2f) * deltaTime;
        }
        else if (speed < min)
        {
            velocity = velocity.normalized * min;

            if (input)
            {
                forceFlip = true;
            }
        }
        // Only the reported speed is capped at 2000; velocity is left as it is.
        speed = Mathf.Min(2000, speed);

        Vector3 localPosition = transform.localPosition;
        localPosition += deltaTime * velocity;
        transform.localPosition = localPosition;
        body.transform.right = velocity;

		deltaDistance = (transform.localPosition - lastPosition).magnitude / GameUtility.distanceRevision;
		// The X part is signed, so moving left lowers totalDistanceX.
		deltaDistanceX = (transform.localPosition.x - lastPosition.x) / GameUtility.distanceRevision;

		totalDistance += deltaDistance;
		totalDistanceX += deltaDistanceX;
    }

    /// <summary>
    /// Speed is fixed at 1000 and only the heading changes, by a small perpendicular nudge that is
    /// then renormalized.
    /// </summary>
    public void SteerAtFixedSpeed(bool input, float pitch)
    {
        lastPosition = transform.localPosition;

        Vector3 dir = body.transform.right;
        Vector3 up = Vector3.Cross(Vector3.forward, dir).normalized;
        Vector3 right = Vector3.Cross(dir, Vector3.forward).normalized;

        float magnitude = velocity.magnitude;

        int quadrant = GetQuadrant(dir);
        if (quadrant == 1)
        {
            // Within 3 degrees of straight up a flag set on the last call stays.
            forceFlip = forceFlip && Vector3.Angle(dir, Vector3.up) < 3;
        }
        else if (quadrant == 2)
        {
            forceFlip = true;
        }
        else if (quadrant == 3)
        {
            forceFlip = true;
        }
        else if (quadrant == 4)
        {
            forceFlip = false;
        }

        Vector3 targetDirection = dir.normalized;

        if (input || forceFlip)
        {
            if (quadrant == 2 || quadrant == 3)
            {
                // With deltaTime 0.02, a nudge of 0.06 turns about 3.4 degrees; left-facing
                // headings get twice that.
                targetDirection += up * GameUtility.deltaTime * 6;
            }
            else
            {
                targetDirection += up * GameUtility.deltaTime * 3;
            }
        }
        else
        {
            targetDirection += Vector3.down * GameUtility.deltaTime * 3;
        }

        targetDirection = targetDirection.normalized;
        float angle = Vector3.Angle(targetDirection, Vector3.up);

        // A heading near vertical sets the flag, so the quadrant 1 rule keeps turning it over the
        // top.
        if (angle < 3)
        {
            forceFlip = true;
        }

        velocity = targetDirection * 1000;

        Vector3 localPosition = transform.localPosition;
        localPosition += GameUtility.deltaTime * velocity;
        transform.localPosition = localPosition;
        body.transform.right = velocity;

        deltaDistance = (transform.localPosition - lastPosition).magnitude / GameUtility.distanceRevision;
        deltaDistanceX = (transform.localPosition.x - lastPosition.x) / GameUtility.distanceRevision;

        totalDistance += deltaDistance;
        totalDistanceX += deltaDistanceX;
    }
    
    /// <summary>
    /// Axes fall to the first test that matches: (1,0) gives 1, (-1,0) gives 2 and (0,-1) gives 3;
    /// only NaN components reach 0.
    /// </summary>
    private int GetQuadrant(Vector3 dir)
    {
        if (dir.x >= 0 && dir.y >= 0)
        {
            return 1;
        }   
        else if (dir.x <= 0 && dir.y >= 0)
        {
            return 2;
        }
        else if (dir.x <= 0 && dir.y <= 0)
        {
            return 3;
        }
        else if (dir.x >= 0 && dir.y <= 0)
        {
            return 4;
        }

        return 0;
    }
    
    /// <summary>
    /// Changes the scale linearly from the current x scale to targetScale, one step per frame over
    /// about time seconds, adding the same amount to all three axes. Example: 1 to 0.5 in 0.2 s at
    /// deltaTime 0.02 takes steps of 0.05 for 10 frames.
    /// </summary>
    protected IEnumerator ScaleCoroutine(object obj)
    {
        Dictionary<string, object> scaleDict = (Dictionary<string, object>)obj; 

        float originScale = transform.localScale.x;
        float targetScale = (float)scaleDict["targetScale"];
        float time = (float)scaleDict["time"];

        float totalScale = originScale - targetScale;
        totalScale = Mathf.Abs(totalScale);

        float direction = 1;

        if (originScale > targetScale)
        {
            direction = -1;
        }

        float accumScale = 0;

        while (true)
        {
            // With a zero time this divides by zero; with equal scales totalScale is 0 and the
            // first step, 0, already reaches it.
            float deltaScale = totalScale * GameUtility.deltaTime / time;
            accumScale += deltaScale;

            deltaScale *= direction;

            Vector3 currentScale = transform.localScale;
            currentScale.x += deltaScale;
            currentScale.y += deltaScale;
            currentScale.z += deltaScale;
            
            transform.localScale = currentScale;

            // The last step can go past the target, so the scale is set exactly once the loop
            // ends.
            if (accumScale >= totalScale)
            {
                break;
            }

            yield return null;
        }

        transform.localScale = Vector3.one * targetScale;
    }
}
