/*
 * Decides the player vehicle's win and lose outcomes. Entering a "parkingArea" trigger arms a
 * flag, and Update completes the level once the body then slows below 0.1. Hitting a
 * "Collision"-tagged object spawns a particle effect, vibrates, flashes a screen overlay and
 * reports failure a second later. Start must find a CarGameplay, since both outcomes call into it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrainCollsion : MonoBehaviour
{
    GameObject collisionsprite;
    public GameObject partical_prefab;
    GameObject particalobject;
    public Transform COM;
    bool ispartical;
    CarGameplay gamePlay;
    bool parked = false;
    private bool parkingTrig = false;

    // Start is called before the first frame update
    void Start()
    {
        parkingTrig = false;
        parked = false;
        ispartical = false;
        gamePlay = (CarGameplay)GameObject.FindObjectOfType(typeof(CarGameplay));

        // The first child of the game screen panel serves as the hit overlay and stays hidden
        // until a crash.
        collisionsprite = gamePlay.GameScreen_Panel.transform.GetChild(0).gameObject;
        collisionsprite.GetComponent<Image>().enabled = false;

        GetComponent<Rigidbody>().centerOfMass = new Vector3(0f, 0.4f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        // Both flags change here, so LeveComplete runs only once even while the body stays at
        // rest.
        if (GetComponent<Rigidbody>().velocity.magnitude < 0.1f && !parked && parkingTrig)
        {
            parkingTrig = false;
            parked = true;

            gamePlay.LeveComplete();

        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "parkingArea")
        {
            Debug.Log(parkingTrig);
            parkingTrig = true;
        }
    }


    void OnCollisionEnter(Collision collision)
    {
        Debug.Log(collision.gameObject.tag);
        if (collision.gameObject.tag == "Collision")
        {

            foreach (ContactPoint contact in collision.contacts)
            {
                // ispartical limits the effect to the first contact point. It is reset after the
                // loop, so each new collision spawns one effect.
                if (!ispartical)
                {
                    // Keeps the spawned explosion so killSelf can destroy it after 2 seconds.
                    particalobject = Instantiate(partical_prefab, contact.point, Quaternion.identity);
                    killSelf(2);
                    ispartical = true;
                }
            }

            Handheld.Vibrate();
            StartCoroutine(collisioneffect());
            StartCoroutine(Levelfailedpopup());
            ispartical = false;

        }
    }


    IEnumerator collisioneffect()
    {
        collisionsprite.GetComponent<Image>().enabled = true;

        yield return new WaitForSeconds(1.5f);

        collisionsprite.GetComponent<Image>().enabled = false;

    }
    IEnumerator Levelfailedpopup()
    {
        yield return new WaitForSeconds(1);
        gamePlay.levelFailed();
    }


    public void killSelf(float timeKill)
    {

        StartCoroutine(killNow(timeKill));
    }

    public IEnumerator killNow(float timeKill)
    {
        // Read before the wait, so a later collision that replaces particalobject does not change
        // which effect gets destroyed.
        GameObject explosion = particalobject;
        yield return new WaitForSeconds(timeKill);
        Destroy(explosion);
    }
}
