/*
 * Fires OnTriggered once the set of tagged players standing in the area matches the Director's
 * active-player flags slot by slot. Entries and exits flip a four-slot presence array, and only an
 * entry runs the comparison.
 */
using UnityEngine;

public class AllPlayerTriggerArea : TriggerArea {
    private bool[] activePlayers = new bool[4];

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag(triggerOnTag)) {
            int index = GetPlayerNumber(other.gameObject);
            activePlayers[index - 1] = true;

            Director director = Director.GetSingleton();
            bool triggered = true;
            for (int i = 0; i < activePlayers.Length; i++) {
                if (director.activePlayers[i] != activePlayers[i]) {
                    triggered = false;
                }
            }
            
            if (triggered) {
                OnTriggered();
            }
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.gameObject.CompareTag(triggerOnTag)) {
            int index = GetPlayerNumber(other.gameObject);
            activePlayers[index - 1] = false;
        }
    }

    private int GetPlayerNumber(GameObject obj) {
        SwordzPlayer player = obj.GetComponent(typeof(SwordzPlayer)) as SwordzPlayer;
        // A humanPlayer of 0 is counted as player 1, so both use slot 0; player 3 maps to slot 2.
        return player.humanPlayer == 0 ? 1 : player.humanPlayer;
    }
}
