/*
 * Each time the object is enabled, waits time seconds, then destroys the game object if destroy is
 * set, or otherwise sets it active.
 */
using System.Collections;
using UnityEngine;

public class EnableMe : MonoBehaviour
{
    public bool destroy;
    public float time;

    private void Start()
    {
    }

    private void OnEnable()
    {
        StartCoroutine(Enable());
    }

    private void Update()
    {
    }

    private IEnumerator Enable()
    {
        // The delay is measured in scaled game time.
        yield return new WaitForSeconds(time);
        if (destroy)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
