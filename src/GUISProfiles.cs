/*
 * Layout asset for the profiles screen; it declares no fields of its own.
 */
using UnityEngine;

public class GUISProfiles : GUISBase {
}
