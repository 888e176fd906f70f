/*
 * Overrides nothing, so iOS gets the base's log-only screenshot behaviour.
 */
using UnityEngine;
using AUP;

public class TakeAndShareScreenShotsiOS : TakeAndShareScreenShotsBase
{

}
