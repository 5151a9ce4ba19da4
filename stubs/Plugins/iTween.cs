// Stand-in for the iTween animation plugin: MoveTo slides an object to a world position over a time.
// A new move on the same object replaces the one under way.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from;
    Vector3 to;
    float time;
    float elapsed;
    bool moving;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null) tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.time = time;
        tween.elapsed = 0f;
        tween.moving = true;
    }

    void Update()
    {
        if (!moving) return;
        elapsed += Time.deltaTime;
        transform.position = Vector3.Lerp(from, to, elapsed / time);
        moving = elapsed < time;
    }
}
