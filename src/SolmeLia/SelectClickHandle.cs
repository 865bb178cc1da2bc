/*
 * Callback type that receives the GameObject of a select or click.
 */
using UnityEngine;

namespace SolmeLia
{
    public delegate void SelectClickHandle(GameObject go);
}
