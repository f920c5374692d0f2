/*
 * Each frame moves this object to the player's position plus mOffset, and does nothing while there
 * is no player.
 */
using UnityEngine;

public class FollowPlayerPos : MonoBehaviour {

    void Update()
    {
        if (PlayerCharacter.Instance == null)
            return;

        transform.position = PlayerCharacter.Instance.gameObject.transform.position;
        transform.position += mOffset;
    }

    public Vector3 mOffset;
}
