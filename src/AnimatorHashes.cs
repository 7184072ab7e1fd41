/*
 * Turns each animator parameter name into its int id once, when the class is first used, so
 * scripts can pass ids to the Animator instead of strings; the fields are public and static,
 * shared by every caller.
 */
using UnityEngine;

public class AnimatorHashes
{
    public static int _reloading = Animator.StringToHash("Reloading");
    public static int _aim = Animator.StringToHash("Aim");
    public static int _forward = Animator.StringToHash("Forward");
    public static int _sideways = Animator.StringToHash("Sideways");
    public static int _reload = Animator.StringToHash("Reload");
    public static int _batCombo = Animator.StringToHash("BatCombo");
    public static int _punchCombo = Animator.StringToHash("PunchCombo");
    public static int _crouching = Animator.StringToHash("Crouching");
    public static int _shoot = Animator.StringToHash("Shoot");
    public static int _leftHandIkWeightHandle = Animator.StringToHash("LeftHandIkWeightHandle");
    public static int _leftHandIKWeight = Animator.StringToHash("LeftHandIKWeight");
    public static int _rightHandIKWeight = Animator.StringToHash("RightHandIKWeight");
}
