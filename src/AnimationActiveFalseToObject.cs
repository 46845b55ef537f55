/*
 * Each frame, deactivates this object once the animator's current base-layer state has played to
 * its end.
 */
using UnityEngine;

public class AnimationActiveFalseToObject : MonoBehaviour
{
    public Animator anim;
    protected AnimatorStateInfo animInfo;

    // Update is called once per frame
    private void Update()
    {
        if (anim.runtimeAnimatorController != null)
        {
            animInfo = anim.GetCurrentAnimatorStateInfo(0);

            // Normalized time reaches 1 when the state has played through once; a looping state
            // also passes it.
            if (animInfo.normalizedTime >= 1.0f)
            {
                anim.enabled = true;
                gameObject.SetActive(false);
            }
        }
    }
}
