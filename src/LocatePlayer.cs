/*
 * Places this object five units ahead of the spawn point or a warp portal and turns the player's
 * cardboard view to face the same way.
 */
using UnityEngine;

public class LocatePlayer : MonoBehaviour {
    public WarpHandler _warpHandler;

    public void SetStartingPosition(PlayerCharCtrl player) {
        Transform target;

        if (GlobalVars.currPortal == 0)
        {
            target = _warpHandler.spawnPos;
        }
        else
        {
            // Portal numbers start at 1, so currPortal 2 picks warpPortal[1].
            target = _warpHandler.warpPortal[GlobalVars.currPortal-1];
        }


        this.transform.position = target.position + (target.forward * 5);

        player.GetCardBoard().transform.rotation = target.rotation;
    }
}
