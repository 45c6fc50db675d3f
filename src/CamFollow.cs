using UnityEngine;

public class CamFollow : MonoBehaviour
{
    public Transform player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Eases toward a point 10 units behind the player at rate 3 per second.
        transform.position = Vector3.Lerp(transform.position, player.position + Vector3.back * 10, Time.deltaTime * 3);
    }
}
