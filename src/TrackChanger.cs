/*
 * Finds the left- and right-tagged track pieces nearest the engine and switches which of them has
 * its collider on, so the train takes one branch. The finders store their pick in fields, and left
 * and right clear those fields afterwards.
 */
using UnityEngine;

public class TrackChanger : MonoBehaviour
{
    public GameObject Train_engine;
    GameObject closestLefttrack;
    GameObject closestRighttrack;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Scans every "Left_track" object and keeps the one with the smallest squared distance to the
    /// engine. Squared length ranks objects the same as true distance without a square root. With
    /// no tagged objects it returns whatever the field last held.
    /// </summary>
    public GameObject FindClosestLefttrack()
    {

        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("Left_track");
        float distance = Mathf.Infinity;
        Vector3 position = Train_engine.transform.position;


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


    public GameObject FindClosestRighttrack()
    {

        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("Right_track");
        float distance = Mathf.Infinity;
        Vector3 position = Train_engine.transform.position;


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

    public void left()
    {

        // A GameObject counts as false when null or destroyed. The search runs again on the next
        // line rather than reusing this result.
        if (FindClosestRighttrack())
        {
            FindClosestRighttrack().GetComponent<Collider>().enabled = false;
        }

        if (FindClosestLefttrack())
        {
            FindClosestLefttrack().GetComponent<Collider>().enabled = true;
        }
        // Cleared so that a later search finding no tagged track returns null, not a stale piece.
        closestLefttrack = null;
        closestRighttrack = null;

    }

    public void right()
    {
        
        if (FindClosestRighttrack())
        {
            FindClosestRighttrack().GetComponent<Collider>().enabled = true;
        }

        if (FindClosestLefttrack())
        {
            FindClosestLefttrack().GetComponent<Collider>().enabled = false;
        }
        closestLefttrack = null;
        closestRighttrack = null;

    }
}
