/*
 * Models one flame whose strength stays between 0 and 100, grows by itself each frame, drops while
 * the spray overlaps it, and leaks into any other Fire it touches. Every strength change reports
 * heat to the linked Extinguisher. It also rescales sound volume, light range and particle
 * emission by the normalized strength, so a flame at zero is silent, dark and emits nothing.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
    private const float MAX_STRENGTH = 100f;
    private const float STRENGTH_GAIN_MULT = 25f;
    private const float MAX_EMISSION_RATE = 50f;
    private const float EXTINGUISH_RATE = -2f;

    [SerializeField]
    private float strength = 0f;
    private float strengthGain;
    [SerializeField]
    private float transferRate = 0.5f;
    [SerializeField]
    private float strengthGainMod = 1f;

    private ParticleSystem particleSys;
    private Light pointLight;
    private AudioSource fireSound;
    private float maxEmission;
    private float maxLight;
    [SerializeField]
    private Extinguisher extinguisher;

    void Start ()
    {
        particleSys = GetComponentInChildren<ParticleSystem>();
        pointLight = GetComponentInChildren<Light>();
        fireSound = GetComponent<AudioSource>();
        
        maxLight = pointLight.range;

        // Calling with zero applies the serialized starting strength to volume, light, emission
        // and growth rate before the first frame.
        ChangeStrength(0f);
        // The random delay staggers the start of the sound across flames.
        Invoke("PlaySound", Random.Range(0f, 5f));
    }
    
    private void PlaySound()
    {
        fireSound.Play();
        fireSound.pitch = Random.Range(.2f, 1f);
    }
    
    void Update ()
    {
        ChangeStrength(Time.deltaTime * strengthGain * strengthGainMod);
    }

    public void ChangeStrength(float amount)
    {
        strength = Mathf.Min(Mathf.Max(strength + amount, 0f), MAX_STRENGTH);

        if (extinguisher != null)
            extinguisher.AddHeat(strength);

        // Growth is 25·ln(1 + normalized strength), so it is zero at strength 0 and a flame that
        // reaches 0 stays out unless another fire feeds it. At strength 100 it is 25·ln2 ≈ 17.3
        // per second before the modifier.
        strengthGain = STRENGTH_GAIN_MULT * Mathf.Log(GetStrengthNormalized() + 1f);

        fireSound.volume = GetStrengthNormalized();
        pointLight.range = maxLight * GetStrengthNormalized();

        var emission = particleSys.emission;
        var rate = emission.rate;
        rate.constantMax = MAX_EMISSION_RATE * GetStrengthNormalized();
        emission.rate = rate;
    }

    public float GetStrengthNormalized()
    {
        return strength / MAX_STRENGTH;
    }
    
    private void OnTriggerStay2D(Collider2D other)
    {
        // Spray contact subtracts a fixed 2 per trigger callback, with no frame-time scaling.
        if (other.gameObject.layer == LayerMask.NameToLayer("extinguisher"))
            ChangeStrength(EXTINGUISH_RATE);

        Fire otherFlame = other.GetComponent<Fire>();
        if (otherFlame != null)
            otherFlame.ChangeStrength(transferRate * GetStrengthNormalized());
    }
}
