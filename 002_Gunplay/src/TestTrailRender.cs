/*
 * IMGUI test that flies a new TrailRenderer instance out from the origin in one of five
 * directions. Each button destroys the previous instance, spawns a new one from the prefab at zero
 * and sets FlightDirection; Update then moves it one unit per frame.
 */
using UnityEngine;

public class TestTrailRender : MonoBehaviour
{
    public GameObject TrailRendererPrefab;

    private TrailRenderer TrailRenderer;
    private Vector3 FlightDirection = Vector3.zero;

    private void Update()
    {
        // There is nothing to move until the first button press spawns an instance.
        if (TrailRenderer == null) return;
        TrailRenderer.transform.position += FlightDirection;
    }

    private void OnGUI()
    {
        GUILayout.Space(150);
        GUILayout.Label("TestTrailRender");

        if (GUILayout.Button("Up"))
        {
            ResetTrail();
            FlightDirection = new Vector3(0, 0, 1);
        }

        if (GUILayout.Button("Down"))
        {
            ResetTrail();
            FlightDirection = new Vector3(0, 0, -1);
        }

        if (GUILayout.Button("Left"))
        {
            ResetTrail();
            FlightDirection = new Vector3(-1, 0, 0);
        }

        if (GUILayout.Button("Right"))
        {
            ResetTrail();
            FlightDirection = new Vector3(1, 0, 0);
        }

        if (GUILayout.Button("Left-Down"))
        {
            ResetTrail();
            FlightDirection = new Vector3(-1, 0, -1);
        }
    }


    private void ResetTrail()
    {
        // A new instance starts with an empty trail, so no segment joins the old path to the
        // origin.
        if (TrailRenderer != null) Destroy(TrailRenderer.gameObject);
        var trailOBJ = Instantiate(TrailRendererPrefab);
        TrailRenderer = trailOBJ.GetComponent<TrailRenderer>();
        // Placing the instance at zero right after spawning makes every flight start at the world
        // origin, whatever position the prefab holds.
        TrailRenderer.transform.position = Vector3.zero;
    }
}
