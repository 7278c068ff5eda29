public class EnableMe : UnityEngine.MonoBehaviour
{
    public bool destroy;
    public float time;

    public EnableMe()
    {
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        // Restarts on every enable; deactivating the object cancels the pending wait.
        this.StartCoroutine(this.Enable());
    }

    private void Update()
    {
    }

    private System.Collections.IEnumerator Enable()
    {
        // Counts scaled time, so it pauses while timeScale is zero.
        yield return new UnityEngine.WaitForSeconds(time);
        if (destroy)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
