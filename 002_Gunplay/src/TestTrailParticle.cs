/*
 * IMGUI test that moves a particle system out from the world origin in one of five directions, one
 * unit per frame, and turns its particles to match. Each button moves the system back to zero,
 * stores the new FlightDirection and turns that direction into a Y start rotation; Update then
 * keeps adding the direction to the position.
 */
using UnityEngine;

public class TestTrailParticle : MonoBehaviour
{
    public ParticleSystem TrailParticle;

    private Vector3 FlightDirection = Vector3.zero;

    private void Update()
    {
        // Moves a fixed step per frame, not scaled by deltaTime. The direction stays zero until a
        // button is pressed.
        TrailParticle.transform.position += FlightDirection;
    }

    private void OnGUI()
    {
        GUILayout.Label("TestTrailParticle");

        if (GUILayout.Button("Up"))
        {
            ResetParticle();
            FlightDirection = new Vector3(0, 0, 1);
            SetParticleRotation();
        }

        if (GUILayout.Button("Down"))
        {
            ResetParticle();
            FlightDirection = new Vector3(0, 0, -1);
            SetParticleRotation();
        }

        if (GUILayout.Button("Left"))
        {
            ResetParticle();
            FlightDirection = new Vector3(-1, 0, 0);
            SetParticleRotation();
        }

        if (GUILayout.Button("Right"))
        {
            ResetParticle();
            FlightDirection = new Vector3(1, 0, 0);
            SetParticleRotation();
        }

        if (GUILayout.Button("Left-Down"))
        {
            ResetParticle();
            FlightDirection = new Vector3(-1, 0, -1);
            SetParticleRotation();
        }
    }


    private void ResetParticle()
    {
        // Resets to the world origin, not to where the object began.
        TrailParticle.transform.position = Vector3.zero;
    }

    private void SetParticleRotation()
    {
        float angle = GetAngle(FlightDirection);

        var main = TrailParticle.main;
        // startRotationY takes radians, hence the conversion. For example, Up (0,0,1) gives 90
        // degrees, about 1.571 radians.
        main.startRotationY = angle * Mathf.Deg2Rad;
    }

    private float GetAngle(Vector3 pDirection)
    {
        // Measured from world left around world up: Left gives 0, Up 90 and Left-Down (-1,0,-1)
        // -45.
        float angle = Vector3.SignedAngle(Vector3.left, pDirection, Vector3.up);
        return angle;
    }
}
