using UnityEngine;

public class ParkingTrigger : MonoBehaviour
{

    public bool IsinnerCollider;
    public GameObject PlayerCar;
    CarGameplay gamePlay;

    // Start is called before the first frame update
    void Start()
    {
        // Cleared at start, so any value set in the Inspector is ignored.
        IsinnerCollider = false;
    }
}
