using UnityEngine;

public class BgScroller : MonoBehaviour
{
    public float scrollSpeed = 0.5f;
    private Vector3 StartPosition;
    // Start is called before the first frame update
    void Start()
    {
        // Reset point above the view; once the background passes y = -14 it jumps back here, which
        // loops it.
        StartPosition = new Vector3(0.015f, 21.64f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.down * scrollSpeed * Time.deltaTime);

        if (transform.position.y < -14)
        {
            transform.position = StartPosition;
        }
    }
}
