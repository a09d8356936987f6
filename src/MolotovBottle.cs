/*
 * A thrown bottle that, on its first collision of any kind, spawns firePrefab at its position,
 * plays its clip and destroys itself.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class MolotovBottle : MonoBehaviour
{
    public GameObject firePrefab;
    private AudioSource audioSource;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
    }

    private void OnCollisionEnter(Collision other)
    {
        Instantiate(firePrefab, transform.position, new Quaternion());
        // PlayClipAtPoint plays through a temporary source, so the sound outlives the bottle.
        AudioSource.PlayClipAtPoint(audioSource.clip, transform.position, audioSource.volume);
        Destroy(gameObject);
    }
}
