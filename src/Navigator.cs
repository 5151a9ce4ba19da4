/*
 * Draws a minimap. Each frame the map turns by this object's change in yaw, and every enemy within
 * distance gets a dot child placed at its scaled x/z offset. The static ten-slot arrays are
 * shared, with enemies[i] paired to dots[i].
 */
using UnityEngine;

public class Navigator : MonoBehaviour
{
    public string[] enemyTag;
    public GameObject map;
    public GameObject point;
    public float distance = 100f;
    public float scale = 1f;
    private float rotate;

    public static GameObject[] enemies = new GameObject[10];
    public static GameObject[] dots = new GameObject[10];

    void Update()
    {
        // The map turns by the yaw change since the last frame, so going from 30 to 45 rotates it
        // 15 degrees about z.
        map.transform.Rotate(0, 0,transform.eulerAngles.y - rotate);
        rotate = transform.eulerAngles.y ;
        DrawEnemy(enemies);
    }

    Vector2 ConvertToNavPosition(Vector3 pos)
    {
        // World x/z become map x/y relative to this object. An enemy 10 units ahead on z with
        // scale 0.5 maps to y 5.
        return new Vector2()
        {
            x = (pos.x - transform.position.x) * scale,
            y = (pos.z - transform.position.z) * scale,
        };
    }

    void DrawEnemy(GameObject[] enemylists)
    {
        int child = 0;
        foreach (var item in enemylists)
        {
            if (item != null)
            {
                child +=  1;
            }
        }

        for(int i = 0; i < enemylists.Length; i++)
        {
            if (enemylists[i] != null)
            {
                // An enemy out of range keeps its dot where it was; the dot is neither moved nor
                // removed.
                if (Vector3.Distance(transform.position, enemylists[i].transform.position) <= distance)
                {
                    Vector2 pos = ConvertToNavPosition(enemylists[i].transform.position);
                    if (dots[i] == null)
                    {
                        // A dot is made on the first in-range sighting, put on the map's layer and
                        // parented to the map, so localPosition is in map space.
                        var go = (GameObject.Instantiate(point,Vector3.zero,Quaternion.identity)as GameObject);
						go.layer = map.layer;
                        dots[i] = go;
                        go.name = "Point";
                        dots[i].transform.parent = map.transform;
                    }

                    dots[i].transform.localPosition = new Vector3(pos.x, pos.y, -0.1f);
                }
            }
            else
            {
                // After Destroy, Unity's null check treats the slot as null, so a later enemy
                // there gets a fresh dot.
                GameObject.Destroy(dots[i]);
            }
         }
     }
}
