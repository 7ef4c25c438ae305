/*
 * Maps a UI slider to a speed that sets this object's x position every frame. It also plays a
 * looping engine sound whose pitch follows the speed that removeTag stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainSpeedControl : MonoBehaviour
{
    public GameObject SpeedSlider;
    Slider SpeedSliderval;
    float sliderSpeed;

    float speed;

    CarGameplay gamePlay;
    public AudioClip engineSound;

    AudioSource engineSoundSource;
    // Start is called before the first frame update
    void Start()
    {

        SpeedSliderval = SpeedSlider.GetComponent<Slider>();
        gamePlay = (CarGameplay)GameObject.FindObjectOfType(typeof(CarGameplay));
        engineSoundSource = gameObject.AddComponent<AudioSource>();
        engineSoundSource.clip = engineSound;
        // PlayerPrefs returns 0 when the key was never saved, which leaves the engine silent.
        engineSoundSource.volume = PlayerPrefs.GetFloat("SFXVolumeLevel");
        engineSoundSource.rolloffMode = AudioRolloffMode.Custom;
        engineSoundSource.Play();
        engineSoundSource.loop = true;
        engineSoundSource.pitch = 0f;
    }

    public void OnApply()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // A slider value of 0.5 gives 2.5, so x becomes 5, and values under 0.1 snap to 0. Pitch
        // divides engineSpeed by 21, so 10.5 gives 0.5.
        sliderSpeed = SpeedSliderval.value * 5.0f;
        engineSoundSource.pitch = removeTag.engineSpeed / 21f;

        if (sliderSpeed < 0.1)
        {
            speed = 0;
            for (int i = 0; i < gamePlay.Train.Length; i++)
            {
            }



        }
        else
        {

            speed = sliderSpeed;
            for (int i = 0; i < gamePlay.Train.Length; i++)
            {
            }
        }

        transform.position = new Vector3(speed * 2, 0, 0);
    }
}
