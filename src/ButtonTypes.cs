/*
 * Navigation button kinds; NotDefined (0) is what an unset value reads as.
 */
using UnityEngine;
using UnityEngine.UI;


public enum ButtonTypes
{
    NotDefined,
    Previous,
    Next,
}
