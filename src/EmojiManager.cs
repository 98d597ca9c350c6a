/*
 * Scene singleton holding one emoji animation clip per Emoji value. ApplyAnimation wraps an
 * animator's controller in a new override controller whose "Anim_Emoji" clip is swapped for the
 * clip chosen by the enum.
 */
using UnityEngine;
using AldaRex;

public class EmojiManager : MonoBehaviour {
    private static EmojiManager s_Instance = null;

    public AnimationClip[] animEmojis;

    #region Instance
    public static EmojiManager instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(EmojiManager)) as EmojiManager;

                if (s_Instance == null) {
                    print("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }

            return s_Instance;
        }
    }
    #endregion

    void OnApplicationQuit() {
        // release reference on exit
        s_Instance = null;
    }

    /// <summary>
    /// animEmojis must be in the same order as the Emoji enum; an enum value past the array's end
    /// throws.
    /// </summary>
    public void ApplyAnimation(Emoji emoji, ref Animator animator) {
        AnimatorOverrideController aoc = new AnimatorOverrideController();
        aoc.runtimeAnimatorController = animator.runtimeAnimatorController;
        aoc["Anim_Emoji"] = animEmojis[(int)emoji];
        animator.runtimeAnimatorController = aoc;
    }
}
