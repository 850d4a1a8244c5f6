/*
 * Makes a 2D light flicker for as long as the object lives. After a random pause it switches the
 * light off and on a random number of times, each state lasting a random time, then pauses again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class NeonBlink : MonoBehaviour
{
    public float minWaitTime;
    public float maxWaitTime;

    public int minBlinks;
    public int maxBlinks;

    public float minBlinkTime;
    public float maxBlinkTime;

    private float _startIntensity;
    private Light2D _light;
    
    // Start is called before the first frame update
    void Start()
    {
        _light = GetComponent<Light2D>();
        // The intensity set in the scene is stored so each blink restores it exactly.
        _startIntensity = _light.intensity;
        StartCoroutine(Blinking());
    }

    private IEnumerator Blinking()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(minWaitTime, maxWaitTime));
            // The integer form of Random.Range excludes its maximum, hence the +1; for example,
            // min 1 and max 3 give 1 to 3 blinks.
            int blinks = Random.Range(minBlinks, maxBlinks + 1);
            for (int i = 0; i < blinks; i++)
            {
                _light.intensity = 0;
                // Off and on durations are drawn separately, so each blink is uneven.
                yield return new WaitForSeconds(Random.Range(minBlinkTime, maxBlinkTime));
                _light.intensity = _startIntensity;
                yield return new WaitForSeconds(Random.Range(minBlinkTime, maxBlinkTime));
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
