/*
 * Cycles a UI image through a sprite list, in edit mode as well, showing the next sprite each time
 * the cooldown runs out and wrapping to the first.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

[ExecuteInEditMode]
public class ImageChange : MonoBehaviour
{
    [SerializeField] protected Image image;
    [SerializeField] protected bool randomStart;

    [SerializeField] protected List<Sprite> motionList = new List<Sprite>();
    [SerializeField] protected float coolTime = 0.1f;

    protected float changeTimer = 0f;

    public int count;

    protected void OnEnable()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }

        if (randomStart == true)
        {
            // A random delay of up to a second staggers copies that share the same sprite list.
            changeTimer = Random.Range(0.0f, 1.0f);
        }
    }

    protected virtual void Update()
    {
        changeTimer -= Time.deltaTime;

        // With the timer at zero, the next sprite is shown on the first update.
        if (changeTimer < 0f)
        {
            image.sprite = motionList[count];
            count++;
            if (count >= motionList.Count)
            {
                count = 0;
            }
            changeTimer = coolTime;
        }
    }
}
