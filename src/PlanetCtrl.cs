/*
 * On a Player-tagged collision, parents the ship to this planet so it turns with it, stands it on
 * the surface and stops it, then calls TouchDown on the level's GamePrimaryT30L1.
 */
using UnityEngine;

public class PlanetCtrl : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.transform.SetParent(this.transform);
            float angle = Angle_360(collision.transform.position, this.transform.position);
            // Adding 90 to the ship-to-planet angle points the ship's up axis away from the
            // centre: a ship directly above gets -90 and ends upright at 0.
            collision.transform.eulerAngles = new Vector3(0, 0, angle + 90);
            collision.transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            transform.root.GetComponentInChildren<GamePrimaryT30L1>().TouchDown();
        }
    }


    /// <summary>
    /// 求360度范围内的角度
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <returns></returns>
    public float Angle_360(Vector3 from, Vector3 to)
    {
        // Degrees from the +x axis in (-180,180], taken from acos of the x share and signed by the
        // y difference.
        float angle = to.x - from.x;
        float dis = to.y - from.y;
        float len = Mathf.Sqrt(Mathf.Pow(angle, 2) + Mathf.Pow(dis, 2));
        float cosangle = angle / len;
        float rad = Mathf.Acos(cosangle);
        float angle360 = 180 / (Mathf.PI / rad);
        if (dis < 0)
            angle360 = -angle360;
        else if (dis == 0 && angle < 0)
            angle360 = 180;
        return angle360;
    }
}
