/*
 * Empty component with no fields or behaviour beyond its MonoBehaviour type.
 */
using UnityEngine;

public class RatingPopup: MonoBehaviour
{
}
