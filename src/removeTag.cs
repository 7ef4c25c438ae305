/*
 * Publishes this body's speed in a static field each frame. On touching a track piece, it untags
 * the nearest left and right tracks so later tag searches skip them, then has TrackChanger
 * recompute its nearest pair.
 */
using UnityEngine;

public class removeTag : MonoBehaviour
{
    GameObject closestLefttrack;
    GameObject closestRighttrack;
    TrackChanger trackChanger;
    /// <summary>
    /// Because the field is static, the last removeTag to run Update sets the value that
    /// TrainSpeedControl reads.
    /// </summary>
    public static float engineSpeed;


    // Start is called before the first frame update
    void Start()
    {

        trackChanger = (TrackChanger)FindObjectOfType(typeof(TrackChanger));
    }

    // Update is called once per frame
    void Update()
    {
        engineSpeed = transform.GetComponent<Rigidbody>().velocity.magnitude;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Left_track" || collision.gameObject.tag == "Right_track")
        {
            // These searches measure from this object, not from the engine that TrackChanger uses.
            if (FindClosestRighttrack())
            {
                FindClosestRighttrack().tag = "Untagged";
            }

            if (FindClosestLefttrack())
            {
                FindClosestLefttrack().tag = "Untagged";
            }


            // Runs after the untagging, so TrackChanger's stored picks skip the pieces just
            // touched.
            trackChanger.FindClosestLefttrack();
            trackChanger.FindClosestRighttrack();
        }
    }

    /// <summary>
    /// Uses the same nearest-by-squared-distance scan as TrackChanger. The field is never cleared
    /// here, so with no tagged tracks left it returns the previous pick again.
    /// </summary>
    GameObject FindClosestLefttrack()
    {

        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("Left_track");
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;


        foreach (GameObject go in gos)
        {

            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closestLefttrack = go;
                distance = curDistance;
            }

        }

        return closestLefttrack;
    }


    GameObject FindClosestRighttrack()
    {

        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("Right_track");
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;


        foreach (GameObject go in gos)
        {

            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closestRighttrack = go;
                distance = curDistance;
            }

        }

        return closestRighttrack;
    }
}
