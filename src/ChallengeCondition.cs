/*
 * Holds the star sprite and number label of one condition marker.
 */
using UnityEngine;

public class ChallengeCondition : MonoBehaviour
{
    public UISprite starSprite;
    public UILabel numLabel;
}
