/*
 * Keeps a pet sprite idling and wandering: Start loops the idle animation on track 0, and
 * RandomMove chains DOTween moves through its own OnComplete callback, so the pet keeps moving for
 * as long as the tweens run.
 */
using DG.Tweening;
using UnityEngine;

public class PetController : MonoBehaviour
{
    private SkeletonAnimation mAnimation = null;
    public string mIdleAnimation;
    public string mSkillAnimation;

    void Start()
    {
        mAnimation = gameObject.GetComponent<SkeletonAnimation>();
        mAnimation.state.SetAnimation(0,mIdleAnimation,true);

        RandomMove();
    }

    void RandomMove()
    {
        Vector3 lPos = gameObject.transform.position;
        float lTime = Random.Range(1f,1.5f);

        // About 70% of moves are sideways; otherwise lPos stays at the current position, so the
        // tween does nothing for 1 to 1.5 seconds.
        if (Random.Range(0f,1f) <= 0.7f)
        {
            //Move sideway
            float lDistance = Random.Range(0.5f,2.5f);
            // A pet right of x = 0 gets a negative x target and is turned 180° to face left; a pet
            // at or left of 0 faces right. The new x is an absolute position, not an offset.
            if (gameObject.transform.position.x > 0)
            {
                lDistance = -lDistance;
                gameObject.transform.rotation = Quaternion.identity;
                gameObject.transform.Rotate(0, 180, 0);
            }
            else
            {
                gameObject.transform.rotation = Quaternion.identity;
            }
            lPos = new Vector3(lDistance, Random.Range(0f,2f), -9);
            // Sideways moves take one second longer, 2 to 2.5 seconds in total.
            lTime++;

            
        }
        
        gameObject.transform.DOMove(lPos, lTime).OnComplete(RandomMove);
    }

    
}
