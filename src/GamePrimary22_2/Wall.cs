using UnityEngine;

namespace GamePrimary22_2
{
    /// <summary>
    /// Blocks movement only because it occupies a grid cell; it has no behaviour of its own.
    /// </summary>
    public class Wall : Node
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }

}
