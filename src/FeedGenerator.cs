using UnityEngine;

public class FeedGenerator : MonoBehaviour
{
    public static FeedGenerator Instance;
    [SerializeField] GameObject feed;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Drops count feed at and around position, each up to half a unit away.
    /// </summary>
    public void GenerateFeedIn(int count, Vector3 position)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject temp = Instantiate(feed);
            temp.transform.position = position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0);
        }
    }
}
