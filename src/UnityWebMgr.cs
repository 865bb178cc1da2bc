/*
 * Declares a SingletonMono subclass with no members beyond those of its base.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UnityWebMgr : SingletonMono<UnityWebMgr>
{

}
